/*
 * Reads the "defaultDeckInfo" table file into dataMap as defaultDeckInfo objects keyed by code.
 * SetData walks the bytes in file order with one offset, reading column definitions and then row
 * cells. DataMatching sets fields by column name and type tag through reflection. Lookups through
 * IsContainKey and GetData then answer from the map until ClearData sets it to null.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class defaultDeckInfo 
{
	/// <summary>
	/// The code field matched from the "code" column doubles as the dictionary key.
	/// </summary>
	public long code;
	/// <summary>
	/// Starts empty; a "string" column named "rank" copies the cell text without change.
	/// </summary>
	public string rank = string.Empty;
	public int amount;

	public defaultDeckInfo() 
	{
		
	}
}

public class defaultDeckInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, defaultDeckInfo> dataMap = new Dictionary<long, defaultDeckInfo>();

	public defaultDeckInfoTable() {
		// The table name passed here selects which file FileManager opens for this class.
		FileManager.Get().OpenTableFileBinary("defaultDeckInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(defaultDeckInfo item) {
	// Add can also be called directly to insert or replace a row by code.
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// BitConverter follows the machine's byte order, so the file's two-byte values decode as
		// written only when that order matches.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		// The offset moves by the byte length, not by the decoded string's length.
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out defaultDeckInfo data) {
		// The out value is the type's default on failure, so callers should test the return value
		// before using data.
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None defaultDeckInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	// Clear runs only when the map exists; calling ClearData twice is harmless.
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// The byte copy holds the whole file; fStream is kept in a field but not read again during
		// parsing.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// A column count of 0 yields rows with no cells, so each parsed row becomes a
		// defaultDeckInfo with only its initial values.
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

		// For a stored count N, N - 1 rows are read.
		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			// Each row becomes an object as soon as it is read, so a failure partway leaves
			// earlier rows in dataMap.
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		defaultDeckInfo data = new defaultDeckInfo();

		var temptype = typeof(defaultDeckInfo);
		// Fields are found by reflection, so renaming a field unlinks it from its column without
		// any compile error.
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				if (fields[j].Name == datatitle[i].dataName) {
					// With a type tag of "int", the split has one element and the int case is
					// taken.
					string[] resultDataTypeAndStruct = datatitle[i].dataType.Split(javaserializerCahr);
					switch (resultDataTypeAndStruct[0]) {
						case "string": {
								string TempData = string.Empty;
								// The string case assigns the raw cell, so an empty cell stores an
								// empty string.
								TempData = dataValue[i];
								fields[j].SetValue(data, TempData);
							}
							break;
						case "bool": {
								bool TempData = false;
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
								StringToDataParse.Get().DivideData(resultDataTypeAndStruct[1], dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
					}

				}
			}
		}

		// Add uses the code set during matching; rows with an unparsable code overwrite one
		// another under key 0.
		Add(data);
	}
}
