/*
 * Loads a binary table through FileManager and turns each row read into an sModeRewardInfo keyed
 * by its code. The constructor hands SetData to OpenTableFileBinary as the callback. SetData
 * copies the stream into fileBytes and walks it with one shared cursor, curReadSize, which
 * GetReadShortData and GetReadStringData both advance. It reads the column names and type strings
 * first, then gathers each row's cells into dataValue for DataMatching, which fills fields by
 * reflection and stores the record through Add. GetData and IsContainKey answer lookups until
 * ClearData drops the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

public class sModeRewardInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    /// <summary>
    /// Offset of the next unread byte in fileBytes, shared by both read helpers; it only moves
    /// forward, so the helpers must be called in the exact order the file lays out its values.
    /// </summary>
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    public Dictionary<long, sModeRewardInfo> dataMap = new Dictionary<long, sModeRewardInfo>();


    public sModeRewardInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("sModeRewardInfo", SetData);
    }
    public void Add(sModeRewardInfo item)
    {
        // Writing through the indexer replaces any earlier entry, so with duplicate codes the last
        // row read wins; a row whose columns never set code is stored under 0.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // BitConverter reads two bytes in the platform's byte order and the cast reinterprets them
        // as unsigned, so counts and lengths run 0 to 65535: on a little-endian machine bytes FF
        // FF give -1 as a short and 65535 here.
        ushort returnData = (ushort)(System.BitConverter.ToInt16(fileBytes, curReadSize));
        curReadSize += System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.UInt16));
        return returnData;
    }
    public string GetReadStringData(int length)
    {
        // length counts UTF-8 bytes, not characters, so a three-byte character needs a length of
        // 3; a length that runs past the end of fileBytes throws.
        string returnData = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return returnData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out sModeRewardInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None sModeRewardInfo data By ID" + id.ToString());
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
        // The map ends up null rather than empty, and Add, GetData and IsContainKey all
        // dereference it, so this has to be the last call.
        dataMap = null;
    }

    public void SetData(System.IO.MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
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
        // The loop starts at 1, so a stored row count of 3 reads two rows; each row is
        // varTypeCount cells in column order, each a ushort length followed by that many UTF-8
        // bytes.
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
        sModeRewardInfo tableData = new sModeRewardInfo();
        System.Type infoType = typeof(sModeRewardInfo);
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
                if (myFieldInfo[fieldIndex].Name == datatitle[titleIndex].dataName)
                {
                    // Only the part before ':' picks the conversion, and a type outside the five
                    // cases leaves the field at its initializer; a Json column must carry a part
                    // after ':' or typeText[1] is out of range.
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
                                long.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "Json":
                            {
                                object json;
                                // DivideData's result goes to SetValue as is, so it has to be
                                // assignable to the field's type.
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
