/*
 * Loads the "dropInfo" binary table as dropInfo objects in a dictionary keyed by code. After
 * FileManager calls back into SetData, the header gives each column's name and type tag, and each
 * following row is read as strings. DataMatching assigns every string to the same-named field,
 * parsing by tag, including Json-tagged lists through DivideData. Add keeps the last row seen for
 * each code.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class dropInfo 
{
	/// <summary>
	/// 0 when the row has no usable code, which also becomes its dictionary key.
	/// </summary>
	public long code;
	public long gold;
	/// <summary>
	/// equip and item start as empty lists and change only when a Json column with that exact name
	/// supplies a value.
	/// </summary>
	public List<long> equip = new List<long>();
	public List<long> item = new List<long>();
	public string DD1 = string.Empty;

	public dropInfo() 
	{
		
	}
}

public class dropInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, dropInfo> dataMap = new Dictionary<long, dropInfo>();

	public dropInfoTable() {
		// Each table class has its own constructor call like this one, differing only in the table
		// name and target type.
		FileManager.Get().OpenTableFileBinary("dropInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(dropInfo item) {
	// A repeated code replaces the stored object instead of adding a second entry.
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// Two bytes per call; values read as negative by ToInt16 wrap to large unsigned numbers,
		// so -2 becomes 65534.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		// Bytes that are not valid UTF-8 are decoded by the encoding's replacement rules instead
		// of stopping the read.
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out dropInfo data) {
		// The warning is logged and false returned only for an id that has no entry.
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None dropInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	// Afterwards the public dataMap field reads as null to every caller.
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// Parsing assumes fileBytes holds the full table; everything below reads from it by
		// offset.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// The header reads, in order, count, name length, name, tag length, tag; swapping any two
		// would shift every later offset.
		int colnum = GetReadShortData();
		for (int i = 0; i < colnum; i++) {
			int titlelen = GetReadShortData();
			string title = GetReadStringData(titlelen);

			int datatypelen = GetReadShortData();
			string datatype = GetReadStringData(datatypelen);

			dataTitle data;
			data.dataName = title;
			data.dataType = datatype;

			varTitle.Add(data);
		}

		int rownum = GetReadShortData();

		// Each pass clears the shared cell list before refilling it with exactly colnum strings.
		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			// varTitle and the row's cells are passed together so index i pairs a title with its
			// cell.
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		dropInfo data = new dropInfo();

		var temptype = typeof(dropInfo);
		// Only public instance fields declared directly on dropInfo are candidates.
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				if (fields[j].Name == datatitle[i].dataName) {
					// A tag like "long" splits to ["long"]; a tag like "Json:S" splits to ["Json",
					// "S"].
					string[] resultDataTypeAndStruct = datatitle[i].dataType.Split(javaserializerCahr);
					switch (resultDataTypeAndStruct[0]) {
						case "string": {
								string TempData = string.Empty;
								TempData = dataValue[i];
								fields[j].SetValue(data, TempData);
							}
							break;
						case "bool": {
								bool TempData = false;
								// "TRUE" and "false" parse; "yes" or "0" leave false.
								System.Boolean.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "int": {
								int TempData = 0;
								System.Int32.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "long": {
								long TempData = 0;
								System.Int64.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "Json": {
								object TempData;
								// The structure name after ':' is passed to DivideData with the
								// cell, and its output is assigned to the field.
								StringToDataParse.Get().DivideData(resultDataTypeAndStruct[1], dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
					}

				}
			}
		}

		// The filled object is stored under its code once every column has been tried.
		Add(data);
	}
}
