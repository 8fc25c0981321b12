/*
 * Loads rune crafting rows keyed by code: passive skills, making price and materials, meta slot
 * chances, color skills with their chances, and sell price. Materials are read into RuneMakingMat
 * pairs; every other list is a count-prefixed run of Int32. The constructor passes ReadFile to
 * FileManager, and GetData serves rows afterwards.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 룬테이블정보
public class RuneTableInfoData
{
    public int m_nCode;
    public List<int> m_ListPassiveSkill;
    public int m_nMakingPrice;
    public List<RuneMakingMat> m_ListMakingMat;
    public List<int> m_ListMetaSlotChance;
    public List<int> m_ListColorSkill;
    public List<int> m_ListColorSkillChance;

    public int m_nSellPrice;


    public RuneTableInfoData()
    {
        m_ListPassiveSkill = new List<int>();
        m_ListMakingMat = new List<RuneMakingMat>();
        m_ListMetaSlotChance = new List<int>();
        m_ListColorSkill = new List<int>();
        m_ListColorSkillChance = new List<int>();
    }
}

public class RuneMakingMat
{
    public int m_nItemID;
    public int m_nCount;

    public RuneMakingMat()
    {
        m_nItemID = 0;
        m_nCount = 0;
    }
}

public class RuneTableInfoTable
{
	public RuneTableInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, RuneTableInfoData> dataMap = new Dictionary<int, RuneTableInfoData>();

	public bool GetData(int id,out RuneTableInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}

		return true;
	}

	/// <summary>
	/// The field order must match the file exactly: code, passive skill list, making price,
	/// material list, meta slot list, color skill list, color chance list, sell price. Reading any
	/// field out of order shifts every later value.
	/// </summary>
	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            RuneTableInfoData data = new RuneTableInfoData();

            data.m_nCode = br.ReadInt32();

            int nSkillCount = br.ReadInt32();
            for (int n = 0; n < nSkillCount; n++)
            {
                data.m_ListPassiveSkill.Add(br.ReadInt32());
            }

            data.m_nMakingPrice = br.ReadInt32();

            // Each material takes two Int32, item id then count, so nMatCount 2 consumes 16 bytes
            // after the count.
            int nMatCount = br.ReadInt32();
            for (int n = 0; n < nMatCount; n++)
            {
                RuneMakingMat data2 = new RuneMakingMat();
                data2.m_nItemID = br.ReadInt32();
                data2.m_nCount = br.ReadInt32();

                data.m_ListMakingMat.Add(data2);
            }

            int nMetaCount = br.ReadInt32();
            for (int n = 0; n < nMetaCount; n++)
            {
                data.m_ListMetaSlotChance.Add(br.ReadInt32());
            }

            // Color skills and their chances carry separate counts, so the two lists are not
            // forced to the same length.
            int nColorSkillCount = br.ReadInt32();
            for (int n = 0; n < nColorSkillCount; n++)
            {
                data.m_ListColorSkill.Add(br.ReadInt32());
            }

            int nColorChanceCount = br.ReadInt32();
            for (int n = 0; n < nColorChanceCount; n++)
            {
                data.m_ListColorSkillChance.Add(br.ReadInt32());
            }


            data.m_nSellPrice = br.ReadInt32();

            dataMap.Add(data.m_nCode, data);
        }

        br.Close();
    }

    /// <summary>
    /// After this call dataMap is null, and GetData throws NullReferenceException.
    /// </summary>
    public void ClearTable()
    {
        if (dataMap != null)
        {
            dataMap.Clear();
        }

        dataMap = null;
    }
}
