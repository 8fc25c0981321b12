/*
 * Loads helpToolInfo rows from a binary table into dataMap, keyed by each row's code. The
 * constructor gives SetData to FileManager. SetData buffers the stream and reads it sequentially,
 * with GetReadShortData and GetReadStringData each advancing curReadSize past what they consume.
 * The header lists column names with type strings, and each row after it holds one length-prefixed
 * cell per column. DataMatching assigns each cell to the matching public field of a new
 * helpToolInfo before Add files it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;

/// <summary>
/// 도움 하위 상세 주제 데이터 테이블
/// </summary>
public class helpToolInfoTable
{
    // 데이터 버퍼
    private MemoryStream fStream;
    private byte[] fileBytes;

    // 읽기위한 사이즈 값들
    private int readSize;
    private int curReadSize;

    // 데이터 타이틀
    private List<dataTitle> varTitle;
    private List<string> dataValue;

    public Dictionary<long, helpToolInfo> dataMap = new Dictionary<long, helpToolInfo>();

    public helpToolInfoTable()
    {
        // Nothing is in dataMap until FileManager calls back into SetData.
        FileManager.Get().OpenTableFileBinary("helpToolInfo", SetData);
	}
			
	public void Add(helpToolInfo item)
    {
        // Replaces any entry with the same code instead of throwing, unlike Dictionary.Add.
        dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // Reads two bytes in host byte order as a signed value, then casts to ushort, so lengths
        // up to 65535 are possible. The cursor then moves by 2.
        ushort nLength = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return nLength;
    }

    public string GetReadStringData(int length)
    {
        // Advances by the byte count, which for non-ASCII UTF-8 text exceeds the resulting string
        // length.
        string strString = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return strString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
			
	public bool GetData(long id, out helpToolInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // Leaves data null, logs the missing id and returns false so the caller can branch.
            UnityEngine.Debug.LogWarning("None helpToolInfo data By ID" + id);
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
        // After this, IsContainKey, GetData and Add throw because dataMap is null.
        dataMap = null;
    }			

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // The buffer spans the stream's full Length, and curReadSize indexes into it from here on.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);
        varTitle = new List<dataTitle>();		
        dataValue = new List<string>();

        // 데이터 타이틀 갯수 가져오기
        ushort titleCount = GetReadShortData();

        // 데이터 타이틀 가져오기
        for (int i = 0; i < titleCount; i++)
        {
            // 데이터 이름 데이터 타입 가져오기
            ushort dataNameSize = GetReadShortData();
            string dataName = GetReadStringData(dataNameSize);
            ushort dataTypeSize = GetReadShortData();
            string dataType = GetReadStringData(dataTypeSize);

            // 데이터 타이틀 데이터 저장
            dataTitle curTitle = new dataTitle();
            curTitle.dataName = dataName;
            curTitle.dataType = dataType;
            varTitle.Add(curTitle);
        }

        // 데이터 로우 갯수 가져오기
        ushort rowCout = GetReadShortData();

        // 로우 갯수만큼 데이터 저장
        for (int i = 1; i < rowCout; i++)
        {
            // 다음 데이터
            dataValue.Clear();
            // The enclosing loop begins at 1, so a stored count of 10 reads 9 rows.
            for (int j = 0; j < titleCount; j++)
            {
                ushort dataLenth = GetReadShortData();
                string data = GetReadStringData(dataLenth);
                dataValue.Add(data);
            }
            // Called once per row with the reused dataValue list, which the next iteration clears.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        helpToolInfo curData = new helpToolInfo();
        Type varType = typeof(helpToolInfo);
        FieldInfo[] varInfo;
        // Public instance and static fields of helpToolInfo are candidates for each column.
        varInfo = varType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
        char typeSplit = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            // 클래스 내부 이름과 데이터 타이틀 이름이 같으면 데이터 값을 넣어준다.
            for (int j = 0; j < varInfo.Length; j++)
            {
                // Names must match exactly and case-sensitively, so a column named "Title" would
                // not fill title.
                if (varInfo[j].Name == datatitle[i].dataName)
                {
                    string[] tData;
                    tData = datatitle[i].dataType.Split(typeSplit);
                    // Dispatches on the type name before any ':'; unknown names leave the field at
                    // its default.
                    switch (tData[0])
                    {
                        case "string":
                            string parseStr = string.Empty;
                            parseStr = dataValue[i];
                            varInfo[j].SetValue(curData, parseStr);
                            break;
                        case "bool":
                            bool parseBool = false;
                            bool.TryParse(dataValue[i], out parseBool);
                            varInfo[j].SetValue(curData, parseBool);
                            break;
                        case "int":
                            int parseInt = 0;
                            // A parse failure yields 0 rather than an exception, so an empty cell
                            // stores 0.
                            int.TryParse(dataValue[i], out parseInt);
                            varInfo[j].SetValue(curData, parseInt);
                            break;
                        case "long":
                            long prsLong = 0;
                            long.TryParse(dataValue[i], out prsLong);
                            varInfo[j].SetValue(curData, prsLong);
                            break;
                        case "Json":
                            object setParseData;
                            // Requires a ':' in the type string to supply tData[1]. The object
                            // DivideData outputs is assigned as-is.
                            StringToDataParse.Get().DivideData(tData[1], dataValue[i], out setParseData);
                            varInfo[j].SetValue(curData, setParseData);
                            break;
                    }
                }
            }
        }
        // A row lacking a code column is filed under 0.
        Add(curData);
    }
}
