/*
 * Loads a binary table that maps codes to color skill values and serves lookups by code. The
 * constructor passes ReadFile to FileManager, which calls it with the opened BinaryReader;
 * ReadFile fills dataMap and closes the reader.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 색상스킬
public class ColorSkillInfoData
{
    public int m_nCode;
    public int m_nColorSkill;
}

public class ColorSkillInfoTable
{
	public ColorSkillInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, ColorSkillInfoData> dataMap = new Dictionary<int, ColorSkillInfoData>();

	public bool GetData(int id,out ColorSkillInfoData data)
	{
		if (!dataMap.TryGetValue(id, out data))
		{
			Debug.LogWarning("None HeroInfoTable data By ID" + id);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Layout: an Int32 record count, then two Int32 per record, so 3 records take 4 + 3 × 8 = 28
	/// bytes. A repeated code makes Add throw.
	/// </summary>
	public void ReadFile(BinaryReader br)
	{
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            ColorSkillInfoData data = new ColorSkillInfoData();

            data.m_nCode = br.ReadInt32();
            data.m_nColorSkill = br.ReadInt32();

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
