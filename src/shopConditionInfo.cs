/*
 * Defines the shop condition record and a table that reads its rows from a binary stream into a
 * code-keyed dictionary. The constructor registers SetData with FileManager. SetData copies the
 * stream into fileBytes and parses a header of column names and type strings, then each row's
 * length-prefixed values, using helpers that advance a shared offset. DataMatching maps each row
 * onto a new shopConditionInfo through reflection, and Add stores the result by code.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// One shop condition row: three long fields and two strings; only columns whose names match these
/// fields exactly are used.
/// </summary>
public class shopConditionInfo
{
public long code;
public long parameter1;
public long parameter2;
public string type = string.Empty;
public string dd = string.Empty;


    public shopConditionInfo()
    {
    }
}


public class shopConditionInfoTable
{
    /// <summary>
    /// Holds every loaded row by code; later rows with the same code replace earlier ones.
    /// </summary>
    public Dictionary<long, shopConditionInfo> dataMap = new Dictionary<long, shopConditionInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Read offset into fileBytes; both helpers advance it, so each read must match the stored
    /// layout in order.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public shopConditionInfoTable()
    {
        // Nothing is in dataMap until SetData receives the stream.
        FileManager.Get().OpenTableFileBinary("shopConditionInfo", SetData);
    }    

    public void Add(shopConditionInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Two bytes in platform byte order, e.g. 07 00 on a little-endian machine gives 7; the
        // cast prevents negative lengths.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // Takes exactly length bytes as UTF-8 and steps the cursor past them.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out shopConditionInfo data)
    {
        // A missing code leaves data null, logs a warning and returns false.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None shopConditionInfo data By ID" + id);	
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
            
        // Leaves the table without a dictionary; one must be reassigned before further lookups or
        // adds.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    // Everything after this parses fileBytes; the stream itself is not read again.
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

   // Column count, then for each column its name and its type string, each preceded by a two-byte
   // length.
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

   
   // The row count precedes the rows; each row is one length-prefixed string per column, in header
   // order.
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




shopConditionInfo dataLoader = new shopConditionInfo();

Type datatype = typeof(shopConditionInfo);

// Both public and non-public instance fields are candidates; a column matching none of them is
// skipped.
var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            // The part before ':' is the tag that picks a conversion; anything after it is used
            // only by the Json case.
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
                    // Unparsable text such as "abc" leaves 0, which is what gets stored.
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

    // Add uses the indexer, so a duplicate code keeps only the last row.
    Add(dataLoader);





}

}//class Definition shopConditionInfoTable
