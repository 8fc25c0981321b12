/*
 * Loads the pvpInfo table into dataMap as pvpInfo records keyed by code. SetData, the callback
 * given to FileManager, buffers the stream and parses a header of typed column names followed by
 * rows of length-prefixed UTF-8 values, all through one advancing byte cursor. DataMatching sets
 * each field whose name matches a column, parsing scalars with TryParse and handing Json columns
 * to StringToDataParse, then stores the record with Add.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;

/// <summary>
/// Scalar fields take int, long, bool or string columns; the List&lt;long&gt; fields start empty
/// and, within DataMatching, can only be replaced through a Json column, since the other cases
/// produce scalar values.
/// </summary>
public class pvpInfo
{
	public long code;
	public string name = string.Empty;
	public long minWp;
	public long maxWp;
	public long nextGrade;
	public long downWp;
	public long prevGrade;
	public long winHp;
	public long loseHp;
	/// <summary>
	/// Capital H, so its column must be named HonorMax exactly for DataMatching to fill it.
	/// </summary>
	public long HonorMax;
	public long honorWin;
	public long honorLose;
	public long honorLose1;
	public long honorLose2;
	public long rpLowest;
	public long goldGain;
	public long goldMax;
	public long elixirGain;
	public long elixirMax;
	public List<long> KillHeroGold = new List<long>();
	public List<long> DestroyTowerGold = new List<long>();
	public long AIMatchTime;
	public long blueTower;
	public long redTower;
	public long background;
	public long blueTowerRsc;
	public long redTowerRsc;
	public List<long> AIDeck = new List<long>();
	public List<long> seasonReward = new List<long>();
};

public class pvpInfoTable
{
    public Dictionary<long , pvpInfo> dataMap = new Dictionary<long, pvpInfo>();
    MemoryStream fStream;

    byte[] fileBytes;
	int readSize = 0;
	int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public pvpInfoTable()
    {
        // The map stays empty until FileManager calls SetData with the pvpInfo stream.
        FileManager.Get().OpenTableFileBinary("pvpInfo", new FileManager.ReadMemoryData(SetData));
    }

    public void Add(pvpInfo item)
	{
		dataMap[item.code] = item;
	}

	public ushort GetReadShortData()
	{
		// ToInt16 reads bytes curReadSize and curReadSize+1, so the cursor must leave at least two
		// bytes.
		ushort readValue = (ushort)BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;
		return readValue;
	}

	public string GetReadStringData(int length)
	{
		// Multi-byte characters count fully toward length, since length is in bytes.
		string readValue = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;
		return readValue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}
	
	public bool GetData(long id, out pvpInfo data)     
	{
        if (!dataMap.TryGetValue(id, out data))
        {
			UnityEngine.Debug.LogWarning("None pvpInfo data By ID" + id);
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
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varCount = GetReadShortData();
        for (int i = 0; i < varCount; ++i)
		{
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
        // With varCount columns, each row reads varCount length/value pairs; a row count of 3
        // gives rows 1 and 2.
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
		pvpInfo item = new pvpInfo();
		Type t = typeof(pvpInfo);
		// Includes non-public instance fields, so a private field with a column's name would be
		// set too.
		FieldInfo[] infos = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		char divideChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; ++titleIndex)
        {
            for (int arrIndex = 0; arrIndex < infos.Length; ++arrIndex)
			{
				if (infos[arrIndex].Name == datatitle[titleIndex].dataName)
				{
					// For Json columns list[1] is read, so such types need text after the colon.
					string[] list = datatitle[titleIndex].dataType.Split(divideChar);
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
								// Parsed as int; e.g. "3000000000" is out of range and stores 0.
								int.TryParse(dataValue[titleIndex], out varName);
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "long":
							{
								long varName = 0;
								long.TryParse(dataValue[titleIndex], out varName);
								infos[arrIndex].SetValue(item, varName);
							}
							break;

						case "Json":
                            {
                                object varValue;
                                // The object DivideData returns must be assignable to the field,
                                // such as a List<long> for KillHeroGold, or SetValue throws.
                                StringToDataParse.Get().DivideData(list[1], dataValue[titleIndex], out varValue);
                                infos[arrIndex].SetValue(item, varValue);
                            }
							break;
                	}
				}
			}
		}

        // Adds the record even if some columns matched no field.
        Add(item);

    }
}
