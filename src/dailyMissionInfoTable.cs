/*
 * Loads the "dailyMissionInfo" binary table into a code-keyed dictionary of dailyMissionInfo.
 * Loading starts from the constructor's callback to SetData, which decodes a header of column
 * names and type tags and then fixed-width rows of length-prefixed UTF-8 cells. DataMatching maps
 * each row onto fields by name and calls Add. IsContainKey and GetData then read the dictionary.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class dailyMissionInfo 
{
	/// <summary>
	/// Rows without a parsable code all share key 0, so only the last such row is kept.
	/// </summary>
	public long code;
	public string desc = string.Empty;
	public string type = string.Empty;
	public List<longint> rewardItem = new List<longint>();
	public long conditionValue;
	public long nextOpenCode;
	public long Group;
	public long presentStep;
	public long totalStep;

	public dailyMissionInfo() 
	{
		
	}
}

public class dailyMissionInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, dailyMissionInfo> dataMap = new Dictionary<long, dailyMissionInfo>();

	public dailyMissionInfoTable() {
		// SetData is passed as a ReadMemoryData delegate; filling dataMap depends on FileManager
		// calling it.
		FileManager.Get().OpenTableFileBinary("dailyMissionInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(dailyMissionInfo item) {
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// The cast keeps the 16 bits and reads them as unsigned, giving counts and lengths from 0
		// to 65535.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		// Decodes exactly length bytes as UTF-8 and then moves the offset past them, ready for the
		// next length prefix.
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out dailyMissionInfo data) {
		// Returns false and logs the id on a miss, so callers can branch without a second lookup.
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None dailyMissionInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	// Once set to null, the map stays null; nothing in this class creates a new one.
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// Read may report fewer bytes than requested, and the count is stored in readSize.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// The header is read first because DataMatching needs each column's name and type tag to
		// place the cells.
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

		// The loop covers one fewer row than rownum states: a count of 1 produces no rows.
		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			// Each cell is a two-byte length followed by that many UTF-8 bytes.
			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		dailyMissionInfo data = new dailyMissionInfo();

		var temptype = typeof(dailyMissionInfo);
		// The reflected field list is fetched again for each row; only public instance fields
		// declared on dailyMissionInfo can be set.
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				if (fields[j].Name == datatitle[i].dataName) {
					// Only the part before the first ':' chooses the conversion.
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
								// Int32.TryParse yields 0 for out-of-range text such as
								// "3000000000", as it does for non-numeric text.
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
								// This case reads index 1 of the split, so a tag of plain "Json"
								// with no ':' part throws IndexOutOfRangeException.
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
