/*
 * Declares attackRangeInfo, which holds code, DD1 and two int parameters, and a table class that
 * loads the binary "attackRangeInfo" file. Once FileManager invokes SetData, the bytes are
 * buffered and read in order: a column header, then rows of length-prefixed UTF-8 values, with
 * both read helpers advancing the shared curReadSize cursor. DataMatching maps each value to the
 * same-named field by reflection and adds the resulting object to dataMap under its code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Fields receive column values by exact name match, so the names here must match the titles stored
/// in the table file.
/// </summary>
public class attackRangeInfo
{
	public string DD1 = String.Empty;
	/// <summary>
	/// Lookup key in dataMap; it stays 0 if the row has no code column or its value does not parse.
	/// </summary>
	public long code;
	/// <summary>
	/// int fields are set only by an int column; a bad cell becomes 0 rather than an error.
	/// </summary>
	public int param1;
	public int param2;
   
	public attackRangeInfo()
	{
	}
}
public class attackRangeInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Position of the next value to read; GetReadShortData adds 2 and GetReadStringData adds the
    /// string's byte length.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// Holds one entry per distinct code; rows with the same code keep only the last one read.
    /// </summary>
    public Dictionary<long, attackRangeInfo> dataMap = new Dictionary<long, attackRangeInfo>();

    public attackRangeInfoTable()
    {		
		FileManager.Get().OpenTableFileBinary("attackRangeInfo", SetData);
    }

	public void Add(attackRangeInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // For example, the bytes 0x03 0x00 read as 3 on a little-endian machine.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // The bytes are decoded as UTF-8 in place, without copying out a slice first.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out attackRangeInfo data)
    {
		// A miss logs the id and leaves data null.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None attackRangeInfo data By ID" + id.ToString());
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
		// Sets the map to null once it has been emptied.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        fileBytes = new byte[fStream.Length];
        // Read copies the stream into fileBytes, which all later offsets refer to.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // The header starts with the number of columns.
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

            // Column order is kept here and matched by index against each row's values.
            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // Rows are counted from 1, so a table with lineCount 5 yields four rows.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            dataValue.Clear();

            // Reads varCount values, in the same order as the column header.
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
         attackRangeInfo curData = new attackRangeInfo();
         Type type = typeof(attackRangeInfo);
         // Reflection finds the target fields at run time, so adding a field here needs no change
         // to this method.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     // The type string comes from the header, for example int for param1.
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
                             // Anything other than true or false, ignoring case, becomes false.
                             bool.TryParse(dataValue[i], out boolValue);
                             fields[j].SetValue(curData, boolValue);
                             break;
                         case "int":
                             int intValue = 0;
                             int.TryParse(dataValue[i], out intValue);
                             fields[j].SetValue(curData, intValue);
                             break;
                         case "long":
                             long longValue = 0;
                             // A long cell that fails to parse, such as an empty one, stores 0.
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

		// Add stores the row through the indexer, so a repeated code replaces the earlier row.
		Add(curData);
    }
}
