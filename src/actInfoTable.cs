/*
 * Defines actInfo, whose code is paired with two lists named stage and stageLocation, and
 * actInfoTable, which fills a code-keyed dictionary from the binary "actInfo" table. Loading runs
 * through SetData: the bytes are buffered, a header of column names and types is read, then each
 * row's values are read in column order. The two read helpers share the curReadSize cursor.
 * DataMatching turns each row into an actInfo by setting fields by name and adds it to dataMap.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Fields are bound by name to table columns, so a field name must match its column title exactly.
/// </summary>
public class actInfo
{
	public long code;
	/// <summary>
	/// Starts as an empty list; a Json column with this name replaces it with the object DivideData
	/// returns, which must be assignable to List&lt;long&gt; or SetValue throws.
	/// </summary>
	public List<long> stage = new List<long>();
	public List<long> stageLocation = new List<long>();
   
	public actInfo()
	{
	}
}
public class actInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Cursor into fileBytes that both read helpers advance, so their call order must follow the
    /// file layout.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// Each key is an actInfo.code, and a duplicate code keeps the last row read.
    /// </summary>
    public Dictionary<long, actInfo> dataMap = new Dictionary<long, actInfo>();

    public actInfoTable()
    {		
		FileManager.Get().OpenTableFileBinary("actInfo", SetData);
    }

	public void Add(actInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // The signed result is cast to ushort, so length prefixes up to 65535 are read correctly.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // The cursor moves forward by length even when the bytes are not valid UTF-8.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out actInfo data)
    {
		// TryGetValue leaves data null for an unknown id before the warning is logged.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None actInfo data By ID" + id.ToString());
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
		// After clearing, the reference is set to null rather than kept as an empty map.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // Column header first; row data starts right after the last type string.
        ushort varCount = GetReadShortData();

        for (int i = 0 ; i < varCount ; ++i)
        {
            int readTitleLength = GetReadShortData();
            string readTitle = GetReadStringData(readTitleLength);

            int readTypeLength = GetReadShortData();
            string readType = GetReadStringData(readTypeLength);

            dataTitle CurData;

            // CurData is an unassigned struct local, so both fields must be set before it can be
            // added.
            CurData.dataName = readTitle;
            CurData.dataType = readType;

            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // Reads lineCount - 1 rows; a count of 3 reads two rows.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            dataValue.Clear();

            // Every row carries exactly varCount values, each prefixed by its byte length.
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
         actInfo curData = new actInfo();
         Type type = typeof(actInfo);
         // GetFields with Static also returns static fields, which would be set for the type as a
         // whole.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     // For a type such as Json:X, index 0 chooses the case and index 1 is passed
                     // to DivideData.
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
                             // A cell that is not true or false, ignoring case, stores false.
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
                             long.TryParse(dataValue[i], out longValue);
                             fields[j].SetValue(curData, longValue);
                             break;
                         case "Json":
                             object jsonData;
                             // jsonData is set only by DivideData and is stored as returned.
                             StringToDataParse.Get().DivideData(curTitleType[1], dataValue[i], out jsonData);
                             fields[j].SetValue(curData, jsonData);
                             break;
                     }

                 }
             }
         }

		// The row is stored even if no column matched any field.
		Add(curData);
    }
}
