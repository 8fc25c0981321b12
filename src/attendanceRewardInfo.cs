/*
 * Turns the attendanceRewardInfo binary table into attendanceRewardInfo records held in dataMap
 * under their code. The constructor asks FileManager for the table and gives it SetData as the
 * callback. SetData copies the stream into fileBytes and walks it with two cursor-advancing
 * readers, first through the column header and then through the rows. Each row's strings go to
 * DataMatching, which converts them by column type and assigns them to same-named fields before
 * Add stores the record. IsContainKey and GetData read dataMap until ClearData sets it to null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Filled only by reflection in DataMatching, which matches table column names to these field names
/// exactly, so renaming a field stops that column from loading; fields with no column keep their
/// initial values, such as empty strings and an empty list.
/// </summary>
public class attendanceRewardInfo
{
    public long code;
    public long baseEventCode;
    public long order;
    public string dd1 = string.Empty;
    /// <summary>
    /// A list field can be set only from a Json column, since the other conversions produce string,
    /// bool, int or long values.
    /// </summary>
    public List<longint> reward = new List<longint>();
    public string dd2 = string.Empty;
    public string icon = string.Empty; // icon
}

public class attendanceRewardInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Shared by both readers; every call advances it by the bytes consumed, which is how
    /// consecutive values are found without any separators.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    /// <summary>
    /// Keyed by each record's code field, which DataMatching fills from the column named code.
    /// </summary>
    public Dictionary<long, attendanceRewardInfo> dataMap = new Dictionary<long, attendanceRewardInfo>();

	public attendanceRewardInfoTable()
    {   
        FileManager.Get().OpenTableFileBinary("attendanceRewardInfo", SetData);
    }

    public void Add(attendanceRewardInfo item)
    {
        // A later row with the same code overwrites the earlier one without warning.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // Example on a little-endian platform: bytes 0x2C 0x01 give 300, and the cursor moves 2
        // bytes.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // Decodes exactly length bytes as UTF-8; a length of 0 yields an empty string and leaves
        // the cursor where it was.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out attendanceRewardInfo data)
    {
        // A missing id logs a warning and returns false, leaving data null.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None attendanceRewardInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    public void ClearData()
    {
        if (dataMap != null)
            dataMap.Clear();
        // Clearing before nulling empties the dictionary for any other code still holding a
        // reference to it.
        dataMap = null;
    }
    
    /// <summary>
    /// Copies the whole stream into fileBytes first, so all later reads index the array, not the
    /// stream.
    /// </summary>
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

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

        // Reads one fewer row than the stored count, e.g. a count of 3 loads 2 records.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            // The same list serves every row, so DataMatching must finish with it before the next
            // row's values are read.
            dataValue.Clear();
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
        attendanceRewardInfo infoData = new attendanceRewardInfo();
        Type tempType = typeof(attendanceRewardInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    // A type text of "long" splits into one part; a Json type text needs a second
                    // part after ':' because typeSub[1] is read.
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
                                // TryParse failure leaves 0, e.g. "3.5" or a number beyond int's
                                // range gives 0.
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
                                // The object produced by StringToDataParse is assigned to the
                                // field as is, so its runtime type must fit the field's declared
                                // type.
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

        // Stores the record even when no column matched, in which case it lands under code 0.
        this.Add(infoData);
    }
}
