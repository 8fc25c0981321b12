/*
 * Holds one attendance record as public fields, most with string or zero defaults, with no loading
 * logic of its own.
 */
using System;
using UnityEngine;

public class attendanceInfo
{
	public string start_date = String.Empty;
	public int count;
	public long code;
	public string dd1 = String.Empty;
	public string dd2 = String.Empty;
	public string end_date = String.Empty;
	public long langCode1;
	public long langCode2;
	public int order;
	public int repeat;
	public string type = String.Empty;
   
	public attendanceInfo()
	{
	}
}
