/*
 * Loads the binary "exploreRewardSetInfo" table into dataMap, keyed by each record's code.
 * SetData, given to FileManager as a callback, copies the stream into fileBytes and reads it front
 * to back with curReadSize. DataMatching then turns each row of cell strings into a record by
 * reflection, and Add stores it. Lookups see only the rows stored so far.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class exploreRewardSetInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	/// <summary>
	/// Shared cursor for GetReadShortData and GetReadStringData; each call moves it past the bytes
	/// it consumed.
	/// </summary>
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, exploreRewardSetInfo> dataMap = new Dictionary<long, exploreRewardSetInfo>();

	public exploreRewardSetInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("exploreRewardSetInfo", SetData);
	}

	public void Add (exploreRewardSetInfo item)
	{
		// Keyed by code, so when a code repeats only the last row read is kept.
		dataMap[item.code] = item;

	}

	public ushort GetReadShortData()
	{
		ushort returnvalue = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize =curReadSize+ 2;
		return returnvalue;
	}

	public string GetReadStringData(int length)
	{
		// Decodes exactly length bytes as UTF-8, then advances the cursor by that many bytes.
		string returnvalue = System.Text.Encoding.UTF8.GetString (fileBytes, curReadSize, length); 
		curReadSize =curReadSize+ length;
		return returnvalue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out exploreRewardSetInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None exploreRewardSetInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData()
	{
		if(dataMap!=null)
		{
			dataMap.Clear();
		}

		// Nulling the map makes later Add, IsContainKey and GetData calls throw
		// NullReferenceException.
		dataMap = null;
	}
	
	public void SetData(System.IO.MemoryStream stream)
	{
		fStream = stream;
		fileBytes = new byte[fStream.Length];
		// Reads from the stream's current position into a buffer sized to the whole stream.
		readSize = fStream.Read (fileBytes, 0, fileBytes.Length);
		varTitle = new List<dataTitle> ();
		dataValue = new List<string> ();

		int column = GetReadShortData ();
		for (int i = 0; i < column; i++)
		{
			int dataNamelength = (int)GetReadShortData ();
			string dataName = GetReadStringData (dataNamelength);
			int dataTypelength = (int)GetReadShortData ();
			string dataType = GetReadStringData (dataTypelength);
			dataTitle data;
			data.dataName = dataName;
			data.dataType = dataType;
			varTitle.Add (data);
		}

		// The row count follows the last column header; the loop below reads one record fewer than
		// this value.
		int row = GetReadShortData ();

		for (int j = 1; j < row; j++) 
    	{
			dataValue.Clear ();
			for (int i = 0; i < column; i++)
			{
				int dataValuelength = (int)GetReadShortData ();
				string dataValue = GetReadStringData (dataValuelength);
				this.dataValue.Add (dataValue);
			}
			DataMatching (varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
	{
		exploreRewardSetInfo instance = new exploreRewardSetInfo();
		System.Type type = typeof(exploreRewardSetInfo);
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
				if(member[j].Name == datatitle[i].dataName)
				{
					string[] typeindata = datatitle[i].dataType.Split (devidchar);

					// Only the part before the colon picks the case: "int", "long", "bool",
					// "string" or "Json".
					switch(typeindata[0])
					{
					case "string":
						{
							string data = string.Empty;
							data = dataValue[i];
							member[j].SetValue(instance, data);
							break;

						}
					case "bool":
						{
							bool data = false;
							bool.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
					case "int":
						{
							int data = 0;
							int.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
						case "long":
						{
							long data = 0;
							// A failed parse sets 0, so a cell like "abc" becomes code 0 if this
							// is the code column.
							long.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
					case "Json":
					{
						object jsonResult = null;
						StringToDataParse.Get().DivideData(typeindata[1], dataValue[i], out jsonResult);
						member[j].SetValue(instance, jsonResult);
						break;
						}
					}
				}
			}
		}
		Add(instance);
	}

}
