/*
 * Loads equipChanceInfo records, each with a code, a long param1, an int param2 and a DD1 string,
 * from the binary table file into dataMap. The constructor registers SetData with FileManager for
 * that file. SetData buffers the stream, then reads the column descriptors and every row in order
 * through GetReadShortData and GetReadStringData, which share one cursor. DataMatching sets each
 * matching field according to its column type and stores the result with Add.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class equipChanceInfo
{
    public long code;
    public long param1;
    public int param2;
    public string DD1 = string.Empty;
}
public class equipChanceInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	/// <summary>
	/// Shared by both read helpers; each call reads at this offset and moves past what it read, so
	/// the calls must follow the file layout exactly.
	/// </summary>
	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, equipChanceInfo> dataMap = new Dictionary<long, equipChanceInfo>();

	public equipChanceInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("equipChanceInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(equipChanceInfo item)
	{
		dataMap[item.code] = item;
	}

    public ushort GetReadShortData()
    {
        ushort readData;

        // On a little-endian platform the bytes 02 00 read as 2 and move the cursor from 0 to 2.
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

	public bool GetData(long id, out equipChanceInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None equipChanceInfo data By ID" + id);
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

        // A header of 4 columns, such as code, param1, param2 and DD1, means every row holds 4
        // cells.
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

        // dataValue is cleared per row, so each DataMatching call sees only the current row's
        // count cells.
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
		equipChanceInfo item = new equipChanceInfo();
		Type itemType = typeof(equipChanceInfo);
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                if (fields[j].Name == datatitle[i].dataName)
                {
                    // A type text of "long" for param1 and "int" for param2 selects the matching
                    // parse below.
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
                            // For param2 with cell "15" this sets 15; int.TryParse fails on values
                            // beyond the int range, such as "3000000000", and leaves 0.
                            int.TryParse(dataValue[i], out readIntData);
                            fields[j].SetValue(item, readIntData);
                            break;

                        case "long":
                            long readLongData = 0;
                            // By default long.TryParse accepts a leading sign and surrounding
                            // whitespace; on failure param1 gets 0.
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

        // Add overwrites any earlier record with the same code.
        Add(item);
    }
}
