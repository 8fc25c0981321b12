/*
 * Reads the "tipTypeInfo" binary table and stores one tipTypeInfo per code in dataMap. The
 * constructor registers SetData with FileManager. SetData buffers the stream and reads the column
 * count, the column names and type texts, the row count and each row's cells, in that order. Each
 * row is then given to DataMatching, which writes the cells into same-named fields by reflection
 * and calls Add.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class tipTypeInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    /// <summary>
    /// Keys are the code values parsed from each row; a later row with the same code replaces the
    /// earlier one.
    /// </summary>
    public Dictionary<long, tipTypeInfo> dataMap = new Dictionary<long, tipTypeInfo>();

	public tipTypeInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("tipTypeInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(tipTypeInfo item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// Values are read in the machine's byte order, so the file must be written in that order.
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        // The bytes must form valid UTF-8; invalid sequences are replaced rather than raising an
        // error.
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out tipTypeInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        // Only the id is logged on a miss, so the warning does not show which caller asked.
        Debug.LogWarning("None tipTypeInfo data By ID"+id);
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
		fileBytes = new byte[(int)fStream.Length];
                    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);
                    varTitle = new List<dataTitle>();
                    dataValue = new List<string>();
                        // A column count of 0 gives rows with no cells, and every such row is
                        // added with code 0.
                        int keyCount = GetReadShortData();
                        for(int varIndex = 0; varIndex < keyCount; ++varIndex)
                        {
                            int nameLength = GetReadShortData();
                            string dataName = GetReadStringData(nameLength);
                            int typeLength = GetReadShortData();
                            string typeName = GetReadStringData(typeLength);
                            dataTitle title;
                            title.dataName = dataName;
                            title.dataType = typeName;
                            varTitle.Add(title);
                        }
                        int rowCount = GetReadShortData();
                        // The loop reads rowCount minus one rows, so rowCount 3 yields two.
                        for(int rowIndex = 1; rowIndex < rowCount; ++rowIndex)
                        {
                            dataValue.Clear();
                            for(int cellIndex = 0; cellIndex < keyCount; ++cellIndex)
                            {
                                int cellLength = GetReadShortData();
                                string value = GetReadStringData(cellLength);
                                dataValue.Add(value);
                            }
                            DataMatching(varTitle, dataValue);
                        }
                        }
                        public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
                        {
						tipTypeInfo newData = new tipTypeInfo();
						System.Type structInfoType = typeof(tipTypeInfo);
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						// Cells are indexed by column position i, so dataValue must be in the same
						// order as datatitle.
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								if (fieldInfo[j].Name == datatitle[i].dataName)
								{
									// Splitting on ':' lets a type text carry a second part, which
									// only the Json case reads.
									string[] typeData = datatitle[i].dataType.Split(splitType);
									switch (typeData[0])
									{
									case "string":
										string stringValue = string.Empty;
										stringValue = dataValue[i];
											   fieldInfo[j].SetValue(newData, stringValue);
											   break;
										case "bool":
										bool boolValue = false;
										bool.TryParse(dataValue[i], out boolValue);
											   fieldInfo[j].SetValue(newData, boolValue);
											   break;
										case "int":
										int intValue = 0;
										int.TryParse(dataValue[i], out intValue);
											   fieldInfo[j].SetValue(newData, intValue);
											   break;
										case "long":
										long longValue = 0;
										// A failed parse leaves 0, so a bad code cell stores the
										// row under key 0.
										long.TryParse(dataValue[i], out longValue);
											   fieldInfo[j].SetValue(newData, longValue);
											   break;
										case "Json":
										object dataObject; 
										// DivideData receives the text after the first colon and
										// the raw cell; its output is assigned as given.
										StringToDataParse.Get().DivideData(typeData[1], dataValue[i], out dataObject);
											   fieldInfo[j].SetValue(newData, dataObject);
											   break;
											   }
											   }
											   }
											   }
											   // newData is a fresh instance per row, so the
											   // dictionary never holds the same object twice.
											   Add(newData);
											   }
										}

/// <summary>
/// type, condition and dd1 are strings copied unchanged from their cells; without a matching column
/// they stay empty.
/// </summary>
public class tipTypeInfo
{
	public long code;
	public string type = string.Empty;
	public string condition = string.Empty;
	public string dd1 = string.Empty;
}
