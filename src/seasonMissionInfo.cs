/*
 * Defines the season mission record and a table that loads its rows from a binary stream into
 * dataMap, keyed by code. Construction registers SetData with FileManager. When SetData runs, it
 * copies the stream into a byte array and reads it sequentially: a header describing each column's
 * name and type, then the rows. Each row's strings go to DataMatching, which sets matching fields
 * of a new seasonMissionInfo through reflection and passes the record to Add.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


/// <summary>
/// Record for one season mission row; fields are matched to columns by exact name, and any field
/// without a column keeps its initial value.
/// </summary>
public class seasonMissionInfo
{
public long code;
public long conditionValue;
public long nextOpenCode;
public long Group;
public long presentStep;
public long totalStep;
public string desc = string.Empty;
public string type = string.Empty;
/// <summary>
/// Filled only from a Json-tagged column, whose value DivideData turns into the object stored here.
/// </summary>
public List<longint> rewardItem = new List<longint>();


    public seasonMissionInfo()
    {
    }
}


public class seasonMissionInfoTable
{
    /// <summary>
    /// Add writes through the indexer, so duplicate codes keep the last row read.
    /// </summary>
    public Dictionary<long, seasonMissionInfo> dataMap = new Dictionary<long, seasonMissionInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Single cursor for both read helpers; skipping or reordering a read would misalign every
    /// later length prefix.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public seasonMissionInfoTable()
    {
        // dataMap stays empty until FileManager calls SetData back with the stream.
        FileManager.Get().OpenTableFileBinary("seasonMissionInfo", SetData);
    }    

    public void Add(seasonMissionInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // BitConverter follows the platform's byte order; the ushort cast turns a stored -1 into
        // 65535, so lengths span 0 to 65535.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // length counts UTF-8 bytes, so a three-byte character consumes three of them.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out seasonMissionInfo data)
    {
        // TryGetValue sets data to null on a miss; the method then warns and returns false.
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None seasonMissionInfo data By ID" + id);	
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
            
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
    fileBytes = new byte[fStream.Length];
    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

    varTitle = new List<dataTitle>();
    dataValue = new List<string>();

   // Header first: a column count, and for each column a length-prefixed name and a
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

   
   // Rows follow the header, each made of one length-prefixed string per column in header order.
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
       // One list serves every row; DataMatching indexes it by column position, so it must be
       // refilled before each call.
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




seasonMissionInfo dataLoader = new seasonMissionInfo();

Type datatype = typeof(seasonMissionInfo);

var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            // Splitting on ':' yields the tag first, e.g. "long" gives ["long"] and "Json:x" gives
            // ["Json", "x"].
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
                    // passed on to DivideData.
                    StringToDataParse.Get().DivideData(dataTypes[1], dataValue[i], out value);
                    fields[j].SetValue(dataLoader, value);
                    break;
            }
        }
    }
}

    // Every row yields a record, stored under whatever code its columns set.
    Add(dataLoader);





}

}//class Definition seasonMissionInfoTable
