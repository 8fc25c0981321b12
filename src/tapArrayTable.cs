/*
 * Builds dataMap from the "tapArray" binary table, one tapArray per code. The constructor passes
 * SetData to FileManager. SetData buffers the stream and reads a column header of names and type
 * texts, then reads rows of strings, moving one cursor through the buffer. DataMatching turns each
 * row into a tapArray by writing each cell into the field named by its column, then calls Add.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class tapArrayTable
{
    private MemoryStream fStream;
    private byte[] fileBytes;
	private int readSize = 0;
    /// <summary>
    /// Shared by GetReadShortData and GetReadStringData, so every read must happen in file order.
    /// </summary>
    private int curReadSize = 0;
    private List<dataTitle> varTitle;
    private List<string> dataValue;
    public Dictionary<long, tapArray> dataMap = new Dictionary<long, tapArray>();

	public tapArrayTable()
	{
		FileManager.Get().OpenTableFileBinary("tapArray", new FileManager.ReadMemoryData(SetData));
	}

    public void Add(tapArray item)
    {
		dataMap[item.code] = item;
    }

	public ushort GetReadShortData()
	{
		ushort shortData = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += sizeof(ushort);
        return shortData;
	}

    public string GetReadStringData(int length)
    {
        // GetString throws if length runs past the end of fileBytes; a length of 0 yields an empty
        // string and leaves the cursor where it was.
        string stringData = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return stringData;
    }

	public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out tapArray data)
    {
    if(!dataMap.TryGetValue(id, out data))
    {
        Debug.LogWarning("None tapArray data By ID"+id);
		return false;
    }
    return true;
    }

	public void ClearData()
	{
		if (dataMap != null)
		{
			// Clearing before nulling means any other reference still held to this dictionary also
			// sees it empty.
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
                        // This count sizes both the header loop and the per-row cell loop, so
                        // every row must have exactly this many cells.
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
                        // With rowCount 2 only rowIndex 1 runs, so one row is read.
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
						tapArray newData = new tapArray();
						System.Type structInfoType = typeof(tapArray);
						// The field list comes from tapArray itself; a column whose name matches
						// none of code, tapID, durStart, durEnd or shopEffect is skipped.
						FieldInfo[] fieldInfo = structInfoType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
						char[] splitType = { ':' };
						for (int i = 0; i < datatitle.Count; ++i)
						{
							for (int j = 0; j < fieldInfo.Length; ++j)
							{
								if (fieldInfo[j].Name == datatitle[i].dataName)
								{
									string[] typeData = datatitle[i].dataType.Split(splitType);
									// A type text with no colon gives a one-element array, which
									// is enough for the string, bool, int and long cases.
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
										// int.TryParse rejects values outside int's range, so a
										// cell of 3000000000 stores 0.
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
										// The field receives whatever object DivideData returns
										// for the text after the first colon and this cell.
										StringToDataParse.Get().DivideData(typeData[1], dataValue[i], out dataObject);
											   fieldInfo[j].SetValue(newData, dataObject);
											   break;
											   }
											   }
											   }
											   }
											   // Each call makes a new tapArray, so stored entries
											   // never share an object or list.
											   Add(newData);
											   }
										}

/// <summary>
/// shopEffect is a list of longint that only a Json column can set; the other fields are strings
/// copied unchanged from their cells.
/// </summary>
public class tapArray
{
	public long code;
	public string tapID = string.Empty;
	public string durStart = string.Empty;
	public string durEnd = string.Empty;
	public List<longint> shopEffect = new List<longint>();
}
