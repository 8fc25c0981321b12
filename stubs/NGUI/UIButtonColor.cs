// Stand-in for NGUI's UIButtonColor: base of buttons, holding their enabled state.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    private bool mEnabled = true;

    public virtual bool isEnabled
    {
        get { return enabled && mEnabled; }
        set { mEnabled = value; }
    }
}
