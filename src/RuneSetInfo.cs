/*
 * Loads rune set rows keyed by code through FileManager's table callback; each row holds a list of
 * effect ints and a list of set skill ints.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 룬세트효과
public class RuneSetInfoData
{
    public int m_nCode;
    public List<int> m_ListEffectSet;
    public List<int> m_ListSetSkill;
    public RuneSetInfoData()
    {
        m_ListEffectSet = new List<int>();
        m_ListSetSkill = new List<int>();
    }
}

public class RuneSetInfoTable
{
	public RuneSetInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, RuneSetInfoData> dataMap = new Dictionary<int, RuneSetInfoData>();

	public bool GetData(int id,out RuneSetInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Each row is a code followed by two count-prefixed Int32 lists, in this order. For example,
	/// code 5, count 2, 11, 12, count 1, 40 yields effects [11, 12] and skills [40].
	/// </summary>
	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            RuneSetInfoData data = new RuneSetInfoData();

            data.m_nCode = br.ReadInt32();

            int nCount = br.ReadInt32();
            for(int n=0; n< nCount; ++n)
            {
                int nValue = br.ReadInt32();
                data.m_ListEffectSet.Add(nValue);
            }
            // nCount is reused, so the second count is read only after the first list has been
            // consumed.
            nCount = br.ReadInt32();
            for (int n = 0; n < nCount; ++n)
            {
                int nValue = br.ReadInt32();
                data.m_ListSetSkill.Add(nValue);
            }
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
