/*
 * Builds the chapterInfo lookup table from a binary stream. SetData decodes the column header and
 * the row strings, DataMatching turns each row into a chapterInfo by matching column names to
 * field names through reflection, and Add files it in dataMap under its code. Scalar columns are
 * parsed with TryParse, while list fields can only be filled from Json columns, which
 * StringToDataParse converts. Lookups go through IsContainKey and GetData until ClearData discards
 * the map.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Filled by chapterInfoTable.DataMatching: int fields expect "int" columns, long fields "long"
/// columns, and the list fields Json columns whose parsed object is a list of the same element
/// type.
/// </summary>
public class chapterInfo
{
    public long code; // 인덱스 값
    public int chapterOpenRank; // 오픈 랭크
    /// <summary>
    /// Starts as an empty list, so a table without this column leaves it empty rather than null.
    /// </summary>
    public System.Collections.Generic.List<long> act = new System.Collections.Generic.List<long>(); // 액트에 속하는 챕터 리스트
    public System.Collections.Generic.List<long> stageLocation = new System.Collections.Generic.List<long>(); // 스테이지 분포 버섯 지도상 좌표
    public long exploreTime; // 탐험 제한 시간
    public long exploreGold; // 탐험보상 기본 골드 - 7
    public int exploreGoldMod; // 탐험보상 골드 증감 비율
    public System.Collections.Generic.List<long> exploreRewardSet = new System.Collections.Generic.List<long>(); // 랜덤아이템 무더기 - 별 3개
    public System.Collections.Generic.List<int> exploreRewardSetRatio1 = new System.Collections.Generic.List<int>(); // 무더기별 획득 비율 - 별 1개
    public System.Collections.Generic.List<int> exploreRewardSetRatio2 = new System.Collections.Generic.List<int>(); // 무더기별 획득 비율 - 별 2개
    public System.Collections.Generic.List<int> exploreRewardSetRatio3 = new System.Collections.Generic.List<int>(); // 무더기별 획득 비율 - 별 3개
    public System.Collections.Generic.List<int> exploreRewardSetMod = new System.Collections.Generic.List<int>(); // 탐험보상 능률 증감 비율
    public System.Collections.Generic.List<long> exploreRewardUI = new System.Collections.Generic.List<long>(); // 오른쪽에 출력되는 순서별 보상 내용
    /// <summary>
    /// Left at 0 when the column is absent or its text does not parse as an int.
    /// </summary>
    public int minPower; // 챕터 최소 전투력
    public int maxPower; // 챕터 최대 전투력
}

public class chapterInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
    private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    /// <summary>
    /// One entry per distinct code; rows sharing a code collapse into the last one.
    /// </summary>
    public Dictionary<long, chapterInfo> dataMap = new Dictionary<long, chapterInfo>();

	public chapterInfoTable()
    {   
        // The table is requested by the name "chapterInfo", and SetData, given as the callback,
        // fills dataMap.
        FileManager.Get().OpenTableFileBinary("chapterInfo", SetData);
    }

    public void Add(chapterInfo item)
    {
        // Overwrites silently, so there is no error on duplicate codes.
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        ushort readData;
        // Two bytes are consumed per call whatever the value; BitConverter uses the platform's
        // byte order.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(short);
        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;
        // Reads a byte count, not a character count, so multibyte UTF-8 text needs a larger prefix
        // than its string length.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readData;
    }

    public bool IsContainKey(long id)
    {
        // A pure existence check with no logging, unlike GetData.
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out chapterInfo data)
    {
        // Example: if code 5 was never loaded, GetData(5, out d) logs "None chapterInfo data By
        // ID5", returns false and leaves d null.
        if (!dataMap.TryGetValue(id, out data))
        {
            UnityEngine.Debug.LogWarning("None chapterInfo data By ID" + id);
            return false;
        }
        return true;
    }
    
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
        // The bytes are copied once; afterwards the stream is only kept in fStream and is not read
        // again.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Every value in the header and rows is preceded by a 2-byte length, so a reader that
        // skips one value misaligns all later reads.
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

        // Example: a stored row count of 10 decodes rows 1 to 9, giving 9 chapterInfo records.
        for (int rowData = 1; rowData < rowDataCount; ++rowData)
        {
            dataValue.Clear();
            // Each row holds exactly one value per header column, in header order.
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
        chapterInfo infoData = new chapterInfo();
        Type tempType = typeof(chapterInfo);

        const BindingFlags FLAG = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // Includes private instance fields, so any instance field whose name matches a column can
        // be set.
        FieldInfo[] infoArr = tempType.GetFields(FLAG);

        char seperateChar = ':';
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < infoArr.Length; ++j)
            {
                if (infoArr[j].Name == datatitle[i].dataName)
                {
                    // Example: a type text "Json:X" splits into "Json" and "X", and "X" is passed
                    // to the parser together with the column text.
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
                                // Parse failure leaves false, e.g. "yes" gives false.
                                bool.TryParse(dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        case "int":
                            {
                                int val = 0;
                                // Parse failure leaves 0, e.g. a percent text such as "10%" gives
                                // 0.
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
                                // The parser returns the value through val, which is then assigned
                                // to the field as is.
                                StringToDataParse.Get().DivideData(typeSub[1], dataValue[i], out val);
                                infoArr[j].SetValue(infoData, val);
                            }
                            break;
                        // Columns with other type texts are read from the stream but never stored.
                        default:
                            break;
                    }
                }
            }
        }

        // The record is stored under the value its code field holds after all columns are applied.
        this.Add(infoData);
    }
}
