/*
 * Defines equipExpInfo, a code with four long values eTable1 to eTable4, and a table class that
 * loads these records from a binary file into a dictionary keyed by code. FileManager receives
 * SetData as the delegate to call with the file's stream. SetData copies the bytes, reads the
 * column header and then the rows. DataMatching turns each row into a record by setting the public
 * fields whose names equal column names, and Add stores it by code.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

/// <summary>
/// Its fields are set by the loader from columns with the same name.
/// </summary>
public class equipExpInfo
{
    public long code;
    public long eTable1;
    public long eTable2;
    public long eTable3;
    public long eTable4;
}
public class equipExpInfoTable
{
	private System.IO.MemoryStream fStream = null;

	private byte[] fileBytes;
	
	private int readSize = 0;

	private int curReadSize = 0;

	private List<dataTitle> varTitle;
	private List<string> dataValue;	

	public Dictionary<long, equipExpInfo> dataMap = new Dictionary<long, equipExpInfo>();

	public equipExpInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("equipExpInfo", new FileManager.ReadMemoryData(SetData));
	}

	public void Add(equipExpInfo item)
	{
		// dataMap[code] = item replaces the entry on a repeated code instead of throwing as
		// Dictionary.Add would.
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

        // Encoding.UTF8.GetString replaces invalid byte sequences with U+FFFD rather than
        // throwing.
        readData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;

        return readData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

	public bool GetData(long id, out equipExpInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			UnityEngine.Debug.LogWarning("None equipExpInfo data By ID" + id);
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
        // From here on, all decoding works on fileBytes; the stream is only kept in fStream.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Everything below depends on this first value: it is the loop bound for the header and
        // for each row.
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

        // Each pass reads one row; with 5 columns that is 5 length-value pairs, or 10 reads.
        for (int j = 1; j < dataCount; j++)
        {
            dataValue.Clear();

            for (int i = 0; i < count; i++)
            {
                int length = GetReadShortData();

                string data = GetReadStringData(length);

                dataValue.Add(data);
            }

            // Called once per row, before the next row overwrites dataValue.
            DataMatching(varTitle, dataValue);
        }
    }

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
	{
		equipExpInfo item = new equipExpInfo();
		Type itemType = typeof(equipExpInfo);
		System.Reflection.FieldInfo[] fields = itemType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < fields.Length; j++)
            {
                // A header column eTable2 typed long sets item.eTable2; a column whose name is not
                // a field, such as eTable5, is ignored.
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
                            // Cell "120" parses to 120; an empty cell leaves 0.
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

        // Stored under item.code as it stands after all columns, or 0 if no code column set it.
        Add(item);
    }
}
