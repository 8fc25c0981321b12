/*
 * Reads the equipCommonInfo table into dataMap, one record per row, each holding a code, a long
 * param and a DD1 string. Construction passes SetData to FileManager. SetData parses a
 * length-prefixed header of column names and type strings, then rows of length-prefixed cell
 * strings. DataMatching converts each row: it looks up fields by name through reflection, parses
 * the cell according to the column's type and calls Add with the finished record.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class equipCommonInfo
{
    public long code;
    public long param;
    public string DD1 = string.Empty;
}
public class equipCommonInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	/// <summary>
	/// Public and filled as rows are parsed; ClearData empties it and then sets it to null.
	/// </summary>
	public Dictionary<long, equipCommonInfo> dataMap = new Dictionary<long, equipCommonInfo>();

	public equipCommonInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("equipCommonInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(equipCommonInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        // Each length prefix is two bytes, so a name or cell can be at most 65535 bytes long.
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

	public bool GetData(long id, out equipCommonInfo data)
	{
		// On a miss, data comes back null and a warning with the id is written to the Unity log.
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None equipCommonInfo data By ID" + id);
			return false;
		}
		return true;
	}

	public void ClearData()
	{
		// The null check lets ClearData run a second time without throwing.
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


        // Column names and types are read as pairs, and their order in varTitle matches the cell
        // order in every row.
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

        // Rows are counted from 1 in this loop, so a stored count of 10 reads 9 rows.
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
		equipCommonInfo item = new equipCommonInfo();
		Type itemType = typeof(equipCommonInfo);
		// Fetched anew for each row; the field list is the same on every call.
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                if (fields[j].Name == datatitle[i].dataName)
                {
                    // A Json column must carry a name after the colon, because part 1 is passed to
                    // DivideData.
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
                            // bool.TryParse accepts "true" or "false" in any letter case; "1" or
                            // "yes" leave false.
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
