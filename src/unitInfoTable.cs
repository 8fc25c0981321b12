/*
 * Loads the unitInfo table from a binary stream into a dictionary keyed by code. The constructor
 * registers SetData with FileManager; SetData reads a header of column names and type strings,
 * then each row's values as strings, and DataMatching fills a new unitInfo by reflection, setting
 * each field whose name equals a column name and converting by that column's type. Add stores each
 * unit under its code, and GetData and IsContainKey look units up afterwards. Fields with no
 * matching column keep their initializer values, such as empty strings and empty lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using System.IO;

//Data Name : unitInfo.xlsx.xml

public class unitInfo
{
	public long code;
	public long baseUnitCode;
	public int maxLevel;
	public int upgraded;
	public long upgTime;
	public long upgGold;
	public long upgElixir;
	public int upgPVPRank;
	public long upgInstDia;
	public long derivUnit;
	public long derivGold;
	public long derivElixir;
	public long modelCode;
	public int cost;
	public int quantity;
	public int atk;
	public int def;
	public int normalDef;
	public int piercingDef;
	public int magicalDef;
	public int hp;
	public bool flight;
	public int moveSpd;
	public int maxMoveSpd;
	public int accelTime;
	public int atkSpd;
	public int atkDelay;
	public int multiAtkChance;
	public int multiAtkDelay;
	public int morale;
	public int critChance;
	public int critMod;
	public int dodgeChance;
	public int deployTime;
	public int cooldown;
	public int minAtkRange;
	public int maxAtkRange;
	public int minRecRange;
	public int maxRecRange;
	public int collisionSize;
	public long weight;
	public long attackSkill;
	public string DD1 = string.Empty;
	/// <summary>
	/// These List fields can only be filled by the Json case, since the other cases produce string,
	/// bool, int or long values.
	/// </summary>
	public List<intint> derivMat = new List<intint>();
	public string race = string.Empty;
	public string type = string.Empty;
	public string atkType = string.Empty;
	public string defType = string.Empty;
	public List<long> passiveSkill = new List<long>();
	public List<long> activeSkill = new List<long>();
	public List<int> activeStart = new List<int>();
	public List<string> ai = new List<string>();
}

public class unitInfoTable
{
public Dictionary<long, unitInfo> dataMap = new Dictionary<long, unitInfo>();

	public unitInfoTable()
	{
		FileManager.Get().OpenTableFileBinary("unitInfo", SetData);
	}

	public void Add(unitInfo item)
	{
		// Indexer assignment: a repeated code replaces the earlier unit, so the last row with that
		// code wins.
		dataMap[item.code] = item;
	}

	// Method to read data
	private MemoryStream fStream;
    private Byte[] fileBytes;
    private int readSize = 0;
    /// <summary>
    /// Byte offset shared by the two read helpers; each call moves it past the bytes it read.
    /// </summary>
    private int curReadSize = 0;

    private List<dataTitle> varTitle;
    private List<string> dataValue;

    public ushort GetReadShortData() {
        // Two bytes in machine byte order as Int16, then cast to ushort, so counts and lengths run
        // from 0 to 65535.
        ushort data = (ushort)System.BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return data;
    }
    public string GetReadStringData(int length) {
        string data = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return data;
    }

    // Search Table Data
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out unitInfo data)
    {
        if (dataMap.TryGetValue(id, out data))
        {
            return true;
        }
        Debug.LogWarning("None unitInfo data By ID" + id);
        return false;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        // After this call dataMap is null rather than an empty dictionary.
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
	{
        fStream = stream;
        fileBytes = new Byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Header layout: column count, then per column a length-prefixed UTF-8 name and a
        // length-prefixed UTF-8 type.
        int varCount = GetReadShortData();
        for (int i = 0; i < varCount; i++)
        {
            int varTitleLength = GetReadShortData();
            string varColumn = GetReadStringData(varTitleLength);

            int varTypeLength = GetReadShortData();
            string varType = GetReadStringData(varTypeLength);
            dataTitle titleData;
            titleData.dataName = varColumn;
            titleData.dataType = varType;
            varTitle.Add(titleData);
        }

        int allLine = GetReadShortData();
        // Begins at 1, so a stored count of 20 reads 19 units.
        for (int j = 1; j < allLine; j++)
        {
            dataValue.Clear();
            for (int i = 0; i < varCount; i++)
            {
                int varDataLength = GetReadShortData();
                string varData = GetReadStringData(varDataLength);
                dataValue.Add(varData);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        unitInfo data = new unitInfo(); // init data        
        Type rootType = typeof(unitInfo);
        // Fetched again for every row; with dozens of fields, each column is compared against
        // every field name in turn.
        FieldInfo[] rootFields = rootType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        			
        char[] varTypePattern = { ':' };
        for (int i = 0; i < datatitle.Count; ++i)
        {
            for (int j = 0; j < rootFields.Length; ++j)
            {
                if (rootFields[j].Name == datatitle[i].dataName) // if varName and varTitle is same,
                {
                    // Splitting on ':' leaves the base type in type[0] and, for Json, the target
                    // name in type[1].
                    string[] type = datatitle[i].dataType.Split(varTypePattern);
					
                    switch (type[0])
                    {
                        case "string":
                            string tmpDataS = string.Empty;
                            tmpDataS = dataValue[i];
                            rootFields[j].SetValue(data, tmpDataS);
                            break;
                        case "bool":
                            bool tmpDataB = false;
                            // Only "true" or "false" in any letter case parse; other text such as
                            // "1" stores false.
                            bool.TryParse(dataValue[i], out tmpDataB);
                            rootFields[j].SetValue(data, tmpDataB);
                            break;
                        case "int":
                            int tmpDataI = 0;
                            int.TryParse(dataValue[i], out tmpDataI);
                            // A value out of int range, such as "3000000000", fails to parse and
                            // stores 0.
                            rootFields[j].SetValue(data, tmpDataI);
                            break;
                        case "long":
                            long tmpDataL = 0;
                            long.TryParse(dataValue[i], out tmpDataL);
                            rootFields[j].SetValue(data, tmpDataL);
                            break;
                        case "Json":
                            object tmpDataJson;
                            StringToDataParse.Get().DivideData(type[1], dataValue[i], out tmpDataJson);
                            rootFields[j].SetValue(data, tmpDataJson);
                            break;
                    }
                }
            }
        }

        Add(data);
    }
}
