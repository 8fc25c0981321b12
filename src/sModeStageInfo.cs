/*
 * Declares the sModeStageInfo row type and a table class that reads the "sModeStageInfo" binary
 * table into a code-keyed dictionary of it. Loading begins in the constructor, which passes
 * SetData to FileManager's OpenTableFileBinary. SetData parses a header of column names and type
 * strings, then hands each row's cells to DataMatching. DataMatching matches columns to
 * sModeStageInfo fields by name through reflection, converts each cell by its type string and
 * stores the record with Add. Lookups go through GetData or IsContainKey, and ClearData discards
 * the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

/// <summary>
/// A field is filled only when a column of the same name exists; rewardSet and rewardSetRatio are
/// List&lt;long&gt;, so only a Json column can set them, because the other cases hand SetValue a
/// single scalar.
/// </summary>
public class sModeStageInfo
{
    public long code;
    public string dd1 = string.Empty;
    public long deckCategoryCode;
    public int categoryStep;
    public long aiDeckCode;
    public List<long> rewardSet = new List<long>();
    public List<long> rewardSetRatio = new List<long>();
    public int staPromote;
    public int staUpgrade;
    public int staResearch;
    public int difficultyGrade;
    public int clearCount;
    public long blueStructure;
    public int sModeOpenRank;
    public int resetCountMax;
    public long admissionFee1;
    public long admissionFee2;
    public long admissionFee3;
    public int resetCash1;
    public int resetCash2;
}

public class sModeStageInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    /// <summary>
    /// Public and the only result of loading; it starts empty, so any lookup made before SetData
    /// has processed the table simply misses.
    /// </summary>
    public Dictionary<long, sModeStageInfo> dataMap = new Dictionary<long, sModeStageInfo>();


    public sModeStageInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("sModeStageInfo", SetData);
    }
    public void Add(sModeStageInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Example: on a little-endian platform, bytes 0C 00 at the cursor return 12 and move the
        // cursor on by 2.
        ushort returnData = (ushort)(System.BitConverter.ToInt16(fileBytes, curReadSize));
        curReadSize += System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.UInt16));
        return returnData;
    }
    public string GetReadStringData(int length)
    {
        string returnData = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return returnData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out sModeStageInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None sModeStageInfo data By ID" + id.ToString());
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(System.IO.MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Header trace: for columns code typed long and dd1 typed string, the values read in turn
        // are 2, then 4 and "code", 4 and "long", then 3 and "dd1", 6 and "string", giving two
        // dataTitle entries in that order.
        int varTypeCount = (int)GetReadShortData();
        for (int i = 0; i < varTypeCount; i++)
        {
            int stringLength = (int)GetReadShortData();
            string variableName = GetReadStringData(stringLength);
            int typeLength = (int)GetReadShortData();
            string typeName = GetReadStringData(typeLength);
            // dataTitle is a value type, since it is used after assigning its fields without new,
            // so each Add stores a copy of the pair.
            dataTitle item;
            item.dataName = variableName;
            item.dataType = typeName;
            varTitle.Add(item);
        }

        int rowCount = (int)GetReadShortData();
        for (int row = 1; row < rowCount; row++)
        {
            // Clearing the reused list each row keeps cell i paired with varTitle[i] when
            // DataMatching indexes both by titleIndex.
            dataValue.Clear();

            for (int col = 0; col < varTypeCount; col++)
            {
                int dataLength = (int)GetReadShortData();
                string data = GetReadStringData(dataLength);
                dataValue.Add(data);
            }

            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        sModeStageInfo tableData = new sModeStageInfo();
        System.Type infoType = typeof(sModeStageInfo);
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
                // The name comparison is exact and case-sensitive, so a column titled Code would
                // not set code.
                if (myFieldInfo[fieldIndex].Name == datatitle[titleIndex].dataName)
                {
                    string[] typeText = datatitle[titleIndex].dataType.Split(splitChar);
                    switch (typeText[0])
                    {
                        case "string":
                            {
                                string data = string.Empty;
                                data = dataValue[titleIndex];
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "bool":
                            {
                                bool data = false;
                                bool.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "int":
                            {
                                int data = 0;
                                // int.TryParse failure stores 0, so a blank or non-numeric cell
                                // such as "x" becomes 0 with no warning.
                                int.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "long":
                            {
                                long data = 0;
                                long.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "Json":
                            {
                                object json;
                                StringToDataParse.Get().DivideData(typeText[1], dataValue[titleIndex], out json);
                                myFieldInfo[fieldIndex].SetValue(tableData, json);
                            }
                            break;
                    }
                }
            }
        }
        // The record is added whatever matched, keyed by the code field's value after every column
        // has been applied.
        Add(tableData);
    }
}
