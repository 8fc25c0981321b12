// Stand-in for NGUI's UIRect: base of widgets and panels, with anchors and cached transform.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint() { }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    private float mRectAlpha = 1f;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>
    /// Only the targets change in this stub; NGUI also resets the anchors and updates them at once.
    /// </summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        bottomAnchor.target = t;
        topAnchor.target = t;
    }

    public virtual float alpha
    {
        get { return mRectAlpha; }
        set { mRectAlpha = value; }
    }
}
