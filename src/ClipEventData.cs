/*
 * A serializable record for one animation clip event: the clip name and index, the event type and
 * time, a function name, and one float, one int and one string parameter.
 * AnimationEventDataManager reads lists of it with BinaryFormatter.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
public class ClipEventData
{
    public string _aniClipName = string.Empty;
    public int _aniClipEventIndex;

    public E_ANIM_EVENT_TYPE _clipEventType = E_ANIM_EVENT_TYPE.Effect;
    public float _clipEventTime;
    public string _clipEventFunction = string.Empty;


    public float _clipFloatParam;
    public int _clipIntParam;
    public string _clipStringParam = string.Empty;

    public ClipEventData()
    {
    }

    public override string ToString()
    {
        return "clip Event Index : " + _aniClipEventIndex + "  clip Name : " + _aniClipName + "  Event Type : " + _clipEventType;
    }
}
