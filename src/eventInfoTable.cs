/*
 * Turns the binary "eventInfo" table into eventInfo records held in dataMap under their code.
 * SetData, handed to FileManager as the load callback, reads a block of column headers and then
 * the rows through one byte cursor. Each row goes to DataMatching, which sets fields by
 * reflection, and Add stores the result.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class eventInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, eventInfo> dataMap = new Dictionary<long, eventInfo>();

	public eventInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("eventInfo", SetData);
	}

	public void Add (eventInfo item)
	{
		// This is an indexer assignment, so a duplicate code overwrites the stored record instead
		// of throwing.
		dataMap[item.code] = item;

	}

	public ushort GetReadShortData()
	{
		// The two bytes are cast to ushort, so bytes FF FF read as 65535, not -1.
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

	public bool GetData(long id, out eventInfo data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None eventInfo data By ID" + id);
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

		// The header must come first: each column gives a name length, the name, a type length and
		// the type tag, in that order.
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

		// Rows 1 to row-1 are read, so a stored row count of 3 gives two records.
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
		eventInfo instance = new eventInfo();
		System.Type type = typeof(eventInfo);
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
				// Columns are matched to fields by exact, case-sensitive name; a column with no
				// such field is ignored.
				if(member[j].Name == datatitle[i].dataName)
				{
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
							bool.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
					case "int":
						{
							int data = 0;
							// A cell that is not an int, such as "12a" or an out-of-range number,
							// sets 0 without error.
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
						// Json tags need a detail after the colon; it is read from typeindata[1]
						// and passed with the raw cell text to DivideData.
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
