// Stand-in for NGUI's UITexture: a widget showing one texture; keeps mainTexture and material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        width = tex.width;
        height = tex.height;
    }
}
