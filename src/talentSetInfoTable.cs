/*
 * Turns the "talentSetInfo" binary table into talentSetInfo objects stored in dataMap by code. The
 * constructor gives FileManager SetData as a callback. SetData reads counts and strings from
 * fileBytes with GetReadShortData and GetReadStringData, both of which advance curReadSize, and
 * calls DataMatching once per row. DataMatching uses reflection to copy each cell into the field
 * of the same name, converting it by the column's type text, and hands the result to Add.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class talentSetInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    /// <summary>
    /// Keyed by each row's code field; it stays empty if the file has no data rows.
    /// </summary>
    public Dictionary<long, talentSetInfo> dataMap = new Dictionary<long, talentSetInfo>();

	public talentSetInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("talentSetInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(talentSetInfo item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// A read that starts at the last byte or past the end of fileBytes throws, which stops
		// SetData and leaves the rows read so far in dataMap.
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        // Checks for the key without logging anything, whereas GetData logs a warning on a miss.
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out talentSetInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        // Every failed lookup logs the id, so repeated misses repeat the warning.
        Debug.LogWarning("None talentSetInfo data By ID"+id);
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
                        // The first two bytes give the column count, which is also the number of
                        // cells read for each row.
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
                        // The loop starts at 1, so rowCount 3 yields two rows, for rowIndex 1 and
                        // 2.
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
						talentSetInfo newData = new talentSetInfo();
						System.Type structInfoType = typeof(talentSetInfo);
						// The field lookup runs again for every row; the order of the array does
						// not matter because each column scans all fields.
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
									case "string":
										string stringValue = string.Empty;
										stringValue = dataValue[i];
											   fieldInfo[j].SetValue(newData, stringValue);
											   break;
										case "bool":
										bool boolValue = false;
										// bool.TryParse accepts only True or False in any letter
										// case, with surrounding whitespace allowed; a cell such
										// as 1 or yes leaves false.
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
											   // The object is added even when no column matched;
											   // in that case code is 0 and every field keeps its
											   // initializer.
											   Add(newData);
											   }
										}

/// <summary>
/// talent starts as an empty list and can be replaced only through a Json column, since no other
/// case produces a list.
/// </summary>
public class talentSetInfo
{
	public long code;
	public string DD1 = string.Empty;
	public List<long> talent = new List<long>();
	public int enhanced;
}
