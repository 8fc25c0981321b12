// Stand-in for NGUI's UICenterOnChild: remembers which child a scroll view is centred on.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    private GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target != null ? target.gameObject : null;
    }
}
