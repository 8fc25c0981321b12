/*
 * Loads a binary table through FileManager and turns each row into an achievementMissionInfo
 * stored in dataMap under its code. SetData copies the stream into fileBytes and reads a header of
 * column names and type strings, then the rows. Reading uses curReadSize as a cursor that
 * GetReadShortData and GetReadStringData both advance, so every read must come in file order. Each
 * row's strings go to DataMatching, which sets public fields by reflection and passes the object
 * to Add. GetData and IsContainKey then answer lookups by code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class achievementMissionInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Byte offset of the next unread value in fileBytes; only the two read helpers move it
    /// forward.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// A later row with the same code replaces the earlier one, because Add uses the indexer rather
    /// than Dictionary.Add.
    /// </summary>
    public Dictionary<long, achievementMissionInfo> dataMap = new Dictionary<long, achievementMissionInfo>();

    public achievementMissionInfoTable()
    {		
		// SetData is handed over as the callback that receives the table bytes and fills dataMap.
		FileManager.Get().OpenTableFileBinary("achievementMissionInfo", SetData);
    }

	public void Add(achievementMissionInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // Two bytes are read in the platform's byte order as a signed short and reinterpreted as
        // unsigned, so bytes that give -1 come back as 65535. A read that starts within two bytes
        // of the end throws.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // Decodes exactly length bytes as UTF-8; a length of 0 returns an empty string and leaves
        // the cursor where it was.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out achievementMissionInfo data)
    {
		// On a miss, TryGetValue leaves data as null, a warning is logged and false is returned.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None achievementMissionInfo data By ID" + id.ToString());
			return false;
		}

        return true;
    }
    public void ClearData()
    {      
        if(dataMap != null)
		{
			dataMap.Clear();
		}
		// The map is emptied and then dropped, so dataMap is null after this call.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // Header layout: a column count, then for each column a length-prefixed name followed by a
        // length-prefixed type string.
        ushort varCount = GetReadShortData();

        for (int i = 0 ; i < varCount ; ++i)
        {
            int readTitleLength = GetReadShortData();
            string readTitle = GetReadStringData(readTitleLength);

            int readTypeLength = GetReadShortData();
            string readType = GetReadStringData(readTypeLength);

            dataTitle CurData;

            CurData.dataName = readTitle;
            CurData.dataType = readType;

            // The i-th entry here pairs with the i-th value of every row in DataMatching.
            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // The loop starts at 1, so lineCount - 1 rows are read; for lineCount 4 that is rows 1, 2
        // and 3.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            // One list is reused for every row, which works because DataMatching copies each value
            // into a field before the next row clears it.
            dataValue.Clear();

            for(int j = 0 ; j < varCount ; ++j)
            {
                int readValueLength = GetReadShortData();
                string readValue = GetReadStringData(readValueLength);
                dataValue.Add(readValue);
            }
            DataMatching(varTitle, dataValue);
        }


    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
         achievementMissionInfo curData = new achievementMissionInfo();
         Type type = typeof(achievementMissionInfo);
         // Static fields are included; for a static field SetValue ignores curData and changes the
         // value for the whole type.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 // Names match exactly and case-sensitively. Columns with no matching field are
                 // skipped, and fields with no column keep their initial values.
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     string[] curTitleType = datatitle[i].dataType.Split(':');

                     switch (curTitleType[0])
                     {
                         case "string":
                             string stringValue = string.Empty;
                             stringValue = dataValue[i];
                             fields[j].SetValue(curData, stringValue);
                             break;
                         case "bool":
                             bool boolValue = false;
                             // If parsing fails, TryParse outputs false, so a cell such as "yes"
                             // stores false instead of throwing.
                             bool.TryParse(dataValue[i], out boolValue);
                             fields[j].SetValue(curData, boolValue);
                             break;
                         case "int":
                             int intValue = 0;
                             // An unparsable or out-of-range cell, such as "12a" or "3000000000",
                             // stores 0.
                             int.TryParse(dataValue[i], out intValue);
                             fields[j].SetValue(curData, intValue);
                             break;
                         case "long":
                             long longValue = 0;
                             long.TryParse(dataValue[i], out longValue);
                             fields[j].SetValue(curData, longValue);
                             break;
                         case "Json":
                             object jsonData;
                             StringToDataParse.Get().DivideData(curTitleType[1], dataValue[i], out jsonData);
                             fields[j].SetValue(curData, jsonData);
                             break;
                     }

                 }
             }
         }

		Add(curData);
    }
}
