/*
 * Pools in-game prefab instances keyed by an integer UID. InGameResourceFactory keeps one prefab
 * and one pool cap per UID, loading prefabs from an asset bundle or from Resources. CreateResource
 * reuses a pooled instance or instantiates a new one under the parent, while
 * ReturnToPoolGameObject deactivates an instance and either pools it or destroys it once the cap
 * is reached. Instantiated prefabs must carry an InGameResourceFactoryItem so each instance is
 * stamped with its UID. InGameResourceEnum supplies UID-to-path entries for prefabs that were not
 * registered beforehand.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InGameResourceEnum
{
    /// <summary>
    /// CreateResource reads this table to load a prefab on demand when its UID has no registered
    /// prefab.
    /// </summary>
    public Dictionary<int, string> m_ResourceInfo = new Dictionary<int, string>();

    public abstract bool GetFileName(int UID, out string strName);
}

public class InGameResourceFactory
{
    /// <summary>
    /// Pool caps: nInfinity means no limit, nNotUse means instances are never pooled, and a
    /// positive value is the maximum number pooled.
    /// </summary>
    public const int nInfinity = -1;
    public const int nNotUse = 0;


    GameObject m_objParent;

    InGameResourceEnum m_resInfo = null;

    Dictionary<int, GameObject> m_dicPrefabs = new Dictionary<int, GameObject>();

    Dictionary<int, int> m_dicPoolObjectMax = new Dictionary<int, int>();
    Dictionary<int, List<GameObject>> m_dicResourcePool = new Dictionary<int, List<GameObject>>();


    #region Public 함수

    public InGameResourceFactory()
    {
        m_objParent = null;

        m_resInfo = null;
    }

    //! Resource를 찾을 경로, Parent
    public InGameResourceFactory(GameObject parent, InGameResourceEnum resInfo)
    {
        m_objParent = parent;

        m_resInfo = resInfo;
    }

    //! UID, Prefab Load
    public void AddResourcePrefab(int UID, string strPath, UnityEngine.Events.UnityAction<int> callback = null, int nPoolObjectMax = nInfinity)
    {
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            // In both branches, a null load result is still stored under the UID, and the callback
            // fires synchronously.
            GameObject objAB = AssetBundleManager.LoadGameObjectSync(strPath);
            if (objAB != null)
                objAB.SetActive(true);

            AddResourcePrefab(UID, objAB, nPoolObjectMax);

            if (callback != null)
                callback(UID);
        }
        else
        {
            GameObject postRes = UnityEngine.Resources.Load(strPath) as GameObject;
            AddResourcePrefab(UID, postRes, nPoolObjectMax);

            if (callback != null)
                callback(UID);
        }
    }

    //! UID, Prefab 추가
    public void AddResourcePrefab(int UID, GameObject objResource, int nPoolObjectMax = nInfinity)
    {
        // Re-adding a UID replaces both its prefab and its pool cap; instances already in its pool
        // are kept.
        if (m_dicPrefabs.ContainsKey(UID))
            m_dicPrefabs.Remove(UID);

        m_dicPrefabs.Add(UID, objResource);

        if (m_dicPoolObjectMax.ContainsKey(UID))
            m_dicPoolObjectMax.Remove(UID);

        m_dicPoolObjectMax.Add(UID, nPoolObjectMax);
    }

    //! UID로 Prefab 가져옴
    GameObject GetPrefab(int UID)
    {
        GameObject objResource = null;

        m_dicPrefabs.TryGetValue(UID, out objResource);

        return objResource;
    }

    //! 유닛을 Pool로 반환
    public void ReturnToPoolGameObject(int UID, GameObject objUnit)
    {
        objUnit.SetActive(false);
        AddToPool(UID, objUnit);
    }

    public void ReturnToPoolGameObject(InGameResourceFactoryItem objItem)
    {
        objItem.gameObject.SetActive(false);
        AddToPool(objItem.UID, objItem.gameObject);
    }

    //! 리소스 캐싱
    public void CreateResourceToPool(int UID, int nCount)
    {
        // Each instance is made with bPool true, so it is always freshly instantiated and then
        // pooled; starting from an empty pool with cap 2 and nCount 5, the last three are
        // destroyed.
        for (int i = 0; i < nCount; ++i)
        {
            GameObject objResource = CreateResource(UID, true);
            ReturnToPoolGameObject(UID, objResource);
        }
    }

    //! Resource 생성(Pool에 있으면 Pool에서 가져오고 없으면 새로 생성)
    public GameObject CreateResource(int UID, bool bPool = false)
    {
        GameObject objResource = null;

        List<GameObject> listPool = null;

        //! Prefab 없으면 생성
        if (GetPrefab(UID) == null)
        {
            // With no resource table the method returns null; if the table has the UID, the prefab
            // is loaded with no cap and no callback.
            if (m_resInfo != null)
            {
                string strFileName;
                if (m_resInfo.m_ResourceInfo.TryGetValue(UID, out strFileName))
                {
                    AddResourcePrefab(UID, strFileName);
                }
            }
            else
            {
                return null;
            }
        }

        if (GetPrefab(UID) == null)
            return null;

        //! Pool에 있으면
        if (m_dicResourcePool.TryGetValue(UID, out listPool) && bPool == false)
        {
            if (listPool.Count > 0)
            {
                // Taking index 0 reuses the instance that has been pooled longest, since AddToPool
                // appends.
                objResource = listPool[0];
                objResource.SetActive(true);
                listPool.Remove(objResource);
            }
        }

        //! 없으면 생성
        if (objResource == null)
        {
            if (m_objParent != null)
            {
                objResource = MonoBehaviour.Instantiate(GetPrefab(UID), m_objParent.transform) as GameObject;
            }
            else
            {
                objResource = MonoBehaviour.Instantiate(GetPrefab(UID)) as GameObject;
            }

            // The prefab needs an InGameResourceFactoryItem; the UID stamped here is what
            // ReturnToPoolGameObject(item) uses to find the pool.
            InGameResourceFactoryItem item = objResource.GetComponent<InGameResourceFactoryItem>();
            item.SetUID(UID);
        }

        return objResource;
    }

    //! 클리어
    public void Clear()
    {
        // Pool caps in m_dicPoolObjectMax are left as they are.
        m_dicPrefabs.Clear();

        m_dicResourcePool.Clear();
    }

    #endregion

    #region Private 함수

    //! Pool에 추가
    void AddToPool(int UID, GameObject objResource)
    {
        List<GameObject> listPool = null;
        int nPoolObjectMax;
        // A UID never registered through AddResourcePrefab is treated as uncapped.
        if (m_dicPoolObjectMax.TryGetValue(UID, out nPoolObjectMax) == false)
        {
            nPoolObjectMax = nInfinity;
        }

        // With nNotUse the object stays inactive but is neither pooled nor destroyed.
        if (nPoolObjectMax == nNotUse)
        {
            return;
        }

        if (m_dicResourcePool.TryGetValue(UID, out listPool) == false)
        {
            listPool = new List<GameObject>();
            m_dicResourcePool.Add(UID, listPool);
        }

        //! 무한히 추가하면 안된다.
        if (nPoolObjectMax > 0 && listPool.Count >= nPoolObjectMax)
        {
            NGUITools.Destroy(objResource);
            return;
        }

        listPool.Add(objResource);
    }

    #endregion
}

/// <summary>
/// Base component that every pooled prefab needs; UID is set when the instance is created and is
/// not serialized, so it is not saved with the prefab or scene.
/// </summary>
public abstract class InGameResourceFactoryItem : MonoBehaviour
{
    [System.NonSerialized] public int UID;

    public void SetUID(int UID)
    {
        this.UID = UID;
    }

    public abstract void ReturnResource();
}
