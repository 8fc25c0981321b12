// Stand-in for NGUI's UIDragDropItem: an item that starts, moves and releases a drag from the drag events sent to it.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public bool interactable = true;

    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;
    protected UIDragScrollView mDragScrollView;
    protected bool mDragging = false;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
    }

    protected virtual void Start()
    {
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDragStart()
    {
        if (!interactable || !enabled) return;
        StartDragging();
    }

    public virtual void StartDragging()
    {
        if (!interactable || mDragging) return;
        mDragging = true;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable || !mDragging || !enabled) return;
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!interactable || !enabled || !mDragging) return;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    /// <summary>
    /// NGUI's start can also clone the item and move it under a drag-drop root; here it only saves
    /// the parent and turns off the collider and drag scroll view.
    /// </summary>
    protected virtual void OnDragDropStart()
    {
        mParent = mTrans.parent;
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mCollider != null) mCollider.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        Vector3 pos = mTrans.localPosition;
        mTrans.localPosition = new Vector3(pos.x + delta.x, pos.y + delta.y, pos.z);
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mDragging = false;
        if (mCollider != null) mCollider.enabled = true;
        if (mDragScrollView != null) mDragScrollView.enabled = true;
        if (mParent != null && mTrans.parent != mParent) mTrans.SetParent(mParent);
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd()
    {
    }
}
