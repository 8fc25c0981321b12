/*
 * Runs the versus intro shown while a PvP match starts: the player's name, win points, portrait,
 * flag and three heroes appear first, the enemy's follow, then a VS badge appears and the panel
 * fades out and switches itself off. Start fills the player side and starts ShowVS, and
 * SetUserInfo schedules SetEnemyInfo 0.6 s later. Some outside caller must call CallVs, and Update
 * then waits until at least fFadeInProfileTime has passed since SetUserInfo before running
 * BattleStart. When DataManager.Instance is missing, both sides show the placeholder labels "1"
 * and "0" and heroes with no data.
 */
using System.Collections;
using UnityEngine;

public class UIPanel_PVPBattleSearchGameScene : MonoBehaviour
{
    public static float fFadeInProfileTime = 1.6f;
    public static float fVSFadeOutTime = 1.0f;
    public static float fSceneFadeOutTime = 1.0f;
    public static int nFadeInProfileTime = 0;
    /// <summary>
    /// Evaluated once when the class is initialized, while nFadeInProfileTime is still 0, so it is
    /// (1.0 + 1.0) * 1000 + 0 = 2000 ms; writing the static fields later does not recompute it.
    /// </summary>
    public static int nBattleSceneDuration = (int)((UIPanel_PVPBattleSearchGameScene.fVSFadeOutTime + UIPanel_PVPBattleSearchGameScene.fSceneFadeOutTime) * 1000) + UIPanel_PVPBattleSearchGameScene.nFadeInProfileTime;
    public UILabel m_Label_UserName = null;
    public UILabel m_Label_UserRank = null;

    public UISprite m_Sprite_Player_Picture = null;
    public UISprite m_Sprite_Enemy_Picture = null;

    public UISprite m_Sprite_Player_Flag = null;
    public UISprite m_Sprite_Enemy_Flag = null;

    public UILabel m_Label_EnemyName = null;
    public UILabel m_Label_EnemyRank = null;

    public GameObject m_Object_VS = null;
    public GameObject m_Object_VS_End = null;

    public GameObject m_Object_Player = null;
    public GameObject m_Object_Enemy = null;

    public UIPVPBattleSearch_Hero m_Object_UserHero_1 = null;
    public UIPVPBattleSearch_Hero m_Object_UserHero_2 = null;
    public UIPVPBattleSearch_Hero m_Object_UserHero_3 = null;

    public UIPVPBattleSearch_Hero m_Object_EnemyHero_1 = null;
    public UIPVPBattleSearch_Hero m_Object_EnemyHero_2 = null;
    public UIPVPBattleSearch_Hero m_Object_EnemyHero_3 = null;

    bool m_isInvalidateState = false;
    float m_fStartTime = 0f;
    bool m_bShowVS = false;

    /// <summary>
    /// Hides every part of the scene so that nothing shows until SetUserInfo, SetEnemyInfo and the
    /// coroutines turn pieces on in sequence.
    /// </summary>
    void Awake()
    {
        m_Object_UserHero_1.gameObject.SetActive(false);
        m_Object_UserHero_2.gameObject.SetActive(false);
        m_Object_UserHero_3.gameObject.SetActive(false);

        m_Object_EnemyHero_1.gameObject.SetActive(false);
        m_Object_EnemyHero_2.gameObject.SetActive(false);
        m_Object_EnemyHero_3.gameObject.SetActive(false);

        m_Object_VS.SetActive(false);
        m_Object_VS_End.SetActive(false);

        m_Object_Player.SetActive(false);
        m_Object_Enemy.SetActive(false);

        m_isInvalidateState = true;
        Debug.Log(m_isInvalidateState);
    }
	/// <summary>
	/// While a tutorial is playing, the panel switches itself off before filling any data, so
	/// neither coroutine nor the enemy Invoke is ever started.
	/// </summary>
	void Start()
    {
        if(TutorialManager.Get() != null)
        {
            if(TutorialManager.Get().isPlay())
            {
                gameObject.SetActive(false);
                return;
            }
        }
        SetUserInfo();

        StartCoroutine(ShowVS());
    }

