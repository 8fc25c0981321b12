/*
 * Defines the script record and a table that fills a code-keyed dictionary of them from a binary
 * stream. FileManager is given SetData as a callback. SetData buffers the bytes, reads the column
 * header and then each row through helpers that advance a shared cursor, and hands each row to
 * DataMatching. DataMatching fills a new scriptInfo field by field via reflection, choosing a
 * conversion from the column's type tag, and Add stores it under its code.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// Each field is filled only by a column of identical name; a field without one keeps its initial
/// value, such as the empty strings here.
/// </summary>
public class scriptInfo
{
public long code;
public int pTime;
public int pPosition;
public int pEffect;
public int spPosition;
public int spEffect;
public string DD1 = string.Empty;
public string type = string.Empty;
public string portrait = string.Empty;
public string subPortrait = string.Empty;
/// <summary>
/// Only a Json-tagged column can fill this list, as the other tags produce strings, bools, ints or
/// longs.
/// </summary>
public List<long> script = new List<long>();


    public scriptInfo()
    {
    }
}


public class scriptInfoTable
{
    public Dictionary<long, scriptInfo> dataMap = new Dictionary<long, scriptInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Shared read position into fileBytes; because both helpers advance it, header and rows must
    /// be read in the order they are stored.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public scriptInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("scriptInfo", SetData);
    }    

    public void Add(scriptInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Example: on a little-endian machine bytes 0A 00 give 10, and the ushort cast keeps
        // values over 32767 positive.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out scriptInfo data)
    {
        // On a miss data comes back null, a warning is logged and false is returned.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None scriptInfo data By ID" + id);	
                return false;
        }

        return true;

    }

    

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
            
        // dataMap is left null, so a new map must be assigned before the table is used again.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    // The array is sized from the stream length, and every later read works on it rather than on
    // the stream.
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

   // Header layout: column count, then per column a length-prefixed name followed by a
   // length-prefixed type string.
   int titleLength = GetReadShortData();

   for (int i = 0; i < titleLength; ++i)
   {
       int nameLength = GetReadShortData();
       string names = GetReadStringData(nameLength);

       int typesLength = GetReadShortData();
       string types = GetReadStringData(typesLength);

       dataTitle titlemember;

       titlemember.dataName = names;
       titlemember.dataType = types;

       varTitle.Add(titlemember);
   }

   
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
       // Cleared rather than recreated per row; positions in it line up with varTitle, so value j
       // is column j.
       dataValue.Clear();

       for (int j = 0; j < titleLength; j++)
       {
           int valueLength = GetReadShortData();
           string valueDatas = GetReadStringData(valueLength);
           dataValue.Add(valueDatas);
       }

       //Assigns the table read value to the actual required property value.
       DataMatching(varTitle, dataValue);


   }
   
}





public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
{




scriptInfo dataLoader = new scriptInfo();

Type datatype = typeof(scriptInfo);

// Public and non-public instance fields are both searched; name comparison is exact and
// case-sensitive.
var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            string[] dataTypes = datatitle[i].dataType.Split(delimiters);
            // A tag outside these five cases is ignored and the field keeps its initial value.
            switch (dataTypes[0])
            {
                case "string":
                    string str = string.Empty;
                    str = dataValue[i];
                    fields[j].SetValue(dataLoader, str);
                    break;
                case "bool":
                    bool bval = false;
                    bool.TryParse(dataValue[i], out bval);
                    fields[j].SetValue(dataLoader, bval);
                    break;
                case "int":
                    int ival = 0;
                    int.TryParse(dataValue[i], out ival);
                    fields[j].SetValue(dataLoader, ival);
                    break;
                case "long":
                    long lval = 0;
                    long.TryParse(dataValue[i], out lval);
                    fields[j].SetValue(dataLoader, lval);
                    break;
                case "Json":
                    object value = null;

                    StringToDataParse.Get().DivideData(dataTypes[1], dataValue[i], out value);
                    fields[j].SetValue(dataLoader, value);
                    break;
            }
        }
    }
}

    // Add uses the indexer, so a later row sharing a code overwrites the earlier record.
    Add(dataLoader);





}

}//class Definition scriptInfoTable
