// Stand-in for NGUI's UIDraggableCamera: a camera moved by drags; positions are plain values.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor = 0f;

    private bool mPressed = false;

    public void Press(bool isPressed)
    {
        mPressed = isPressed;
    }

    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        Vector3 pos = transform.localPosition;
        // NGUI also applies the UI root's scale, momentum and bounds; this stub only offsets the
        // local position.
        transform.localPosition = new Vector3(pos.x - delta.x * scale.x, pos.y - delta.y * scale.y, pos.z);
    }

    public void Scroll(float delta)
    {
        if (enabled && scrollWheelFactor != 0f)
        {
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, pos.y - delta * scrollWheelFactor * scale.y, pos.z);
        }
    }
}
