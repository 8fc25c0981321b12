using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Holds only compile-time string constants, so every caller uses one shared spelling; some C#
/// names differ from their values, for example aniAttack1 holds "attack01" and rimWidth holds
/// "_rimPower".
/// </summary>
public class StringEnum
{
    #region Unit Animation Name
    public const string aniIdle = "idle";
    public const string aniIdle2 = "idle2";
    public const string aniIdle3 = "idle3";
    public const string aniAttack0 = "attack0";
    public const string aniAttack1 = "attack01";
    public const string aniSkill0 = "skill0";
    public const string aniSkill1 = "skill01";
    public const string aniDie = "die";
    public const string aniWalk = "walk";
    public const string aniWin = "win";
    /// <summary>
    /// Unlike the other animation names, this value starts with a capital letter, and ordinal
    /// string comparison is case-sensitive.
    /// </summary>
    public const string aniIntro = "Intro";
    public const string aniKnockback = "knockback";
    public const string aniNone = "none";
    public const string aniContinue = "continue";
    #endregion

    #region Animation Param
    public const string attackSpeed = "AttackSpeed";
    public const string attackIndex = "AttackIndex";
    #endregion

    #region
    public const string blendAmount = "_blendamount";
    #endregion
    #region OutlineName
    public const string rimColor = "_rimColor";
    public const string rimWidth = "_rimPower";
    public const string rimIntensive = "_rimIntensive";
    #endregion

    #region Outline
    public const string outlineWidth = "_outline_width";
    #endregion
}

public class StringSceneName
{
    public const string sceneInit = "SceneInit";
    public const string sceneLoading = "SceneLoading";
    public const string sceneLogin = "SceneLogin";
    public const string sceneMainMenu = "SceneMainMenu";
    public const string sceneGamePlay = "SceneGamePlay";
    public const string sceneGameReplay = "SceneGameReplay";
    public const string scenePve = "ScenePve";
}
/// <summary>
/// These are static fields, not constants, so they can be reassigned at runtime. Folder prefixes
/// end in a slash because the loaders join them to a file name with plain concatenation.
/// </summary>
public class GameString
{
    public static string pveMapPath = "Map/";
    public static string pveCharPath = "Character/";
    public static string pveEffPath = "Effect/";
    public static string pveUIPath = "UI/";
    public static string pveMapDeploySmall = "SpawnArrow";
    /// <summary>
    /// ApplyLightMap passes this prefix to LoadInstantiate, so a light map called "stage1" is
    /// looked up as "Map/LightMap/stage1".
    /// </summary>
    public static string pveLightMap = "Map/LightMap/";
}

public class CallbackExtend
{
    public delegate void ActionEndDo();
    public delegate void FinishParam(long key);
}

/// <summary>
/// Process-wide mutable settings; any code can change them, and the change is seen by every reader.
/// </summary>
public class STATIC
{
    public static bool IS_TOOLMODE = false;
    public static bool IS_ACTIVE_EVENT_TOOL = false;
    public static bool IS_ACTIVE_TEST_SCENE = false;
    public static GameObject selectDynamicCollider = null;
    public static string STR_EFFECTPATH = "Assets/AssetBundle/Effect/";
    public static string STR_SOUNDPATH = "Assets/AssetBundle/Sound/Effect/";

    public static string STR_ALPHASTR = "@";
    /// <summary>
    /// The {0} placeholder is filled with string.Format, so "hero" gives
    /// "Assets/AssetBundle/Animation/hero_event.bytes".
    /// </summary>
    public static string STR_ANIMATIONPATH_EVENT = "Assets/AssetBundle/Animation/{0}_event.bytes";

    public static string STR_PRODUCENAME = "produce_{0}";
    public static string STRPATH_Produce = "UI_Produce/ProduceTexture/";
    public static string STRPATH_PRODUCE_RSC = "UI_Produce/";
    public static string STR_PATH_PRODUCE = "Assets/Resources/UI_Produce/";

    public static string STR_CINEMAITEMNAME = "cinema_{0}";
    public static string STR_CINEMAUNITPATH = "Character/";
    public static string STR_CINEMAEFFECTPATH = "Effect/";
    public static string STR_DIALOGPATH = "UI/PVEUI/";
    public static string STR_CINEMADATAPATH = "UI_Produce/";

    public static string DEFAULT_ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";

