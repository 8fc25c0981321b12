/*
 * Loads the communityInfo table into dataMap, mapping each code to a record with a link text, a
 * list of language strings and one more string. SetData decodes the header of column names and
 * type texts, then the rows, from the stream FileManager supplies. DataMatching fills a
 * communityInfo per row by matching those names to fields and converting by type text, and Add
 * stores it. Lookups through IsContainKey and GetData work until ClearData nulls the map.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Field names must equal the column names exactly; linkURL and DD1 take the column text unchanged.
/// </summary>
public class communityInfo
{
    public long code; // 넘버
    public string linkURL = string.Empty; // 커뮤니티 url
    /// <summary>
    /// Being a list, this can only be filled from a Json column whose parsed object is a list of
    /// strings; without one it stays empty.
    /// </summary>
    public System.Collections.Generic.List<string> languageSelect = new System.Collections.Generic.List<string>(); // 잉글리쉬, 한글, 노말, 타이, 일본어, 러시아어
    public string DD1 = string.Empty;
}

public class communityInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    /// <summary>
    /// Records are reachable only by their code; ClearData sets this to null.
    /// </summary>
    public Dictionary<long, communityInfo> dataMap = new Dictionary<long, communityInfo>();

	public communityInfoTable()
    {   
        // SetData is passed as the callback that fills dataMap from the "communityInfo" table.
        FileManager.Get().OpenTableFileBinary("communityInfo", SetData);
    }

    public void Add(communityInfo item)
    {
        // Duplicate codes overwrite, so the last matching row wins.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // Returns values from 0 to 65535; the cursor always moves 2 bytes.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // A URL of 30 ASCII characters needs a prefix of 30, but each non-ASCII character adds
        // more than one byte.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        // Checks presence without logging, unlike GetData.
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out communityInfo data)
    {
        // data is null when the code is missing, and a warning naming the id is logged.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None communityInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    public void ClearData()
    {
        // The dictionary is emptied and then dropped; it is not rebuilt afterwards.
        if (dataMap != null)
            dataMap.Clear();
        dataMap = null;
    }
    
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // readSize keeps the byte count Read reported; decoding below uses the counts in the data
        // instead.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Header first: the number of columns, then for each a length-prefixed name and a
        // length-prefixed type text.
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

        // Index 0 is never read, so a stored count of 2 yields one record.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            dataValue.Clear();
            for (int colData = 0; colData < titleCount; ++colData)
            {
                int length = GetReadShortData();
                string value = GetReadStringData(length);
                dataValue.Add(value);
            }
            // The same header and value lists are passed for every row; DataMatching reads them
            // before the next row overwrites dataValue.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        communityInfo infoData = new communityInfo();
        Type tempType = typeof(communityInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // Includes private instance fields, so those are filled too when a column carries their
        // name.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    // Example: a type text "string" gives one part and selects the string branch;
                    // a Json type text passes its second part to the parser.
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
                                // Parse failure leaves 0; for example, an empty value gives 0.
                                int.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "long":
                            {
                                long val = 0;
                                long.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "Json":
                            {
                                object val;
                                // The parsed object is assigned as is, so its runtime type must
                                // match the field's type.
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

        // Stores the filled record under its code, replacing any earlier record with that code.
        this.Add(infoData);
    }
}
