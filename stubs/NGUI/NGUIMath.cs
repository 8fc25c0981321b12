// Stand-in for NGUI's NGUIMath: the colour helper src calls.
using UnityEngine;

public static class NGUIMath
{
    public static Color HexToColor(uint val)
    {
        const float inv = 1f / 255f;
        return new Color(((val >> 24) & 0xFF) * inv, ((val >> 16) & 0xFF) * inv, ((val >> 8) & 0xFF) * inv, (val & 0xFF) * inv);
    }
}
