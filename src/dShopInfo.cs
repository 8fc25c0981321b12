/*
 * Declares a serializable record with public fields and no behaviour; no table class for it
 * appears here.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class dShopInfo 
{
	public long code;
	public string iosProductID = string.Empty;
	public string gpProductID = string.Empty;
	public string dd = string.Empty;
	public long price;
	public string paymentType = string.Empty;
	public List<longint> reward = new List<longint>();
	public int array;
	public int hide;
	public string durStart = string.Empty;
	public string durEnd = string.Empty;
	public List<longint> shopEffect = new List<longint>();
	public string sellingImageURL = string.Empty;
	public int limit;
	public string limitReset = string.Empty;
	public bool showCondition;
	public List<long> condition = new List<long>();
	public string iconType = string.Empty;
	public string icon = string.Empty;

	public dShopInfo() 
	{
		
	}
}
