/*
 * Loads skill condition rows keyed by code. Each row is a fixed set of fields: name, criteria
 * type, four params of mixed string and int types, and a description. FileManager calls ReadFile
 * with the opened reader, and GetData looks rows up by code, returning false with null data on a
 * miss.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 스킬조건정보 데이터
public class SkillConditionInfoData
{
    public int m_nCode;
    public string m_strName;
    public string m_strCriteriaType;
    public string m_strParam0;
    public int m_nParam1;
    public int m_nParam2;
    public string m_strParam3;
    public string m_strDesc;

}

public class SkillConditionInfoTable
{
	public SkillConditionInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, SkillConditionInfoData> dataMap = new Dictionary<int, SkillConditionInfoData>();

	public bool GetData(int id,out SkillConditionInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Every row has the same fixed shape: an Int32 code, three length-prefixed strings, two Int32,
	/// then two more strings; there are no count-prefixed lists. A duplicate code makes Add throw.
	/// </summary>
	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
           SkillConditionInfoData data = new SkillConditionInfoData();

            data.m_nCode = br.ReadInt32();
            data.m_strName = br.ReadString();
            data.m_strCriteriaType = br.ReadString();
            data.m_strParam0 = br.ReadString();
            data.m_nParam1 = br.ReadInt32();
            data.m_nParam2 = br.ReadInt32();
            data.m_strParam3 = br.ReadString();
            data.m_strDesc = br.ReadString();
         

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
