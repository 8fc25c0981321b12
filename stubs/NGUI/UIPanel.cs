// Stand-in for NGUI's UIPanel: a group of widgets with its own alpha, depth and clipping state.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }

    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth = 0;
    [SerializeField] private Clipping mClipping = Clipping.None;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Setting depth here only stores it; NGUI also re-sorts its list of panels.
    /// </summary>
    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }
}
