/// <summary>
/// One int constant, cash, equal to 103.
/// </summary>
public static class Item_Currency
{
    public const int cash = 103;
}
