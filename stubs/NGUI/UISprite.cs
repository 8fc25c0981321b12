// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas; keeps spriteName, atlas and grey state.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] private string mSpriteName = "";
    private UIAtlas mAtlas;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public void GrayScale(bool gray)
    {
        isGray = gray;
    }

    public override void MakePixelPerfect()
    {
        UISpriteData sprite = GetAtlasSprite();
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}
