/*
 * Loads game data tables from binary files into dictionaries keyed by each row's code. Each table
 * class passes its own SetData to FileManager as a callback for the named file. SetData copies the
 * stream into a byte buffer, reads a header of column names and type strings, then reads each
 * row's values as text and hands them to DataMatching. DataMatching builds a new row object, uses
 * reflection to set each field whose name equals a column name, converts the text by the column's
 * type, and stores the row with Add. The read helpers share one cursor, so the header and the rows
 * must be read in the order they were written.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System.Reflection;
using System;

/// <summary>
/// Holds makingInfo rows from the "makingInfo" table file, keyed by code; lookups go through
/// GetData or IsContainKey.
/// </summary>
public class makingInfoTable
{
    /// <summary>
    /// Rows keyed by their code field; it is filled as SetData parses rows, and ClearData sets it
    /// to null.
    /// </summary>
    public Dictionary<long, makingInfo> dataMap = new Dictionary<long, makingInfo>();

    public makingInfoTable()
    {
        // SetData is handed over as a callback, so dataMap holds rows only once FileManager has
        // invoked it with the file's stream.
        FileManager.Get().OpenTableFileBinary("makingInfo", SetData);
    }

    public void Add(makingInfo item)
    {
        // Indexer assignment replaces any entry with the same code instead of throwing, so when
        // codes repeat the row read last wins.
        dataMap[item.code] = item;
    }

    /// <summary>
    /// Parse state for SetData: fileBytes holds the whole file, and curReadSize is the offset of
    /// the next unread byte, which starts at 0 and is advanced by every GetRead call.
    /// </summary>
    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    /// <summary>
    /// Column headers and the current row's values; DataMatching pairs them by index, so value i
    /// belongs to title i.
    /// </summary>
    List<dataTitle> varTitle;
    List<string> dataValue;

    /// <summary>
    /// Reads two bytes at the cursor with BitConverter, which uses the platform's byte order, and
    /// advances by 2. On a little-endian platform the bytes 0x05 0x00 give 5. The cast to UInt16
    /// keeps prefixes from 32768 to 65535 positive. It throws if fewer than two bytes remain.
    /// </summary>
    public UInt16 GetReadShortData()
    {
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    /// <summary>
    /// Decodes length bytes at the cursor as UTF-8 and moves past them. The length counts bytes,
    /// not characters, so a two-character text of 3-byte characters needs a prefix of 6.
    /// </summary>
    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    /// <summary>
    /// Checks presence without the warning that GetData logs on a miss.
    /// </summary>
    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    /// <summary>
    /// On a miss TryGetValue leaves data at its type's default, a warning with the id is logged and
    /// false is returned, so callers must check the result before using data.
    /// </summary>
    public bool GetData(long id, out makingInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None makingInfo data By ID" + id);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empties the map and then drops it; afterwards IsContainKey, GetData and Add throw
    /// NullReferenceException until dataMap is assigned again.
    /// </summary>
    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    /// <summary>
    /// Expected layout: a 2-byte column count; for each column a length-prefixed name and a
    /// length-prefixed type string; a 2-byte row count; then for each row one length-prefixed value
    /// per column in header order. Every read moves the shared cursor, so a file that breaks this
    /// sequence by one byte makes all later reads land in the middle of a field.
    /// </summary>
    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        // Copies the stream from its current position into a buffer sized from its Length; all
        // parsing below indexes this buffer, not the stream.
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Column count, which also fixes how many values each row must supply below.
        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            // The type text, such as "int" or "Json:X", is stored raw here and only split on ':'
            // in DataMatching.
            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            // The same list is refilled for each row, which works because DataMatching copies
            // every value into a new object before the next row is read.
            dataValue.Clear();
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    /// <summary>
    /// Builds one row object. For each column it scans every instance field, public and non-public,
    /// for an exact name match and sets that field from the column's text. Columns with no matching
    /// field are skipped, and fields with no column keep their initial values.
    /// </summary>
    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        makingInfo addData = new makingInfo();

        Type dataTypeData = typeof(makingInfo);
        // Fields are looked up again for each row, and the match is a nested loop, so one row
        // costs columns times fields name comparisons.
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    // "Json:X" splits into the tag "Json" and the suffix "X"; plain types such as
                    // "int" give a single part.
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    // A type tag not listed here leaves the field untouched. The converted value
                    // must fit the field's declared type, or FieldInfo.SetValue throws
                    // ArgumentException; an "int" column mapped to a long field is one such case.
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            // A failed parse stores false: TryParse accepts only "true" or "false"
                            // in any case, so "1" or "yes" become false.
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            // Text that is not a number or is out of range stores 0; for example
                            // "12a" fails, and so does "2147483648", which overflows int.
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            // Empty text also fails TryParse, so a blank cell in a "long" column
                            // reads as 0.
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            // The type needs a suffix after the colon: with plain "Json",
                            // typeValue[1] does not exist and IndexOutOfRangeException ends the
                            // parse. The object DivideData returns through value is set as is.
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        // The row is added even when no column set code, in which case it is stored under whatever
        // code holds.
        Add(addData);
    }
}

/// <summary>
/// Row shape for the mapInfo table. Scalar fields take columns of their own type, while spawnPoint,
/// movingDirection, objectCode, objectPos, position and fPosition are lists and can be filled only
/// by "Json" columns.
/// </summary>
public class mapInfo
{
	/// <summary>
	/// Key used by mapInfoTable.Add; it stays 0 when the file has no "code" column.
	/// </summary>
	public long code;
	public string DD1 = string.Empty;
	public long background;
	public List<intint> spawnPoint = new List<intint>();
	public List<string> movingDirection = new List<string>();
	public int objectCount;
	public List<long> objectCode = new List<long>();
	public List<intint> objectPos = new List<intint>();
	public int positionCount;
	public List<intint> position = new List<intint>();
	public List<intint> fPosition = new List<intint>();
}

/// <summary>
/// Loader for mapInfo rows from the "mapInfo" table file. Its members repeat makingInfoTable with
/// only the row type, file name and warning text changed, so a change to the file format must be
/// made the same way in every table class.
/// </summary>
public class mapInfoTable
{
    public Dictionary<long, mapInfo> dataMap = new Dictionary<long, mapInfo>();

    public mapInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("mapInfo", SetData);
    }

    public void Add(mapInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out mapInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None mapInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        // The buffer is sized from the stream's Length and holds the whole file at once.
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Example header on a little-endian platform: count 2, then prefix 4 with "code", prefix 4
        // with "long", prefix 10 with "background", prefix 4 with "long"; the cursor ends at
        // 2+2+4+2+4+2+10+2+4 = 32.
        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            // Each row must hold exactly one value per header column in the same order; a missing
            // value shifts every read after it.
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        mapInfo addData = new mapInfo();

        Type dataTypeData = typeof(mapInfo);
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                // == on strings is ordinal and case-sensitive, so a column named "Code" would not
                // fill the field code.
                if (filds[j].Name == datatitle[i].dataName)
                {
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            // For mapInfo's list fields this is the only case that can fill them,
                            // so their columns need a "Json:" type with a suffix DivideData
                            // accepts.
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        Add(addData);
    }
}

/// <summary>
/// Row shape for the mapRscInfo table; fogColor and the name fields keep the column text as it is,
/// and nothing here parses fogColor further.
/// </summary>
public class mapRscInfo
{
	public long code;
	public string name = string.Empty;
	public string mapCodeName = string.Empty;
	public long fogStartTime;
	public long fogEndTime;
	public string fogColor = string.Empty;
}

/// <summary>
/// Loader for mapRscInfo rows from the "mapRscInfo" table file; after SetData has run, rows are
/// found by code through GetData or IsContainKey.
/// </summary>
public class mapRscInfoTable
{
    public Dictionary<long, mapRscInfo> dataMap = new Dictionary<long, mapRscInfo>();

    public mapRscInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("mapRscInfo", SetData);
    }

    public void Add(mapRscInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        // The two prefix bytes are used up even when they encode 0, so an empty value still takes
        // two bytes of the file.
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        // With length 0 this returns an empty string and leaves the cursor where it was.
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out mapRscInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // The id is appended straight to the message, so id 1001 logs "None mapRscInfo data By
            // ID1001".
            Debug.LogWarning("None mapRscInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        mapRscInfo addData = new mapRscInfo();

        Type dataTypeData = typeof(mapRscInfo);
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    // Only the first two parts are used, so "Json:A:B" passes just "A" to
                    // DivideData.
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            // fogStartTime and fogEndTime are long fields, so their columns must
                            // be typed "long"; an "int" column would make SetValue throw.
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        Add(addData);
    }
}

/// <summary>
/// Row shape for the modelInfo table; modelLobbyScale is a long, so fractional text such as "1.5"
/// fails TryParse and stores 0.
/// </summary>
public class modelInfo
{
	public long code;
	public string name = string.Empty;
	public string modelCodeName = string.Empty;
	public long modelLobbyScale;
}

/// <summary>
/// Loader for modelInfo rows from the "modelInfo" table file, using the same header-then-rows parse
/// as the other table classes.
/// </summary>
public class modelInfoTable
{
    public Dictionary<long, modelInfo> dataMap = new Dictionary<long, modelInfo>();

    public modelInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("modelInfo", SetData);
    }

    public void Add(modelInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        // BitConverter.ToInt16 reads fileBytes[cur] and fileBytes[cur+1]; with the cursor at 7 the
        // next read starts at 9.
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out modelInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None modelInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        // ClearData is the only member that sets dataMap to null; calling it twice does no harm
        // because of the null check.
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            // A row costs 2 bytes of prefix plus the value bytes for each column; four values of
            // 3, 0, 5 and 1 bytes move the cursor 8 + 9 = 17.
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        modelInfo addData = new modelInfo();

        Type dataTypeData = typeof(modelInfo);
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            // int.TryParse allows surrounding whitespace by default, so " 42 "
                            // stores 42.
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        Add(addData);
    }
}

/// <summary>
/// Row shape for the monsterInfo table. Its 41 fields are all public; the scalar ones take "int",
/// "long", "bool" or "string" columns that match their declared types, while passiveSkill,
/// activeSkill, activeStart and ai are lists and can be set only by "Json" columns.
/// </summary>
public class monsterInfo
{
	public long code;
	public string DD1 = string.Empty;
	public long modelCode;
	public string race = string.Empty;
	public string type = string.Empty;
	public int rank;
	public int revel;
	public int cost;
	public int quantity;
	public int atk;
	public int def;
	public string atkType = string.Empty;
	public string defType = string.Empty;
	public int normalDef;
	public int piercingDef;
	public int magicalDef;
	public int hp;
	/// <summary>
	/// Filled from a "bool" column: "True" or "false" parse as written, and any other text stores
	/// false.
	/// </summary>
	public bool flight;
	public int moveSpd;
	public int maxMoveSpd;
	public int accelTime;
	public int atkSpd;
	public int atkDelay;
	public int multiAtkChance;
	public int multiAtkDelay;
	public long attackSkill;
	public List<long> passiveSkill = new List<long>();
	public List<long> activeSkill = new List<long>();
	public List<int> activeStart = new List<int>();
	public int morale;
	public int critChance;
	public int critMod;
	public int dodgeChance;
	public int deployTime;
	public int minAtkRange;
	public int maxAtkRange;
	public int minRecRange;
	public int maxRecRange;
	public int collisionSize;
	public long weight;
	public List<string> ai = new List<string>();
}

/// <summary>
/// Loader for monsterInfo rows from the "monsterInfo" table file; with 41 fields, each column is
/// compared against all of them for every row.
/// </summary>
public class monsterInfoTable
{
    public Dictionary<long, monsterInfo> dataMap = new Dictionary<long, monsterInfo>();

    public monsterInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("monsterInfo", SetData);
    }

    public void Add(monsterInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out monsterInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None monsterInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // The header and the rows share one cursor, so this count must be read before any row
        // value.
        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        monsterInfo addData = new monsterInfo();

        Type dataTypeData = typeof(monsterInfo);
        // Every monsterInfo field is public, so adding NonPublic to the flags does not change
        // which columns match.
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            // The object from DivideData is set without conversion, so for
                            // activeStart it must be a List<int>; any other runtime type makes
                            // SetValue throw.
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        Add(addData);
    }
}

/// <summary>
/// Row shape for the monsterPresetInfo table; drop, dropRatio and monster are lists filled only
/// through "Json" columns, and stepType keeps the raw column text.
/// </summary>
public class monsterPresetInfo
{
	public long code;
	public string DD1 = string.Empty;
	public string stepType = string.Empty;
	public List<long> drop = new List<long>();
	public List<int> dropRatio = new List<int>();
	public List<longint> monster = new List<longint>();
}

/// <summary>
/// Loader for monsterPresetInfo rows from the "monsterPresetInfo" table file, keyed by code like
/// the other tables.
/// </summary>
public class monsterPresetInfoTable
{
    public Dictionary<long, monsterPresetInfo> dataMap = new Dictionary<long, monsterPresetInfo>();

    public monsterPresetInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("monsterPresetInfo", SetData);
    }

    public void Add(monsterPresetInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out monsterPresetInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None monsterPresetInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        monsterPresetInfo addData = new monsterPresetInfo();

        Type dataTypeData = typeof(monsterPresetInfo);
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        // The outer index i serves as both the column index and the value index, so dataValue[i]
        // always goes with datatitle[i].
        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            // For a column typed "Json:X", DivideData receives "X" together with
                            // the cell's text.
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        Add(addData);
    }
}

/// <summary>
/// Row shape for the moveSpeedInfo table: a code, a DD1 text and two int parameters, all scalar, so
/// no column needs the "Json" type.
/// </summary>
public class moveSpeedInfo
{
	public long code;
	public string DD1 = string.Empty;
	public int param1;
	public int param2;
}

/// <summary>
/// Loader for moveSpeedInfo rows from the "moveSpeedInfo" table file; a small table, but parsed
/// through the same reflection path as the others.
/// </summary>
public class moveSpeedInfoTable
{
    public Dictionary<long, moveSpeedInfo> dataMap = new Dictionary<long, moveSpeedInfo>();

    public moveSpeedInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("moveSpeedInfo", SetData);
    }

    public void Add(moveSpeedInfo item)
    {
        dataMap[item.code] = item;
    }

    MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;

    public UInt16 GetReadShortData()
    {
        UInt16 readValue = (UInt16)BitConverter.ToInt16(fileBytes, curReadSize);
        curReadSize += 2;
        return readValue;
    }

    public string GetReadStringData(int length)
    {
        string readString = Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return readString;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out moveSpeedInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            Debug.LogWarning("None moveSpeedInfo data By ID" + id);
            return false;
        }
        return true;
    }

    public void ClearData()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }
        dataMap = null;
    }

    public void SetData(MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];

        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        int varInfoIndex = GetReadShortData();
        for (int i = 0; i < varInfoIndex; i++)
        {
            int varLeng = GetReadShortData();
            string varName = GetReadStringData(varLeng);
            int valueTypeLeng = GetReadShortData();
            string valueType = GetReadStringData(valueTypeLeng);

            dataTitle dataInfo = new dataTitle();
            dataInfo.dataName = varName;
            dataInfo.dataType = valueType;

            varTitle.Add(dataInfo);
        }

        int dataCount = GetReadShortData();
        for (int i = 1; i < dataCount; i++)
        {
            dataValue.Clear();
            for (int j = 0; j < varInfoIndex; j++)
            {
                int valueLeng = GetReadShortData();
                string valueinfo = GetReadStringData(valueLeng);

                dataValue.Add(valueinfo);
            }
            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        moveSpeedInfo addData = new moveSpeedInfo();

        Type dataTypeData = typeof(moveSpeedInfo);
        FieldInfo[] filds = dataTypeData.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        char splitChar = ':';

        for (int i = 0; i < datatitle.Count; i++)
        {
            for (int j = 0; j < filds.Length; j++)
            {
                if (filds[j].Name == datatitle[i].dataName)
                {
                    string[] typeValue = datatitle[i].dataType.Split(splitChar);
                    switch (typeValue[0])
                    {
                        case "string":
                            string strValue = string.Empty;
                            strValue = dataValue[i];

                            filds[j].SetValue(addData, strValue);
                            break;

                        case "bool":
                            bool bValue = false;
                            bool.TryParse(dataValue[i], out bValue);

                            filds[j].SetValue(addData, bValue);
                            break;

                        case "int":
                            int iValue = 0;
                            // With param1 typed "int", the text "-3" stores -3 and "3.0" stores 0,
                            // because int.TryParse rejects a decimal point.
                            int.TryParse(dataValue[i], out iValue);

                            filds[j].SetValue(addData, iValue);
                            break;

                        case "long":
                            long lValue = 0;
                            long.TryParse(dataValue[i], out lValue);

                            filds[j].SetValue(addData, lValue);
                            break;

                        case "Json":
                            object value;
                            StringToDataParse.Get().DivideData(typeValue[1], dataValue[i], out value);
                            filds[j].SetValue(addData, value);
                            break;
                    }
                }
            }
        }
        // Add runs once per parsed row, so after SetData dataMap holds one entry per distinct
        // code.
        Add(addData);
    }
}

/// <summary>
/// Row shape for normalListInfo: rewardType keeps raw text, and reward, chance and duration take
/// "long" columns.
/// </summary>
public class normalListInfo
{
	/// <summary>
	/// Dictionary key for this row type when rows are stored by code.
	/// </summary>
	public long code;
	public string rewardType = string.Empty;
	public long reward;
	public long chance;
	public long duration;
}
