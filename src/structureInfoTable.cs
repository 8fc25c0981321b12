/*
 * Loads the binary "structureInfo" table into dataMap, keyed by each row's code. The constructor
 * hands SetData to FileManager as the receiver of the file's bytes. SetData copies those bytes
 * into fileBytes, walks them with two read helpers that share the cursor curReadSize, and passes
 * each row's cell strings to DataMatching. DataMatching fills a new structureInfo by matching
 * column names to its fields through reflection and stores it with Add, after which GetData and
 * IsContainKey look rows up by code.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class structureInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    /// <summary>
    /// Byte offset of the next unread byte in fileBytes; it starts at zero and only the two read
    /// helpers advance it.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    public Dictionary<long, structureInfo> dataMap = new Dictionary<long, structureInfo>();

	public structureInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("structureInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(structureInfo item)
    {
		// Uses indexer assignment rather than Dictionary.Add, so a repeated code replaces the
		// earlier row instead of throwing; the last such row in the file wins.
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// Reads two bytes in the machine's byte order, and the cast maps the signed result into
		// 0..65535: two 0xFF bytes give -1 as Int16 and 65535 here.
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        // length counts bytes, not characters: three bytes holding one multi-byte UTF-8 character
        // yield a one-character string.
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out structureInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        Debug.LogWarning("None structureInfo data By ID"+id);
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
		// After this dataMap is null, so Add, GetData and IsContainKey throw until a new
		// dictionary is assigned.
		dataMap = null;
	}
    
	public void SetData(MemoryStream stream)
	{
		fStream = stream;
		fileBytes = new byte[(int)fStream.Length];
                    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);
                    varTitle = new List<dataTitle>();
                    dataValue = new List<string>();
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
                        // Because the loop starts at 1, rowCount 4 reads three rows and rowCount 0
                        // or 1 reads none; each row holds keyCount length-prefixed cells in column
                        // order.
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
						structureInfo newData = new structureInfo();
						System.Type structInfoType = typeof(structureInfo);
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								if (fieldInfo[j].Name == datatitle[i].dataName)
								{
									string[] typeData = datatitle[i].dataType.Split(splitType);
									// Only the text before the first colon picks the conversion; a
									// type text that matches no case leaves the field at its
									// initial value.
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
										long.TryParse(dataValue[i], out longValue);
											   fieldInfo[j].SetValue(newData, longValue);
											   break;
										case "Json":
										object dataObject; 
										StringToDataParse.Get().DivideData(typeData[1], dataValue[i], out dataObject);
											   fieldInfo[j].SetValue(newData, dataObject);
											   break;
											   }
											   }
											   }
											   }
											   // If the code cell is typed long and fails to parse,
											   // the row is stored under key 0, replacing any
											   // earlier row with that key.
											   Add(newData);
											   }
										}
