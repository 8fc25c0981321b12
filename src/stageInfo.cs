/*
 * Declares stageInfo, a record of scalar settings and many code lists, plus stageInfoTable, which
 * loads the "stageInfo" binary table into a dictionary keyed by code. The table constructor hands
 * SetData to FileManager.OpenTableFileBinary. SetData copies the stream into fileBytes and reads
 * it forward through curReadSize, first the column titles and type strings, then each row's cells.
 * Each row goes to DataMatching, which sets stageInfo fields by matching names through reflection
 * and then calls Add. Lookups then go through GetData and IsContainKey until ClearData nulls the
 * map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

/// <summary>
/// Only code, stepSize, deckMode, stamina, rewardExp, rewardGold, enableHero and soundName are
/// scalars; every List field can be filled only through a Json column, since the other cases pass
/// SetValue a single value.
/// </summary>
public class stageInfo
{
    public long code;
    public List<long> step = new List<long>();
    public int stepSize;
    public long deckMode;
    public int stamina;
    public long rewardExp;
    public long rewardGold;
    public int enableHero;
    public List<long> deckHero = new List<long>();
    public List<long> deckNPC = new List<long>();
    public List<longint> deckUnit = new List<longint>();
    public List<long> ban = new List<long>();
    public List<long> monsterUI = new List<long>();
    public List<long> rewardEquipUI = new List<long>();
    public List<long> rewardItemUI = new List<long>();
    public List<longint> rewardFirstClear = new List<longint>();
    public string soundName = string.Empty;
}

public class stageInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    /// <summary>
    /// Starts empty and grows only through Add, so IsContainKey is false for every code until
    /// SetData has processed the table.
    /// </summary>
    public Dictionary<long, stageInfo> dataMap = new Dictionary<long, stageInfo>();


    public stageInfoTable()
    {
        // No parsing happens here; all of it is done inside SetData, which is handed to
        // FileManager as the callback.
        FileManager.Get().OpenTableFileBinary("stageInfo", SetData);
    }
    public void Add(stageInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // On a little-endian platform bytes 03 00 return 3, and the cast to ushort means no count
        // or length can come back negative.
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

    public bool GetData(long id, out stageInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // The warning is logged on every miss, so callers that only test for presence should
            // use IsContainKey.
            Debug.LogWarning("None stageInfo data By ID" + id.ToString());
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

        // The header comes first and fixes varTypeCount, which every row then uses as its cell
        // count.
        int varTypeCount = (int)GetReadShortData();
        for (int i = 0; i < varTypeCount; i++)
        {
            int stringLength = (int)GetReadShortData();
            string variableName = GetReadStringData(stringLength);
            int typeLength = (int)GetReadShortData();
            string typeName = GetReadStringData(typeLength);
            dataTitle item;
            item.dataName = variableName;
            item.dataType = typeName;
            varTitle.Add(item);
        }

        int rowCount = (int)GetReadShortData();
        // Rows are counted from 1, so rowCount - 1 rows follow the header: a count of 10 reads
        // nine rows.
        for (int row = 1; row < rowCount; row++)
        {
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
        stageInfo tableData = new stageInfo();
        System.Type infoType = typeof(stageInfo);
        // GetFields runs once per row, so a table of nine rows repeats the same reflection lookup
        // nine times.
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
                if (myFieldInfo[fieldIndex].Name == datatitle[titleIndex].dataName)
                {
                    // A type such as Json:xyz sends "xyz" to DivideData; without a ':' part,
                    // typeText has length 1 and typeText[1] throws.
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
                                int.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "long":
                            {
                                long data = 0;
                                // long.TryParse leaves 0 on failure, so rewardExp or rewardGold
                                // read from an empty cell end up 0.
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
        // Add runs once per row after every column has been applied, so the key is the final value
        // of code.
        Add(tableData);
    }
}
