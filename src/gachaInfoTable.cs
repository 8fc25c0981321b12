/*
 * Reads the binary "gachaInfo" table into dataMap, indexed by each record's code. FileManager
 * calls SetData with the loaded stream. SetData decodes the column headers and then each row's
 * cells with a shared offset. DataMatching maps the cells onto gachaInfo fields by name and type
 * tag and hands the finished record to Add.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class gachaInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	/// <summary>
	/// Offset into fileBytes; it starts at zero and only moves forward as the read helpers consume
	/// bytes.
	/// </summary>
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, gachaInfo> dataMap = new Dictionary<long, gachaInfo>();

	public gachaInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("gachaInfo", SetData);
	}

	public void Add (gachaInfo item)
	{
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
		// Example: length 5 decodes the next 5 bytes, which can be fewer than 5 characters if any
		// are multi-byte.
		string returnvalue = System.Text.Encoding.UTF8.GetString (fileBytes, curReadSize, length); 
		curReadSize =curReadSize+ length;
		return returnvalue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out gachaInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None gachaInfo data By ID" + id);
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

		// Unlike Clear alone, this leaves no map, so any later lookup or Add throws
		// NullReferenceException.
		dataMap = null;
	}
	
	public void SetData(System.IO.MemoryStream stream)
	{
		fStream = stream;
		fileBytes = new byte[fStream.Length];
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

		int row = GetReadShortData ();

		// The stored count is one above the number of records read: a count of 1 reads none.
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
		gachaInfo instance = new gachaInfo();
		System.Type type = typeof(gachaInfo);
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
				if(member[j].Name == datatitle[i].dataName)
				{
					// For "Json:X" the split gives two parts; a tag with no colon gives a single
					// part.
					string[] typeindata = datatitle[i].dataType.Split (devidchar);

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
							// A cell such as "True" or "false" parses; other text leaves false.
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
		// The record is stored under whatever code held after the loop, or 0 if no column set it.
		Add(instance);
	}

}
