/// <summary>
/// Three language codes with explicit values: English 10, Janpan 22 and Korean 23.
/// </summary>
public enum Language_Type
{
    English = 10,
    Janpan = 22,
    Korean = 23,
}
