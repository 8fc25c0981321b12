/*
 * Defines the rune record and a table that loads every rune row from a binary stream into a
 * dictionary keyed by code. The table's constructor passes SetData to FileManager as a callback.
 * SetData buffers the stream, then reads a column header and the rows through two helpers that
 * advance one shared byte cursor. For each row DataMatching builds a runeTableInfo by pairing
 * column names with its fields through reflection. It converts each value by the column's type
 * string, and Add files the record under its code.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// One row of the rune table; a field is filled only by a column of the same name, and fields
/// without a column keep these initial values.
/// </summary>
public class runeTableInfo
{
public long code;
public long makingPrice;
public long sellPrice;
public string DD1 = string.Empty;
public string icon = string.Empty;
/// <summary>
/// List fields can only be filled by a column tagged Json, since the other tags yield strings,
/// bools, ints or longs.
/// </summary>
public List<long> passiveSkill = new List<long>();
public List<intint> makingMat = new List<intint>();
public List<int> metaSlotChance = new List<int>();
public List<long> colorSkill = new List<long>();
public List<int> colorSkillChance = new List<int>();


    public runeTableInfo()
    {
    }
}


public class runeTableInfoTable
{
    /// <summary>
    /// A row whose code repeats an earlier one overwrites it, because Add assigns through the
    /// indexer.
    /// </summary>
    public Dictionary<long, runeTableInfo> dataMap = new Dictionary<long, runeTableInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Starts at 0 and advances with every read, so SetData expects a fresh instance to parse from
    /// the start of the buffer.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public runeTableInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("runeTableInfo", SetData);
    }    

    public void Add(runeTableInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // On a little-endian machine bytes 03 00 read as 3; the cast keeps values above 32767
        // positive.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // Decodes exactly length bytes as UTF-8 and moves the cursor past them, ready for the next
        // length prefix.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out runeTableInfo data)
    {
        // On a miss data is null and a warning is logged, so callers should check the return value
        // before using data.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None runeTableInfo data By ID" + id);	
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
            
        // With dataMap null, IsContainKey and GetData need a new dictionary before they are called
        // again.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    // The whole stream is copied into this array once; all later parsing works on the array, not
    // on the stream.
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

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

   
   // The row count follows the header; each row then holds one length-prefixed string per column,
   // in header order.
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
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




runeTableInfo dataLoader = new runeTableInfo();

Type datatype = typeof(runeTableInfo);

// Public and non-public instance fields are searched, and names are compared exactly, so case must
// match the column name.
var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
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

                    // The type string must carry a part after ':' here, since dataTypes[1] is
                    // handed to DivideData, whose result is stored in the field.
                    StringToDataParse.Get().DivideData(dataTypes[1], dataValue[i], out value);
                    fields[j].SetValue(dataLoader, value);
                    break;
            }
        }
    }
}

    Add(dataLoader);





}

}//class Definition runeTableInfoTable
