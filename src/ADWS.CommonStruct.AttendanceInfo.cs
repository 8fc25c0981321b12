[System.Serializable]
public struct AttendanceInfo
{
    /// <summary>
    /// These are one-letter serialized keys. Renaming a field changes the stored attendance data.
    /// </summary>
    public int c;	//	currentDay
    public int o;	//	oneDayCheck
    public int r;	//	reward
}
