/*
 * Builds a rewardInfo lookup keyed by code from a binary table stream. The constructor hands
 * SetData to FileManager as a callback. SetData copies the stream into fileBytes and walks it with
 * two read helpers that share one byte cursor. It first reads a header of column names and type
 * strings, then one string per column for each row. DataMatching turns each row into a rewardInfo
 * by matching column names to fields through reflection, and Add files the result in dataMap.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


public class rewardInfoTable
{
    /// <summary>
    /// Keyed by each record's code; a later row with the same code replaces the earlier one.
    /// </summary>
    public Dictionary<long, rewardInfo> dataMap = new Dictionary<long, rewardInfo>();

    //file open RW
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize;
    /// <summary>
    /// Byte offset shared by both read helpers; each read moves it forward, so reads must follow
    /// the file's layout exactly.
    /// </summary>
    int curReadSize = 0;
    List<dataTitle> varTitle;
    List<string> dataValue;    
        
    public rewardInfoTable()
    {
        // dataMap stays empty until SetData is called back with the table's stream.
        FileManager.Get().OpenTableFileBinary("rewardInfo", SetData);
    }    

    public void Add(rewardInfo item)
    {        
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // Bytes are taken in the platform's byte order and reinterpreted as unsigned, so FF FF
        // yields 65535 instead of -1.
        ushort dataTableVersion = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return dataTableVersion;
    }

    public string GetReadStringData(int length)
    {
        // length is a byte count: a prefix of 6 decodes the next six bytes as UTF-8, however many
        // characters that makes.
        string dataTableVersion = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return dataTableVersion;
    }
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }
    
    
    public bool GetData(long id, out rewardInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None rewardInfo data By ID" + id);	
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
            
        // After this dataMap is null, so lookups and Add need a new dictionary assigned first.
        dataMap = null;
    }


    

    


public void SetData(MemoryStream stream)
{
    fStream = stream;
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

   
   int dataCount = GetReadShortData();

   for (int i = 1; i < dataCount; ++i)
   {
       // The buffer is reused for each row; DataMatching reads it by column position, so value j
       // belongs to varTitle[j].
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




rewardInfo dataLoader = new rewardInfo();

Type datatype = typeof(rewardInfo);

var fields = datatype.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);


char[] delimiters = new char[] { ':' };


for (int i = 0; i < datatitle.Count; ++i)
{
    for (int j = 0; j < fields.Length; ++j)
    {
        if (fields[j].Name == datatitle[i].dataName)
        {
            // Only the text before ':' picks the conversion, e.g. "Json:x" gives the tag "Json"
            // and hands "x" to DivideData.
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
                    // When parsing fails TryParse leaves false here, and the int and long cases
                    // below likewise store 0.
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

    // A record is added for every row, even one where no column matched a field.
    Add(dataLoader);





}

}//class Definition rewardInfoTable
