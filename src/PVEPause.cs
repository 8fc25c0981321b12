/*
 * Runs the pause panel. On Awake it finds its buttons and sprites through PVEPath under its own
 * transform, binds each click, and shows the music and effect toggles to match the current
 * OptionManager volumes. The handlers write each chosen setting back to OptionManager and switch
 * which toggle shows its sprites. Continue and give up both hide the panel through PVEUIManager
 * and set Time.timeScale back to 1 before anything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PVEPause : MonoBehaviour {

    /// <summary>
    /// These public fields are all overwritten in InitializeElement, so values set in the Inspector
    /// are replaced on Awake.
    /// </summary>
    public GameObject   _groupPause;
    public UISprite     _sptSoundOn;
    public UISprite     _sptSoundOff;
    public UISprite     _sptEffectSountOn;
    public UISprite     _sptEffectSountOff;
    public GameObject   _objVibe;
    public UISprite     _sptVibeOn;
    public UISprite     _sptVibeOff;

    public UIButton     soundOn;
    public UIButton     soundOff;
    public UIButton     effsoundOn;
    public UIButton     effsoundOff;
    public UIButton     vibeOn;
    public UIButton     vibeOff;

    void Awake()
    {
        InitializeElement();
    }
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
    ///////////////////////////////////////////////////////////////////////////////////////// FUNCTION
    //엘리먼트 초기화
    void InitializeElement()
    {
        _groupPause = transform.gameObject;
        soundOn         = _groupPause.transform.Find(PVEPath._pausesoundon).GetComponent<UIButton>();
        soundOff        = _groupPause.transform.Find(PVEPath._pausesoundoff).GetComponent<UIButton>();
        _sptSoundOn     = soundOn.transform.Find(PVEPath._pausespriteon).GetComponent<UISprite>();
        _sptSoundOff    = soundOff.transform.Find(PVEPath._pausespriteoff).GetComponent<UISprite>();
        effsoundOn      = _groupPause.transform.Find(PVEPath._pauseeffectsoundon).GetComponent<UIButton>();
        effsoundOff     = _groupPause.transform.Find(PVEPath._pauseeffectsoundoff).GetComponent<UIButton>();
        _sptEffectSountOn = effsoundOn.transform.Find(PVEPath._pausespriteon).GetComponent<UISprite>();
        _sptEffectSountOff = effsoundOff.transform.Find(PVEPath._pausespriteoff).GetComponent<UISprite>();
        _objVibe = _groupPause.transform.Find(PVEPath._pausevibe).gameObject;
        vibeOn          = _groupPause.transform.Find(PVEPath._pausevibeon).GetComponent<UIButton>();
        vibeOff         = _groupPause.transform.Find(PVEPath._pausevibeoff).GetComponent<UIButton>();
        _sptVibeOn      = vibeOn.transform.Find(PVEPath._pausespriteon).GetComponent<UISprite>();
        _sptVibeOff     = vibeOff.transform.Find(PVEPath._pausespriteoff).GetComponent<UISprite>();     

        UIButton _btnContinue = _groupPause.transform.Find(PVEPath._pausecontinue).GetComponent<UIButton>();
        UIButton _btnGiveUp = _groupPause.transform.Find(PVEPath._pausegiveup).GetComponent<UIButton>();

        // EventDelegate binds by method name string, so renaming any OnClick handler means
        // changing the matching string here too.
        soundOn.onClick.Add(       new EventDelegate(this, "OnClickSoundOn"));
        soundOff.onClick.Add(      new EventDelegate(this, "OnClickSoundOff"));
        effsoundOn.onClick.Add(    new EventDelegate(this, "OnClickEffecSoundOn"));
        effsoundOff.onClick.Add(   new EventDelegate(this, "OnClickEffecSoundOff"));
        vibeOn.onClick.Add(        new EventDelegate(this, "OnClickVibeOn"));
        vibeOff.onClick.Add(       new EventDelegate(this, "OnClickVibeOff"));
        _btnContinue.onClick.Add(       new EventDelegate(this, "OnClickContinue"));
        _btnGiveUp.onClick.Add(         new EventDelegate(this, "OnClickGiveUp"));
        
        // Any volume above zero counts as on: 0.3 shows the ON button's sprites and hides the OFF
        // button's, while exactly 0 shows the reverse.
        if (OptionManager.BGM_Volume > 0)
        {
            ChildObjectOnOff(soundOn.gameObject, true);
            ChildObjectOnOff(soundOff.gameObject, false);
        }
        else
        {
            ChildObjectOnOff(soundOn.gameObject, false);
            ChildObjectOnOff(soundOff.gameObject, true);
        }

        if (OptionManager.Effect_Volume > 0)
        {
            ChildObjectOnOff(effsoundOn.gameObject, true);
            ChildObjectOnOff(effsoundOff.gameObject, false);
        }
        else
        {
            ChildObjectOnOff(effsoundOn.gameObject, false);
            ChildObjectOnOff(effsoundOff.gameObject, true);
        }

        // The vibration group is switched off after its buttons are bound, so those handlers run
        // only if something reactivates it.
        _objVibe.SetActive(false);
    }

    /// <summary>
    /// Toggles every direct child except those carrying a UILabel, so labels stay visible and the
    /// button object itself stays active; only the non-label children change.
    /// </summary>
    public void ChildObjectOnOff(GameObject obj, bool view)
    {
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            if (obj.transform.GetChild(i).GetComponent<UILabel>() == null)
            {
                obj.transform.GetChild(i).gameObject.SetActive(view);
            }
        }
    }

    //사운드 온, 오프
    public void OnClickSoundOn()
    {
        // Switching music on always sets 0.5, not any earlier nonzero level.
        OptionManager.BGM_Volume = 0.5f;

        // Inside ScenePVE the stage BGM starts only when the world, its PVE info and the running
        // stage info all exist; if any is null no music starts, yet the volume and sprites are
        // still set to on.
        if (SceneManager.GetActiveScene().name == "ScenePVE")
        {
            if (GameWorld.Get() != null &&
                GameWorld.Get().GetPveInfo() != null &&
                GameWorld.Get().GetPveInfo().doingStageInfo != null)
            {
                SoundManager.Get().PlayBGM(CommonDefine.GetBGMType(GameWorld.Get().GetPveInfo().doingStageInfo.soundName)
                                            , true
                                            , true
                                            );

            }
        }
        else
        {
            SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);
        }

        ChildObjectOnOff(soundOn.gameObject, true);
        ChildObjectOnOff(soundOff.gameObject, false);
    }

    public void OnClickSoundOff()
    {
        ChildObjectOnOff(soundOn.gameObject, false);
        ChildObjectOnOff(soundOff.gameObject, true);

        OptionManager.BGM_Volume = 0.0f;

        SoundManager.Get().StopBGM();
    }

    //이펙트 사운드 온, 오프
    public void OnClickEffecSoundOn()
    {
        ChildObjectOnOff(effsoundOn.gameObject, true);
        ChildObjectOnOff(effsoundOff.gameObject, false);

        // Only the stored effect volume changes; no sound is started or stopped here.
        OptionManager.Effect_Volume = 0.5f;
    }
    public void OnClickEffecSoundOff()
    {
        ChildObjectOnOff(effsoundOn.gameObject, false);
        ChildObjectOnOff(effsoundOff.gameObject, true);

        OptionManager.Effect_Volume = 0.0f;
    }
    public void OnClickVibeOn()
    {
        // The vibration handlers set the flag alone and leave the ON and OFF sprites untouched.
        OptionManager.Vibration = true;
    }
    public void OnClickVibeOff()
    {
        OptionManager.Vibration = false;
    }

    //계속
    public void OnClickContinue()
    {
        PVEUIManager.Get().ViewPause(false);
        // Resets game speed to normal after hiding the panel.
        Time.timeScale = 1;
    }

    //포기
    public void OnClickGiveUp()
    {
        PVEUIManager.Get().ViewPause(false);
        Time.timeScale = 1;

        // In single test mode ViewResultUI is called with false and the method returns before any
        // result data is written or the game is exited.
        if (GameWorld.Get()._singleTestMode)
        {
            PVEUIManager.Get().GetInGameUI().ViewResultUI(false);
            return;
        }

        // The result flags are written before ExitPVEGame, so they are already set when the exit
        // runs.
        DataManager.Instance.m_GameResultData.m_PVE_Act = true;
        DataManager.Instance.m_GameResultData.m_PVE_Result = true;
        DataManager.Instance.m_GameResultData.m_PVP_Result = false;

        PVEGame.Get().ExitPVEGame();
    }
}
