/*
 * Plays background music and sound effects through one lazily created manager object. Clips are
 * looked up by file name in a dictionary cache. On a miss they are loaded synchronously through
 * ResourceManager, or asynchronously through AssetBundleManager when asset bundles are enabled;
 * Login sounds always come from the DefaultResources folders. Music uses one AudioSource, one-shot
 * effects use a second, and looping effects use a pool of child AudioSources that grows on demand.
 * Volume comes from OptionManager and, when positive, is scaled per file by
 * CommonDefine.VolumeInfo.GetSoundVolume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only one instance is tracked; Get builds a GameObject named SoundManager when none is
/// registered.
/// </summary>
public sealed class SoundManager : MonoBehaviour
{
    /// <summary>
    /// 인스턴스
    /// </summary>
    private static SoundManager m_Instance = null;
    /// <summary>
    /// BGM AudioSource
    /// </summary>
    public AudioSource m_BGMSource = null;
    /// <summary>
    /// 효과음 AudioSource
    /// </summary>
    public AudioSource m_EffectSource = null;
    /// <summary>
    /// BGM Type
    /// </summary>
    private SSGBGMType m_eBGMType = SSGBGMType.None;
    /// <summary>
    /// Most recently requested BGM file name
    /// </summary>
    private string m_strRequestedBGM = null;
    /// <summary>
    /// 사운드 파일 캐쉬
    /// </summary>
    Dictionary<string, AudioClip> CachedAudioClips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Pool size that MakeAudioPool fills to. GetAudioPoolData overwrites it with the list count
    /// after growing, so 10 becomes 11.
    /// </summary>
    public int makePoolCount = 10;

    /// <summary>
    /// 오디오 소스 풀
    /// </summary>
    public List<AudioSourcePoolData> AudioPoolList = new List<AudioSourcePoolData>();

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Registering first lets the m_Instance check inside MakeAudioPool pass, so the pool is
        // built here.
        m_Instance = this;
        MakeAudioPool();

        if (m_Instance == null)
        {
            m_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            if (m_Instance == null)
            {
                GameObject oObject = new GameObject();
                oObject.name = "SoundManager";
                m_Instance = (SoundManager)oObject.AddComponent<SoundManager>();
                SetData();
            }
        }
    }

    /// <summary>
    /// Data Setting
    /// </summary>
    void SetData()
    {
        //BGM
        GameObject oBGMObject = new GameObject();
        oBGMObject.name = "BGM";
        oBGMObject.transform.parent = transform;
        m_BGMSource = oBGMObject.AddComponent<AudioSource>();

        //EffectSound
        GameObject oEffectObject = new GameObject();
        oEffectObject.name = "Effect";
        oEffectObject.transform.parent = transform;
        m_EffectSource = oEffectObject.AddComponent<AudioSource>();
        // When reached from Get, Awake has already run during AddComponent and made 10 pool
        // children. With BGM and Effect added, childCount is 12, so this call adds nothing.
        MakeAudioPool();
    }

    /// <summary>
    /// Destroy
    /// </summary>
    void OnDestroy()
    {
        // Clearing the reference makes the next Get create a fresh manager instead of returning a
        // destroyed one.
        m_Instance = null;
    }

    public void ClearCachedAudioClips()
    {
        // Drops only the cache's references. Clips already assigned to an AudioSource stay
        // assigned.
        CachedAudioClips.Clear();
    }

    /// <summary>
    /// 인스턴스 리턴
    /// </summary>
    public static SoundManager Get()
    {
        if( m_Instance == null )
        {
            GameObject oObject = new GameObject();
            oObject.name = "SoundManager";
            m_Instance = (SoundManager)oObject.AddComponent<SoundManager>();
            // AddComponent above runs Awake, which fills the pool; SetData then adds the BGM and
            // Effect sources.
            m_Instance.SetData();
        }

        return m_Instance;
    }

    /// <summary>
    /// BGM 로드한다.
    /// </summary>
    public void LoadBGM(string fileName, bool loop, SSGBGMType BGMType,bool bPlayNow = true)
    {
        // Returns before recording the request, so a missing source leaves m_strRequestedBGM
        // unchanged.
        if (m_BGMSource == null)
            return;

        // Recorded before any loading, so a pending asset-bundle callback for an earlier name can
        // tell that it is stale.
        m_strRequestedBGM = fileName;

        AudioClip cachedClip = null;
        // A cache hit skips all loading and applies the clip synchronously in the final else
        // branch.
        if (!CachedAudioClips.TryGetValue(fileName, out cachedClip))
        {
            if (ResourceManager.Get().m_UseAssetBundle == true)
            {
                // Login BGM is loaded synchronously from DefaultResources even when asset bundles
                // are enabled.
                if (BGMType.Equals(SSGBGMType.Login))
                {
                    string OriginPath = "DefaultResources/Sound/BGM/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(OriginPath);
                    //캐시에 추가
                    if (cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);

                    m_BGMSource.clip = cachedClip;
                    m_BGMSource.loop = loop;

                    float fVolume = OptionManager.BGM_Volume;
                    // A zero or negative option volume is applied as is; only a positive one is
                    // scaled per file by GetSoundVolume.
                    if (fVolume <= 0.0f)
                        m_BGMSource.volume = fVolume;
                    else
                        m_BGMSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

                    // The clip is assigned even when bPlayNow is false, and m_eBGMType changes
                    // only when playback starts.
                    if (m_BGMSource != null && bPlayNow)
                    {
                        m_eBGMType = BGMType;
                        m_BGMSource.Play();
                    }
                    // Returning here keeps the asset-bundle load below from also running for Login
                    // music.
                    return;
                }
                // The callback may run after a later call, so it only applies the clip when its
                // name is still the most recent request. Like the effect path, it checks
                // ContainsKey before Add, since two loads of the same uncached name can both
                // finish here.
                AssetBundleManager.LoadSoundBGM(fileName, (AudioClip clip) =>
                {
                    cachedClip = clip;
                    //캐시에 추가
                    if (cachedClip != null && !CachedAudioClips.ContainsKey(fileName))
                        CachedAudioClips.Add(fileName, cachedClip);

                    if (fileName != m_strRequestedBGM)
                        return;

                    m_BGMSource.clip = cachedClip;
                    m_BGMSource.loop = loop;

                    float fVolume = OptionManager.BGM_Volume;
                    if (fVolume <= 0.0f)
                        m_BGMSource.volume = fVolume;
                    else
                        m_BGMSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

                    if (m_BGMSource != null && bPlayNow)
                    {
                        m_eBGMType = BGMType;
                        m_BGMSource.Play();
                    }
                    return;
                });
            }
            else
            {
                string res = null;
                // Without asset bundles, the Login type only chooses DefaultResources or Sound as
                // the folder; both load synchronously.
                if (BGMType.Equals(SSGBGMType.Login))
                {
                    res = "DefaultResources/Sound/BGM/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(res);
                    //캐시에 추가
                    if (cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);
                }
                else
                {
                    res = "Sound/BGM/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(res);
                    //캐시에 추가
                    if (cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);
                }
                

                // A failed load assigns a null clip and is not cached, so the next call tries the
                // load again.
                m_BGMSource.clip = cachedClip;
                m_BGMSource.loop = loop;

                float fVolume = OptionManager.BGM_Volume;
                if (fVolume <= 0.0f)
                    m_BGMSource.volume = fVolume;
                else
                    m_BGMSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

                if (m_BGMSource != null && bPlayNow)
                {
                    m_eBGMType = BGMType;
                    m_BGMSource.Play();
                }
            }
            
        }
        else
        {
            m_BGMSource.clip = cachedClip;
            m_BGMSource.loop = loop;

            float fVolume = OptionManager.BGM_Volume;
            if (fVolume <= 0.0f)
                m_BGMSource.volume = fVolume;
            else
                m_BGMSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

            if (m_BGMSource != null && bPlayNow)
            {
                m_eBGMType = BGMType;
                m_BGMSource.Play();
            }
        }
    }
    /// <summary>
    /// Fades out, swaps the clip through LoadAndPlay, then fades in. Each WatingBGM is awaited as a
    /// nested coroutine, so the three steps run in that order.
    /// </summary>
    IEnumerator FadeBGM(SSGBGMType BGMType, string fileName, bool loop)
    {//Fade In Out
        yield return StartCoroutine(WatingBGM(false));
        LoadAndPlay(BGMType, fileName, loop);
        yield return StartCoroutine(WatingBGM(true));
        yield return null;
    }
    //Fade In Out
    IEnumerator WatingBGM(bool increase)
    {
        if (m_BGMSource == null)
            yield break;

        // Fade-in targets the raw option volume, not the per-file value from GetSoundVolume;
        // fade-out targets 0.
        float fDestVolume = increase ? OptionManager.BGM_Volume : 0.0f;
        float fChangeVolume = m_BGMSource.volume;

        while (m_BGMSource != null)
        {
            // Each pass moves the volume by 0.1 and stops at the first value past the target; from
            // 0.5 fading out, it writes 0.4, 0.3 and onward until the value drops below 0.
            fChangeVolume = increase ? fChangeVolume + 0.1f : fChangeVolume - 0.1f;
            float fVolume = fChangeVolume;
            m_BGMSource.volume = fVolume;
            bool isbreak = increase ? fChangeVolume > fDestVolume : fChangeVolume < fDestVolume;
            if (isbreak)
                break;
        }

        yield return null;
    }
    /// <summary>
    /// Always plays at once, because it relies on the bPlayNow default of true in LoadBGM.
    /// </summary>
    void  LoadAndPlay(SSGBGMType BGMType, string fileName, bool loop)
    {
        LoadBGM(fileName, loop, BGMType);
    }
    /// <summary>
    /// BGM 로드
    /// </summary>
    /// <param name="BGMType"></param>
    /// <param name="loop"></param>
    public void LoadBGM(SSGBGMType BGMType, bool bFade = true, bool loop = true)
    {
        // Nothing is preloaded while BGM volume is 0 or less.
        if (OptionManager.BGM_Volume <= 0.0f)
            return;

        if (BGMType.Equals(SSGBGMType.None))
            return;

        if (m_eBGMType.Equals(BGMType))
            return;
        string fileName = CommonDefine.GetBGMFileName(BGMType);

        if (fileName.Equals(string.Empty))
            return;

        // Assigns the clip without playing it, so m_eBGMType keeps the previous type until
        // something calls Play.
        LoadBGM(fileName, loop, BGMType, false);
    }

    /// <summary>
    /// BGM 플레이
    /// </summary>
    /// <param name="BGMType"></param>
    /// <param name="loop"></param>
    public void PlayBGM(SSGBGMType BGMType, bool bFade = true, bool loop = true)
    {
        // With BGM volume off, nothing plays and m_eBGMType keeps its old value.
        if (OptionManager.BGM_Volume <= 0.0f)
            return;

        if (BGMType.Equals(SSGBGMType.None))
            return;

        // Calling twice with the same type plays once. After StopBGM resets the type to None, the
        // same type plays again. With asset bundles, the type is set only when the load callback
        // runs.
        if (m_eBGMType.Equals(BGMType))
            return;
        string fileName = CommonDefine.GetBGMFileName(BGMType);

        if (fileName.Equals(string.Empty))
            return;
        LoadAndPlay(BGMType, fileName, loop);
    }

    /// <summary>
    /// BGM 정지
    /// </summary>
    public void StopBGM()
    {
        if (m_BGMSource != null)
        {
            m_BGMSource.Stop();
            // Resetting the type lets PlayBGM start the same music again.
            m_eBGMType = SSGBGMType.None;
        }
    }

    public SSGBGMType GetSSGBGMType()
    {
        return m_eBGMType;
    }

    /// <summary>
    /// Gives the clip, or null when loading fails, to callBack: right away on a cache hit or a
    /// synchronous load, later for an asset-bundle effect. Null results are not cached.
    /// </summary>
    public void FindCachedClip(string fileName, bool login , UnityEngine.Events.UnityAction<AudioClip> callBack)
    {
        AudioClip cachedClip = null;
        if (!CachedAudioClips.TryGetValue(fileName, out cachedClip))
        {
            if (ResourceManager.Get().m_UseAssetBundle == true)
            {
                if (login)
                {
                    string OriginPath = "DefaultResources/Sound/Effect/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(OriginPath);
                    //캐시에 추가
                    if(cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);
                    callBack.Invoke(cachedClip);
                    return;
                }
                // Another load of the same name can cache the clip before this callback arrives,
                // hence the ContainsKey check.
                AssetBundleManager.LoadSound(fileName, (AudioClip clip) =>
                {
                    if(clip != null && !CachedAudioClips.ContainsKey(fileName))
                        CachedAudioClips.Add(fileName, clip);
                    callBack.Invoke(clip);
                    return;
                });
            }
            else
            {
                if (login)
                {
                    string res = "DefaultResources/Sound/Effect/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(res);
                    //캐시에 추가
                    if (cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);
                    callBack.Invoke(cachedClip);
                }
                else
                {
                    string res = "Sound/Effect/" + fileName;
                    cachedClip = ResourceManager.Get().Load<AudioClip>(res);
                    //캐시에 추가
                    if (cachedClip != null)
                        CachedAudioClips.Add(fileName, cachedClip);
                    callBack.Invoke(cachedClip);
                }

            }

        }
        else
            callBack.Invoke(cachedClip);
    }

    IEnumerator DealyPlayeff(SSGEffectType EffectType, float delayTime, bool login)
    {
        // WaitForSeconds uses scaled time, so the wait does not advance while Time.timeScale is 0.
        // The coroutine stops if this object is disabled or destroyed.
        yield return new WaitForSeconds(delayTime);
        PlayEffect(EffectType, login);
    }

    public void PlayEffect(SSGEffectType EffectType, float delay , bool login = false)
    { // 사용시 주의해서 사용할것 
        // The volume and file-name checks run only when the delayed PlayEffect call happens, not
        // now.
        StartCoroutine(DealyPlayeff(EffectType, delay, login));
    }
    public void PlayEffect(SSGEffectType EffectType, bool login = false)
    {
        if(OptionManager.Effect_Volume <= 0.0f)
            return;

        // An empty name from CommonDefine means the type has no sound.
        string fileName = CommonDefine.GetEffectFileName(EffectType, login);

        if (fileName.Equals(string.Empty))
            return;

        FindCachedClip(fileName, login, (AudioClip cachedClip) =>
           {
               float fVolume = OptionManager.Effect_Volume;
               if (fVolume <= 0.0f)
                   m_EffectSource.volume = fVolume;
               else
                   m_EffectSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

               // Volume is set on the shared effect source just before each one-shot, so the most
               // recent call decides it.
               m_EffectSource.PlayOneShot(cachedClip);
           });
    }

    /// <summary>
    /// Takes the file name directly and skips the type lookup. fileName must not be null, since
    /// Equals is called on it.
    /// </summary>
    public void PlayEffect(string fileName , bool login = false)
    {
        if (OptionManager.Effect_Volume <= 0.0f)
            return;

        if (fileName.Equals(string.Empty))
            return;

        FindCachedClip(fileName , login,(AudioClip cachedClip) =>
         {
             float fVolume = OptionManager.Effect_Volume;
             if (fVolume <= 0.0f)
                 m_EffectSource.volume = fVolume;
             else
                 m_EffectSource.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

             m_EffectSource.PlayOneShot(cachedClip);
         });
    }

    public void StopEffect()
    {
        // Returns without stopping while effect volume is 0 or less. Only m_EffectSource is
        // affected; pooled loops need StopEffectLoop or AllStopEffectLoop.
        if (OptionManager.Effect_Volume <= 0.0f)
            return;

        m_EffectSource.Stop();
    }

    // 사용시 주의해서 사용할것 
    public void PlayEffectLoop(string fileName, int nIndex , bool login , UnityEngine.Events.UnityAction<AudioSourcePoolData, int> callback)
    {
        // These early checks call back with (null, 0) and return without loading.
        if (OptionManager.Effect_Volume <= 0.0f)
        {
            if(callback != null)
                callback(null, 0);
            return;
        }
        if (fileName.Equals(string.Empty))
        {
            if (callback != null)
                callback(null, 0);
            return;
        }

        // The callback gets the pool entry plus the caller's nIndex, so a caller can match results
        // to requests. Keep the entry to pass to StopEffectLoop.
        FindCachedClip(fileName, login, (AudioClip cachedClip) =>
        {
            // Takes the first idle entry, or grows the pool by one when every entry is busy.
            AudioSourcePoolData ap = GetAudioPoolData();

            if (ap.audio != null)
            {
                ap.obj.SetActive(true);
                // Marking is_play reserves the entry, so GetAudioPoolData won't hand it out again
                // until a stop method clears the flag.
                ap.is_play = true;
                ap.audio.loop = true;

                float fVolume = OptionManager.Effect_Volume;
                if (fVolume <= 0.0f)
                    ap.audio.volume = fVolume;
                else
                    ap.audio.volume = CommonDefine.VolumeInfo.GetSoundVolume(fileName, fVolume);

                // A null clip from a failed load is still assigned, and the entry stays marked as
                // playing.
                ap.audio.clip = cachedClip;
                ap.audio.Play();
            }

            if (callback != null)
                callback(ap, nIndex);
        });
    }

    public void StopEffectLoop(AudioSourcePoolData ap)
    {
        // A null entry, as sent by the early PlayEffectLoop returns, is ignored.
        if (ap == null)
            return;

        ap.audio.Stop();
        ap.is_play = false;
        // Clearing is_play and deactivating returns the entry to the pool for reuse.
        ap.obj.SetActive(false);
    }

    public void AllStopEffectLoop()
    {
        int LoopCount = AudioPoolList.Count;
        for (int i = 0; i < LoopCount; i++)
        {
            // Only entries marked as playing are touched; idle ones are already stopped and
            // inactive.
            if (AudioPoolList[i].is_play)
            {
                AudioPoolList[i].is_play = false;
                AudioPoolList[i].audio.Stop();
                AudioPoolList[i].obj.SetActive(false);
            }
        }
    }

    AudioSourcePoolData GetAudioPoolData()
    {
        AudioSourcePoolData ap = null;

        int nCount = AudioPoolList.Count;
        // Linear scan for the first idle entry. With 10 busy entries, MakeAudioPoolData(10)
        // creates Audio_10 and the list grows to 11.
        for (int i = 0; i < nCount; i++)
        {
            if (!AudioPoolList[i].is_play)
            {
                return AudioPoolList[i];
            }
        }

        ap = MakeAudioPoolData(nCount);
        makePoolCount = AudioPoolList.Count;

        return ap;
    }

    /// <summary>
    /// The id is used only for the object name and stored in the entry. New objects start inactive
    /// and idle.
    /// </summary>
    AudioSourcePoolData MakeAudioPoolData(int id)
    {
        GameObject obj = new GameObject();
        AudioSource newSoundEffect = obj.AddComponent<AudioSource>();
        obj.transform.parent = gameObject.transform;
        obj.name = "Audio_" + id;

        obj.SetActive(false);
        AudioSourcePoolData ap = new AudioSourcePoolData(id, obj);
        AudioPoolList.Add(ap);

        return ap;
    }

    void MakeAudioPool()
    {
        // The check counts every child, including BGM and Effect, against makePoolCount. When it
        // passes, a full makePoolCount entries are added on top of the existing ones.
        if(m_Instance != null && gameObject.transform.childCount < makePoolCount)
        {
            for(int i = 0; i< makePoolCount; i++)
            {
                MakeAudioPoolData(i);
            }
        }
    }

    /// <summary>
    /// Pairs a pooled GameObject with its AudioSource. GetAudioPoolData reads only is_play to
    /// decide whether an entry is free.
    /// </summary>
    public class AudioSourcePoolData
    {
        int id = -1;
        public bool is_play;
        public GameObject obj;
        public AudioSource audio;

        public AudioSourcePoolData(int _id, GameObject _obj)
        {
            id = _id;
            is_play = false;
            obj = _obj;
            // Needs obj to already carry an AudioSource, which MakeAudioPoolData adds before
            // building the entry.
            audio = obj.GetComponent<AudioSource>();
        }
    }
}
