// Stand-in for NGUI's UICamera: the UI event camera; Notify sends a touch event (e.g. "OnClick") to an object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static GameObject hoveredObject;

    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera cam in list)
            {
                Camera camera = cam.GetComponent<Camera>();
                if (camera != null) return camera;
            }
            return Camera.main;
        }
    }

    private void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null) return;
        // NGUI sends only to active objects and does not require a receiver; this stub's
        // SendMessage logs an error when no receiver exists.
        go.SendMessage(funcName, obj);
    }
}
