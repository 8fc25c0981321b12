// Stand-in for NGUI's UIInput: a text field; keeps its value and runs onChange/onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : UIWidgetContainer
{
    public static UIInput current;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            // NGUI's setter also validates the text, applies the character limit and shows default
            // text when empty; here the label gets the value as it is.
            string next = value ?? "";
            if (mValue == next) return;
            mValue = next;
            UILabel label = GetComponentInChildren<UILabel>();
            if (label != null) label.text = mValue;
            Fire(onChange);
        }
    }

    public void Submit()
    {
        Fire(onSubmit);
    }

    private void Fire(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }
}
