/*
 * Builds a code-keyed dictionary of defInfo from the "defInfo" binary table file. The constructor
 * registers SetData with FileManager; SetData copies the bytes, reads the column titles and type
 * tags, and then feeds each row's cells to DataMatching. DataMatching assigns the cells to
 * matching public fields through reflection, converts them by type tag, and stores the row with
 * Add.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class defInfo 
{
	/// <summary>
	/// Read from the "code" column with whatever parse the column's type tag selects; 0 when absent
	/// or unparsable as a number.
	/// </summary>
	public long code;
	public string DD1 = string.Empty;
	/// <summary>
	/// An "int" column fills this; text that is not an integer leaves it 0.
	/// </summary>
	public int param;

	public defInfo() 
	{
		
	}
}

public class defInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, defInfo> dataMap = new Dictionary<long, defInfo>();

	public defInfoTable() {
		FileManager.Get().OpenTableFileBinary("defInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(defInfo item) {
	// Keyed by item.code, so the key reflects the value set during DataMatching.
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// Offset arithmetic: starting at 0, reading the column count moves curReadSize to 2, and a
		// name length of 4 then puts the name at bytes 4 to 7.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		// UTF-8 decoding means a length of 6 may hold two three-byte characters.
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out defInfo data) {
		if (!dataMap.TryGetValue(id, out data)) {
			// The warning text includes the id that was looked up.
			UnityEngine.Debug.LogWarning("None defInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	// The map is cleared before the reference is dropped, so any other holder of the same
	// dictionary also sees it empty.
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// fileBytes is sized from the stream's Length, so the stream must support Length.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// Each column header yields one dataTitle, pairing a name with its type tag.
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

		// rownum comes from two bytes read right after the header, before any row data.
		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			// The same dataValue list is reused for every row. DataMatching copies its strings
			// into fields before the next Clear, so stored rows are unaffected.
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		defInfo data = new defInfo();

		var temptype = typeof(defInfo);
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				// A field is set only when its name equals the column title exactly.
				if (fields[j].Name == datatitle[i].dataName) {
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
								System.Boolean.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "int": {
								int TempData = 0;
								// Text such as "-7" parses to -7; an empty cell gives 0.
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

		// A new defInfo is created per row, so stored objects never share state through this
		// method.
		Add(data);
	}
}
