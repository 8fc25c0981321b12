/*
 * Fills dataMap with tipInfo entries read from the "tipInfo" binary table. The constructor hands
 * SetData to FileManager. SetData reads a header of length-prefixed column names and type texts,
 * then data rows, through GetReadShortData and GetReadStringData and their shared cursor. For each
 * row DataMatching sets the tipInfo fields named by the columns and adds the result under its
 * code.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class tipInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    /// <summary>
    /// Entries are added only by Add, which DataMatching calls once for every parsed row.
    /// </summary>
    public Dictionary<long, tipInfo> dataMap = new Dictionary<long, tipInfo>();

	public tipInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("tipInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(tipInfo item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// Both bytes are read even for a zero-length string, so an empty cell still costs two
		// bytes.
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        // A length of 0 returns an empty string without moving the cursor.
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out tipInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        // The warning is logged and false returned; data is left null.
        Debug.LogWarning("None tipInfo data By ID"+id);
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
                    // The cast of Length to int and the single Read call copy the whole stream
                    // when it is positioned at its start.
                    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);
                    varTitle = new List<dataTitle>();
                    dataValue = new List<string>();
                        int keyCount = GetReadShortData();
                        for(int varIndex = 0; varIndex < keyCount; ++varIndex)
                        {
                            // Each header entry is two length-prefixed strings in a row: the name
                            // first, then the type text.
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
                        // rowIndex starts at 1, so rowCount 2 parses one row.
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
						tipInfo newData = new tipInfo();
						System.Type structInfoType = typeof(tipInfo);
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								// Matching is exact and case-sensitive, and a name that matches no
								// field means that cell is ignored.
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
										bool.TryParse(dataValue[i], out boolValue);
											   fieldInfo[j].SetValue(newData, boolValue);
											   break;
										case "int":
										int intValue = 0;
										// chance is filled by int.TryParse, so 12.5 or an empty
										// cell stores 0.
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
											   // A row whose code cell is empty is added under key
											   // 0.
											   Add(newData);
											   }
										}

/// <summary>
/// type and image keep an empty string and chance keeps 0 when no column sets them.
/// </summary>
public class tipInfo
{
	public long code;
	public string type = string.Empty;
	public int chance;
	public string image = string.Empty;
}
