/*
 * Reads the profileInfo table from a binary file into dataMap, one profileInfo per row keyed by
 * code. FileManager invokes SetData with the data. SetData decodes the header of column names and
 * type strings, then each row of values, using GetReadShortData for two-byte lengths and counts
 * and GetReadStringData for UTF-8 text. DataMatching assigns values to the fields that share the
 * column names, converted by column type, and Add stores the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;

/// <summary>
/// Row record; icon and dd are strings and start empty until a matching column sets them.
/// </summary>
public class profileInfo
{
	public long code;
	public string icon = string.Empty;
	public string dd = string.Empty;
};

public class profileInfoTable
{
    /// <summary>
    /// Public, so callers can also read it directly instead of through GetData.
    /// </summary>
    public Dictionary<long , profileInfo> dataMap = new Dictionary<long, profileInfo>();
    MemoryStream fStream;

    byte[] fileBytes;
	int readSize = 0;
	int curReadSize = 0;

    List<dataTitle> varTitle;
    /// <summary>
    /// Holds the current row's values, indexed the same as varTitle.
    /// </summary>
    List<string> dataValue;

    public profileInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("profileInfo", new FileManager.ReadMemoryData(SetData));
    }

    public void Add(profileInfo item)
	{
		dataMap[item.code] = item;
	}

	public ushort GetReadShortData()
	{
		// Consumes two bytes per call, so counts and lengths top out at 65535.
		ushort readValue = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;
		return readValue;
	}

	public string GetReadStringData(int length)
	{
		string readValue = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;
		return readValue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}
	
	public bool GetData(long id, out profileInfo data)     
	{
        // data receives the record on a hit and null on a miss.
        if (!dataMap.TryGetValue(id, out data))
        {
			UnityEngine.Debug.LogWarning("None profileInfo data By ID" + id);
            return false;
        }

        return true;
	}
	
	public void ClearData()
	{
		if(dataMap != null)
		    dataMap.Clear();
		dataMap = null;
	}

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        // Nothing is read from fStream after this copy; all parsing uses fileBytes and
        // curReadSize.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varCount = GetReadShortData();
        for (int i = 0; i < varCount; ++i)
		{
            // Names and type strings each carry their own two-byte length prefix.
            int titleLength = GetReadShortData();		//paramName 데이터 Length;
            string titleParamName = GetReadStringData(titleLength);		//paramName 데이터 String;
            int titleTypeLength = GetReadShortData();		//paramType 데이터 Length;
            string titleParamType = GetReadStringData(titleTypeLength);		//paramType 데이터 String;

            dataTitle title;
            title.dataName = titleParamName;
            title.dataType = titleParamType;

            varTitle.Add(title);
        }

        int varValue = GetReadShortData();
        for (int i = 1; i < varValue; ++i)
        {
            dataValue.Clear();

            for (int j = 0; j < varCount; ++j)
			{
				int varValueLength = GetReadShortData();		//ValueData 데이터 Length;
				string varValueData = GetReadStringData(varValueLength);		//ValueData 데이터 String;

				dataValue.Add(varValueData);
			}

			DataMatching(varTitle, dataValue);
        }
    }

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
	{
		// A new record per row, so fields the row does not cover keep their initializers.
		profileInfo item = new profileInfo();
		Type t = typeof(profileInfo);
		FieldInfo[] infos = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		char divideChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; ++titleIndex)
        {
            for (int arrIndex = 0; arrIndex < infos.Length; ++arrIndex)
			{
				// Name comparison is ordinal and case-sensitive.
				if (infos[arrIndex].Name == datatitle[titleIndex].dataName)
				{
					string[] list = datatitle[titleIndex].dataType.Split(divideChar);
					// Type names are case-sensitive; any type not listed here leaves the field
					// untouched.
					switch (list[0])
					{
						case "string":
							{
								string varName = string.Empty;
								varName = dataValue[titleIndex];
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "bool":
							{
                                bool varName = false;
								bool.TryParse(dataValue[titleIndex], out varName);
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "int":
							{	
								int varName = 0;
								int.TryParse(dataValue[titleIndex], out varName);
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "long":
							{
								long varName = 0;
								// long.TryParse uses the current culture for the number format and
								// stores 0 on failure.
								long.TryParse(dataValue[titleIndex], out varName);
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "Json":
                            {
                                object varValue;
                                StringToDataParse.Get().DivideData(list[1], dataValue[titleIndex], out varValue);
                                infos[arrIndex].SetValue(item, varValue);
                            }
							break;
                	}
				}
			}
		}

        Add(item);

    }
}
