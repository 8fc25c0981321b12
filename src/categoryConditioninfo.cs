/*
 * Reads the categoryConditioninfo table into categoryConditioninfo records keyed by code. Column
 * headers, a name plus a type text each, are read once in SetData and reused for every row. Row
 * values are collected into the shared dataValue list and handed to DataMatching, which writes
 * them into same-named fields and stores the record with Add. Every length-prefixed value in the
 * stream is read through the same forward-only offset, curReadSize.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Each field's name must equal a column name for DataMatching to fill it, and the column's type
/// text should name the field's own type, since the converted value is assigned to it directly.
/// </summary>
public class categoryConditioninfo
{
    public long code; // 이벤트 카테고리 코드
    public string dd = string.Empty; // 이벤트 카테고리
    /// <summary>
    /// Kept as the raw column text; nothing in this loader parses it into a time.
    /// </summary>
    public string durStart = string.Empty; // 이벤트 기간 시작
    public string durEnd = string.Empty; // 이벤트 기간 끝
}

public class categoryConditioninfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    /// <summary>
    /// Public and replaceable; ClearData sets it to null.
    /// </summary>
    public Dictionary<long, categoryConditioninfo> dataMap = new Dictionary<long, categoryConditioninfo>();

	/// <summary>
	/// Only starts loading; the table is usable once FileManager has invoked SetData with the
	/// stream.
	/// </summary>
	public categoryConditioninfoTable()
    {   
        FileManager.Get().OpenTableFileBinary("categoryConditioninfo", SetData);
    }

    public void Add(categoryConditioninfo item)
    {
        // Keyed by code; duplicates keep the last row loaded.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // The cast to ushort keeps values in 0 to 65535, so a count or length above 32767 still
        // reads as positive.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // Bytes that are not valid UTF-8 decode to replacement characters rather than failing.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out categoryConditioninfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None categoryConditioninfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Use only when the table is no longer needed: afterwards dataMap is null and lookups throw.
    /// </summary>
    public void ClearData()
    {
        if (dataMap != null)
            dataMap.Clear();
        dataMap = null;
    }
    
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // readSize records how many bytes Read actually returned; the loop below relies on the
        // counts inside the data, not on readSize.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Both this count and the row count below are 16-bit, so a table holds at most 65535
        // columns and 65534 rows.
        int titleCount = GetReadShortData(); // title count
        for (int i = 0; i < titleCount; ++i)
        {
            int length = GetReadShortData();
            string name = GetReadStringData(length);
            int length2 = GetReadShortData();
            string type = GetReadStringData(length2);

            dataTitle single = new dataTitle();
            single.dataName = name;
            single.dataType = type;
            varTitle.Add(single);
        }
        // data info
        int rowDataCount = GetReadShortData(); // row Data Count

        // Index 0 is skipped, so a stored count of 1 produces no records.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            dataValue.Clear();
            for (int colData = 0; colData < titleCount; ++colData)
            {
                int length = GetReadShortData();
                string value = GetReadStringData(length);
                dataValue.Add(value);
            }
            // DataMatching receives the same header list for every row, so column order in the
            // header fixes the order of values in each row.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        categoryConditioninfo infoData = new categoryConditioninfo();
        Type tempType = typeof(categoryConditioninfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // The field list is fetched for every row; the nested loop compares each column name with
        // each field name.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                // Name comparison is ordinal and case-sensitive, so a column named "Code" would
                // not fill code.
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    string[] typeSub = datatitle[i].dataType.Split(seperateChar);
                    switch (typeSub[0])
                    {
                        case "string":
                            {
                                string val = string.Empty;
                                val = dataValue[i];
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "bool":
                            {
                                bool val = false;
                                bool.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "int":
                            {
                                int val = 0;
                                int.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "long":
                            {
                                long val = 0;
                                // Example: "2001" yields 2001; "2001a" fails to parse and yields
                                // 0.
                                long.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "Json":
                            {
                                object val;
                                // typeSub[1] names what the parser should build from the column
                                // text.
                                StringToDataParse.Get().DivideData(typeSub[1], dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // Add runs once per row, after all columns have been applied.
        this.Add(infoData);
    }
}
