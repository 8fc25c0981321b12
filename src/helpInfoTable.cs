/*
 * Builds dataMap, one helpInfo per row keyed by code, from the binary helpInfo table that
 * FileManager passes to SetData. The buffer is parsed front to back through the single cursor
 * curReadSize, which GetReadShortData advances for ushort length prefixes and GetReadStringData
 * advances for UTF-8 text. A header of column names and type strings is read once. Each following
 * row is a list of cell strings that DataMatching copies onto same-named public fields. Lookups go
 * through GetData and IsContainKey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;

/// <summary>
/// 도움 데이터 테이블
/// </summary>
public class helpInfoTable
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

    public Dictionary<long, helpInfo> dataMap = new Dictionary<long, helpInfo>();

    public helpInfoTable()
    {
        // SetData is the callback, so lookups before it runs find an empty map.
        FileManager.Get().OpenTableFileBinary("helpInfo", SetData);
	}
			
	public void Add(helpInfo item)
    {
        // Duplicate codes do not throw; the row parsed last wins.
        dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // ToInt16 uses the platform byte order, and the cast to ushort maps a short of -1 to
        // 65535. The cursor then moves 2 bytes.
        ushort nLength = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return nLength;
    }

    public string GetReadStringData(int length)
    {
        // Throws if length bytes are not left in fileBytes past the cursor.
        string strString = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return strString;
    }

    public bool IsContainKey(long id)
    {
        // Throws once ClearData has set dataMap to null.
        return dataMap.ContainsKey(id);
    }
			
	public bool GetData(long id, out helpInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // data comes back null here, so callers must check the return value before using it.
            UnityEngine.Debug.LogWarning("None helpInfo data By ID" + id);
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
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // fileBytes is sized from the stream's full Length, and later reads index into it from
        // curReadSize.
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
            // With the row loop starting at 1, a row count of N produces N-1 objects; for example,
            // 3 gives 2.
            for (int j = 0; j < titleCount; j++)
            {
                ushort dataLenth = GetReadShortData();
                string data = GetReadStringData(dataLenth);
                dataValue.Add(data);
            }
            // The same varTitle and the freshly filled dataValue are passed each time, and
            // DataMatching only reads them.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        helpInfo curData = new helpInfo();
        Type varType = typeof(helpInfo);
        FieldInfo[] varInfo;
        // Public instance and static fields are candidates, and matching is by exact,
        // case-sensitive name.
        varInfo = varType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
        char typeSplit = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            // 클래스 내부 이름과 데이터 타이틀 이름이 같으면 데이터 값을 넣어준다.
            for (int j = 0; j < varInfo.Length; j++)
            {
                if (varInfo[j].Name == datatitle[i].dataName)
                {
                    string[] tData;
                    tData = datatitle[i].dataType.Split(typeSplit);
                    // The prefix before ':' chooses the parser, and types other than the five
                    // listed are skipped.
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
                            // TryParse writes 0 on failure, so an empty cell or "12a" becomes 0
                            // instead of raising an error.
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
                            // DivideData converts Json cells using the suffix after ':', and
                            // whatever object it returns is assigned to the field.
                            StringToDataParse.Get().DivideData(tData[1], dataValue[i], out setParseData);
                            varInfo[j].SetValue(curData, setParseData);
                            break;
                    }
                }
            }
        }
        // A row without a code column keeps code at 0 and is stored under that key.
        Add(curData);
    }
}
