/*
 * Reads the binary "countryInfo" table into dataMap, keyed by each row's code. SetData parses a
 * header of column names and type tags, then each row of text cells, advancing curReadSize with
 * every read. DataMatching turns each row into a countryInfo by reflection and stores it through
 * Add. GetData and IsContainKey only give useful answers after that parsing has run and before
 * ClearData.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

public class countryInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	/// <summary>
	/// Public, so callers can enumerate rows directly; ClearData sets it to null.
	/// </summary>
	public Dictionary<long, countryInfo> dataMap = new Dictionary<long, countryInfo>();

	public countryInfoTable() {
		// The table stays empty until FileManager invokes SetData with the file's stream.
		FileManager.Get().OpenTableFileBinary("countryInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(countryInfo item) {
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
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

	public bool GetData(long id ,out countryInfo data) {
		// On a miss, TryGetValue sets data to the type's default value, and a warning with the id
		// is logged.
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None countryInfo data By ID" + id);
			return false;
		}

		return true;
	}

	public void ClearData() {
	if(dataMap != null)
	{
		dataMap.Clear();
	}
	// After this, Add, GetData and IsContainKey reach a null map, so the table must not be used
	// again without a new dictionary.
	dataMap = null;
	}

	public void SetData(MemoryStream stream) {
		fStream = stream;

		fileBytes = new Byte[fStream.Length];
		// readSize keeps the byte count that Read reported; parsing reads from fileBytes alone.
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

		// Layout: a column count, then for each column a length-prefixed name and a
		// length-prefixed type tag, each prefix two bytes.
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

		for (int i = 1; i < rownum; i++) {
			dataValue.Clear();

			for (int j = 0; j < colnum; j++) {
				int datalen = GetReadShortData();
				string data = GetReadStringData(datalen);

				dataValue.Add(data);
			}
			DataMatching(varTitle, dataValue);
		}
	}

	public void DataMatching(List<dataTitle> datatitle, List<string> dataValue) {
		countryInfo data = new countryInfo();

		var temptype = typeof(countryInfo);
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				if (fields[j].Name == datatitle[i].dataName) {
					// The type tag is split on ':'. "int" gives ["int"], while "Json:S" gives
					// ["Json", "S"], and the second part is used only by the Json case.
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
								// Boolean.TryParse accepts "true" or "False" in any letter case;
								// anything else, including "1", yields false.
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

		Add(data);
	}
}
