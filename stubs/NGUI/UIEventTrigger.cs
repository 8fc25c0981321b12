// Stand-in for NGUI's UIEventTrigger: runs its delegate lists on the touch events sent to its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void Fire(List<EventDelegate> list)
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }

    private void OnPress(bool pressed)
    {
        Fire(pressed ? onPress : onRelease);
    }

    private void OnClick()
    {
        Fire(onClick);
    }
}
