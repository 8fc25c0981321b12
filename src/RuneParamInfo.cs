/*
 * Loads rune parameter rows, each a string name and a base amount, into a map keyed by that name.
 * The file is read through FileManager's callback.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 룬파라메타
public class RuneParamInfoData
{
    public string m_strParam;
    public int m_nBaseParamAmount;
}

public class RuneParamInfoTable
{
	public RuneParamInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<string, RuneParamInfoData> dataMap = new Dictionary<string, RuneParamInfoData>();

	/// <summary>
	/// Lookup uses the exact, case-sensitive string. On a miss, data is null and a warning is
	/// logged.
	/// </summary>
	public bool GetData(string strID,out RuneParamInfoData data)
	{
		if (!dataMap.TryGetValue(strID, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + strID);
			return false;
		}

		return true;
	}

	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            RuneParamInfoData data = new RuneParamInfoData();

            // Strings are read with BinaryReader's length prefix. A repeated name makes Add throw.
            data.m_strParam = br.ReadString();
            data.m_nBaseParamAmount = br.ReadInt32();        

            dataMap.Add(data.m_strParam, data);
        }

        br.Close();
    }

    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }

        dataMap = null;
    }
}
