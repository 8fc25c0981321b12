/*
 * Loads the commonInfo table, records of a code, a long param and one string, into dataMap keyed
 * by code. The constructor requests the table from FileManager with SetData as the callback;
 * SetData decodes the header and rows with cursor-based readers and passes each row to
 * DataMatching, which fills a commonInfo by reflection and stores it with Add. IsContainKey and
 * GetData answer lookups until ClearData nulls the map.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Both long fields need "long" columns so that the parsed value can be assigned to them; DD1 takes
/// a string column.
/// </summary>
public class commonInfo
{
    public long code; // code
    public long param; // param
    public string DD1 = string.Empty; // D1
}

public class commonInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Never reset here, so each read continues exactly where the previous one stopped.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    /// <summary>
    /// Holds the current row's values in header order; cleared at the start of each row.
    /// </summary>
    private List<string> dataValue;

    public Dictionary<long, commonInfo> dataMap = new Dictionary<long, commonInfo>();

	public commonInfoTable()
    {   
        // The string "commonInfo" is the table name passed to FileManager; loading happens in the
        // SetData callback.
        FileManager.Get().OpenTableFileBinary("commonInfo", SetData);
    }

    public void Add(commonInfo item)
    {
        // Uses the code read from the row, so records are retrievable by that code only.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // Example on a little-endian platform: bytes 0x05 0x00 give 5, so the next value is 5
        // bytes long.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // Example: a prefix of 4 followed by the ASCII bytes of "abcd" returns "abcd" and moves
        // the cursor 4 bytes.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out commonInfo data)
    {
        // Returns false and logs when the code is absent; data then holds null.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None commonInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    public void ClearData()
    {
        if (dataMap != null)
            dataMap.Clear();
        // Afterwards every dictionary access in this class throws, since nothing recreates
        // dataMap.
        dataMap = null;
    }
    
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // The whole stream is read in one call into a buffer of its full length.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Example: a count of 3 means three name/type pairs, such as code, param and DD1, follow
        // before the row count.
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

        // Loop bound is exclusive and starts at 1, so a stored count of 4 gives 3 records.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            dataValue.Clear();
            // Reads exactly titleCount values per row, so every row must carry a value for each
            // column.
            for (int colData = 0; colData < titleCount; ++colData)
            {
                int length = GetReadShortData();
                string value = GetReadStringData(length);
                dataValue.Add(value);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        commonInfo infoData = new commonInfo();
        Type tempType = typeof(commonInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // Instance fields only, public or not; static fields are never matched.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                // A column with no same-named field is ignored, and so is a field with no column.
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
                                // Example: param "-15" yields -15; "15.0" fails to parse and
                                // yields 0.
                                long.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "Json":
                            {
                                object val;
                                // The text after ':' in the type tells the parser what to build;
                                // the result goes straight into the field.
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

        // Each row's record is stored immediately, so a later duplicate code overwrites it.
        this.Add(infoData);
    }
}
