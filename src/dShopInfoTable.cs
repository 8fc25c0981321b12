/*
 * Loads a binary table into a dictionary of dShopInfo objects keyed by their code. The constructor
 * hands SetData to FileManager as the read callback. SetData copies the stream into a byte array
 * and walks it with one shared cursor: first the column header, a name and a type per column, then
 * each row of length-prefixed UTF-8 strings. Each finished row goes to DataMatching, which fills a
 * new object's public fields by reflection and stores it through Add. GetData and IsContainKey
 * then query the map, and ClearData empties and drops it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class dShopInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, dShopInfo> dataMap = new Dictionary<long, dShopInfo>();

	public dShopInfoTable()
	{
		// SetData is passed as a FileManager.ReadMemoryData delegate, so the map is filled when
		// FileManager calls it with the table's stream, not by this line itself.
		FileManager.Get().OpenTableFileBinary("dShopInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(dShopInfo item)
	{
		// Indexer assignment, so a later row with the same code replaces the earlier one instead
		// of throwing.
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        // Reads two bytes in the platform's byte order; the cast to ushort turns a raw value of
        // 0xFFFF into 65535 instead of -1. BitConverter throws if fewer than two bytes remain at
        // the cursor.
        readData = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;

        return readData;
    }

    public string GetReadStringData(int length)
    {
        string readData;

        // length counts bytes, not characters; a zero length yields an empty string and leaves the
        // cursor where it was.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out dShopInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None dShopInfo data By ID" + id);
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

        // Number of columns; the same count bounds the header loop and the number of values read
        // for every row.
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

        // Counting starts at 1, so dataCount - 1 rows are read: a stored 5 yields 4 rows, and 0 or
        // 1 yields none.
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
		dShopInfo item = new dShopInfo();
		Type itemType = typeof(dShopInfo);
		// Only public instance fields can be filled; a column whose name matches no such field is
		// skipped.
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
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
                            // TryParse leaves 0 when the text is not a valid int, for example
                            // "12a" or an empty cell, so a bad cell becomes zero instead of
                            // throwing.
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
