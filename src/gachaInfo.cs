/*
 * One gachaInfo row, filled by field name from gachaInfoTable's columns and stored under code.
 * Strings start empty and the list starts as a new empty list; fields without a matching column
 * keep these initial values.
 */
using System.Collections.Generic;
public class gachaInfo
{
	public long code;
	public string paymentTpe = string.Empty;
	public long price;
	public string dd1 = string.Empty;
	public string targetLocation = string.Empty;
	public string durStart = string.Empty;
	public string durEnd = string.Empty;
	public List<long> cooldown = new List<long>();
	public int limit;
	public string limitReset = string.Empty;
	public string iconType = string.Empty;
	public string icon = string.Empty;
	public string popup = string.Empty;
	public int maxCount;
	public long secondcode;
}
