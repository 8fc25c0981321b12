/*
 * Fills dataMap with fShopInfo records read from the binary "fShopInfo" table, keyed by code. The
 * constructor passes SetData to FileManager as a callback. SetData walks the bytes with one
 * cursor, collecting the column names and type tags before the cells. DataMatching copies each row
 * into a new record by reflection, and Add stores it.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System;
public class fShopInfoTable
{
	System.IO.MemoryStream fStream;
	byte[] fileBytes;
	int readSize;
	int curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;

	public Dictionary<long, fShopInfo> dataMap = new Dictionary<long, fShopInfo>();

	public fShopInfoTable()
	{
		// Nothing is in dataMap until FileManager calls SetData with the table's stream.
		FileManager.Get().OpenTableFileBinary("fShopInfo", SetData);
	}

	public void Add (fShopInfo item)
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
		string returnvalue = System.Text.Encoding.UTF8.GetString (fileBytes, curReadSize, length); 
		curReadSize =curReadSize+ length;
		return returnvalue;
	}

	public bool IsContainKey(long id)
	{
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id, out fShopInfo data)
	{
		// A missing id logs a warning, sets data to null and returns false.
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None fShopInfo data By ID" + id);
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

		// Every count and length in the file uses this two-byte form, so a table holds at most
		// 65535 columns.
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
			// The shared list is cleared for each row, so DataMatching must finish with it before
			// the next row is read.
			dataValue.Clear ();
			for (int i = 0; i < column; i++)
			{
				int dataValuelength = (int)GetReadShortData ();
				// The local string shadows the field of the same name, hence this.dataValue on the
				// next line.
				string dataValue = GetReadStringData (dataValuelength);
				this.dataValue.Add (dataValue);
			}
			DataMatching (varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
	{
		fShopInfo instance = new fShopInfo();
		System.Type type = typeof(fShopInfo);
		// Private fields are included, so a column named after any instance field of fShopInfo is
		// filled.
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
							bool.TryParse(dataValue[i], out data);
							member[j].SetValue(instance, data);
							break;
						}
					case "int":
						{
							int data = 0;
							// TryParse sets 0 on failure, so an empty or non-numeric cell gives 0
							// without error.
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
		Add(instance);
	}

}
