/*
 * Declares the achievementType row class and a table that loads the binary "achievementType" file
 * into a dictionary keyed by code. The constructor hands SetData to FileManager. SetData reads a
 * column header of names and type strings, then one value per column for each row, through two
 * helpers that share the curReadSize cursor. DataMatching binds each value to a same-named public
 * field by reflection, converts it according to the column's type string, and stores the row with
 * Add.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Row object for this table. DataMatching sets these fields by matching their names to column
/// titles, so renaming a field detaches it from its column without any error.
/// </summary>
public class achievementType
{
	public int achievementUse;
	public string check = String.Empty;
	public int dailyEventUse;
	public string desc = String.Empty;
	public int dayUse;
	/// <summary>
	/// This is the dictionary key. A row whose code column is absent or unparsable keeps 0 and
	/// replaces any earlier row with key 0.
	/// </summary>
	public long code;
	public int seasonUse;
	public string type = String.Empty;
   
	public achievementType()
	{
	}
}
public class achievementTypeTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// It is never reset inside SetData, so reading depends on it starting at 0.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    public Dictionary<long, achievementType> dataMap = new Dictionary<long, achievementType>();

    public achievementTypeTable()
    {		
		// SetData receives the table bytes as a MemoryStream.
		FileManager.Get().OpenTableFileBinary("achievementType", SetData);
    }

	public void Add(achievementType item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // For example, the bytes 0x05 0x00 on a little-endian machine read as 5 and move the
        // cursor forward by 2.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // The length is in bytes rather than characters, so a multibyte character counts as more
        // than one.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out achievementType data)
    {
		// A missing id logs a warning and returns false with data null; IsContainKey checks
		// without logging.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None achievementType data By ID" + id.ToString());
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
		// Any GetData, IsContainKey or Add after this call runs against a null dataMap.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        // The whole table is held in memory so the helpers can index it by offset instead of
        // reading the stream.
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // The column count also sets how many values are read for each row below.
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
        // The first row counted by lineCount is not read; with lineCount 1 or 0 the loop does
        // nothing and the table stays empty.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            dataValue.Clear();

            for(int j = 0 ; j < varCount ; ++j)
            {
                int readValueLength = GetReadShortData();
                string readValue = GetReadStringData(readValueLength);
                dataValue.Add(readValue);
            }
            // The shared title list and the reused value list are passed in, and DataMatching
            // reads from them by index.
            DataMatching(varTitle, dataValue);
        }


    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
         achievementType curData = new achievementType();
         Type type = typeof(achievementType);
         // The field list is fetched again for every row.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 // For each column, every field is scanned; a column title that names no field is
                 // skipped.
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     string[] curTitleType = datatitle[i].dataType.Split(':');

                     // Only the part before the first colon picks the conversion; a type name not
                     // listed leaves the field at its default.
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
                             // TryParse sets 0 on failure, so an empty cell becomes 0.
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

		// The finished row is stored under its code through the indexer.
		Add(curData);
    }
}
