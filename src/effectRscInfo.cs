/*
 * Holds effectRscInfo records, each with a code, two names, a sound code and a dd1 string, and
 * loads them from a binary table into a dictionary keyed by code. FileManager is given SetData as
 * a callback. SetData turns the byte stream into a header list of column names with their type
 * strings, and then into one list of cell strings per row. DataMatching converts those cells into
 * the fields of a new record by reflection, and Add files the record under its code.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class effectRscInfo
{
    public long code;
    /// <summary>
    /// String fields start as string.Empty, so a record whose row lacks that column holds an empty
    /// string, not null.
    /// </summary>
    public string name = string.Empty;
    public string effectCodeName = string.Empty;
    public long soundCode;
    public string dd1 = string.Empty;
}
public class effectRscInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, effectRscInfo> dataMap = new Dictionary<long, effectRscInfo>();

	public effectRscInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("effectRscInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(effectRscInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return readData;
    }

    /// <summary>
    /// Decodes exactly length bytes as UTF-8 from the cursor and moves the cursor by the same byte
    /// count, so multi-byte text stays aligned with the next length prefix.
    /// </summary>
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

	public bool GetData(long id, out effectRscInfo data)
	{
		// TryGetValue avoids a second lookup; the warning is only logged, so the caller must check
		// the returned bool.
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None effectRscInfo data By ID" + id);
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

        int count = GetReadShortData();


        for (int i = 0; i < count; i++)
        {
            int variableLength = GetReadShortData();

            string variable = GetReadStringData(variableLength);

            int variableTypeLength = GetReadShortData();

            string variableType = GetReadStringData(variableTypeLength);

            dataTitle dataTitle;

            dataTitle.dataName = variable;
            dataTitle.dataType = variableType;
            varTitle.Add(dataTitle);
        }


        int dataCount = GetReadShortData();

        // The row loop counts from 1, so a stored row count of 3 produces 2 records.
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
		effectRscInfo item = new effectRscInfo();
		Type itemType = typeof(effectRscInfo);
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                if (fields[j].Name == datatitle[i].dataName)
                {
                    // Only the part before the first ':' drives the switch; "string" has no colon
                    // and gives one part, while a "Json" type needs a second part for DivideData.
                    string[] varTypes = datatitle[i].dataType.Split(splitChar);

                    // Type text outside the five cases matches nothing, and the field keeps its
                    // default.
                    switch (varTypes[0])
                    {
                        case "string":
                            string readStringData = string.Empty;
                            // String cells are assigned unchanged, including empty ones.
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

        // Added only after all columns are handled, so the code column may appear anywhere in the
        // header.
        Add(item);
    }
}
