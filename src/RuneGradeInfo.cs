/*
 * Loads rune grade rows keyed by grade through FileManager's table callback; each row has a param
 * count and a list of ints. FindParamByLinear maps a random roll onto that list.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// 룬등급정보
public class RuneGradeInfoData
{
    public int m_nGrade;
    public int m_nParamCount;
    public List<int> m_ListParamMod;
        
    public RuneGradeInfoData()
    {
        m_ListParamMod = new List<int>();
    }

    /// <summary>
    /// Counts the entries strictly below nRand and does not assume the list is sorted. With [10,
    /// 30, 60], nRand 30 gives 1, nRand 61 gives 3, and an empty list gives 0.
    /// </summary>
    public int FindParamByLinear(int nRand)
    {
        int nValue = 0;
        int nCount = m_ListParamMod.Count;
        for(int i=0; i< nCount; ++i)
        {
            if(m_ListParamMod[i]< nRand)
            {  
                nValue++;
            }
        }
        return nValue;
    }
}

public class RuneGradeInfoTable
{
	public RuneGradeInfoTable(string strTableName)
	{
        FileManager.Get().OpenTableFile(strTableName, ReadFile);
    }

    private Dictionary<int, RuneGradeInfoData> dataMap = new Dictionary<int, RuneGradeInfoData>();

	public bool GetData(int id,out RuneGradeInfoData data)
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
            RuneGradeInfoData data = new RuneGradeInfoData();

            data.m_nGrade = br.ReadInt32();
            // m_nParamCount is a separate stored value. The list length comes from the next Int32,
            // and the two are never checked against each other.
            data.m_nParamCount = br.ReadInt32();

            int nCount = br.ReadInt32();
            for (int n = 0; n < nCount; ++n)
            {
                int temp = br.ReadInt32();
                data.m_ListParamMod.Add(temp);
            }

            dataMap.Add(data.m_nGrade, data);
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
