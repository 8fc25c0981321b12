// Stand-in for NGUI's NGUITools: helpers over the engine's objects (activity, destruction, parents, layers, cameras).
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// This stub always destroys at the end of the frame with Object.Destroy; NGUI uses
    /// DestroyImmediate when the application is not playing.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is GameObject go) go.transform.SetParent(null);
        Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; --i)
            Destroy(t.GetChild(i).gameObject);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        foreach (UICamera uiCam in UICamera.list)
        {
            Camera cam = uiCam.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
        }
        Camera main = Camera.main;
        return main != null && (main.cullingMask & layerMask) != 0 ? main : null;
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}
