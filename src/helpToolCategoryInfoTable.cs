/*
 * Parses the helpToolCategoryInfo binary table and fills dataMap with one helpToolCategoryInfo per
 * row, keyed by code. After FileManager delivers the bytes to SetData, the shared read cursor
 * curReadSize moves through ushort length prefixes and UTF-8 strings. It reads a title count and
 * name/type pairs first, then a row count and each row's cells. DataMatching turns each row into
 * an object by copying cells into fields named like the columns, converted by the column's type
 * string, and hands it to Add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;

/// <summary>
/// 도움 하위 카테고리 데이터 테이블
/// </summary>
public class helpToolCategoryInfoTable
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

    public Dictionary<long, helpToolCategoryInfo> dataMap = new Dictionary<long, helpToolCategoryInfo>();

    public helpToolCategoryInfoTable()
    {
        // Registers SetData as the loader callback, so the table holds nothing until that call
        // arrives.
        FileManager.Get().OpenTableFileBinary("helpToolCategoryInfo", SetData);
	}
			
	public void Add(helpToolCategoryInfo item)
    {
        // A repeated code overwrites the earlier entry, keeping the last parsed row.
        dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // Reads a 2-byte value in host byte order at curReadSize; a short of -2 becomes 65534
        // after the cast.
        ushort nLength = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return nLength;
    }

    public string GetReadStringData(int length)
    {
        // Decodes exactly length bytes, so the prefix must count bytes, not characters, and
        // out-of-range lengths throw.
        string strString = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return strString;
    }

    public bool IsContainKey(long id)
    {
        // dataMap is null after ClearData, so this call then throws.
        return dataMap.ContainsKey(id);
    }
			
	public bool GetData(long id, out helpToolCategoryInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // TryGetValue sets data to null on a miss, and the log line includes the requested id.
            UnityEngine.Debug.LogWarning("None helpToolCategoryInfo data By ID" + id);
            return false;
        }
        return true;
	}

    public void ClearData()
    {
        if (dataMap != null)
        {
            // Clearing before nulling also empties the map for any code still holding a reference
            // to it through the public field.
            dataMap.Clear();
        }
        dataMap = null;
    }			

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // Copies the stream's bytes from its current position into a buffer of its full Length.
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
            // Each row has exactly titleCount cells. The loop above starts at 1, so a row count of
            // 4 yields 3 rows.
            for (int j = 0; j < titleCount; j++)
            {
                ushort dataLenth = GetReadShortData();
                string data = GetReadStringData(dataLenth);
                dataValue.Add(data);
            }
            // dataValue is shared across rows and cleared first, so it holds only the current row
            // here.
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        helpToolCategoryInfo curData = new helpToolCategoryInfo();
        Type varType = typeof(helpToolCategoryInfo);
        FieldInfo[] varInfo;
        // Reflection runs once per row, and cells for columns with no matching public field are
        // dropped.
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
                    // For a type string like "Json:x" the split gives "Json" and "x"; only the
                    // first part drives the switch.
                    tData = datatitle[i].dataType.Split(typeSplit);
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
                            // Invalid or overflowing text leaves 0; for example, "2147483648" for
                            // an int stores 0.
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
                            // tData[1] must exist, so a bare "Json" type throws here.
                            StringToDataParse.Get().DivideData(tData[1], dataValue[i], out setParseData);
                            varInfo[j].SetValue(curData, setParseData);
                            break;
                    }
                }
            }
        }
        // Keyed on code, which a missing code column leaves at 0.
        Add(curData);
    }
}
