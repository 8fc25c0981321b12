/// <summary>
/// Fixed identifier strings for numbered achievements and one PVP leaderboard, which code refers to
/// by constant name. The constants are not declared in numeric order, and nothing here maps an
/// achievement number to its string. Because they are const, each value is copied into the code
/// that uses it at compile time, so changing one requires rebuilding the assemblies that reference
/// it.
/// </summary>
public static class GPGSIds {
    public const string achievement_3 = "CgkI5qCX--ILEAIQAw";
    public const string achievement_4 = "CgkI5qCX--ILEAIQBA";
    public const string achievement_5 = "CgkI5qCX--ILEAIQBQ";
    public const string achievement_6 = "CgkI5qCX--ILEAIQBg";
    public const string achievement_7 = "CgkI5qCX--ILEAIQBw";
    public const string achievement_8 = "CgkI5qCX--ILEAIQCA";
    public const string achievement_9 = "CgkI5qCX--ILEAIQCQ";
    public const string achievement_16 = "CgkI5qCX--ILEAIQEA";
    public const string achievement_17 = "CgkI5qCX--ILEAIQEQ";
    public const string achievement_18 = "CgkI5qCX--ILEAIQEg";
    public const string achievement_19 = "CgkI5qCX--ILEAIQEw";
    public const string achievement_10 = "CgkI5qCX--ILEAIQCg";
    public const string achievement_11 = "CgkI5qCX--ILEAIQCw";
    public const string achievement_12 = "CgkI5qCX--ILEAIQDA";
    public const string achievement_13 = "CgkI5qCX--ILEAIQDQ";
    public const string achievement_14 = "CgkI5qCX--ILEAIQDg";
    public const string achievement_15 = "CgkI5qCX--ILEAIQDw";
    public const string leaderboard_pvp = "CgkI5qCX--ILEAIQFQ";
    public const string achievement_20 = "CgkI5qCX--ILEAIQFA";
    public const string achievement = "CgkI5qCX--ILEAIQAQ";
    public const string achievement_2 = "CgkI5qCX--ILEAIQAg";
}
