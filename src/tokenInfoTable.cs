/*
 * Loads the tokenInfo table from a binary stream into a dictionary keyed by each row's code field.
 * The constructor passes SetData to FileManager as the callback, and the dictionary fills only
 * when that callback runs. SetData reads the column header and then every row as strings, and
 * DataMatching turns each row into a tokenInfo by matching column names to field names through
 * reflection before Add stores it. GetData and IsContainKey serve lookups afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using System.IO;

//Data Name : tokenInfo.xlsx.xml

public class tokenInfoTable
{
public Dictionary<long, tokenInfo> dataMap = new Dictionary<long, tokenInfo>();

	public tokenInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("tokenInfo", SetData);
	}

	public void Add(tokenInfo item)
	{
		// A duplicate code overwrites the earlier entry rather than throwing.
		dataMap[item.code] = item;
	}

	// Method to read data
	private MemoryStream fStream;
    private Byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Read position in fileBytes, shared by both read helpers and advanced as they consume bytes;
    /// it starts at 0 from its initializer.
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
        // Decodes exactly length bytes, not characters, so a three-byte UTF-8 character counts as
        // 3 toward the prefix.
        string data = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return data;
    }

    // Search Table Data
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out tokenInfo data)
    {
        if (dataMap.TryGetValue(id, out data))
        {
            return true;
        }
        Debug.LogWarning("None tokenInfo data By ID" + id);
        return false;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        // Leaves dataMap set to null rather than to an empty dictionary.
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
	{
        fStream = stream;
        fileBytes = new Byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // The header is the column count followed, per column, by a length-prefixed name and a
        // length-prefixed type, each read in that order.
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
        // The loop begins at 1, so the number of rows read is one less than the stored count, e.g.
        // 10 gives 9.
        for (int j = 1; j < allLine; j++)
        {
            // Cleared and refilled per row; values are stored in column order so dataValue[i]
            // belongs to varTitle[i].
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
        tokenInfo data = new tokenInfo(); // init data        
        Type rootType = typeof(tokenInfo);
        FieldInfo[] rootFields = rootType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        			
        char[] varTypePattern = { ':' };
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < rootFields.Length; ++j)
            {
                if (rootFields[j].Name == datatitle[i].dataName) // if varName and varTitle is same,
                {
                    // Splits the column type on ':' so the first part chooses the conversion and
                    // the second part, used only by Json, names the target for DivideData.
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
                            // bool.TryParse accepts "true" or "false" in any letter case; anything
                            // else, such as "1", sets false.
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
