/*
 * Defines a record with a code and a time, and a table that reads those records from a binary file
 * into a dictionary keyed by code. The constructor registers SetData with FileManager. SetData
 * decodes a header of column names and types followed by rows of strings, all length-prefixed and
 * read through one advancing cursor. DataMatching maps each row onto a new dummyDeployInfo by
 * matching column names to field names and converting by the column type, then Add stores it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

/// <summary>
/// One row of the table; the loader sets these fields by name, so a column must be spelled exactly
/// code or time to land here.
/// </summary>
public class dummyDeployInfo
{
    public long code;
    public int time;
}
public class dummyDeployInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, dummyDeployInfo> dataMap = new Dictionary<long, dummyDeployInfo>();

	public dummyDeployInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("dummyDeployInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(dummyDeployInfo item)
	{
		// Keyed by code, so a row whose code column is missing or fails to parse keeps code 0, and
		// all such rows share key 0, with the last one kept.
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;

        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out dummyDeployInfo data)
	{
		// On a miss, data is left null, a warning naming the id is logged, and false is returned.
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None dummyDeployInfo data By ID" + id);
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
		// Setting the field to null after clearing it drops the dictionary itself as well as its
		// entries.
		dataMap = null;
	}

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // The whole stream is copied into fileBytes; every later read indexes this array, not the
        // stream.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int count = GetReadShortData();


        for (int i = 0; i < count; i++)
        {
            int variableLength = GetReadShortData();

            string variable = GetReadStringData(variableLength);

            int variableTypeLength = GetReadShortData();

            string variableType = GetReadStringData(variableTypeLength);

            // Filled field by field without new, which the language allows only for a struct, so
            // varTitle holds copies.
            dataTitle dataTitle;

            dataTitle.dataName = variable;
            dataTitle.dataType = variableType;
            varTitle.Add(dataTitle);
        }


        int dataCount = GetReadShortData();

        for (int j = 1; j < dataCount; j++)
        {
            dataValue.Clear();

            for (int i = 0; i < count; i++)
            {
                int length = GetReadShortData();

                string data = GetReadStringData(length);

                dataValue.Add(data);
            }

            DataMatching(varTitle, dataValue);
        }
    }

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
	{
		dummyDeployInfo item = new dummyDeployInfo();
		Type itemType = typeof(dummyDeployInfo);
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                // Plain string equality, so matching is case-sensitive: a column named Code would
                // not set code.
                if (fields[j].Name == datatitle[i].dataName)
                {
                    string[] varTypes = datatitle[i].dataType.Split(splitChar);

                    switch (varTypes[0])
                    {
                        case "string":
                            string readStringData = string.Empty;
                            readStringData = dataValue[i];
                            fields[j].SetValue(item, readStringData);
                            break;

                        case "bool":
                            bool readBoolData = false;
                            bool.TryParse(dataValue[i], out readBoolData);
                            fields[j].SetValue(item, readBoolData);
                            break;

                        case "int":
                            int readIntData = 0;
                            int.TryParse(dataValue[i], out readIntData);
                            fields[j].SetValue(item, readIntData);
                            break;

                        case "long":
                            long readLongData = 0;
                            long.TryParse(dataValue[i], out readLongData);
                            fields[j].SetValue(item, readLongData);
                            break;

                        case "Json":
                            object obj;
                            StringToDataParse.Get().DivideData(varTypes[1], dataValue[i], out obj);
                            fields[j].SetValue(item, obj);
                            break;
                    }

                }
            }
        }        

        Add(item);
    }
}
