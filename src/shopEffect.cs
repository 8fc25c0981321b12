/*
 * Defines the shop effect record and a table that builds a code-keyed dictionary of them from a
 * binary stream. Construction hands SetData to FileManager. SetData buffers the stream and reads a
 * header of column names and types, then each row's values, with two helpers sharing one byte
 * cursor. DataMatching fills a new shopEffect from each row through reflection, converting values
 * by type tag, and Add keeps it under its code.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// A code plus two strings; the strings stay empty when the table has no column of the same name.
/// </summary>
public class shopEffect
{
public long code;
public string icon = string.Empty;
public string dd = string.Empty;


    public shopEffect()
    {
    }
}


public class shopEffectTable
{
    /// <summary>
    /// One entry per distinct code; a repeated code keeps the last row read.
    /// </summary>
    public Dictionary<long, shopEffect> dataMap = new Dictionary<long, shopEffect>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Shared byte offset; every call to either read helper moves it, so call order must follow the
    /// file.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public shopEffectTable()
    {
        // Records appear only after SetData is called with the table stream.
        FileManager.Get().OpenTableFileBinary("shopEffect", SetData);
    }    

    public void Add(shopEffect item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Platform byte order, e.g. 02 00 gives 2 on a little-endian machine; the cast reads FF FF
        // as 65535.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // Consumes length bytes, not characters, and decodes them as UTF-8.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out shopEffect data)
    {
        // On a miss the out value is null and the method logs and returns false.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None shopEffect data By ID" + id);	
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
            
        // dataMap becomes null, so a new dictionary is needed before the table is used again.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

   // Column count, then each column's length-prefixed name and length-prefixed type string.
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

   
   // Row count, followed by rows of one length-prefixed value per column in header order.
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
       // The shared list is emptied each row so its indices line up with varTitle.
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




shopEffect dataLoader = new shopEffect();

Type datatype = typeof(shopEffect);

// Fields are found by exact, case-sensitive name among public and non-public instance fields.
var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            // Text before ':' chooses the conversion; a tag that matches no case leaves the field
            // unchanged.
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
                    // Unparsable text leaves false in bval, which is then stored.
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

                    // Requires a part after ':' in the type string, which DivideData uses to build
                    // the stored object.
                    StringToDataParse.Get().DivideData(dataTypes[1], dataValue[i], out value);
                    fields[j].SetValue(dataLoader, value);
                    break;
            }
        }
    }
}

    // Stores the finished record under its code, replacing any earlier row with that code.
    Add(dataLoader);





}

}//class Definition shopEffectTable
