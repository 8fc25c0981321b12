/*
 * Loads the base rune table: for each code, a slot, a color and four variable-length lists (base
 * params, sub params, sub param chances and enabled sets). Each list is stored as an Int32 count
 * followed by that many values. FileManager calls ReadFile with the opened reader, passed in from
 * the constructor, and GetData then looks rows up by code.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 룬기본정보
public class RuneInfoData
{
    public int m_nCode;
    public int m_nSlot;
    public int m_nColor;
    public List<string> m_ListBaseParam;
    public List<string> m_ListSubParam;
    public List<int> m_ListSubParamChance;
    public List<int> m_ListEnableSet;

    public RuneInfoData()
    {
        m_ListBaseParam = new List<string>();
        m_ListSubParam = new List<string>();
        m_ListSubParamChance = new List<int>();
        m_ListEnableSet = new List<int>();
    }
}
public class RuneInfoTable
{
	public RuneInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    /// <summary>
    /// The field initializer runs before the constructor body, so dataMap already exists when
    /// OpenTableFile calls ReadFile, even though it is declared after the constructor.
    /// </summary>
    private Dictionary<int, RuneInfoData> dataMap = new Dictionary<int, RuneInfoData>();

	public bool GetData(int id,out RuneInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}

		return true;
	}

	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            RuneInfoData data = new RuneInfoData();

            data.m_nCode = br.ReadInt32();
            data.m_nSlot= br.ReadInt32();
            data.m_nColor = br.ReadInt32();
            int nBaseCount = br.ReadInt32();
            for (int n=0; n<nBaseCount; ++n)
            {
                string str = br.ReadString();
                data.m_ListBaseParam.Add(str);
            }
            // Sub params and their chances have separate counts in the file, so nothing here keeps
            // the two lists the same length.
            int nSubCount = br.ReadInt32();
            for (int n = 0; n < nSubCount; ++n)
            {
                string str = br.ReadString();
                data.m_ListSubParam.Add(str);
            }
            int nSubchance = br.ReadInt32();
            for (int n = 0; n < nSubchance; ++n)
            {
                int temp = br.ReadInt32();
                data.m_ListSubParamChance.Add(temp);
            }
            int nEnableCount = br.ReadInt32();
            for (int n = 0; n < nEnableCount; ++n)
            {
                int temp = br.ReadInt32();
                data.m_ListEnableSet.Add(temp);
            }

           

            dataMap.Add(data.m_nCode, data);
        }

        br.Close();
    }

    /// <summary>
    /// dataMap is set to null, so a later GetData or ReadFile call throws NullReferenceException.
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
