/*
 * Reads the binary "errorInfo" table into dataMap, keyed by each record's code. FileManager
 * receives SetData as a callback, so the map stays empty until it is called. SetData parses the
 * headers and rows with a shared read cursor and passes every row to DataMatching. DataMatching
 * sets the matching errorInfo fields by reflection and calls Add.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class errorInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, errorInfo> dataMap = new Dictionary<long, errorInfo>();

	public errorInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("errorInfo", SetData);
	}

	public void Add (errorInfo item)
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
		// The length is in bytes, not characters: a cell of two three-byte UTF-8 characters needs
		// length 6.
		string returnvalue = System.Text.Encoding.UTF8.GetString (fileBytes, curReadSize, length); 
		curReadSize =curReadSize+ length;
		return returnvalue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out errorInfo data)
	{
		// On a miss, data comes back null and a warning is logged along with the id.
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None errorInfo data By ID" + id);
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

		// After this, Add, IsContainKey and GetData throw NullReferenceException, since they call
		// into the null map.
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

		for (int j = 1; j < row; j++) 
    	{
			// One list is reused for every row; DataMatching reads it fully before the next Clear.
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
		errorInfo instance = new errorInfo();
		System.Type type = typeof(errorInfo);
		// NonPublic is included, so private fields match too; the name comparison is
		// case-sensitive.
		FieldInfo[] member =  type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		char devidchar = ':';

		for (int i = 0; i < datatitle.Count; i++) 
		{
			for(int j=0;j<member.Length;j++)
			{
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
							// TryParse yields false when the text is not a boolean, so a bad cell
							// quietly becomes false.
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
						// The tag must contain a colon, since typeindata[1] is the text after it;
						// DivideData's output is assigned unchanged.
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
