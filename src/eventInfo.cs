/*
 * One eventInfo row, filled by field name and stored under code by eventInfoTable.
 */
using System.Collections.Generic;
public class eventInfo
{
	public long code;
	public long stage;
	public int point;
	public int repeat;
	public long cinemaInfo;
	public List<long> script = new List<long>();
	public string DD1 = string.Empty;
}
