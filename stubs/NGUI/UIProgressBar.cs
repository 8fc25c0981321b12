// Stand-in for NGUI's UIProgressBar: keeps a 0..1 value and runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float next = Mathf.Clamp01(value);
            if (mValue == next) return;
            mValue = next;
            if (current != null) return;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
