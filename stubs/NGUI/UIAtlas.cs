// Stand-in for NGUI's UIAtlas: a texture with named sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    private Texture mTexture;
    private List<UISpriteData> mSprites = new List<UISpriteData>();

    public Texture texture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value; }
    }

    /// <summary>
    /// NGUI checks a replacement atlas first; this stub has none.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sprite in mSprites)
            if (sprite != null && sprite.name == name) return sprite;
        return null;
    }
}
