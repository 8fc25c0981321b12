/*
 * Holds one shop table row. hShopInfoTable sets its public fields by reflection when a column name
 * equals a field name exactly, and keys the row by code.
 */
using System.Collections.Generic;

/// <summary>
/// 상점 데이터
/// </summary>
public class hShopInfo
{
    public long 

		code; 
    public long price; 
    public string iosProductID = string.Empty; 
    public string gpProductID = string.Empty; 
    public int array; 
    public int hide; 
    public string dd = string.Empty; 
    public string paymentType = string.Empty; 
    /// <summary>
    /// List fields such as this one are set only from Json columns, as the whole object DivideData
    /// returns.
    /// </summary>
    public List<longint> reward = new List<longint>(); 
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
   
}
