/*
 * Defines the active skill record and a table that loads rows from a binary stream into dataMap,
 * keyed by code. FileManager receives SetData as the callback from the constructor. SetData copies
 * the stream into fileBytes and reads it front to back with helpers that advance one cursor: first
 * the column header, then each row's values. DataMatching sets the matching fields of a new
 * skillActiveInfo through reflection, converting each value by its column's type tag, and Add
 * stores the record.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// One active skill row; each field is set only by a column with exactly its name, otherwise it
/// keeps its initial value.
/// </summary>
public class skillActiveInfo
{
public long code;
public int cooldown;
public int amount;
public long atkMod;
public string DD1 = string.Empty;
public string effectType = string.Empty;
public string atkType = string.Empty;
/// <summary>
/// The list fields here can only come from Json-tagged columns, since the other tags yield single
/// strings, bools, ints or longs.
/// </summary>
public List<long> activeConditionCode = new List<long>();
public List<int> featureCodes = new List<int>();
public List<int> featureEffectCode = new List<int>();
public List<long> activateEffectName = new List<long>();
public string fontType = string.Empty;


    public skillActiveInfo()
    {
    }
}


public class skillActiveInfoTable
{
    /// <summary>
    /// Indexed by code, with a later duplicate code overwriting the earlier record.
    /// </summary>
    public Dictionary<long, skillActiveInfo> dataMap = new Dictionary<long, skillActiveInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Offset shared by both helpers; reading out of the stored order would misread every value
    /// after it.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public skillActiveInfoTable()
    {
        // dataMap is filled only once SetData is called back with the stream.
        FileManager.Get().OpenTableFileBinary("skillActiveInfo", SetData);
    }    

    public void Add(skillActiveInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Example: bytes 0C 00 give 12 on a little-endian machine; the ushort cast keeps lengths
        // in 0 to 65535.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // length is in bytes; the cursor then points at the next two-byte length prefix.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out skillActiveInfo data)
    {
        // A miss leaves data null, logs a warning and returns false.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None skillActiveInfo data By ID" + id);	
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
            
        // Without a dictionary, later lookups or adds need a new one assigned first.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    // The stream is copied once into this array, which all later reads parse.
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

   // Header: column count, then each column's name and type string, each with a two-byte length in
   // front.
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

   
   // Row count, then per row one length-prefixed string for every column in header order.
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
       // Reused across rows; DataMatching reads value i for column i, so the list is refilled in
       // column order.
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




skillActiveInfo dataLoader = new skillActiveInfo();

Type datatype = typeof(skillActiveInfo);

// Public and non-public instance fields are searched, with exact case-sensitive name matching.
var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            // Splitting "Json:x" on ':' gives ["Json", "x"]; a plain tag such as "int" gives a
            // single entry.
            string[] dataTypes = datatitle[i].dataType.Split(delimiters);
            switch (dataTypes[0])
            {
                case "string":
                    string str = string.Empty;
                    str = dataValue[i];
                    fields[j].SetValue(dataLoader, str);
                    break;
                case "bool":
                    bool bval = false;
                    // Text that is not a boolean leaves false, and that false is stored.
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
                    // "12" parses to 12, while non-numeric or out-of-range text stores 0.
                    long.TryParse(dataValue[i], out lval);
                    fields[j].SetValue(dataLoader, lval);
                    break;
                case "Json":
                    object value = null;

                    // dataTypes[1] must exist here, so a Json type string needs a part after ':'.
                    StringToDataParse.Get().DivideData(dataTypes[1], dataValue[i], out value);
                    fields[j].SetValue(dataLoader, value);
                    break;
            }
        }
    }
}

    // Added for every row, overwriting any record already held under the same code.
    Add(dataLoader);





}

}//class Definition skillActiveInfoTable
