/*
 * Loads the cinemaInfo table, records made of a code and two strings, into dataMap keyed by code.
 * SetData decodes the length-prefixed UTF-8 header and rows from the stream FileManager provides,
 * and DataMatching copies each row's values into same-named fields before Add stores the record.
 * Reads share one offset, so the header and the rows must be decoded in file order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// DataMatching fills these fields by exact name match with the table's columns; type and DD1 are
/// plain strings, so their column text is stored unchanged.
/// </summary>
public class cinemaInfo
{
    public long code; // 그림리스트
    public string type = string.Empty; // 다른 종족끼리 나누기 (인간, 데미, 우스티오, 데피러스, 푸쉬, 고블)
    public string DD1 = string.Empty; // 스프라이트 코드
}

public class cinemaInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Advanced by 2 for each length prefix and by the prefix's value for each string that follows.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    /// <summary>
    /// Holds one cinemaInfo per distinct code; ClearData replaces it with null.
    /// </summary>
    public Dictionary<long, cinemaInfo> dataMap = new Dictionary<long, cinemaInfo>();

	public cinemaInfoTable()
    {   
        // Hands SetData to FileManager as the receiver of the "cinemaInfo" table stream.
        FileManager.Get().OpenTableFileBinary("cinemaInfo", SetData);
    }

    public void Add(cinemaInfo item)
    {
        // A repeated code replaces the earlier record instead of adding a second one.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // BitConverter throws if fewer than 2 bytes remain at the cursor, so a truncated table
        // stops loading with an exception.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // Throws if the length runs past the end of fileBytes; otherwise the cursor moves by
        // exactly length bytes.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out cinemaInfo data)
    {
        // On failure data is null and a warning with the id is logged.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None cinemaInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    public void ClearData()
    {
        // Clears then nulls, so the table cannot be looked up again afterwards.
        if (dataMap != null)
            dataMap.Clear();
        dataMap = null;
    }
    
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // The array is sized from the stream's full Length, so the stream is expected to hold
        // exactly one table.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Column count first; each column is a name followed by its type text.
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

        // Skips index 0, so the number of rows read is the stored count minus one.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            dataValue.Clear();
            for (int colData = 0; colData < titleCount; ++colData)
            {
                int length = GetReadShortData();
                string value = GetReadStringData(length);
                dataValue.Add(value);
            }
            // Each call creates and stores one cinemaInfo from the current row.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        cinemaInfo infoData = new cinemaInfo();
        Type tempType = typeof(cinemaInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // Reflection fields are matched to columns by name, so column order need not follow field
        // order.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    // Only the first part before ':' decides the branch; a plain "string" type has
                    // no second part.
                    string[] typeSub = datatitle[i].dataType.Split(seperateChar);
                    switch (typeSub[0])
                    {
                        case "string":
                            {
                                string val = string.Empty;
                                val = dataValue[i];
                                // Strings are stored as read, including an empty string for a
                                // zero-length value.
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
                                // Parse failure yields 0, so a code column that does not parse
                                // stores the record under 0.
                                long.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "Json":
                            {
                                object val;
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

        // Runs after every column of the row has been handled.
        this.Add(infoData);
    }
}
