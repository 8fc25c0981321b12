/*
 * Builds dataMap, a dictionary of equipInfo records keyed by code, from the binary "equipInfo"
 * table. The constructor passes SetData to FileManager as a callback. SetData reads the column
 * headers and then the cells through one shared cursor, and hands each row to DataMatching.
 * DataMatching fills a record by reflection and stores it with Add.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class equipInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	/// <summary>
	/// Byte offset of the next read; both read helpers advance it, so calls must follow the file's
	/// layout order.
	/// </summary>
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, equipInfo> dataMap = new Dictionary<long, equipInfo>();

	public equipInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("equipInfo", SetData);
	}

	public void Add (equipInfo item)
	{
		dataMap[item.code] = item;

	}

	public ushort GetReadShortData()
	{
		// Reads two bytes in platform byte order and reinterprets them as unsigned, so counts and
		// lengths run from 0 to 65535.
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
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out equipInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None equipInfo data By ID" + id);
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

		// Layout: a column count, then each column's length-prefixed name and type tag, then a row
		// count and each cell with its own length prefix.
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

		// Starting at 1 reads row minus one records: a stored count of 5 yields 4 rows.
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
		equipInfo instance = new equipInfo();
		System.Type type = typeof(equipInfo);
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
				if(member[j].Name == datatitle[i].dataName)
				{
					string[] typeindata = datatitle[i].dataType.Split (devidchar);

					// Tags split on the colon, so "Json:X" gives kind "Json" and detail "X"; tags
					// outside these five cases leave the field untouched.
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
		// A later row with the same code replaces the earlier record; a table without a code
		// column keys everything under 0.
		Add(instance);
	}

}
