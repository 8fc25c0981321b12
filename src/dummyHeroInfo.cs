/*
 * Reads the dummyHeroInfo table, rows of a code and an order, from a binary buffer into a
 * dictionary keyed by code. Its constructor asks FileManager to open the file and to call SetData
 * with the contents as a MemoryStream. SetData reads a header describing each column, then each
 * row's cell strings, and passes every row to DataMatching, which builds one object and hands it
 * to Add. Lookups go through GetData or IsContainKey; ClearData empties the map and sets it to
 * null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class dummyHeroInfo
{
    public long code;
    public int order;
}
public class dummyHeroInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	/// <summary>
	/// Byte offset of the next read into fileBytes; it starts at zero and is advanced only by the
	/// two read helpers.
	/// </summary>
	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, dummyHeroInfo> dataMap = new Dictionary<long, dummyHeroInfo>();

	public dummyHeroInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("dummyHeroInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(dummyHeroInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        // BitConverter throws when fewer than two bytes remain at the cursor.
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

	public bool GetData(long id, out dummyHeroInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None dummyHeroInfo data By ID" + id);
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

        // Header layout per column: a ushort length, the name bytes, a ushort length, the type
        // bytes. This count also fixes how many cells each row holds.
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

        // Each row is read as count length-prefixed strings; with count 2, a row is a length, the
        // code text, a length and the order text.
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
		dummyHeroInfo item = new dummyHeroInfo();
		Type itemType = typeof(dummyHeroInfo);
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                // Every field is checked against every column, so the work per row is columns
                // times fields; a column that matches no field is never converted.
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
                            // An order cell with text "3" becomes 3; text such as "x" leaves 0.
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

        // Fields with no matching column keep their defaults, so code stays 0 when the header
        // lacks it.
        Add(item);
    }
}
