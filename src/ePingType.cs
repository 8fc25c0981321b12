/// <summary>
/// nType of the ping packet; the keep-alive ping sends 0.
/// </summary>
public enum ePingType
{
    TravelTime = 1,
    HackSensing = 2,
}
