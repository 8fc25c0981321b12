// Stand-in for NGUI's UIBasicSprite: fill, flip and type state shared by sprites and textures.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public bool isGray;

    /// <summary>
    /// The setters in this stub only store values; NGUI also marks the widget as changed so that it
    /// is drawn again.
    /// </summary>
    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }
}