    public static string DECRYPT_KEY = "DECRYPT_KEY_PLACEHOLDER";

    public static bool IS_SHOW_ANIMATION_FRAME = false;
}

/// <summary>
/// The instance is created on the first call to Get, and all callers then share the same fields, so
/// replay and stage values persist across scenes until they are overwritten.
/// </summary>
public class GlobalUserData
{
    public int nBuildNum = 0;
    public string strVersion;

    public const int nMaxHeroNum = 3;

    private static GlobalUserData m_Instance = null;

    // 플레이 및 리플레이를 위한 변수
    public long PVPMapCode = 7049903;
    public long lPVPGameID = 0;
    public long PVPTowerRedCode = 0;
    public long PVPTowerBlueCode = 0;
    public string strReplayFileName = "";
    public PVPResultSaveData pvpResultData = null;

    public long aiCode = -1;
    public bool bReplayEnd = false;
    public long nDoingStage = 3111;
    public long nDoCompleteStage = 0;

    public bool dAI = false;

    public bool aiBattle = false;

    public bool bSpecial = false;

    public bool OnTowerClickEffect = false;

    public static GlobalUserData Get()
    {
        if (m_Instance == null)
        {
            m_Instance = new GlobalUserData();
        }
        return m_Instance;
    }

    /// <summary>
    /// Stores both values as given. They stay until ResetReplayData or another call replaces them.
    /// </summary>
    public void SetReplayData(string replayName, PVPResultSaveData resultData)
    {
        strReplayFileName = replayName;
        pvpResultData = resultData;
    }

    /// <summary>
    /// Clears the replay data.
    /// </summary>
    public void ResetReplayData()
    {
        pvpResultData = null;
        // After a reset the name is "None", not the initial empty string, so a check for an empty
        // name will not match a reset instance.
        strReplayFileName = "None";
    }

    /// <summary>
    /// Only reads the build number. Table-driven settings are applied separately, by
    /// InitDataAfterTableLoad.
    /// </summary>
    public void InitData()
    {
        InitVersion();
    }

    /// <summary>
    /// Must run after TableManager has loaded its tables. If row 80 is missing, OnTowerClickEffect
    /// keeps its current value, which is false by default. Any nonzero param turns it on, so a
    /// param of 2 gives true.
    /// </summary>
    public void InitDataAfterTableLoad()
    {
        commonInfo Info;
        if (TableManager.Get().m_CommonInfoTable.GetData(80, out Info))
        {
            OnTowerClickEffect = Info.param == 0 ? false : true;
        }
    }

    #region private Method Area
    /// <summary>
    /// Reads the first four bytes of the BuildInfo asset as a little-endian Int32, as BinaryReader
    /// does. Bytes 2A 00 00 00 give 42 and strVersion "42". With no asset, strVersion is "0". With
    /// fewer than four bytes, ReadInt32 throws EndOfStreamException.
    /// </summary>
    private void InitVersion()
    {
        nBuildNum = 0;

        TextAsset txtAsset = Resources.Load("BuildInfo") as TextAsset;
        if (txtAsset == null)
        {
            strVersion = nBuildNum.ToString();
            return;
        }
        MemoryStream memStream = new MemoryStream(txtAsset.bytes);
        if (memStream == null)
        {
            strVersion = nBuildNum.ToString();
            return;
        }
        BinaryReader binReader = new BinaryReader(memStream);
        nBuildNum = binReader.ReadInt32();
        binReader.Close();
        memStream.Close();
        strVersion = nBuildNum.ToString();
    }

    #endregion
}

/// <summary>
/// Each serialized renderer entry holds a lightmap index and scale/offset relative to this prefab.
/// The count of m_Lightmaps decides how many lightmap slots get appended to the scene's list.
/// </summary>
public class PrefabLightMapInfo : MonoBehaviour
{
    [System.Serializable]
    struct RendererInfo
    {
        public Renderer _renderer;
        public int      _lightmapIndex;
        public Vector4  _lightmapOffsetScale;
    }

    [SerializeField]
    List<RendererInfo> m_RenderInfo;
    [SerializeField]
    List<Texture2D>    m_Lightmaps;

    void Start()
    {
    }

