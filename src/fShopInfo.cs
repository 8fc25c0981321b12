/// <summary>
/// One fShopInfo row, filled by field name and keyed by code.
/// </summary>
public class fShopInfo
{
	public long code;
	public long array;
}
