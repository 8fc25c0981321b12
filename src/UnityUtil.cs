/*
 * Static helpers for Unity and NGUI scenes. They classify the screen aspect ratio, find named
 * children and their components, build NGUI EventDelegate parameters, match enum names, map world
 * positions to UI positions, and raycast from the main camera against named layers. Several
 * helpers read Camera.main or UICamera.mainCamera, so they need a camera tagged MainCamera and an
 * NGUI camera.
 */
using UnityEngine;

public class UnityUtil
{
    public enum DISPLAY_TYPE
    {
        IPAD,
        WIDE_DISPLAY,
        NORMAL,
    }

    //! <summary>
    //! UI 디스플레이 타입
    //! </summary>
    static public DISPLAY_TYPE GetDisplayType()
    {
        DISPLAY_TYPE eType = DISPLAY_TYPE.NORMAL;

        // Width over height: 4:3 gives 1.33 and IPAD, 16:9 gives 1.78 and NORMAL, and 19.5:9 gives
        // 2.17 and WIDE_DISPLAY; any portrait screen is below 1 and so counts as IPAD.
        float fRatio = (float)Screen.width / (float)Screen.height;

        if (fRatio < 1.4)
        {
            eType = DISPLAY_TYPE.IPAD;
        }
        else if (fRatio < 1.8)
        {
            eType = DISPLAY_TYPE.NORMAL;
        }
        else
        {
            eType = DISPLAY_TYPE.WIDE_DISPLAY;
        }

        return eType;
    }

    //! <summary>
    //! 자식 컴포넌트 가져오기 : 오브젝트, 찾고자 하는 이름
    //! </summary>
    static public T FindChildComponent<T>(GameObject objParent, string strChildName) where T : Component
    {
        T foundComponent = null;
        // Returns null when either the child or the component is missing.
        GameObject objChild = FindChildGameObject(objParent, strChildName);

        if (objChild != null)
            foundComponent = objChild.GetComponent(typeof(T)) as T;

        return foundComponent;
    }

    //! <summary>
    //! 자식 여러 컴포넌트 가지고 오기 : 오브젝트, 찾고자 하는 이름
    //! </summary>
    static public T[] FindChildComponents<T>(GameObject objParent, string strChildName) where T : Component
    {
        T[] foundComponent = null;

        GameObject objChild = FindChildGameObject(objParent, strChildName);

        if (objChild != null)
        {
            foundComponent = objChild.GetComponents(typeof(T)) as T[];
            // Each element is cast one by one into a new T array; the result stays null when the
            // child is missing.
            var findComponents = objChild.GetComponents(typeof(T));
            if (findComponents != null)
            {
                foundComponent = new T[findComponents.Length];
                for (var i = 0; i < findComponents.Length; ++i)
                {
                    foundComponent[i] = findComponents[i] as T;
                }
            }
        }

        return foundComponent;
    }

    //! <summary>
    //! 자식 GameObject 갖고오기 : 오브젝트, 찾고자 하는 이름
    //! </summary>
    static public GameObject FindChildGameObject(GameObject objParent, string strChildName)
    {
        GameObject objReturn = null;

        // Transform.Find looks only at direct children unless the name is a slash-separated path
        // such as "Panel/Button", and it also finds inactive children.
        Transform TransformTemp = objParent.transform.Find(strChildName);

        if (TransformTemp != null)
        {
            objReturn = TransformTemp.gameObject;
        }

        return objReturn;
    }

    //! <summary>
    //! FSM 메시지 파라메터
    //! </summary>
    public static EventDelegate.Parameter MakeEventDelegateParam(Object paramObject, System.Type type, string strField = null)
    {
        EventDelegate.Parameter param = new EventDelegate.Parameter();

        param.obj = paramObject;
        param.expectedType = type;

        // Without a field name, the parameter's field is left unset.
        if (strField != null)
            param.field = strField;

        return param;
    }

    //! <summary>
    //! ENUM, String으로 Index 가져오기
    //! </summary>
    public static int GetEnumTypeIndexByString<T>(string strData)
    {
        int eTemp = -1;

        // Matching ignores case and returns the position in GetNames order, which follows the enum
        // values, not the value itself; for enum { A = 5, B = 9 }, "b" gives 1.
        string[] strParts = System.Enum.GetNames(typeof(T));

        for (int i = 0; i < strParts.Length; ++i)
        {
            if (string.Compare(strParts[i], strData, true) == 0)
            {
                eTemp = i;
                break;
            }
        }

        // An empty string returns -1 silently, while any other unknown name also logs the string.
        if (string.Compare(strData, string.Empty) != 0 && eTemp < 0)
        {
            Debug.Log("Error!! : " + strData);
        }

        return eTemp;
    }

    //! <summary>
    //! 월드 포지션 -> UI 포지션
    //! </summary>
    public static Vector3 GetWorldToUIPosition(Vector3 WorldPos)
    {
        // Converts through viewport space: the main camera maps the world point to 0..1
        // coordinates, and the NGUI camera maps them back into its own world space; the Vector2
        // drops depth, so the returned z is 0.
        Vector2 v2ScreenPos = Camera.main.WorldToViewportPoint(WorldPos);
        Vector2 v2UIPos = UICamera.mainCamera.ViewportToWorldPoint(v2ScreenPos);

        return v2UIPos;
    }

    //! <summary>
    //! 카메라에서 목표 방향으로 레이 충돌 위치 가져오기
    //! </summary>
    public static bool GetRayCheckPosition(Vector3 dest, out Vector3 hitPos, string LayerName)
    {
        bool bChecked = false;

        hitPos = Vector3.zero;

        RaycastHit hit;
        // The ray starts at the main camera, points toward dest with no length limit, and hits
        // only the named layer; hitPos stays zero when nothing is hit.
        if (Physics.Raycast(Camera.main.transform.position, dest - Camera.main.transform.position, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer(LayerName)))
        {
            hitPos = hit.point;
            bChecked = true;
        }

        return bChecked;
    }

    //! <summary>
    //! 레이 체크
    //! </summary>
    public static bool IsRayCheckMap(out Vector3 dest)
    {
        // Casts from the mouse position through the main camera against the Map layer only, and
        // draws the ray in yellow for one frame in the editor.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 1000.0f, Color.yellow);

        RaycastHit hit;
        bool bChecked = false;
        dest = Vector3.zero;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Map")))
        {
            bChecked = true;
            dest = hit.point;
        }

        return bChecked;
    }
}