    /// <summary>
    /// 안드로이드용 별도 로드
    /// </summary>
    public Texture2D LoadInstantiate(string RscPath, string prefabName)
    {
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            Texture2D nCloneTemp = AssetBundleManager.LoadGameObjectSyncTex(RscPath, prefabName);
            return nCloneTemp;
        }
        else
        {
            print(prefabName);
            string strName = RscPath + prefabName;
            Texture2D nCloneTemp = Resources.Load(strName) as Texture2D;
            return nCloneTemp;
        }
    }

    /// <summary>
    /// 라이트 맵 별도 로드
    /// </summary>
    public void LoadInstantiate(string RscPath, string prefabName, UnityAction<Texture2D> callback)
    {
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            AssetBundleManager.LoadAssetAsync<Texture2D>(RscPath, prefabName,
            (obj) =>
            {
                callback(obj);
            });
        }
        else
        {
            print(prefabName);
            string strName = RscPath + prefabName;
            Texture2D m_Tex = Resources.Load(strName) as Texture2D;
            callback(m_Tex);
        }
    }

    //초기 미니맵 생성시 참조
    public void ApplyLightMap(string lightmapname)
    {
        if (null == m_RenderInfo || 0 == m_RenderInfo.Count)
            return;

        LightmapData[] _originalLightmaps = LightmapSettings.lightmaps;
        // Only m_RenderInfo is checked above, so m_Lightmaps must be assigned before this line
        // runs.
        LightmapData[] combinedLightmaps = new LightmapData[_originalLightmaps.Length + m_Lightmaps.Count];

        _originalLightmaps.CopyTo(combinedLightmaps, 0);

        Texture2D m_Tex = null;

        m_Tex = LoadInstantiate(GameString.pveLightMap, lightmapname);

        // Returning here leaves LightmapSettings untouched, so the scene keeps its original
        // lightmaps.
        if (m_Tex == null)
        {
            Debug.LogError(" LIGHT MAP ERROR ");
            return;
        }

        for (var i = 0; i < m_Lightmaps.Count; ++i)
        {
            combinedLightmaps[i + _originalLightmaps.Length] = new LightmapData();
            combinedLightmaps[i + _originalLightmaps.Length].lightmapColor = m_Tex;
        }

        ApplyRendererInfo(m_RenderInfo, _originalLightmaps.Length);
        // The renderers are re-indexed first, then the enlarged array is assigned. Both must
        // happen for the offset indices to point at the appended slots.
        LightmapSettings.lightmaps = combinedLightmaps;
    }

    //진행도 UI 생성시 참조
    public void ApplyLightMapByte(string mapname)
    {
        if (null == m_RenderInfo || 0 == m_RenderInfo.Count)
            return;

        LightmapData[] _originalLightmaps = LightmapSettings.lightmaps;
        LightmapData[] combinedLightmaps = new LightmapData[_originalLightmaps.Length + m_Lightmaps.Count];

        _originalLightmaps.CopyTo(combinedLightmaps, 0);

        Texture2D m_Tex = null;

        if (m_Tex == null)
        {
            return;
        }

        for (var i = 0; i < m_Lightmaps.Count; ++i)
        {
            combinedLightmaps[i + _originalLightmaps.Length] = new LightmapData();
            combinedLightmaps[i + _originalLightmaps.Length].lightmapColor = m_Tex;
        }

        ApplyRendererInfo(m_RenderInfo, _originalLightmaps.Length);
        LightmapSettings.lightmaps = combinedLightmaps;
    }

    /// <summary>
    /// Each info is a struct copy, but _renderer is a reference, so the assignments reach the real
    /// Renderer. The offset shifts prefab-relative indices past the lightmaps that were already
    /// present.
    /// </summary>
    void ApplyRendererInfo(List<RendererInfo> infos, int lightmapOffsetIndex)
    {
        for (var i = 0; i < infos.Count; ++i)
        {
            var info = infos[i];
            info._renderer.lightmapIndex = info._lightmapIndex + lightmapOffsetIndex;
            info._renderer.lightmapScaleOffset = info._lightmapOffsetScale;
        }
    }
}

/// <summary>
/// Plain serialized values with no behaviour. The eight-element unitList set here is replaced by
/// whatever array Unity deserializes for the component.
/// </summary>
public class TempData : MonoBehaviour {
    public int[] unitList = new int [8];

    public int hero1;
    public int hero2;
    public int hero3;

    public int heroPassive1;
    public int heroPassive2;
    public int heroPassive3;
    
    public int allHeroLvUp;
}
