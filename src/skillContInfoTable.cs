/*
 * Reads the "skillContInfo" binary table into skillContInfo records indexed by code. The
 * constructor passes SetData to FileManager as the handler for the table's stream. SetData decodes
 * a header of column names and type tags, then loops over the rows. DataMatching converts each
 * row's strings into the fields of a new record by reflection before Add files it. Both read
 * helpers share one byte cursor, so header and rows must be read in exactly the order they were
 * written.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Reflection;
using System;

public class skillContInfo
{
    public long code;
    /// <summary>
    /// Only a column tagged "bool" can fill this. An "int" tag would hand SetValue a boxed int and
    /// throw.
    /// </summary>
    public bool unique;
    /// <summary>
    /// Needs an "int" tag. A "long" column would fail in SetValue, since a boxed long is not
    /// converted to int.
    /// </summary>
    public int duration;
    public int cooldown;
    public bool coverable;
    public bool stackable;
    public int initStack;
    public int maxStack;
    public int stackSpend;
    public bool visible;
    public bool isDispel;
    /// <summary>
    /// Filled only from a column named "DD1" in upper case, so "dd1" would be skipped.
    /// </summary>
    public string DD1 = string.Empty;
    public string DD2 = string.Empty;
    /// <summary>
    /// Like the other List fields, this is set only from a "Json" column and otherwise stays the
    /// empty list.
    /// </summary>
    public List<d_strlong_arrlong> contOnEvent = new List<d_strlong_arrlong>();
    public string owner = string.Empty;
    public string benefitType = string.Empty;
    public string groupType = string.Empty;
    public List<long> activeConditionCode = new List<long>();
    public string iconName = string.Empty;
    public string effectName = string.Empty;
    public List<long> stateEffectCode = new List<long>();
}

public class skillContInfoTable // 스킬 발동에 의한 효과(지속 효과) 정보
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    /// <summary>
    /// readSize holds how many bytes the stream delivered, and curReadSize is the offset of the
    /// next byte to decode.
    /// </summary>
    private int readSize = 0, curReadSize = 0;

    private List<dataTitle> varTitle = null;
    private List<string> dataValue = null;


    /// <summary>
    /// The last row with a given code wins, since Add assigns through the indexer.
    /// </summary>
    public Dictionary<long, skillContInfo> dataMap = new Dictionary<long, skillContInfo>();

    public skillContInfoTable() // 세팅
    {
        FileManager.Get().OpenTableFileBinary("skillContInfo", SetData);
    }

    public void Add(skillContInfo item)
    {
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

    public bool GetData(long id, out skillContInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None skillContInfo data By ID" + id);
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

        // All counts and lengths are 2-byte values, so there are at most 65535 columns, rows or
        // bytes per string.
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
            // Cleared for reuse, since DataMatching has already copied the previous row's strings
            // into its record.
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
        skillContInfo tmp = new skillContInfo();
        Type type = typeof(skillContInfo);
        FieldInfo[] infos = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        char splitChar = ':';

        for (int j = 0; j < datatitle.Count; j++)
        {
            for (int i = 0; i < infos.Length; i++)
            {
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
                            bool.TryParse(dataValue[j], out boolValue);
                            infos[i].SetValue(tmp, boolValue);
                            break;
                        case "int":
                            int intValue = 0;
                            // An empty cell or out-of-range text such as "3000000000" fails
                            // int.TryParse and stores 0.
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
                            // DivideData receives the text after the colon in the tag and the raw
                            // cell, and its out object is assigned as is.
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
