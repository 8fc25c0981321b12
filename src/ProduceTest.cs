/*
 * A test scene driver with three on-screen buttons: load a map, start the produce camera sequence,
 * and end the boss intro. Starting runs the produce camera coroutine, and its finish callback
 * loads the configured boss at a fixed position through PVEBossManager. The end button hides the
 * produce camera and removes the boss.
 */
using UnityEngine;

public class ProduceTest : MonoBehaviour {

    public Camera mainCamera;
    public Camera produceCamera;
    PVEBossManager bossManager;

    public GameObject gameMap;
    public string mapName = "BG_PVE01_05";

    public int bossCode = 3155201;


	// Use this for initialization
	void Awake () {
        // Matches the produce camera to the main camera's position, rotation and field of view
        // before recording that as its origin, so the sequence starts from the main camera's view.
        mainCamera.gameObject.SetActive(true);
        produceCamera.gameObject.SetActive(false);

        Vector3 tempPos = mainCamera.transform.position;
        Quaternion tempQua = mainCamera.transform.rotation;
        produceCamera.transform.position = tempPos;
        produceCamera.transform.rotation = tempQua;
        produceCamera.fieldOfView = mainCamera.fieldOfView;
        produceCamera.GetComponent<PVEProduceCamera>().SetInitOrigin();
        bossManager = new PVEBossManager();
    }
	
	void Start () {
        
	}

	void OnDestroy() {
        bossManager = null;
	}

    // Update is called once per frame
    void Update () {
	}

    public void OnGUI() {
        if (GUI.Button(new Rect(100,100, 100, 50), "MAP LOAD"))
            LoadMap();


        if (GUI.Button(new Rect(300, 100, 150, 50), "PRODUCE START"))
            StartProduce();

        if (GUI.Button(new Rect(500, 100, 150, 50), "START SETTING"))
            BossIntroEnd();
            
    }

    /// <summary>
    /// An assigned gameMap is instantiated at the origin, and the field then holds the instance.
    /// Otherwise the prefab is loaded from Map/Prefab by mapName, with the default name used when
    /// mapName is empty.
    /// </summary>
    public void LoadMap() {
        if (gameMap != null) {
            string objName = gameMap.name;
            gameMap = GameObject.Instantiate(gameMap) as GameObject;
            Vector3 temp = Vector3.zero;
            gameMap.transform.position = temp;
        }
        else {
            if(mapName == string.Empty)
                mapName = "BG_PVE01_05";
            gameMap = Resources.Load("Map/Prefab/" + mapName) as GameObject;
            gameMap = GameObject.Instantiate(gameMap) as GameObject;
            Vector3 temp = Vector3.zero;
            gameMap.transform.position = temp;
        }
        
     }
    
     public void StartProduce() {
        bossManager.DestroyBossObject();
        produceCamera.gameObject.SetActive(true);
        produceCamera.GetComponent<PVEProduceCamera>().SetFinish(FinishCameraEnd);
        StartCoroutine(produceCamera.GetComponent<PVEProduceCamera>().ProduceStart());
    }

    public void FinishCameraEnd() {
        intint info;
        info.nID = 20;
        info.nValue = 0;
        Vector3 pos = GetVectorPos(info);
        bossManager.LoadBoss(bossCode, this.transform, pos);
    }

    /// <summary>
    /// Maps the pair's nID to x and nValue to z and leaves y at zero; for example (20, 0) gives
    /// (20, 0, 0).
    /// </summary>
    public Vector3 GetVectorPos(intint ipos) {
        Vector3 objpos = Vector3.zero;
        objpos.x = ipos.nID;
        objpos.z = ipos.nValue;
        return objpos;
    }

    public void BossIntroEnd() {
        print("intro finish");
        produceCamera.gameObject.SetActive(false);
        bossManager.DestroyBossObject();
    }

}