    void Update()
    {
        // m_bShowVS stays false until CallVs, so the VS-to-battle step never runs without that
        // outside call.
        if (m_bShowVS)
        {
            // Gate on elapsed time since SetUserInfo: if CallVs arrives at 0.5 s, the step waits
            // for the first frame past 1.6 s; if it arrives at 3 s, it runs on the next frame.
            if (Time.time - m_fStartTime > fFadeInProfileTime)
            {
                // Records the real wait in milliseconds, for example about 3000 when CallVs came
                // at 3 s; the flag is cleared right after so ViewVS runs only once.
                nFadeInProfileTime = (int)((Time.time - m_fStartTime) * 1000);

                m_bShowVS = false;
                ViewVS();
            }
        }
    }

    /// <summary>
    /// Stamps m_fStartTime, which Update measures against, so this must run before CallVs can take
    /// effect.
    /// </summary>
    public void SetUserInfo()
    {
        m_fStartTime = Time.time;

        if (!DataManager.Instance)
        {
            m_Label_UserName.text = "1";
            m_Label_UserRank.text = "0";

            m_Object_Player.SetActive(true);

            m_Object_UserHero_1.gameObject.SetActive(true);
            m_Object_UserHero_2.gameObject.SetActive(true);
            m_Object_UserHero_3.gameObject.SetActive(true);
        }
        else
        {
            if (m_Sprite_Player_Picture != null)
            {
                m_Sprite_Player_Picture.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_RecvUserData.m_nIconNumber);
            }

            if (m_Sprite_Player_Flag != null)
            {
                m_Sprite_Player_Flag.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_RecvUserData.m_nIconNation);
            }

            m_Label_UserName.text = DataManager.Instance.m_RecvUserData.m_strUserName;
            m_Label_UserRank.text = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint.ToString();

            m_Object_Player.SetActive(true);

            m_Object_UserHero_1.gameObject.SetActive(true);
            m_Object_UserHero_2.gameObject.SetActive(true);
            m_Object_UserHero_3.gameObject.SetActive(true);

