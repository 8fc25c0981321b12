/*
 * Loads the uiUnitInfo table from a binary stream into a dictionary keyed by code. FileManager is
 * given SetData as the callback for the "uiUnitInfo" table; SetData reads a header of column names
 * and types and then each row's string values through a byte cursor, calling DataMatching per row.
 * DataMatching builds a uiUnitInfo by setting the fields whose names equal the column names,
 * converting by column type, and Add stores it for GetData and IsContainKey.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using System.IO;

//Data Name : uiUnitInfo.xlsx.xml

public class uiUnitInfo
{
	public long code;													//코드
	public long baseUnitCode;
}

public class uiUnitInfoTable
{
public Dictionary<long, uiUnitInfo> dataMap = new Dictionary<long, uiUnitInfo>();

	public uiUnitInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("uiUnitInfo", SetData);
	}

	public void Add(uiUnitInfo item)
	{
		// A second row with the same code replaces the first without an error.
		dataMap[item.code] = item;
	}

	// Method to read data
	private MemoryStream fStream;
    private Byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Current byte position; GetReadShortData adds 2 and GetReadStringData adds the decoded length
    /// each call.
    /// </summary>
    private int curReadSize = 0;

    private List<dataTitle> varTitle;
    private List<string> dataValue;

    public ushort GetReadShortData() {
        ushort data = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return data;
    }
    public string GetReadStringData(int length) {
        // The length is a byte count, so a two-byte prefix of 6 consumes six bytes even if they
        // decode to fewer characters.
        string data = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return data;
    }

    // Search Table Data
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out uiUnitInfo data)
    {
        if (dataMap.TryGetValue(id, out data))
        {
            return true;
        }
        Debug.LogWarning("None uiUnitInfo data By ID" + id);
        return false;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        // Sets dataMap to null after clearing it, rather than leaving an empty dictionary.
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
	{
        fStream = stream;
        fileBytes = new Byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Reads the column count, then for each column a length-prefixed name and a
        // length-prefixed type string.
        int varCount = GetReadShortData();
        for (int i = 0; i < varCount; i++)
        {
            int varTitleLength = GetReadShortData();
            string varColumn = GetReadStringData(varTitleLength);

            int varTypeLength = GetReadShortData();
            string varType = GetReadStringData(varTypeLength);
            dataTitle titleData;
            titleData.dataName = varColumn;
            titleData.dataType = varType;
            varTitle.Add(titleData);
        }

        int allLine = GetReadShortData();
        // Starting at 1 means a stored count of 4 reads 3 rows.
        for (int j = 1; j < allLine; j++)
        {
            // The same list holds each row in turn; DataMatching uses it by index before the next
            // Clear, so values stay aligned with varTitle.
            dataValue.Clear();
            for (int i = 0; i < varCount; i++)
            {
                int varDataLength = GetReadShortData();
                string varData = GetReadStringData(varDataLength);
                dataValue.Add(varData);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        uiUnitInfo data = new uiUnitInfo(); // init data        
        Type rootType = typeof(uiUnitInfo);
        FieldInfo[] rootFields = rootType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        			
        char[] varTypePattern = { ':' };
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < rootFields.Length; ++j)
            {
                // The match is exact and case-sensitive; a column without a same-named field is
                // ignored.
                if (rootFields[j].Name == datatitle[i].dataName) // if varName and varTitle is same,
                {
                    // The text before ':' selects the case; only Json reads the text after it,
                    // passing it to DivideData.
                    string[] type = datatitle[i].dataType.Split(varTypePattern);
					
                    switch (type[0])
                    {
                        case "string":
                            string tmpDataS = string.Empty;
                            tmpDataS = dataValue[i];
                            rootFields[j].SetValue(data, tmpDataS);
                            break;
                        case "bool":
                            bool tmpDataB = false;
                            bool.TryParse(dataValue[i], out tmpDataB);
                            rootFields[j].SetValue(data, tmpDataB);
                            break;
                        case "int":
                            int tmpDataI = 0;
                            int.TryParse(dataValue[i], out tmpDataI);
                            rootFields[j].SetValue(data, tmpDataI);
                            break;
                        case "long":
                            long tmpDataL = 0;
                            long.TryParse(dataValue[i], out tmpDataL);
                            rootFields[j].SetValue(data, tmpDataL);
                            break;
                        case "Json":
                            object tmpDataJson;
                            StringToDataParse.Get().DivideData(type[1], dataValue[i], out tmpDataJson);
                            rootFields[j].SetValue(data, tmpDataJson);
                            break;
                    }
                }
            }
        }

        Add(data);
    }
}
