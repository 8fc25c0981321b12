/*
 * Declares sShopInfo, a record of mostly string, int and list fields, and sShopInfoTable, which
 * builds a code-keyed map of them from the "sShopInfo" binary table. The table's constructor
 * registers SetData with FileManager. SetData reads the whole stream, walks a length-prefixed
 * header and its rows with a forward-only cursor, and calls DataMatching once per row.
 * DataMatching fills one new sShopInfo by matching column titles to field names via reflection and
 * converting each cell by its type string, then Add stores it. GetData, IsContainKey and ClearData
 * work on the resulting dataMap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

/// <summary>
/// String fields start empty and list fields start as empty lists, so a field with no matching
/// column keeps a non-null default.
/// </summary>
public class sShopInfo
{
    public long code;
    public long price;
    public string iosProductID = string.Empty;
    public string gpProductID = string.Empty;
    public string dd = string.Empty;
    public int dailyDue;
    public string paymentType = string.Empty;
    public int array;
    public int hide;
    /// <summary>
    /// reward, rewardServer, rewardDaily, rewardDailyServer, shopEffect and condition can be filled
    /// only through a Json column, because the scalar cases would hand SetValue a value of the
    /// wrong type.
    /// </summary>
    public List<longint> reward = new List<longint>();
    public List<longint> rewardServer = new List<longint>();
    public List<longint> rewardDaily = new List<longint>();
    public List<longint> rewardDailyServer = new List<longint>();
    public int limit;
    public string durStart = string.Empty;
    public string durEnd = string.Empty;
    public List<longint> shopEffect = new List<longint>();
    public string sellingImageURL = string.Empty;
    public long categoryInfo;
    public string limitReset = string.Empty;
    public List<long> condition = new List<long>();
    /// <summary>
    /// showCondition and useImagePopup come from bool columns, where bool.TryParse accepts True or
    /// false in any letter case but turns "1" or "yes" into false.
    /// </summary>
    public bool showCondition;
    public string iconType = string.Empty;
    public string icon = string.Empty;
    public bool useImagePopup;
    public string popupFrame = string.Empty;
    public string popup = string.Empty;
    public string lobyIcon = string.Empty;
    public long orderPopup;
}

public class sShopInfoTable
{
    System.IO.MemoryStream fStream;
    byte[] fileBytes;
    int readSize = 0;
    int curReadSize = 0;

    List<dataTitle> varTitle;
    List<string> dataValue;


    public Dictionary<long, sShopInfo> dataMap = new Dictionary<long, sShopInfo>();


    public sShopInfoTable()
    {
        FileManager.Get().OpenTableFileBinary("sShopInfo", SetData);
    }
    public void Add(sShopInfo item)
    {
        dataMap[item.code] = item;
    }

    public ushort GetReadShortData()
    {
        // With fewer than two bytes left at the cursor, ToInt16 throws, so a truncated file fails
        // here instead of returning a short count.
        ushort returnData = (ushort)(System.BitConverter.ToInt16(fileBytes, curReadSize));
        curReadSize += System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.UInt16));
        return returnData;
    }
    public string GetReadStringData(int length)
    {
        string returnData = System.Text.Encoding.UTF8.GetString(fileBytes, curReadSize, length);
        curReadSize += length;
        return returnData;
    }

    public bool IsContainKey(long id)
    {
        return dataMap.ContainsKey(id);
    }

    public bool GetData(long id, out sShopInfo data)
    {
        if (!dataMap.TryGetValue(id, out data))
        {
            // data is null on this path, so callers must check the return value before using it.
            Debug.LogWarning("None sShopInfo data By ID" + id.ToString());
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
        // Nulling the map makes this the last usable call, since later lookups dereference null.
        dataMap = null;
    }

    public void SetData(System.IO.MemoryStream stream)
    {
        fStream = stream;
        fileBytes = new byte[fStream.Length];
        readSize = fStream.Read(fileBytes, 0, fileBytes.Length);

        varTitle = new List<dataTitle>();
        dataValue = new List<string>();

        // Every count and length in the file is a ushort read in sequence, so one wrong length
        // shifts every read after it.
        int varTypeCount = (int)GetReadShortData();
        for (int i = 0; i < varTypeCount; i++)
        {
            int stringLength = (int)GetReadShortData();
            string variableName = GetReadStringData(stringLength);
            int typeLength = (int)GetReadShortData();
            string typeName = GetReadStringData(typeLength);
            dataTitle item;
            item.dataName = variableName;
            item.dataType = typeName;
            varTitle.Add(item);
        }

        int rowCount = (int)GetReadShortData();
        // rowCount - 1 rows are read, so a stored count of 1 reads none and leaves dataMap empty.
        for (int row = 1; row < rowCount; row++)
        {
            dataValue.Clear();

            for (int col = 0; col < varTypeCount; col++)
            {
                int dataLength = (int)GetReadShortData();
                string data = GetReadStringData(dataLength);
                dataValue.Add(data);
            }

            DataMatching(varTitle, dataValue);
        }
    }

    public void DataMatching(List<dataTitle> datatitle, List<string> dataValue)
    {
        sShopInfo tableData = new sShopInfo();
        System.Type infoType = typeof(sShopInfo);
        FieldInfo[] myFieldInfo = infoType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        char splitChar = ':';

        for (int titleIndex = 0; titleIndex < datatitle.Count; titleIndex++)
        {
            for (int fieldIndex = 0; fieldIndex < myFieldInfo.Length; fieldIndex++)
            {
                // The whole field list is scanned for each column: sShopInfo has 29 fields, so 29
                // columns cost 841 name comparisons per row.
                if (myFieldInfo[fieldIndex].Name == datatitle[titleIndex].dataName)
                {
                    string[] typeText = datatitle[titleIndex].dataType.Split(splitChar);
                    switch (typeText[0])
                    {
                        case "string":
                            {
                                string data = string.Empty;
                                data = dataValue[titleIndex];
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "bool":
                            {
                                bool data = false;
                                bool.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "int":
                            {
                                int data = 0;
                                int.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "long":
                            {
                                long data = 0;
                                long.TryParse(dataValue[titleIndex], out data);
                                myFieldInfo[fieldIndex].SetValue(tableData, data);
                            }
                            break;
                        case "Json":
                            {
                                object json;
                                // typeText[1] names the format that DivideData parses, and
                                // whatever it returns in json goes straight to SetValue.
                                StringToDataParse.Get().DivideData(typeText[1], dataValue[titleIndex], out json);
                                myFieldInfo[fieldIndex].SetValue(tableData, json);
                            }
                            break;
                    }
                }
            }
        }
        Add(tableData);
    }
}
