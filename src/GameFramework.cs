using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boot object. It survives every scene load and holds the persistent managers as its
/// children, so their Instance stays valid across scenes. It also drives the UI each frame and
/// the back key. The language files are loaded by Patcher on the login path, so the localization
/// manager waits for that call instead of loading on its own.
/// </summary>
public class GameFramework : MonoBehaviour
{
    public static GameFramework Instance = null;

    private int m_nLoadingTextureCount = 1;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        AddManager<DataManager>();
        AddManager<WebServerCommon>();
        AddManager<WebPacketManager>();
        AddManager<GameSceneManager>();
        AddManager<ResourceManager>();
        AddManager<SoundManager>();
        AddManager<LocalizationManager>().m_DelayLoadLanguage = true;
        AddManager<TableManager>();
        AddManager<AssetBundleManager>();
        AddManager<TutorialManager>();
        AddManager<GameNetworkManager>();
        AddManager<InAppPurchaser>();
        AddManager<AdJustManager>();
        AddManager<FaceBookManager>();
        AddManager<GooglePlayManager>();
        AddManager<GameCenterManager>();
        AddManager<GCMManager>();

        GameAdsManager adsManager = AddManager<GameAdsManager>();
        adsManager.m_adsManager = adsManager.gameObject.AddComponent<AdsManager>();
        adsManager.m_vunglManager = adsManager.gameObject.AddComponent<GWVungleManager>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        UI.Init();
    }

    void Update()
    {
        UI.Process(Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
            {
                UI.BackkeyApplicationQuit_Tutorial();
            }
            else if (UI.BackkeyApplicationQuit(true) == false)
            {
                UI.BackkeyApplicationQuit();
            }
        }
    }

    private T AddManager<T>() where T : Component
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.SetParent(transform);
        return child.AddComponent<T>();
    }

    public void SetLoadingTextureNumber(int count)
    {
        m_nLoadingTextureCount = count;
    }

    public int GetSelectLoadingTextureNumber()
    {
        return Random.Range(0, m_nLoadingTextureCount);
    }

    /// <summary>
    /// Picks a tip from the tip table, weighted by its chance. The code is the key of the tip text
    /// in the Help language file; 0 when there is no tip.
    /// </summary>
    public int GetSelectLoadingDescNumber()
    {
        Dictionary<long, tipInfo> tips = TableManager.Get().m_TipInfoTable.dataMap;

        int total = 0;
        foreach (tipInfo tip in tips.Values)
            total += tip.chance;

        if (total <= 0)
            return 0;

        int pick = Random.Range(0, total);
        foreach (tipInfo tip in tips.Values)
        {
            pick -= tip.chance;
            if (pick < 0)
                return (int)tip.code;
        }
        return 0;
    }
}
