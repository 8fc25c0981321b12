/*
 * Loads assets for the game and keeps them in per-key caches. Raw objects come from Resources or
 * from asset bundles through AssetBundleManager, character prefabs go into their own dictionary,
 * and hero instances are created once per path and reused. Results are always handed to callbacks,
 * which run at once on a cache hit and later when a bundle load or the one-frame CreateHero
 * coroutine completes. A single static instance is reached through Get.
 */
using System.Collections;
using System.Collections.Generic;  // List
using UnityEngine;
using UnityEngine.Events;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Static singleton; OnDestroy clears it, and Get creates a new host object on the next
    /// request.
    /// </summary>
    static ResourceManager m_Instance = null;

    public bool m_UseTablePatch;
    public bool m_UseLanguagePatch;
    public bool m_UseAssetBundle = true;

    Dictionary<string, UnityEngine.Object> m_DicResourceMap = new Dictionary<string, UnityEngine.Object>();
    Dictionary<string, GameObject> m_dicResource = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> m_dicPrefabs = new Dictionary<string, GameObject>();
    Dictionary<string, UnityAction<GameObject>> m_dicPendingHero = new Dictionary<string, UnityAction<GameObject>>();

    /// <summary>
    /// Runs only when no instance is registered. Whatever the search or creation finds, the final
    /// assignment makes the waking component the singleton.
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
            if (m_Instance == null)
            {
                GameObject go = new GameObject();
                m_Instance = go.AddComponent<ResourceManager>();
            }
            m_Instance = this;
        }
    }

    /// <summary>
    /// Lazily creates a GameObject named "ResourceManager" to host the component when none exists.
    /// </summary>
    public static ResourceManager Get()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject();
            go.name = "ResourceManager";
            m_Instance = go.AddComponent<ResourceManager>();
        }
        return m_Instance;
    }

    void OnDestroy()
    {
        m_DicResourceMap.Clear();
        m_DicResourceMap = null;

        m_dicResource.Clear();
        m_dicResource = null;

        m_dicPrefabs.Clear();
        m_dicPrefabs = null;

        m_Instance = null;
    }

    /// <summary>
    /// A cached entry is removed and the asset is loaded again from Resources on every call. The
    /// map therefore only holds the latest result under the path key, and it is skipped when the
    /// load returns null.
    /// </summary>
    public T Load<T>(string path) where T : Object
    {
        string key = path;
        UnityEngine.Object resource = null;

        bool find = m_DicResourceMap.TryGetValue(key, out resource);
        if (find)
        {
            m_DicResourceMap.Remove(key);
            find = false;
        }

        if (find == false)
        {
            resource = Resources.Load(path, typeof(T));
            if (resource != null)
            {
                m_DicResourceMap.Add(key, resource);
            }
        }
        return resource as T;
    }



    /// <summary>
    /// Cache key is the bundle name followed by the asset name, for example "ui" + "icon" gives
    /// "uiicon". Passing reload as true forces a fresh bundle load even on a hit.
    /// </summary>
    public void LoadFromBundle<T>(string fromFile, string name, bool reload, UnityAction<T> callback) where T : Object
    {
        UnityEngine.Object resource = null;

        string key = fromFile + name;
        bool find = m_DicResourceMap.TryGetValue(key, out resource);

        if (find && reload)
        {
            m_DicResourceMap.Remove(key);
            find = false;
        }

        if (find == false)
        {
            AssetBundleManager.LoadObject(fromFile, name, (asset) =>
            {
                resource = asset;
                if (resource != null)
                {
                    // A load for the same key that finished while this one was pending is replaced.
                    m_DicResourceMap[key] = resource;
                }
                callback.Invoke(resource as T);
            });
        }
        else
        {
            callback.Invoke(resource as T);
        }
    }

    /// <summary>
    /// Caches prefabs by path. On a miss it loads them from a bundle or, when bundles are off, from
    /// Resources under "Character/". A null result is still passed to the callback.
    /// </summary>
    public void LoadResourceFromCache(string from, string path, UnityAction<GameObject> callback)
    {
        GameObject res = null;

        m_dicResource.TryGetValue(path, out res);

        if( res == null )
        {
            if (m_UseAssetBundle)
            {
                AssetBundleManager.LoadGameObject(from, path, (asset) =>
                {
                    res = asset;
                    
                    if (res != null && !m_dicResource.ContainsKey(path))
                    {
                        m_dicResource.Add(path, res);
                    }
                    
                    callback.Invoke(res);
                });
            }
            else
            {
                path = string.Format("Character/{0}", path);
                res = Resources.Load<GameObject>(path);
                if (res != null && !m_dicResource.ContainsKey(path))
                {
                    m_dicResource.Add(path, res);
                }

                callback.Invoke(res);
            }
        }
        else
        {
            callback.Invoke(res);
        }
    }

    /// <summary>
    /// Keeps one live hero instance per path and hands that same object to every caller. If the
    /// underlying resource comes back null, no callback is invoked.
    /// </summary>
    public void LoadPrefabFromCache_Hero(string from, string path, UnityAction<GameObject> callback)
    {
        GameObject cached = null;

        m_dicPrefabs.TryGetValue(path, out cached);

        if(cached == null)
        {
            LoadResourceFromCache(from, path, (res) =>
            {
                if (res != null)
                {
                    GameObject obj = null;
                    m_dicPrefabs.TryGetValue(path, out obj);

                    if (obj == null)
                    {
                        // A null placeholder is stored before the coroutine so the key shows up in
                        // m_dicPrefabs right away. A second request made before it finishes waits
                        // for the same copy.
                        UnityAction<GameObject> pending;
                        if (m_dicPendingHero.TryGetValue(path, out pending))
                        {
                            // Delegates combined with + run in the order they were added, so every
                            // waiting caller receives the same instance.
                            m_dicPendingHero[path] = pending + callback;
                            return;
                        }
                        m_dicPendingHero[path] = callback;

                        if (!m_dicPrefabs.ContainsKey(path))
                            m_dicPrefabs.Add(path, null);

                        StartCoroutine(CreateHero(res, (asset) =>
                        {
                            UnitController unitCtl = asset.GetComponent(typeof(UnitController)) as UnitController;
                            unitCtl.RefreshRealAnimationClip(path);

                            // The null placeholder is replaced only after the animation refresh,
                            // and then all waiting callbacks run once.
                            m_dicPrefabs[path] = asset;

                            UnityAction<GameObject> callbacks = m_dicPendingHero[path];
                            m_dicPendingHero.Remove(path);
                            callbacks.Invoke(asset);
                        }));
                    }
                    else
                    {
                        callback.Invoke(obj);
                    }
                }
            });
        }
        else
        {
            callback.Invoke(cached);
        }
    }

    // target 케릭터 이외에는 전부 False..
    public void AllOffCharacter(string name )
    {
        var enums = m_dicPrefabs.GetEnumerator();
        while (enums.MoveNext())
        {
            if (enums.Current.Key.Equals(name))
            {
                if (enums.Current.Value != null )
                    enums.Current.Value.SetActive(true);
            }
            else
            {
                if (enums.Current.Value != null)
                    enums.Current.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The copy keeps the source name, which avoids Unity's "(Clone)" suffix. It waits one frame
    /// before it is handed to the callback.
    /// </summary>
    IEnumerator CreateHero(GameObject obj, UnityAction<GameObject> callback)
    {
        GameObject hero = Instantiate(obj) as GameObject;
        hero.name = obj.name;

        yield return null;
        
        callback.Invoke(hero);
    }
}
