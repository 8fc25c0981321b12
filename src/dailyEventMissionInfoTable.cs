/*
 * Turns the binary "dailyEventMissionInfo" table into dailyEventMissionInfo objects held in
 * dataMap by code. SetData reads the column header and then every row through GetReadShortData and
 * GetReadStringData, which share the curReadSize offset, so their calls must stay in file order.
 * For each row, DataMatching copies the cells into same-named public fields by reflection,
 * converting them by type tag, and Add stores the result.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class dailyEventMissionInfo 
{
	/// <summary>
	/// Key in dataMap; two rows with the same code leave only the later one.
	/// </summary>
	public long code;
	public long eventGroup;
	public string desc = string.Empty;
	public string StartDay = string.Empty;
	public string EndDay = string.Empty;
	public string type = string.Empty;
	/// <summary>
	/// Starts empty; only a Json-tagged column named "rewardItem" replaces it.
	/// </summary>
	public List<longint> rewardItem = new List<longint>();
	public long dailyEventMissionValue;
	public long Group;
	public long conditionValue;

	public dailyEventMissionInfo() 
	{
		
	}
}

public class dailyEventMissionInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, dailyEventMissionInfo> dataMap = new Dictionary<long, dailyEventMissionInfo>();

	public dailyEventMissionInfoTable() {
		FileManager.Get().OpenTableFileBinary("dailyEventMissionInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(dailyEventMissionInfo item) {
	// The indexer assignment overwrites rather than throwing on a duplicate key.
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// Each call consumes two bytes, so reading past the end of fileBytes throws instead of
		// returning a value.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out dailyEventMissionInfo data) {
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None dailyEventMissionInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// The whole stream is copied into memory once; later reads index fileBytes, not the
		// stream.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// The column count sets how many cells every row must contain, since rows carry no count
		// of their own.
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

		// With rownum read as 3, rows are parsed for i = 1 and i = 2 only.
		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			// Cells come in column order, so dataValue[i] lines up with varTitle[i] in
			// DataMatching.
			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		dailyEventMissionInfo data = new dailyEventMissionInfo();

		var temptype = typeof(dailyEventMissionInfo);
		// DeclaredOnly with Instance and Public limits matching to public instance fields declared
		// on dailyEventMissionInfo itself, leaving out inherited ones.
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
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
								System.Int32.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "long": {
								long TempData = 0;
								// Int64.TryParse fails on values out of range, such as
								// "99999999999999999999", and the field gets 0.
								System.Int64.TryParse(dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
						case "Json": {
								object TempData;
								// DivideData receives the text after ':' and the cell, and its
								// output object is assigned to the field as is, so its runtime
								// type must fit the field's type or SetValue throws.
								StringToDataParse.Get().DivideData(resultDataTypeAndStruct[1], dataValue[i], out TempData);
								fields[j].SetValue(data, TempData);
							}
							break;
					}

				}
			}
		}

		Add(data);
	}
}
