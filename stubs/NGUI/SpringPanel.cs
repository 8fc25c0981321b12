// Stand-in for NGUI's SpringPanel: moves a panel to a target position on the next frame, shifting its clip offset to match.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    protected virtual void Update()
    {
        Transform trans = transform;
        Vector3 before = trans.localPosition;
        trans.localPosition = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            panel.clipOffset = new Vector2(offset.x - (target.x - before.x), offset.y - (target.y - before.y));
        }
        enabled = false;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
