/*
 * Fills a dictionary of cShopInfo rows, keyed by code, from one binary table file. The constructor
 * hands SetData to FileManager as a callback. SetData copies the stream into fileBytes and moves
 * one shared read offset through it: first it reads each column's name and type tag, then each
 * row's text cells. Each finished row goes to DataMatching, which sets the public field with the
 * same name through reflection and stores the object via Add. A later row with an equal code
 * replaces an earlier one.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

[Serializable]
public class cShopInfo 
{
	/// <summary>
	/// Used as the dictionary key by Add; a row with no "code" column keeps 0 here.
	/// </summary>
	public long code;
	public string iosProductID = string.Empty;
	public string gpProductID = string.Empty;
	public string dd = string.Empty;
	public long price;
	public string paymentType = string.Empty;
	/// <summary>
	/// Lists start empty, so a row without this column still has a non-null list; a "Json" column
	/// replaces the list with whatever DivideData returns.
	/// </summary>
	public List<longint> reward = new List<longint>();
	/// <summary>
	/// Same initializer rule as reward; this list is filled only when the table has a column named
	/// exactly "rewardServer".
	/// </summary>
	public List<longint> rewardServer = new List<longint>();
	public int array;
	public int hide;
	public string durStart = string.Empty;
	public string durEnd = string.Empty;
	public List<longint> shopEffect = new List<longint>();
	public string sellingImageURL = string.Empty;
	public int limit;
	public string limitReset = string.Empty;
	public bool showCondition;
	public List<long> condition = new List<long>();
	public string iconType = string.Empty;
	public string icon = string.Empty;

	public cShopInfo() 
	{
		
	}
}

public class cShopInfoTable {

	MemoryStream fStream;

	Byte[] fileBytes;

	Int32 readSize;
	Int32 curReadSize;

	List<dataTitle> varTitle;
	List<string> dataValue;
	public Dictionary<long, cShopInfo> dataMap = new Dictionary<long, cShopInfo>();

	public cShopInfoTable() {
		FileManager.Get().OpenTableFileBinary("cShopInfo", new FileManager.ReadMemoryData(SetData));
	}
	 
	public void Add(cShopInfo item) {
	dataMap[item.code] = item;
	}

	public UInt16 GetReadShortData() {
		// Reads two bytes at curReadSize in the platform's byte order and reinterprets them as
		// unsigned. On a little-endian machine the bytes 0x05 0x01 give 261, and a stored -1 gives
		// 65535.
		UInt16 temp = (UInt16)System.BitConverter.ToInt16(fileBytes, curReadSize);
		curReadSize += 2;

		return temp;
	}

	public string GetReadStringData(int length) {
		// The length counts bytes, not characters; a length of 0 gives an empty string and leaves
		// the offset where it was.
		string temp = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
		curReadSize += length;

		return temp;
	}

	public bool IsContainKey(long id) {
		return dataMap.ContainsKey(id);
	}

	public bool GetData(long id ,out cShopInfo data) {
		if (!dataMap.TryGetValue(id, out data)) {
			UnityEngine.Debug.LogWarning("None cShopInfo data By ID" + id);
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
		readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

		varTitle = new List<dataTitle>();
		dataValue = new List<string>();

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

		// Starting at 1 makes the loop run rownum - 1 times, so a stored count of 5 produces 4
		// rows.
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
		cShopInfo data = new cShopInfo();

		var temptype = typeof(cShopInfo);
		var fields = temptype.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

		char[] javaserializerCahr = new char[1] { ':' };
		for (int i = 0; i < datatitle.Count; i++) {
			for (int j = 0; j < fields.Length; j++) {
				// The name match is exact and case-sensitive. A column with no matching field, or
				// with a type tag that matches no case below, is skipped, and the field keeps its
				// initializer.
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
								// A failed parse leaves TempData at 0 without raising an error:
								// "42" gives 42, "12a" gives 0.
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
