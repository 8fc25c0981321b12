/*
 * Loads the "ticketInfo" binary table into dataMap, keyed by code. The constructor registers
 * SetData with FileManager. SetData copies the stream into fileBytes and reads it with a shared
 * cursor: first the column names and type texts, then each row's cells. Each row is passed to
 * DataMatching, which fills a new ticketInfo by reflection and then calls Add.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ticketInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    /// <summary>
    /// One entry per distinct code; when codes repeat, later rows replace earlier ones.
    /// </summary>
    public Dictionary<long, ticketInfo> dataMap = new Dictionary<long, ticketInfo>();

	public ticketInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("ticketInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(ticketInfo item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// Advances the cursor by exactly two bytes whatever value is read.
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        // Decodes exactly length bytes from the cursor, then advances the cursor by that same byte
        // count.
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out ticketInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        // On a miss data is null and the warning includes the id, so callers should branch on the
        // returned bool.
        Debug.LogWarning("None ticketInfo data By ID"+id);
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
		// After this dataMap is null, so any later Add or lookup throws a NullReferenceException.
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
                        // Starting at 1 means rowCount 5 yields four rows; rowCount 0 or 1 adds
                        // nothing.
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
						ticketInfo newData = new ticketInfo();
						System.Type structInfoType = typeof(ticketInfo);
						// Reflection collects every instance field declared on ticketInfo, public
						// or not, for the name match below.
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								if (fieldInfo[j].Name == datatitle[i].dataName)
								{
									string[] typeData = datatitle[i].dataType.Split(splitType);
									switch (typeData[0])
									{
									// A string column stores the cell as is, including an empty
									// cell, which replaces the field's initializer with another
									// empty string.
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
										// long.TryParse rejects 9223372036854775808 as out of
										// range, so such a code becomes 0.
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
											   // Add runs after all columns, so code has its final
											   // value when used as the key.
											   Add(newData);
											   }
										}

/// <summary>
/// All fields except code are strings, so only string columns should target them; SetValue rejects
/// a boxed int or bool for a string field.
/// </summary>
public class ticketInfo
{
	public long code;
	public string dd1 = string.Empty;
	public string icon = string.Empty;
	public string activateEffect = string.Empty;
	public string texture = string.Empty;
}
