/*
 * Reads the binary "aiInfo" table into aiInfo objects held in dataMap by code. SetData loads the
 * bytes, reads the column count and each column's name and type, and then walks the rows. The two
 * read helpers share the curReadSize cursor, so the order of reads mirrors the file layout.
 * DataMatching builds one aiInfo per row by setting fields by name with reflection, converting
 * each value by its column type, and then calls Add. GetData and IsContainKey are the lookup entry
 * points.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Row type whose field names must match the table's column titles for DataMatching to set them.
/// </summary>
public class aiInfo
{
	public int grade;
	/// <summary>
	/// The list fields can only be filled by a Json-typed column; a column of another type with
	/// this name would pass a string or number to SetValue, which throws for a list field.
	/// </summary>
	public List<long> useHero = new List<long>();
	public List<long> useUnit = new List<long>();
	public long code;
	public List<int> manaTrigger = new List<int>();
	/// <summary>
	/// Starts as an empty string, so a row without this column has an empty nickname rather than
	/// null.
	/// </summary>
	public string nickname = String.Empty;
	public List<int> maxMana = new List<int>();
	public int winpoint;
   
	public aiInfo()
	{
	}
}
public class aiInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Both reads in a length-prefixed pair advance this cursor, the prefix first and then the
    /// text.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// A later row with the same code overwrites the earlier entry.
    /// </summary>
    public Dictionary<long, aiInfo> dataMap = new Dictionary<long, aiInfo>();

    public aiInfoTable()
    {		
		// SetData is the callback through which the table contents arrive.
		FileManager.Get().OpenTableFileBinary("aiInfo", SetData);
    }

	public void Add(aiInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // The two bytes at the cursor give the next count or length; the cast to ushort keeps
        // values above 32767 positive.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // For length 0, GetString returns an empty string, which then follows each column's type
        // rules.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out aiInfo data)
    {
		// When the id is absent, data comes back null and a warning names the id.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None aiInfo data By ID" + id.ToString());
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
		// Lookups after this call find dataMap null.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // Header begins with this count; the name and type pairs follow.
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

            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // With lineCount 2, only one row is read, at i = 1.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            dataValue.Clear();

            for(int j = 0 ; j < varCount ; ++j)
            {
                int readValueLength = GetReadShortData();
                string readValue = GetReadStringData(readValueLength);
                dataValue.Add(readValue);
            }
            // The same title list is used for every row, so only the values change between calls.
            DataMatching(varTitle, dataValue);
        }


    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
         aiInfo curData = new aiInfo();
         Type type = typeof(aiInfo);
         // Fields are read once per row; instance and static public fields are both candidates.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     // Only curTitleType[0] selects the case; the remainder matters only for Json.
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
                             bool.TryParse(dataValue[i], out boolValue);
                             fields[j].SetValue(curData, boolValue);
                             break;
                         case "int":
                             int intValue = 0;
                             int.TryParse(dataValue[i], out intValue);
                             // A failed parse yields 0, so an empty grade or winpoint cell becomes
                             // 0.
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
                             // DivideData receives the part of the type after the colon and the
                             // raw cell text, and returns the object that is stored.
                             fields[j].SetValue(curData, jsonData);
                             break;
                     }

                 }
             }
         }

		// The row is stored once all columns are processed, keyed by its code.
		Add(curData);
    }
}
