/*
 * Builds sModeRewardInfo records from the binary "sModeRewardInfo" table and indexes them by code
 * in dataMap. Construction registers SetData with FileManager. When SetData runs, it walks the
 * byte buffer with two cursor-advancing readers, first over the column header and then over the
 * rows, and hands each row to DataMatching. DataMatching fills a fresh record through reflection,
 * converting each string by its column's type tag. It stores the record via Add, where a repeated
 * code replaces the earlier entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Reflection;
using System;

public class sModeRewardInfo
{
    public long code;
    public string dd1 = string.Empty;
    /// <summary>
    /// A List&lt;longint&gt; can only be populated by a "Json" column whose DivideData result is
    /// assignable to this type. A string, bool, int or long tag here makes SetValue throw.
    /// </summary>
    public List<longint> reward = new List<longint>();
}

public class sModeRewardInfoTable // sModeRewardInfo
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0, curReadSize = 0;

    private List<dataTitle> varTitle = null;
    private List<string> dataValue = null;


    public Dictionary<long, sModeRewardInfo> dataMap = new Dictionary<long, sModeRewardInfo>();

    public sModeRewardInfoTable() // 세팅
    {
        // The callback receives the table's stream, and dataMap holds nothing until that callback
        // has run.
        FileManager.Get().OpenTableFileBinary("sModeRewardInfo", SetData);
    }

    public void Add(sModeRewardInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Needs two bytes left from curReadSize, or BitConverter throws, so a truncated file stops
        // loading partway through.
        var value = System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return (ushort)value;
    }

    public string GetReadStringData(int length)
    {
        // GetString throws if length bytes are not available. Invalid byte sequences decode to
        // replacement characters rather than failing.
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

    public bool GetData(long id, out sModeRewardInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None sModeRewardInfo data By ID" + id);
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

        for (int m = 1; m < maxCnt; m++)
        {
            // Each row must contain exactly titleCnt values in column order, since values are
            // matched to columns by position j.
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
        sModeRewardInfo tmp = new sModeRewardInfo();
        Type type = typeof(sModeRewardInfo);
        // NonPublic is included, so a private field whose name equals a column name is filled too.
        FieldInfo[] infos = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        char splitChar = ':';

        for (int j = 0; j < datatitle.Count; j++)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                if (infos[i].Name == datatitle[j].dataName)
                {
                    // A column whose tag names none of the five cases below is skipped, leaving
                    // the field's initializer value.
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
                            long.TryParse(dataValue[j], out longValue);
                            infos[i].SetValue(tmp, longValue);
                            break;
                        case "Json":
                            object obj;
                            // The part after the colon tells DivideData how to parse the value. A
                            // "Json" tag without a colon has no index 1 and throws here.
                            StringToDataParse.Get().DivideData(typeData[1], dataValue[j],out obj);
                            infos[i].SetValue(tmp, obj);
                            break;
                    }
                }
            }
        }

        Add(tmp);
    }
}
