/*
 * Defines attackSpeedInfo with code, DD1 and two int parameters, and attackSpeedInfoTable, which
 * fills a dictionary from the binary "attackSpeedInfo" table. FileManager passes the bytes to
 * SetData, which reads the column header and then each row's values in order, using two helpers
 * that share the curReadSize cursor. Each row goes to DataMatching, where the values are converted
 * by column type and assigned to same-named fields through reflection before Add stores the object
 * under its code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Row class for this table; its public field names double as the column titles that DataMatching
/// looks for.
/// </summary>
public class attackSpeedInfo
{
	/// <summary>
	/// Becomes the key in dataMap; duplicate values mean only the last matching row is kept.
	/// </summary>
	public long code;
	public string DD1 = String.Empty;
	public int param1;
	public int param2;
   
	public attackSpeedInfo()
	{
	}
}
public class attackSpeedInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Offset into fileBytes shared by both read helpers, which must be called in the order the
    /// file was written.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// A code-keyed store, written only through Add in the code shown here.
    /// </summary>
    public Dictionary<long, attackSpeedInfo> dataMap = new Dictionary<long, attackSpeedInfo>();

    public attackSpeedInfoTable()
    {		
		FileManager.Get().OpenTableFileBinary("attackSpeedInfo", SetData);
    }

	public void Add(attackSpeedInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // The two bytes at the cursor are read as a signed short and cast to ushort, so a stored
        // -2 reads as 65534.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // length counts bytes, so a two-byte UTF-8 character uses 2 of it.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out attackSpeedInfo data)
    {
		// An unknown id returns false with data null and logs a warning.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None attackSpeedInfo data By ID" + id.ToString());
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
		// The instance keeps no map after this call, so it cannot be reused for lookups.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        // The buffer is sized to the full stream before reading begins.
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // Every column is described by a name followed by a type string.
        ushort varCount = GetReadShortData();

        for (int i = 0 ; i < varCount ; ++i)
        {
            int readTitleLength = GetReadShortData();
            string readTitle = GetReadStringData(readTitleLength);

            int readTypeLength = GetReadShortData();
            string readType = GetReadStringData(readTypeLength);

            dataTitle CurData;

            // Both members of the struct are assigned before it is added to the title list.
            CurData.dataName = readTitle;
            CurData.dataType = readType;

            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // The first counted line is not read, so rows read equal lineCount - 1.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            // The value list is reused and cleared for each row.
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
         attackSpeedInfo curData = new attackSpeedInfo();
         Type type = typeof(attackSpeedInfo);
         // The reflected field list is re-created for every row.
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 // A column whose name matches no field is left out of the row.
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     // A type without a colon, such as string, splits into a single element.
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
                             // For example, "150" stores 150, while "1.5" fails to parse and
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
                             // The text after the colon in the type tells DivideData which kind of
                             // object to build from the cell.
                             StringToDataParse.Get().DivideData(curTitleType[1], dataValue[i], out jsonData);
                             fields[j].SetValue(curData, jsonData);
                             break;
                     }

                 }
             }
         }

		// Stored under curData.code; with no code column every row lands on key 0.
		Add(curData);
    }
}
