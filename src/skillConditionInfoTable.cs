/*
 * Loads the "skillConditionInfo" binary table into dataMap, keyed by each record's code.
 * FileManager calls SetData with the table stream. SetData buffers the bytes, reads the column
 * header and then each row as strings. DataMatching copies a row into a new skillConditionInfo by
 * matching column names to its fields via reflection, and Add stores it. GetData and IsContainKey
 * serve lookups, and ClearData empties and releases the map.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Reflection;
using System;

public class skillConditionInfoTable // 스킬 발동조건 정보
{
    private MemoryStream fStream;
    /// <summary>
    /// Holds the whole file contents. The two read helpers index into it at curReadSize rather than
    /// reading the stream again.
    /// </summary>
    private byte[] fileBytes;
    private int readSize = 0, curReadSize = 0;

    /// <summary>
    /// Column names and type tags from the header, kept for matching every row.
    /// </summary>
    private List<dataTitle> varTitle = null;
    private List<string> dataValue = null;


    public Dictionary<long, skillConditionInfo> dataMap = new Dictionary<long, skillConditionInfo>();

    public skillConditionInfoTable() // 세팅
    {
        FileManager.Get().OpenTableFileBinary("skillConditionInfo", SetData);
    }

    public void Add(skillConditionInfo item)
    {
        // Keyed by code, so a later row with a code already present overwrites the earlier one.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        var value = System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return (ushort)value;
    }

    public string GetReadStringData(int length)
    {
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

    public bool GetData(long id, out skillConditionInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // The message concatenates the id directly, so id 42 logs text ending "By ID42" with
            // no separator.
            UnityEngine.Debug.LogWarning("None skillConditionInfo data By ID" + id);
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

        // After this, dataMap is null rather than empty.
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        this.fStream = stream;

        fileBytes = new byte[this.fStream.Length];
        this.readSize = this.fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // The column count comes first in the file, and every row below carries that many values.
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

        // Rows run from m = 1 through maxCnt - 1, so a stored count of 3 produces two records.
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
        skillConditionInfo tmp = new skillConditionInfo();
        Type type = typeof(skillConditionInfo);
        // The field list is fetched for every row, and only fields whose name matches a column are
        // touched.
        FieldInfo[] infos = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        char splitChar = ':';

        for (int j = 0; j < datatitle.Count; j++)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                // Matching is exact and case-sensitive, so a column named "Code" would not set a
                // field named code.
                if (infos[i].Name == datatitle[j].dataName)
                {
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
                            // bool.TryParse accepts only "true" or "false", in any letter case.
                            // Text like "1" or "yes" leaves false.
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
