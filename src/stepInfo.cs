/*
 * Declares stepInfo, a record of scalar fields and three list fields, and stepInfoTable, which
 * reads the "stepInfo" binary table into a code-keyed dictionary. Parsing runs in SetData, which
 * the constructor passes to FileManager as the callback. SetData reads a ushort-prefixed header of
 * column names and type strings, then reads each row's cells into the shared dataValue list.
 * DataMatching turns that list into one stepInfo by reflection, choosing each conversion from the
 * column's type string, and passes it to Add. GetData, IsContainKey and ClearData then work on
 * dataMap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

/// <summary>
/// Field names are matched case-sensitively, so DD1 here is filled only by a column titled exactly
/// DD1.
/// </summary>
public class stepInfo
{
    public long code;
    public long map;
    public string DD1 = string.Empty;
    public string gameMode = string.Empty;
    public int enableCost;
    public int startCost;
    public string unitStatus = string.Empty;
    public string deckStatus = string.Empty;
    /// <summary>
    /// monsterPreset, presetRatio and addMonster are lists and get values only from Json columns;
    /// the other fields are scalars set by the string, int or long cases.
    /// </summary>
    public List<long> monsterPreset = new List<long>();
    public List<int> presetRatio = new List<int>();
    public List<strlong_arrlong_arrint> addMonster = new List<strlong_arrlong_arrint>();
    public int gameModeParam;
}

public class stepInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    public Dictionary<long, stepInfo> dataMap = new Dictionary<long, stepInfo>();


    public stepInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("stepInfo", SetData);
    }
    public void Add(stepInfo item)
    {
        // On a repeated code the entry is replaced, not rejected.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // The value is reinterpreted as unsigned: a stored short of -2 comes back as 65534.
        ushort returnData = (ushort)(System.BitConverter.ToInt16(fileBytes, curReadSize));
        curReadSize += System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.UInt16));
        return returnData;
    }
    public string GetReadStringData(int length)
    {
        // The bytes are decoded as UTF-8 with no terminator, so the preceding length is the only
        // bound on each string.
        string returnData = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return returnData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out stepInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None stepInfo data By ID" + id.ToString());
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

        // A file starting with a column count of 0 reads no titles, and each row then has zero
        // cells.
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
        for (int row = 1; row < rowCount; row++)
        {
            // The same list instance serves every row; DataMatching copies the values into fields
            // through SetValue before the next row clears it.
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
        stepInfo tableData = new stepInfo();
        System.Type infoType = typeof(stepInfo);
        // The binding flags include non-public and static fields, so any such field on stepInfo
        // whose name equals a column title would also be set.
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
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
                                // bool.TryParse accepts True or False in any letter case; any
                                // other text yields false.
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
                                long.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "Json":
                            {
                                object json;
                                // json holds whatever DivideData produced for the type named after
                                // ':', and SetValue needs it to be assignable to the field's type.
                                StringToDataParse.Get().DivideData(typeText[1], dataValue[titleIndex], out json);
                                myFieldInfo[fieldIndex].SetValue(tableData, json);
                            }
                            break;
                    }
                }
            }
        }
        Add(tableData);
    }
}
