/// <summary>
/// There are three nextTime and viewCount pairs, one pair per suffix. Renaming a field changes its
/// serialized key.
/// </summary>
[System.Serializable]
public struct AdsView
{
    public int nt;	//nextTime
    public int vc;	//viewCount

    public int nt1;	//nextTime
    public int vc1;	//	viewCount

    public int nt2;	//	nextTime
    public int vc2;	//	viewCount
}
