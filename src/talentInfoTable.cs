/*
 * Reads the "talentInfo" binary table and keeps one talentInfo per code in dataMap. SetData, which
 * the constructor passes to FileManager, copies the stream into fileBytes. It then decodes a
 * header of column names and type texts, followed by rows of length-prefixed strings, all through
 * one shared cursor. Each row goes to DataMatching, which sets the talentInfo fields whose names
 * equal column names and then stores the object through Add.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class talentInfoTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    public Dictionary<long, talentInfo> dataMap = new Dictionary<long, talentInfo>();

	public talentInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("talentInfo", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(talentInfo item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		// Every length and count in the file is this two-byte unsigned value, so no name, type
		// text or cell can exceed 65535 bytes.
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
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out talentInfo data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        Debug.LogWarning("None talentInfo data By ID"+id);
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
		// The buffer is sized to the stream's full length, and one Read call copies from the
		// stream's current position; readSize records how many bytes arrived.
		fileBytes = new byte[(int)fStream.Length];
                    readSize = fStream.Read(fileBytes, 0, fileBytes.Length);
                    varTitle = new List<dataTitle>();
                    dataValue = new List<string>();
                        // The header is a column count, then for each column a length-prefixed
                        // name followed by a length-prefixed type text.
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
                        for(int rowIndex = 1; rowIndex < rowCount; ++rowIndex)
                        {
                            // The same list is cleared and refilled for every row; DataMatching
                            // copies the values into a new object before the next row overwrites
                            // them.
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
						talentInfo newData = new talentInfo();
						System.Type structInfoType = typeof(talentInfo);
						// DeclaredOnly limits the search to fields written in talentInfo itself,
						// and NonPublic lets a column fill a private field too.
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								// Names compare exactly, case included: a column named dd1 would
								// not fill DD1, and a column with no matching field is skipped.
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
										// typeData[1] is the text after the first colon, so a Json
										// type without a colon makes this index throw; the object
										// returned must fit the field, such as a List<int> for
										// cost.
										StringToDataParse.Get().DivideData(typeData[1], dataValue[i], out dataObject);
											   fieldInfo[j].SetValue(newData, dataObject);
											   break;
											   }
											   }
											   }
											   }
											   Add(newData);
											   }
										}

/// <summary>
/// Fields that no column sets keep these initializers, so cost and talentSkill hold empty lists
/// rather than null; each row gets its own lists because newData is created per row.
/// </summary>
public class talentInfo
{
	public long code;
	public int talentType;
	public string DD1 = string.Empty;
	public string icon = string.Empty;
	public string subIcon = string.Empty;
	public List<int> cost = new List<int>();
	public List<long> talentSkill = new List<long>();
	public int depth;
}
