/*
 * Loads the attendanceInfo table from a binary stream supplied by FileManager into dataMap, a
 * dictionary of attendanceInfo records keyed by code, and answers lookups from it. SetData reads a
 * header of column names and type texts, then every row's values, and passes each row to
 * DataMatching, which fills a new record by reflection and stores it through Add. GetReadShortData
 * and GetReadStringData share the cursor curReadSize over fileBytes, so they must be called in the
 * exact order the data was written. ClearData ends the table's use by dropping dataMap.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

public class attendanceDayInfo
{
    public long code; // 보상 일차
    public string dd = string.Empty; // 0 - UI % 1 - 재화 획득 % 2 - UI - evnet % 3 - 출석 보상
    public long baseEventCode; // 출석부 이벤트 코드
    public long order; // 출석 체크 인덱스
    public System.Collections.Generic.List<longint> reward = new System.Collections.Generic.List<longint>(); // 보상 리스트
    public string icon = string.Empty; // 달력 아이콘
    public string dd1 = string.Empty; // 출석
}

public class attendanceInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Byte offset of the next unread value in fileBytes; it starts at 0 and only moves forward as
    /// values are read.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    /// <summary>
    /// Scratch list reused for every row: it is cleared before each row is read and indexed by
    /// column position in DataMatching.
    /// </summary>
    private List<string> dataValue;

    public Dictionary<long, attendanceInfo> dataMap = new Dictionary<long, attendanceInfo>();

	/// <summary>
	/// Passes SetData as the callback that receives the "attendanceInfo" table stream, so dataMap
	/// is filled by SetData rather than here.
	/// </summary>
	public attendanceInfoTable()
    {   
        FileManager.Get().OpenTableFileBinary("attendanceInfo", SetData);
    }

    /// <summary>
    /// Indexer assignment replaces any earlier record with the same code, so a duplicated code
    /// keeps the last row read.
    /// </summary>
    public void Add(attendanceInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // Reads two bytes as a signed short in the platform's byte order and reinterprets them as
        // unsigned, so bytes meaning -1 become 65535 and a length is never negative.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // The length counts bytes, not characters: a 6-byte run holding two Korean syllables
        // yields a 2-character string.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out attendanceInfo data)
    {
        // On a miss TryGetValue leaves data null, so callers must check the returned flag before
        // using it.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None attendanceInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
    public void ClearData()
    {
        if (dataMap != null)
            dataMap.Clear();
        // After this dataMap is null, so IsContainKey, GetData and Add throw
        // NullReferenceException from then on.
        dataMap = null;
    }
    
    /// <summary>
    /// Layout read here: a ushort column count; per column a ushort-prefixed UTF-8 name and a
    /// ushort-prefixed UTF-8 type text; a ushort row count; then per row one ushort-prefixed UTF-8
    /// value for each column.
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

        // Starts at 1, so a stored count of N yields N-1 rows, e.g. 5 gives 4 records and 0 or 1
        // gives none.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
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

    /// <summary>
    /// Column i of datatitle pairs with value i of dataValue; a column whose name matches no field
    /// of attendanceInfo is skipped.
    /// </summary>
    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        attendanceInfo infoData = new attendanceInfo();
        Type tempType = typeof(attendanceInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // NonPublic lets private instance fields be filled too, as long as their names match a
        // column exactly.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    // The part before ':' picks the conversion; for Json types the part after it
                    // is handed to the parser.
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
                                // A failed parse leaves false, e.g. "1" or "" gives false, while
                                // "true" in any letter case gives true.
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
                        // Unrecognized type texts leave the field at its initialized value.
                        default:
                            break;
                    }
                }
            }
        }

        this.Add(infoData);
    }
}
