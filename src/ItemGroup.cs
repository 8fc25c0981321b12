/// <summary>
/// Two item groups with explicit values: Soul is 2 and Hero is 6.
/// </summary>
public enum ItemGroup
{
    Soul = 2,
    Hero = 6,
}
