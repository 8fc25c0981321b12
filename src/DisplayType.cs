/// <summary>
/// Exposes UnityUtil.DISPLAY_TYPE values under shorter names; WideType and Widescreen both equal
/// WIDE_DISPLAY, so they cannot be told apart.
/// </summary>
public static class DisplayType
{
    public const UnityUtil.DISPLAY_TYPE IPAD = UnityUtil.DISPLAY_TYPE.IPAD;
    public const UnityUtil.DISPLAY_TYPE WideType = UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY;
    public const UnityUtil.DISPLAY_TYPE Widescreen = UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY;
}
