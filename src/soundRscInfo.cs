/*
 * Declares soundRscInfo, a three-field record of a long code and two strings, and
 * soundRscInfoTable, which loads the "soundRscInfo" binary table into a dictionary keyed by code.
 * The constructor passes SetData to FileManager.OpenTableFileBinary. SetData copies the stream,
 * reads column names and type strings, then feeds each row's cells to DataMatching, which assigns
 * matching fields by reflection and calls Add. The two read helpers share the curReadSize cursor,
 * so parsing is strictly sequential.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using UnityEngine;

/// <summary>
/// Each field here is a long or a string, so the string and long cases are enough to fill this
/// type.
/// </summary>
public class soundRscInfo
{
    public long code;
    public string soundCodeName = string.Empty;
    public string name = string.Empty;
}

public class soundRscInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    /// <summary>
    /// Keys come from each record's code field, so lookups use the same numbers as the table's code
    /// column.
    /// </summary>
    public Dictionary<long, soundRscInfo> dataMap = new Dictionary<long, soundRscInfo>();


    public soundRscInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("soundRscInfo", SetData);
    }
    public void Add(soundRscInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort returnData = (ushort)(System.BitConverter.ToInt16(fileBytes, curReadSize));
        // Marshal.SizeOf of UInt16 is 2, matching the two bytes ToInt16 just consumed.
        curReadSize += System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.UInt16));
        return returnData;
    }
    public string GetReadStringData(int length)
    {
        // Example: with the cursor at 10, a length of 5 over the bytes of "click" returns "click"
        // and leaves the cursor at 15.
        string returnData = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return returnData;
    }

    public bool IsContainKey(long id)
    {
        // Unlike GetData, this check logs nothing on a miss, which suits testing for codes that
        // may be absent.
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out soundRscInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None soundRscInfo data By ID" + id.ToString());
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
        // fileBytes is sized to the full stream length and filled starting from the stream's
        // current position.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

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
        // Each row read here leads to one Add call, so a stored count of 4 yields three records.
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
        soundRscInfo tableData = new soundRscInfo();
        System.Type infoType = typeof(soundRscInfo);
        // Trace: for a column titled code typed long with cell "105", the code field is found,
        // long.TryParse gives 105 and Add stores the record under key 105; a cell of "abc" would
        // store it under 0 instead.
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
                if (myFieldInfo[fieldIndex].Name == datatitle[titleIndex].dataName)
                {
                    // Only the part before ':' selects the case; a type outside the five cases
                    // leaves its field unchanged.
                    string[] typeText = datatitle[titleIndex].dataType.Split(splitChar);
                    switch (typeText[0])
                    {
                        case "string":
                            {
                                string data = string.Empty;
                                // String cells are stored as decoded, without trimming or
                                // conversion.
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
        Add(tableData);
    }
}
