/*
 * Populates dataMap with skillFeatureInfo objects read from the binary "skillFeatureInfo" table,
 * keyed by code. SetData, handed to FileManager by the constructor, reads the stream into a byte
 * array and parses the column definitions. It then parses each row and passes it to DataMatching.
 * That method assigns each cell to the same-named field of a new object according to the column's
 * type tag and hands the object to Add. Lookups afterwards go through GetData, which logs when a
 * code is absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Reflection;
using System;

public class skillFeatureInfo
{
    public long code;
    /// <summary>
    /// Declared long, so its column must be tagged "long". An "int" tag would make SetValue throw
    /// rather than widen.
    /// </summary>
    public long param2;
    public long param3;
    public string DD1 = string.Empty;
    public string type = string.Empty;
    public string param0 = string.Empty;
    public string param1 = string.Empty;
    /// <summary>
    /// Only a "Json" column can fill this list. Without one it keeps the empty list created here.
    /// </summary>
    public List<long> activeConditionCode = new List<long>();
}

public class skillFeatureInfoTable // 스킬 부가기능 정보
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    /// <summary>
    /// curReadSize starts at 0 and only grows while SetData decodes the buffer.
    /// </summary>
    private int readSize = 0, curReadSize = 0;

    private List<dataTitle> varTitle = null;
    private List<string> dataValue = null;


    public Dictionary<long, skillFeatureInfo> dataMap = new Dictionary<long, skillFeatureInfo>();

    public skillFeatureInfoTable() // 세팅
    {
        FileManager.Get().OpenTableFileBinary("skillFeatureInfo", SetData);
    }

    public void Add(skillFeatureInfo item)
    {
        // A code seen twice keeps the later row's record.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Interprets two bytes in the machine's byte order, so on a little-endian device bytes 03
        // 00 give 3.
        var value = System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return (ushort)value;
    }

    public string GetReadStringData(int length)
    {
        // Advances by the byte length, which for non-ASCII text exceeds the character count.
        var value = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length); //UTF8 : 한글, UNICODE: 영어
        curReadSize += length;
        return value;
    }
    public bool IsContainKey(long id)
    {
        if (dataMap.ContainsKey(id))
        {
            return true;
        }
        return false;
    }

    public bool GetData(long id, out skillFeatureInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None skillFeatureInfo data By ID" + id);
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

    public void SetData(MemoryStream stream)
    {
        this.fStream = stream;

        fileBytes = new byte[this.fStream.Length];
        this.readSize = this.fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Columns are read once, and their order defines which position each row value belongs to.
        int titleCnt = GetReadShortData();

        for (int n = 0; n < titleCnt; n++)
        {
            int len = GetReadShortData();
            string dataStr = GetReadStringData(len);
            int typeLen = GetReadShortData();
            string typeStr = GetReadStringData(typeLen);

            dataTitle tmp = new dataTitle();
            tmp.dataName = dataStr;
            tmp.dataType = typeStr;

            varTitle.Add(tmp);
        }

        int maxCnt = GetReadShortData();

        // Reads maxCnt - 1 rows, so a value of 10 loads nine.
        for (int m = 1; m < maxCnt; m++)
        {
            dataValue.Clear();
            for (int n = 0; n < titleCnt; n++)
            {
                int len = GetReadShortData();
                string dataStr = GetReadStringData(len);
                dataValue.Add(dataStr);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        skillFeatureInfo tmp = new skillFeatureInfo();
        Type type = typeof(skillFeatureInfo);
        FieldInfo[] infos = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        char splitChar = ':';

        for (int j = 0; j < datatitle.Count; j++)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i].Name == datatitle[j].dataName)
                {
                    // Splitting on ':' lets a "Json" tag carry a second part for DivideData. Other
                    // tags use only the first part.
                    string[] typeData = datatitle[j].dataType.Split(splitChar);

                    switch (typeData[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[j];
                            infos[i].SetValue(tmp, strValue);
                            break;
                        case "bool":
                            bool boolValue = false;
                            bool.TryParse(dataValue[j], out boolValue);
                            infos[i].SetValue(tmp, boolValue);
                            break;
                        case "int":
                            int intValue = 0;
                            int.TryParse(dataValue[j], out intValue);
                            infos[i].SetValue(tmp, intValue);
                            break;
                        case "long":
                            long longValue = 0;
                            // Non-numeric text leaves 0, so a bad code cell files the record under
                            // key 0.
                            long.TryParse(dataValue[j], out longValue);
                            infos[i].SetValue(tmp, longValue);
                            break;
                        case "Json":
                            object obj;
                            StringToDataParse.Get().DivideData(typeData[1], dataValue[j],out obj);
                            infos[i].SetValue(tmp, obj);
                            break;
                    }
                }
            }
        }

        // The record is stored even if no column matched any field. In that case it lands at key 0
        // with initializer defaults.
        Add(tmp);
    }
}
