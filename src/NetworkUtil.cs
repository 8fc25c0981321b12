/*
 * Holds a lazily created singleton with a table of running means keyed by string, plus helpers
 * that cut floats to three decimals.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkUtil
{
	private static NetworkUtil m_Instance;
	private Dictionary<string, Average> m_tablefAverage = new Dictionary<string, Average>();

	public NetworkUtil()
	{

	}

	public static NetworkUtil Get()
    {
		if(m_Instance == null)
        {
			m_Instance = new NetworkUtil();
        }

		return m_Instance;
    }

	void setDataAverage(string key, float fData)
    {
		Average objValue;
		// Average is a class, so a missing key yields null and an existing entry is updated in
		// place; only a new one needs adding.
		m_tablefAverage.TryGetValue(key, out objValue);

		if(objValue == null)
        {
			objValue = new Average();
        }

        objValue.AddData(fData);

        if (!m_tablefAverage.ContainsKey(key))
        {
            m_tablefAverage.Add(key, objValue);
        }
    }

	private float GetNetworkFloat(int nNumber)
    {
		float fResult = (float)((float)nNumber / (float)1000);
		return fResult;
	}

	private int GetNetworkInteager(float fNumber)
	{
		int nResult = (int)(fNumber * 1000);
		return nResult;
	}

	private float GetNetworkFloat(float fNumber)
	{
		// Truncates toward zero at three decimals through an int: 1.23456 becomes 1234 and then
		// 1.234; -1.2345 becomes -1.234.
		return GetNetworkFloat(GetNetworkInteager(fNumber));
    }

	private class Average
	{
		private int m_nCnt;
		private float m_Data;

		public Average()
        {
			m_nCnt = 0;
		}

		public void AddData(float data)
        {
			if (m_nCnt == 0)
			{
				m_Data = data;
			}
			else
			{
				// Incremental mean: after 2 and 4 the mean is 3 with count 2; adding 6 gives
				// (3*2+6)/3 = 4.
				m_Data = (m_Data * m_nCnt + data) / (m_nCnt + 1);
			}
			m_nCnt++;
		}
	}
}
