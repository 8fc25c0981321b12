// Stand-in for NGUI's UIDragScrollView: marks an object whose drags move a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    private UIScrollView mScroll;

    public UIScrollView scrollView
    {
        get
        {
            if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
            return mScroll;
        }
        set { mScroll = value; }
    }
}
