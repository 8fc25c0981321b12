/*
 * Orders panels by ascending GetUseTime, so the earliest stamped panel sorts first.
 */
using UnityEngine;
using System.Collections;

public class Sort_UseCount : System.Collections.Generic.IComparer<UI_Panel>
{
	public int Compare(UI_Panel x, UI_Panel y)
	{
		if (x.GetUseTime() > y.GetUseTime())
		{
			return 1;
		}
		else if (x.GetUseTime() < y.GetUseTime())
		{
			return -1;
		}
		return 0;
	}
}
