/*
 * Loads the binary "aiDeckInfo" table into aiDeckInfo rows keyed by code. The constructor gives
 * SetData to FileManager as the callback. SetData buffers the bytes and reads a header of
 * length-prefixed column names and type strings, then each row's length-prefixed values, using
 * helpers that share curReadSize. For each row, DataMatching sets the same-named public fields by
 * reflection, choosing int, long, bool, string or a Json parse from the column type, and passes
 * the row to Add.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each public field is filled from the column with the same name; a field with no column keeps the
/// initial value shown here.
/// </summary>
public class aiDeckInfo
{
	public string dd = String.Empty;
	public int difficulty;
	/// <summary>
	/// The list fields start empty, so a row whose Json cell is missing leaves an empty list
	/// instead of null.
	/// </summary>
	public List<int> heroSummonRate = new List<int>();
	public List<longint> hero1Equip = new List<longint>();
	public long hero1;
	public int hero1AI;
	public List<longint> hero2Equip = new List<longint>();
	public long hero2;
	public int hero2AI;
	public List<longint> hero3Equip = new List<longint>();
	public long hero3;
	public int hero3AI;
	/// <summary>
	/// Key under which Add stores the row; rows that share a code overwrite each other, and the
	/// last one read wins.
	/// </summary>
	public long code;
	public long redStructure;
	public List<int> unitSummonRate = new List<int>();
	public List<long> unit = new List<long>();
   
	public aiDeckInfo()
	{
	}
}
public class aiDeckInfoTable
{
    MemoryStream fStream;

    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Shared read position within fileBytes, advanced by sizeof(ushort) per length prefix and by
    /// the byte length per string.
    /// </summary>
    int curReadSize;
    
    List<dataTitle> varTitle;
    List<string> dataValue;
    
    /// <summary>
    /// Filled one row at a time by DataMatching through Add.
    /// </summary>
    public Dictionary<long, aiDeckInfo> dataMap = new Dictionary<long, aiDeckInfo>();

    public aiDeckInfoTable()
    {		
		FileManager.Get().OpenTableFileBinary("aiDeckInfo", SetData);
    }

	public void Add(aiDeckInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        // On a little-endian machine, the bytes 0x10 0x00 give 16.
        ushort tmpRead = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return tmpRead;
    }
    public string GetReadStringData(int length)
    {
        // Reading reaches length bytes past curReadSize; a length prefix that runs past the buffer
        // throws.
        string tmpRead = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return tmpRead;
    }

	public bool IsContainKey(long id)
	{
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out aiDeckInfo data)
    {
		// Returns false and logs a warning when the id was never added.
		if(!dataMap.TryGetValue(id, out data)) {
			Debug.LogWarning("None aiDeckInfo data By ID" + id.ToString());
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
		// dataMap is null afterwards, so later lookups need a new table instance.
		this.dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;

        // A buffer the size of the stream receives the data; readSize records how many bytes Read
        // returned.
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();


        // varCount bounds the header loop and also the number of values per row.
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

            // The position in varTitle is what ties each column to its value in every row.
            varTitle.Add(CurData);

        }

        ushort lineCount = GetReadShortData();
        // i starts at 1, so for lineCount 10 the loop reads nine rows.
        for(int i = 1 ; i< lineCount ; ++i)
        {
            // Clearing before each row keeps dataValue at exactly varCount entries when
            // DataMatching runs.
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
         aiDeckInfo curData = new aiDeckInfo();
         Type type = typeof(aiDeckInfo);
         FieldInfo[] fields = type.GetFields( BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         for (int i = 0; i < datatitle.Count; i++)
         {
             for (int j = 0; j < fields.Length; j++)
             {
                 // The column name is compared with every field name in turn, which is
                 // case-sensitive.
                 if (fields[j].Name == datatitle[i].dataName)
                 {
                     // Split yields a single element for a plain type, such as int, and two
                     // elements for a type with a colon.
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
                             // A parse failure stores 0, so a blank difficulty or AI cell reads as
                             // 0.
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
                             // The object from DivideData must fit the target field, such as
                             // List<int> for heroSummonRate, or SetValue throws.
                             StringToDataParse.Get().DivideData(curTitleType[1], dataValue[i], out jsonData);
                             fields[j].SetValue(curData, jsonData);
                             break;
                     }

                 }
             }
         }

		// Add indexes by curData.code, which is 0 if no code column was present.
		Add(curData);
    }
}
