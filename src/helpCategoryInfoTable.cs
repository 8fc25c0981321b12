/*
 * Builds dataMap, a set of helpCategoryInfo records keyed by code, from the binary
 * "helpCategoryInfo" table. SetData is handed to FileManager as the load callback. It buffers the
 * stream, then reads the length-prefixed column names, type tags and cells through one shared
 * cursor. Each row goes to DataMatching, which fills a record by reflection and stores it with
 * Add.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class helpCategoryInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	/// <summary>
	/// Public and filled only through Add; it is empty until SetData runs and null after ClearData.
	/// </summary>
	public Dictionary<long, helpCategoryInfo> dataMap = new Dictionary<long, helpCategoryInfo>();

	public helpCategoryInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("helpCategoryInfo", SetData);
	}

	public void Add (helpCategoryInfo item)
	{
		dataMap[item.code] = item;

	}

	public ushort GetReadShortData()
	{
		// Two bytes in platform byte order; the ushort cast means a stored length never reads as
		// negative.
		ushort returnvalue = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize =curReadSize+ 2;
		return returnvalue;
	}

	public string GetReadStringData(int length)
	{
		string returnvalue = System.Text.Encoding.UTF8.GetString (fileBytes, curReadSize, length); 
		curReadSize =curReadSize+ length;
		return returnvalue;
	}

	public bool IsContainKey(long id)
	{
		// Throws NullReferenceException once ClearData has nulled the map.
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out helpCategoryInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None helpCategoryInfo data By ID" + id);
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

		dataMap = null;
	}
	
	public void SetData(System.IO.MemoryStream stream)
	{
		fStream = stream;
		fileBytes = new byte[fStream.Length];
		readSize = fStream.Read (fileBytes, 0, fileBytes.Length);
		varTitle = new List<dataTitle> ();
		dataValue = new List<string> ();

		// Each header entry is a name length, the name, a type length and the type tag, read in
		// that order.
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

		int row = GetReadShortData ();

		// Starts at 1, so a stored row count of 4 reads three records.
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
		helpCategoryInfo instance = new helpCategoryInfo();
		System.Type type = typeof(helpCategoryInfo);
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
				if(member[j].Name == datatitle[i].dataName)
				{
					string[] typeindata = datatitle[i].dataType.Split (devidchar);

					// Only these five tag kinds set a field; any other kind leaves the field's
					// initial value.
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
							// Out-of-range or non-numeric text sets 0; long.TryParse reports
							// failure without throwing.
							long.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
					case "Json":
					{
						object jsonResult = null;
						// The text after the colon and the raw cell go to DivideData, whose out
						// result is assigned directly.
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
