/*
 * Loads a boss model for a monster code and places it under a parent at a given position, turned
 * to -90 degrees in yaw. The model comes from asset bundles or from Resources. If the model's
 * Animator has an Intro state, that animation starts; otherwise the boss-produce-end world event
 * is posted at once. Each instance tracks one boss object, which DestroyBossObject removes.
 */
using UnityEngine;
using UnityEngine.Events;

public class PVEBossManager  {
    private GameObject bossObject;
    private float introAniTime;

    /// <summary>
    /// Finds the model name in two table lookups: monster code to model code, then model code to
    /// model name. In the asset-bundle branch, setup runs inside the load callback, so bossObject
    /// is set only after loading finishes, not when this method returns.
    /// </summary>
    public void LoadBoss(long bosscode, Transform trns, Vector3 pos) {
        monsterInfo monInfo;
        TableManager.Get().m_MonsterInfoTable.GetData(bosscode, out monInfo);
        modelInfo modelData;
        TableManager.Get().m_ModelInfoTable.GetData(monInfo.modelCode, out modelData);
        string modelName = modelData.modelCodeName;
        if (ResourceManager.Get().m_UseAssetBundle) {
            AssetBundleManager.LoadCharacter(modelName, (gob) => {
                bossObject = GameObject.Instantiate(gob) as GameObject;
                bossObject.transform.parent = trns;
                bossObject.transform.position = pos;

                Vector3 temp = bossObject.transform.eulerAngles;
                temp.y = -90;
                bossObject.transform.eulerAngles = temp;
                Animator bossAni = bossObject.GetComponent(typeof(Animator)) as Animator;
                if (bossAni.HasState(0, Animator.StringToHash("Intro"))) {
                    bossAni.CrossFade("Intro", 0.1f);
                }
                else {
                    GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END, null);
                }
            });
        }
        else {
            GameObject bossObj = Resources.Load("Character/" + modelName) as GameObject;
            bossObject = GameObject.Instantiate(bossObj) as GameObject;
            bossObject.transform.parent = trns;
            bossObject.transform.position = pos;

            Vector3 temp = bossObject.transform.eulerAngles;
            temp.y = -90;
            bossObject.transform.eulerAngles = temp;

            Animator bossAni = bossObject.GetComponent(typeof(Animator)) as Animator;
            if (bossAni.HasState(0, Animator.StringToHash("Intro"))) {
                bossAni.CrossFade("Intro", 0.1f);
            }
            else {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_BOSSPRODUCE_END, null);
            }
        }
    }

    public void DestroyBossObject() {
        if (bossObject != null) {
            GameObject.Destroy(bossObject);
            bossObject = null;
        }
    }
}