            // Both branches index entries 0 to 2, so the AI deck list or the code array must hold
            // at least three heroes.
            if (GlobalUserData.Get().aiBattle)
            {
                m_Object_UserHero_1.SetData(DataManager.Instance.m_AiBattle_DeckData.m_List_Heroes[0]);
                m_Object_UserHero_2.SetData(DataManager.Instance.m_AiBattle_DeckData.m_List_Heroes[1]);
                m_Object_UserHero_3.SetData(DataManager.Instance.m_AiBattle_DeckData.m_List_Heroes[2]);
            }
            else
            {
                long[] codes = GameWorld.Get().m_WorldData.GetPlayerHeroCodes();
                RecvHeroInfo[] info = new RecvHeroInfo[codes.Length];

                // Each hero code becomes a RecvHeroInfo built with the flag true before it is
                // handed to a hero widget.
                for (int i = 0; i < codes.Length; ++i) info[i] = new RecvHeroInfo(codes[i], true);
                m_Object_UserHero_1.SetData(info[0]);
                m_Object_UserHero_2.SetData(info[1]);
                m_Object_UserHero_3.SetData(info[2]);
            }
        }

        // Staggered delays of 0.2, 0.4 and 0.6 make the three player heroes enter one after
        // another; the enemy side uses the same delays with false.
        m_Object_UserHero_1.SetMoveIn(0.2f, true);
        m_Object_UserHero_2.SetMoveIn(0.4f, true);
        m_Object_UserHero_3.SetMoveIn(0.6f, true);

        // Invoke looks the method up by its name string, so renaming SetEnemyInfo without changing
        // this string stops the enemy side from appearing.
        Invoke("SetEnemyInfo", 0.6f);
    }

    /// <summary>
    /// Mirrors SetUserInfo for the opponent, reading PVP enemy info for the labels and
    /// GetEnemyHeroCodes for the three heroes.
    /// </summary>
    public void SetEnemyInfo()
    {
        m_Object_Enemy.SetActive(true);

        if (!DataManager.Instance)
        {
            m_Label_EnemyName.text = "1";
            m_Label_EnemyRank.text = "0";

            m_Object_EnemyHero_1.gameObject.SetActive(true);
            m_Object_EnemyHero_2.gameObject.SetActive(true);
            m_Object_EnemyHero_3.gameObject.SetActive(true);
        }
        else
        {
            if (m_Sprite_Enemy_Picture != null)
            {
                m_Sprite_Enemy_Picture.spriteName = CommonDefine.UI.GetPictureName(DataManager.Instance.m_PVPEnemyInfo.m_nIconNumber);
            }

            if (m_Sprite_Enemy_Flag != null)
            {
                m_Sprite_Enemy_Flag.spriteName = CommonDefine.UI.GetNationName(DataManager.Instance.m_PVPEnemyInfo.m_Nation);
            }

            m_Label_EnemyName.text = DataManager.Instance.m_PVPEnemyInfo.m_Name;
            m_Label_EnemyRank.text = DataManager.Instance.m_PVPEnemyInfo.m_nWinPoint.ToString();

            m_Object_EnemyHero_1.gameObject.SetActive(true);
            m_Object_EnemyHero_2.gameObject.SetActive(true);
            m_Object_EnemyHero_3.gameObject.SetActive(true);

            long[] codes = GameWorld.Get().m_WorldData.GetEnemyHeroCodes();
            RecvHeroInfo[] info = new RecvHeroInfo[codes.Length];

            for (int i = 0; i < codes.Length; ++i) info[i] = new RecvHeroInfo(codes[i], true);
            m_Object_EnemyHero_1.SetData(info[0]);
            m_Object_EnemyHero_2.SetData(info[1]);
            m_Object_EnemyHero_3.SetData(info[2]);
        }

        m_Object_EnemyHero_1.SetMoveIn(0.2f, false);
        m_Object_EnemyHero_2.SetMoveIn(0.4f, false);
        m_Object_EnemyHero_3.SetMoveIn(0.6f, false);
    }

    /// <summary>
    /// Only sets a flag; Update does the actual switch once the minimum profile time has passed.
    /// </summary>
    public void CallVs()
    {
        m_bShowVS = true;
    }

    void ViewVS()
    {
        // Same tutorial guard as Start: during a tutorial the VS badge stays up and the panel is
        // never faded out here.
        if(TutorialManager.Get() != null)
        {
            if(TutorialManager.Get().isPlay())
            {
                return;
            }
        }
        StartCoroutine(BattleStart());
    }

    /// <summary>
    /// Shows the VS badge 1.5 s after Start, shortly before the 1.6 s minimum that Update enforces
    /// before BattleStart can replace it.
    /// </summary>
    IEnumerator ShowVS()
    {
        yield return new WaitForSeconds(1.5f);

        SoundManager.Get().PlayEffect(SSGEffectType.Sound_PVP_VS, false);
        m_Object_VS.SetActive(true);
    }

    /// <summary>
    /// Swaps the VS badge for its end state, waits fVSFadeOutTime, fades the panel, waits
    /// fSceneFadeOutTime, then deactivates it, about 2 s in total.
    /// </summary>
    IEnumerator BattleStart()
    {
        m_Object_VS.SetActive(false);
        m_Object_VS_End.SetActive(true);

        yield return new WaitForSeconds(UIPanel_PVPBattleSearchGameScene.fVSFadeOutTime);

        // Expects a TweenAlpha on this same GameObject; it is enabled here and played forward to
        // fade the panel.
        TweenAlpha tween = GetComponent<TweenAlpha>();
        tween.enabled = true;
        tween.PlayForward();

        yield return new WaitForSeconds(UIPanel_PVPBattleSearchGameScene.fSceneFadeOutTime);

        gameObject.SetActive(false);
    }
}
