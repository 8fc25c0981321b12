/*
 * A MonoBehaviour that spawns a unit model from table data, keeps it as the current controller,
 * and lets the user turn it by dragging with the left mouse button. Awake publishes the instance
 * through the static Instance and raises STATIC.IS_ACTIVE_EVENT_TOOL, and OnDestroy clears both;
 * each of them frees unused assets. CreateControll resolves a code through one of two tables,
 * loads the prefab through LoadPrefabs and records the controller under that code. RemoveControll
 * undoes that, and Update calls UpdateInput every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationEventTool : MonoBehaviour
{
    public UnitController controller = null;

    public Vector3 startPos = Vector3.zero;

    /// <summary>
    /// Accumulated drag angles in degrees. CreateControll resets both to zero along with the
    /// model's local rotation.
    /// </summary>
    float rotationY = 0F;
    float rotationX = 0F;

    /// <summary>
    /// Maps each spawned code to its controller. Add in CreateControll throws if the code is
    /// already present, so a code must be removed before it is spawned again.
    /// </summary>
    private Dictionary<long, UnitController> controllerList = new Dictionary<long, UnitController>();

    public string modelCodeName = string.Empty;

    public static AnimationEventTool Instance = null;

    protected float freeCamRotateSpeed = 400f;
    protected float freeCamZoomValue = .5f;
    protected float freeCamZoomHeight = 1f;

    public float minX = -360.0F; // 최소 각도
    public float maxX = 360.0F; // 최대 각도
    public float minY = -45.0F; // 최소 각도
    public float maxY = 45.0F; // 최대 각도
    public float sensX = 300.0F; // 감도
    public float sensY = 300.0F; // 감도

    private void Awake()
    {
        Instance = this;

        // Frees assets that are no longer referenced and forces a collection before the tool
        // starts loading models; OnDestroy repeats this on exit.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        STATIC.IS_ACTIVE_EVENT_TOOL = true;
    }

    void Start()
    {
    }

    private void OnDestroy()
    {
        STATIC.IS_ACTIVE_EVENT_TOOL = false;
        Instance = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    void Update()
    {
        UpdateInput();
    }

    /// <summary>
    /// type is compared with E_GAME_OBJECT_TYPE.RESOURCE. That value reads the object resource
    /// table and loads from "MapObject/"; any other value reads the model table and loads from
    /// "Character/". Returns null when the chosen table has no entry for codeID.
    /// </summary>
    public UnitController CreateControll(long codeID, Vector3 pos, Quaternion rot, int type = 0)
    {
        if (type == (int)E_GAME_OBJECT_TYPE.RESOURCE)
        {
            objectRscInfo objectRscClass;
            TableManager.Get().m_ObjectResourceTable.GetData(codeID, out objectRscClass);
            if (objectRscClass != null)
            {
                // In bundle mode LoadPrefabs returns null unless the bundle callback runs
                // synchronously, and the next lines would then throw.
                GameObject go = LoadPrefabs(objectRscClass.objectCodeName, true);
                
                modelCodeName = objectRscClass.objectCodeName;
                print(objectRscClass.objectCodeName);

                go.transform.position = pos;
                go.transform.rotation = rot;

                controller = go.GetComponent<UnitController>();

                controllerList.Add(codeID, controller);

                // Zeroing both the angles and localEulerAngles keeps the transform and the
                // accumulators in step, so the first drag in UpdateInput starts from zero.
                rotationY = 0F;
                rotationX = 0F;
                controller.transform.localEulerAngles = Vector3.zero;

                return controller;
            }
        }
        else
        {
            modelInfo model;
            TableManager.Get().m_ModelInfoTable.GetData(codeID, out model);
            if (model != null)
            {
                GameObject go = LoadPrefabs(model.modelCodeName);
                
                modelCodeName = model.modelCodeName;
                print(model.modelCodeName);

                go.transform.position = pos;
                go.transform.rotation = rot;

                controller = go.GetComponent<UnitController>();

                controllerList.Add(codeID, controller);

                rotationY = 0F;
                rotationX = 0F;
                controller.transform.localEulerAngles = Vector3.zero;

                return controller;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the dictionary entry depends on codeID. The object destroyed is the current controller,
    /// which must be non-null when this is called.
    /// </summary>
    public void RemoveControll(long codeID)
    {
        if (controllerList.ContainsKey(codeID))
        {
            controllerList.Remove(codeID);
        }

        Destroy(controller.gameObject);
        controller = null;
    }

    void OnGUI()
    {
        // Sets GUI.enabled on each GUI event, so the GUI calls that follow in this pass draw as
        // interactive.
        GUI.enabled = true;
    }


    /// <summary>
    /// Without asset bundles the prefab is loaded from Resources at once. In bundle mode it returns
    /// whatever gob holds once LoadGameObject returns; it is only set if the callback has run by then.
    /// </summary>
    public GameObject LoadPrefabs(string name, bool useObjectRes = false)
    {
        string format = "Character/";
        if (useObjectRes)
        {
            format = "MapObject/";
        }
        if (!ResourceManager.Get().m_UseAssetBundle)
            return GameObject.Instantiate(Resources.Load(format + name) as GameObject);
        GameObject gob = null;
        AssetBundleManager.LoadGameObject(format,name , (objResource) =>
        {
            gob = GameObject.Instantiate(objResource);
        });
        return gob;
    }

    /// <summary>
    /// Only horizontal mouse motion turns the model, about its Y axis, and only while the left
    /// button is held. Example: a Mouse X of 0.1 with sensX 300 over a 0.016 s frame adds 0.1 × 300
    /// × 0.016 = 0.48 degrees to rotationX.
    /// </summary>
    public void UpdateInput()
    {
        if (controller != null)
        {
            Vector3 playerPos = controller.transform.position;

            if (Input.GetMouseButton(0))
            {
                rotationX += Input.GetAxis("Mouse X") * sensX * Time.deltaTime;
                rotationY += Input.GetAxis("Mouse Y") * sensY * Time.deltaTime;
                // Keeps rotationY within minY..maxY, which is −45 to 45 by default.
                rotationY = Mathf.Clamp(rotationY, minY, maxY);

                controller.transform.localEulerAngles = new Vector3(0, rotationX, 0);
            }
        }
    }
}
