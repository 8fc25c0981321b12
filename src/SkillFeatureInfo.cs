/*
 * Loads skill feature rows keyed by code: description, type, two string params, two int params and
 * an active condition code. FileManager calls ReadFile with the opened reader, ReadFile closes it,
 * and GetData serves rows by code.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 스킬나열정보 데이터
public class SkillFeatureInfoData
{
    public int m_nCode;
    public string m_strDesc;
    public string m_strType;
    public string m_strParam0;
    public string m_strParam1;
    public int m_nParam2;
    public int m_nParam3;
    public int m_nActiveConditionCode;
}

public class SkillFeatureInfoTable
{
	public SkillFeatureInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, SkillFeatureInfoData> dataMap = new Dictionary<int, SkillFeatureInfoData>();

	/// <summary>
	/// On a miss, data is null and a warning is logged.
	/// </summary>
	public bool GetData(int id,out SkillFeatureInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Fixed row shape: an Int32 code, four length-prefixed strings, then three Int32. A duplicate
	/// code makes Add throw, which leaves the later rows unread.
	/// </summary>
	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            SkillFeatureInfoData data = new SkillFeatureInfoData();

            data.m_nCode = br.ReadInt32();
            data.m_strDesc = br.ReadString();
            data.m_strType = br.ReadString();
            data.m_strParam0 = br.ReadString();
            data.m_strParam1 = br.ReadString();
            data.m_nParam2 = br.ReadInt32();
            data.m_nParam3 = br.ReadInt32();
            data.m_nActiveConditionCode = br.ReadInt32();



            dataMap.Add(data.m_nCode, data);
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
