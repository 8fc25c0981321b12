/*
 * Drives the end-of-match result screen for normal PvP, AI battles, tutorials and replays.
 * WorldEventListener collects both hero managers, and game-over events set a countdown that Update
 * waits on. When the countdown runs out and a result is ready, SetResultData fills m_resultData
 * from a source chosen by mode, draws the towers, heroes and profiles, and starts the slide-in
 * tweens. It then goes on to either the today-bonus view or the reward view through delayed
 * coroutines. The close and end buttons unlock on timers, and non-AI matches are added to a
 * ten-entry history kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;


/// <summary>
/// Many serialized references are used without null checks, so the close button, tweens, profile
/// labels, icon sprites and reward arrays must all be assigned in the scene. Otherwise
/// SetResultData throws partway through and leaves the screen half built.
/// </summary>
public class UIInGameResult : MonoBehaviour 
{
    // 팀별 프로필 아이콘
	public UISprite m_Sprite_Player_Icon;
	public UISprite m_Sprite_Enemy_Icon;

	// 팀별 프로필 이름
	public UILabel m_Label_PlayerID;
	public UILabel m_Label_PlayerRanking;
	public UISprite m_Sprite_Player_Nation;
	public UISprite m_Texture_Player_Rank;
						 
	public UILabel m_Label_EnemyID;
	public UILabel m_Label_EnemyRanking;
	public UISprite m_Sprite_Enemy_Nation;
	public UISprite m_Texture_Enemy_Rank;
	public UILabel m_Label_Player_Guild_AI;
	public UILabel m_Label_Player_Guild;
	public UILabel m_Label_Enemy_Guild;
	public GameObject m_Group_Profile_me;
	public GameObject m_Group_Profile_en;

	public UILabel m_Label_PlayerID_ai;
	public UILabel m_Label_EnemyID_ai;

	public GameObject m_Group_Reward;
	
	public GameObject m_Group_Reward_ai;
	public UIGrid m_Grid_Reward_ai;
	/// <summary>
	/// These reward arrays are parallel: slot i in each belongs to the same reward cell.
	/// ShowResultReward always touches indices 0 to 2 in AI battles, so each array needs at least
	/// three entries.
	/// </summary>
	public UISprite[] m_Sprite_Reward;
	public UISprite[] m_Sprite_Reward3;
	public UISprite[] m_Sprite_Reward4;
	public UISprite[] m_Sprite_Reward4bg;
	public UISprite[] m_Sprite_Reward4fr;
	public GameObject[] m_Object_Reward3;
	public GameObject[] m_Object_Reward4;
	public UILabel[] m_Label_Reward;
	public UILabel[] m_Label_Reward3;
	public UILabel[] m_Label_Reward4;

	public GameObject m_Group_Result;
	public GameObject m_Object_Win;
	public GameObject m_Object_Lose;

	/// <summary>
	/// Slots 0 and 1 match the two cores, but the order flips with the user's side (see the tower
	/// loop in SetResultData).
	/// </summary>
	public GameObject[] m_Player_Tower;
    public GameObject[] m_Enemy_Tower;

	/// <summary>
	/// These arrays are indexed by position in the hero manager's listPlayerHeroInfo, so they must
	/// be at least as long as that list.
	/// </summary>
	public GameObject[] m_Player_Hero_Death;
	public UISprite[] m_Player_Hero_Icon;
	public GameObject[] m_Enemy_Hero_Death;
	public UISprite[] m_Enemy_Hero_Icon;

	public TweenAlpha m_Tween_LeftInfo;
	public TweenAlpha m_Tween_RightInfo;
	public GameObject m_Button_Close;

	/// <summary>
	/// SetResultData walks exactly three entries of each frame array whenever the array is
	/// non-null, so a non-null array needs three entries.
	/// </summary>
	public GameObject[] Hero_Frame;				//아군 하단 프레임
	public GameObject[] Enemy_Frame;			//적군 하단 프레임

	public GameObject m_Button_Detail;
	public GameObject m_OneceNoti;
	public UILabel m_labelOneceNoti;

	public UIInGameResultTodayBonus objTodayBonus;
	public UIPanel_Today_Bonus_Info objTodayBonusInfo;
	public UIInGameResultReward objResultReward;

	public GameObject objResultDetailBtn;
	public GameObject objTodayBonusBtn;
	public GameObject objTodayBonusBtnHotTime;
	// AI 배틀 재시도
	public GameObject objRetryBtn;
	// 리플레이 다시보기
	public GameObject objRestartBtn;

	// 배경 이미지
	public UITexture m_Texture_UserBG;
	public UITexture m_Texture_EnemyBG;

	/// <summary>
	/// Copied from the win argument in SetResultData. ShowResultReward and ViewCloseButton read it
	/// later, after SetResultData has returned.
	/// </summary>
	bool winned = false;
	bool m_bReplay = false;

	/// <summary>
	/// bStart is armed by a PVP_GAMEOVER state change. fStartTime is the number of seconds left
	/// before the result may be shown.
	/// </summary>
	bool bStart = false;
	float fStartTime = 4.0f;

	/// <summary>
	/// End-type codes set by WorldEventListener: 1 is win, 2 is lose, 3 is draw. 0 means no
	/// game-over state has arrived yet.
	/// </summary>
	int nEndType = 0;
	/// <summary>
	/// Filled by GAME_HERO_SYSTEM_INIT events. If one is still null when SetResultData runs, that
	/// side's hero row is skipped. A null enemyManager also skips the kill and tower counts.
	/// </summary>
	HeroManageSystem myHeroManager = null;
	HeroManageSystem enemyManager = null;

	bool	bTuto = false;

	/// <summary>
	/// A value-type struct held in a field. SetResultData writes its fields in place, and the
	/// button handlers read them afterwards.
	/// </summary>
	ResultData m_resultData;
	/// <summary>
	/// The base delay for the staggered reveal. SetResultAnimation adds 0.9 to it, so schedules
	/// made before that call use 1 second and those made after use 1.9.
	/// </summary>
	float m_DelayTime = 1f;
	float m_DeathDealyTime = 0f;

	/// <summary>
	/// Gates GameEndBtnHandler. It becomes true only when an activeEndBtn coroutine finishes.
	/// </summary>
	bool	bEndBtnActive = false;
	/// <summary>
	/// Registers for hero-init, state-change and the three game-over direction events. Doing this
	/// in Awake means events raised before this object's Start are still received.
	/// </summary>
	public void Awake()
	{
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT, WorldEventListener);
		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE, WorldEventListener);
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD,        WorldEventListener);
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER,         WorldEventListener);
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED,   WorldEventListener);
		InGameGuide.Get ().SetEvent (-1);
	}

	/// <summary>
	/// Copies the replay flag and resets the countdown to 4.5 seconds. It then hides every optional
	/// button and panel, so that ViewCloseButton and the reward flow later decide which of them
	/// appear.
	/// </summary>
	void Start () 
	{
		m_bReplay = GameWorld.Get().m_bReplay;
		bStart = false;

		fStartTime = 4.5f;

		// 튜토리얼 중이면 차오름 튜토에서 승리 이벤트를 내보내니 여기서 처리하지 말자.
		if ( TutorialManager.Get() != null && TutorialManager.Get().isPlay() )
		{
			bTuto = true;
			m_Button_Detail.SetActive(false);
		}

		if ( objRetryBtn != null )
		{
			objRetryBtn.SetActive(false);
		}

		if ( objResultDetailBtn != null )
		{
			objResultDetailBtn.SetActive(false);
		}

		if ( m_Group_Result != null )
		{
			m_Group_Result.SetActive(false);
		}

		if ( m_OneceNoti != null )
		{
			m_OneceNoti.SetActive(false);
        }

		if ( objTodayBonusBtn != null )
		{
			objTodayBonusBtn.SetActive(false);
		}

		if ( objTodayBonusBtnHotTime != null )
		{
			objTodayBonusBtnHotTime.SetActive(false);
		}

		if ( m_Group_Reward_ai != null )
		{
			m_Group_Reward_ai.SetActive(false);
		}

		if ( objTodayBonus != null )
		{
			objTodayBonus.gameObject.SetActive(false);
		}

		if ( objTodayBonusInfo != null )
		{
			objTodayBonusInfo.gameObject.SetActive(false);
		}

		if ( objRestartBtn != null )
		{
			objRestartBtn.gameObject.SetActive(false);
		}
	}

	
	/// <summary>
	/// Counts down only after a game-over state arms bStart. Once the timer drops below zero it
	/// keeps falling and bStart stays true until one of the gates opens. This means the result
	/// appears on the first frame the gates allow, such as when m_PVP_Result becomes true. Clearing
	/// bStart in each branch makes SetResultData run only once.
	/// </summary>
	void Update () 
	{
		if ( bStart == true )
		{
			fStartTime -= Time.deltaTime;
			if ( fStartTime < 0 )
			{
				if ( GameWorld.Get()._singleTestMode || DataManager.Instance.m_GameResultData.m_PVP_Result == true || bTuto == true || m_bReplay == true) 
				{
					// Restores normal time scale before the result UI starts. Both the
					// WaitForSeconds delays and the coroutine timings used below run on scaled
					// time.
					Time.timeScale = 1.0f;
					if ( nEndType == 1 ) 
					{			
						bStart = false;
						if ( bTuto == true )
						{
							SetResultData( true );
						}
						else
						{
							SetResultData( true );
						}
						SoundManager.Get().StopBGM();
						SoundManager.Get().PlayEffect (ZALRANEXEffectType.UI_PVP_Victory);
					}
					else if ( nEndType == 2 ) 
					{
						bStart = false;
						SetResultData( false );
						SoundManager.Get().StopBGM();
						SoundManager.Get().PlayEffect (ZALRANEXEffectType.UI_PVP_Defeat);
					}
					else if ( nEndType == 3 ) 
					{
						// A draw is shown as a non-win and plays no victory or defeat effect.
						bStart = false;
						SetResultData( false );
						SoundManager.Get().StopBGM();
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the whole result screen in one pass. It fills m_resultData, records core HP, shows
	/// towers and heroes, sets the backgrounds, labels and icons, and then chooses which delayed
	/// view comes next. It depends on the hero managers from WorldEventListener and on the four
	/// core entities existing in GameWorld.
	/// </summary>
	void SetResultData(bool win)
	{
		if ( TutorialManager.Get() != null && TutorialManager.Get().isPlay() && TutorialUi.Get() != null && TutorialUi.Get ().m_labelBox != null )
		{
			TutorialUi.Get().m_labelBox.SetActive(false);
		}

		winned = win;
        GameWorld.Get().m_PVPResultData.win = win;

		if ( TutorialUi.Get() != null && TutorialUi.Get().m_skip != null )
		{
			TutorialUi.Get().m_skip.SetActive(false);
		}

		InGameGuide.Get ().SetEvent (-1);

		m_resultData.bSingleTest = GameWorld.Get()._singleTestMode;

		// Picks the data source. AI battles use only profile data and force hot time off.
		// Single-test mode uses fixed sample numbers. Every other case reads the server PvP info,
		// and replays then override some of it.
		if( GlobalUserData.Get().aiBattle == true )
		{
			// aibattle
			m_resultData.nHotTime = 0;
			m_resultData.nPVPHotTimeType = 0;

			m_resultData.nMyIconNumber = DataManager.Instance.m_RecvUserData.m_nIconNumber;
			m_resultData.nEnemyIconNumber = DataManager.Instance.m_PVPEnemyInfo.m_nIconNumber;
			m_resultData.nMyIconNation = DataManager.Instance.m_RecvUserData.m_nIconNation;
			m_resultData.nEnemyIconNation = DataManager.Instance.m_PVPEnemyInfo.m_Nation;

			m_resultData.strUserName = DataManager.Instance.m_RecvUserData.m_strUserName;
			m_resultData.strEnemyUserName = DataManager.Instance.m_PVPEnemyInfo.m_Name;
			m_resultData.strUserName = DataManager.Instance.m_RecvUserData.m_strUserName;
			m_resultData.strEnemyUserName = DataManager.Instance.m_PVPEnemyInfo.m_Name;

			// guild
			m_Label_Player_Guild.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
			m_Label_Enemy_Guild.text = DataManager.Instance.m_PVPEnemyInfo.m_GuildName;
			
		}
		else if (m_resultData.bSingleTest == true) 
		{
			// 싱글 테스트
			m_resultData.nHotTime = 1;
			m_resultData.nPVPHotTimeType = 1;

			m_resultData.nPlayerWinPoint = 100;
			m_resultData.nPlayerWinPointOld = 90;

			m_resultData.nEnemyWinPoint = 100;
			m_resultData.nEnemyWinPointOld = 90;

			m_resultData.nGrade = 1;
			m_resultData.nGradeOld = 1;

			m_resultData.nEnemyGrade = 1;

			m_resultData.nMyIconNumber = 9200002;
			m_resultData.nEnemyIconNumber = 9200003;
			m_resultData.nMyIconNation = 9210016;
			m_resultData.nEnemyIconNation = 9210040;

			m_resultData.nHonor = 110;
			m_resultData.nOldHonor = 100;

			// 오늘의 보상
			m_resultData.nDailyWinCnt = 25;
			m_resultData.nDailyWinCnt = 3;
			m_resultData.nDailyWinRewardGold = 750;

			m_resultData.nDailyPlayCnt = 3;
			m_resultData.nDailyPlayGold = 100;

			m_resultData.nDailyWinPlayGoldSum = 4500;
			m_resultData.nDailyWinPlayGoldMax = 5000;



			m_resultData.strUserName = GameWorld.Get().m_WorldData.GetUserNickName();
            m_resultData.strEnemyUserName = GameWorld.Get().m_WorldData.GetEnemyNickName();

			// 결과 팝업 내 보상

			// 영웅 처치
			m_resultData.nHeroKillCnt = 2;
			// 타워 파괴
			m_resultData.nTowerDestroyCnt = 1;
			m_resultData.nDailyHeroGoldSum = 2500;
			m_resultData.nDailyHeroGoldMax = 2500;
			// Derived sample rewards: two kills times 50 gives 100 hero gold, and 100 times one
			// destroyed tower gives 100 tower gold.
			m_resultData.nDailyHeroGoldReward = m_resultData.nHeroKillCnt * 50;
			m_resultData.nDailyTowerGoldSum = 1000;
			m_resultData.nDailyTowerGoldMax = 2500;
			m_resultData.nDailyTowerGoldReward = 100 * m_resultData.nTowerDestroyCnt;

			m_resultData.nDailyHonorSum = 200;
			m_resultData.nDailyHonorMax = 200;
		}
		else 
		{
			// 단추테스트 말고 싱글 튜토리얼이나, 일반적인 경우.
			m_resultData.nHotTime = DataManager.Instance.m_RecvPvpInfo.m_nHotTime;
			m_resultData.nPVPHotTimeType = DataManager.Instance.m_HotTimeInfoData.m_PVPHotTimeType;
			
			m_resultData.nPlayerWinPoint = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint;
			m_resultData.nPlayerWinPointOld = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_Old;
			
			m_resultData.nEnemyWinPoint = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew;
			m_resultData.nEnemyWinPointOld = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyOld;
			
			m_resultData.nGrade = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
			m_resultData.nGradeOld = DataManager.Instance.m_RecvPvpInfo.m_nGrade_Old;
			
			m_resultData.nEnemyGrade = DataManager.Instance.m_RecvPvpInfo.m_nEnemy_Grade;
			
			m_resultData.nMyIconNumber = DataManager.Instance.m_RecvUserData.m_nIconNumber;
			m_resultData.nEnemyIconNumber = DataManager.Instance.m_PVPEnemyInfo.m_nIconNumber;
			m_resultData.nMyIconNation = DataManager.Instance.m_RecvUserData.m_nIconNation;
			m_resultData.nEnemyIconNation = DataManager.Instance.m_PVPEnemyInfo.m_Nation;
			
			m_resultData.nHonor = DataManager.Instance.m_RecvPvpInfo.m_nHonor;
			m_resultData.nOldHonor = DataManager.Instance.m_RecvPvpInfo.m_nHonor_Old;
			
			// 오늘의 보상
			m_resultData.nDailyWinCnt = DataManager.Instance.m_RecvPvpInfo.m_nDailyWinCnt;
			m_resultData.nDailyWinRewardGold = DataManager.Instance.m_RecvPvpInfo.m_nDailyWinRewardGold;
			m_resultData.nDailyPlayCnt = DataManager.Instance.m_RecvPvpInfo.m_nDailyPlayCount;
			m_resultData.nDailyPlayGold = DataManager.Instance.m_RecvPvpInfo.m_nDailyPlayRewardGold;
			m_resultData.nDailyWinPlayGoldSum = DataManager.Instance.m_RecvPvpInfo.m_nDailyPWRewardGoldSum;
			m_resultData.nDailyWinPlayGoldMax = DataManager.Instance.m_RecvPvpInfo.m_nDailyPWRewardGoldMax;
			
			m_resultData.strUserName = GameWorld.Get().m_WorldData.GetUserNickName();
			m_resultData.strEnemyUserName = GameWorld.Get().m_WorldData.GetEnemyNickName();
			
			// 결과 팝업 내 보상
			// 영웅 처치
			if ( enemyManager != null )
			{
				m_resultData.nHeroKillCnt = enemyManager.CheckCntHeroDie();
				// 타워 파괴
				m_resultData.nTowerDestroyCnt = GameWorld.Get().GetGameManager().GetInGamePlayerManager(enemyManager.ePlayerType).GetDestroyedCoreCount();
			}
			m_resultData.nDailyHeroGoldSum = DataManager.Instance.m_RecvPvpInfo.m_nDailyHeroGoldSum;
			m_resultData.nDailyHeroGoldMax = DataManager.Instance.m_RecvPvpInfo.m_nDailyHeroGoldMax;
			m_resultData.nDailyHeroGoldReward = DataManager.Instance.m_RecvPvpInfo.m_nDailyHeroGoldReward;
			m_resultData.nDailyTowerGoldSum = DataManager.Instance.m_RecvPvpInfo.m_nDailyTowerGoldSum;
			m_resultData.nDailyTowerGoldMax = DataManager.Instance.m_RecvPvpInfo.m_nDailyTowerGoldMax;
			m_resultData.nDailyTowerGoldReward = DataManager.Instance.m_RecvPvpInfo.m_nDailyTowerGoldReward;

			m_resultData.nDailyHonorSum = DataManager.Instance.m_RecvPvpInfo.m_nDailyHonorSum;
			m_resultData.nDailyHonorMax = DataManager.Instance.m_RecvPvpInfo.m_nDailyHonorMax;

			if ( m_Label_Player_Guild != null )
			{
				m_Label_Player_Guild.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
			}

			if ( m_Label_Enemy_Guild != null )
			{
				m_Label_Enemy_Guild.text = DataManager.Instance.m_PVPEnemyInfo.m_GuildName;
			}

			// A replay replaces scores, grades and icons with the saved match record. Because
			// nGradeOld is set equal to nGrade here, the rank-up check further down can never fire
			// for a replay.
			if ( m_bReplay == true )
			{
				PVPResultSaveData PResult = GlobalUserData.Get().pvpResultData;

				m_resultData.nPlayerWinPoint = PResult.m_PlayerScore;
				m_resultData.nPlayerWinPointOld = PResult.m_PlayerOldScore;

				m_resultData.nEnemyWinPoint = PResult.m_EnemyScore;
				m_resultData.nEnemyWinPointOld = PResult.m_EnemyOldScore;

				m_resultData.nGrade = PResult.m_PlayerGrade;
				m_resultData.nGradeOld = PResult.m_PlayerGrade;

				m_resultData.nEnemyGrade = PResult.m_EnemyGrade;

				m_resultData.nMyIconNumber = PResult.m_PlayerIconNumber;
				m_resultData.nEnemyIconNumber = PResult.m_EnemyIconNumber;
				m_resultData.nMyIconNation = PResult.m_PlayerIconNation;
				m_resultData.nEnemyIconNation = PResult.m_EnemyIconNation;
			}
		}

		// 코어 HP 정보 세팅

		int[ , ] nCoreHp = new int[4,2]{{ 0,0 },{ 0,0 },{ 0,0 },{ 0,0 }};

		Entity coreObject_m0 = GameWorld.Get().GetCoreObject(GameWorld.Get().eUserPlayerType, 0);
		nCoreHp[0,0] = (int)coreObject_m0.nCurHP;
		nCoreHp[0,1] = (int)coreObject_m0.GetParameterData(EntityParameter.NAME.MaxHealthPoint);
		
		Entity coreObject_m1 = GameWorld.Get().GetCoreObject(GameWorld.Get().eUserPlayerType, 1);
		nCoreHp[1,0] = (int)coreObject_m1.nCurHP;
		nCoreHp[1,1] = (int)coreObject_m1.GetParameterData(EntityParameter.NAME.MaxHealthPoint);

		Entity coreObject_e0 = GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 0);
		nCoreHp[2,0] = (int)coreObject_e0.nCurHP;
		nCoreHp[2,1] = (int)coreObject_e0.GetParameterData(EntityParameter.NAME.MaxHealthPoint);
		
		Entity coreObject_e1 = GameWorld.Get().GetCoreObject(GameWorld.Get().GetEnemyUserType(), 1);
		nCoreHp[3,0] = (int)coreObject_e1.nCurHP;
		nCoreHp[3,1] = (int)coreObject_e1.GetParameterData(EntityParameter.NAME.MaxHealthPoint);


		
		// 게임씬이 파괴되어서.. 다른데서 처리해준다. 11월 05, 2019
		GameWorld.Get().m_PVPResultData.SetTInfo( nCoreHp );  


		// 플레이어 HP 세팅
		for ( int i = 0; i < 2; ++i )
		{	
			if((int)GameWorld.Get().eUserPlayerType == (int)MatchTypeDefine.PLAYER_TYPE.PLAYER)
			{
				if ( nCoreHp[i,0] <= 0 )
				{
					m_Player_Tower[1-i].SetActive(false);
				}
				
				if ( nCoreHp[2+i,0] <= 0 )
				{
					m_Enemy_Tower[1-i].SetActive(false);
				}
			}
			else
			{			
				if ( nCoreHp[i,0] <= 0 )
				{
					m_Player_Tower[0+i].SetActive(false);
				}
				
				if ( nCoreHp[2+i,0] <= 0 )
				{
					m_Enemy_Tower[0+i].SetActive(false);
				}
       		} 
		}

		
		// Dead heroes get their death marker shown 0.1 seconds apart, starting from the base
		// delay. With m_DelayTime at 1, two dead heroes reveal at 1.1 and 1.2 seconds. The delay
		// is reset before the enemy row, so both rows stagger in parallel.
		m_DeathDealyTime = m_DelayTime;
        // 히어로
		if ( myHeroManager != null )
		{
			for ( int i = 0; i < 3; i++ )
			{
				// All three frames are hidden first, and only slots that hold a hero are shown
				// again. This way a team with fewer heroes leaves its extra frames hidden.
				if ( Hero_Frame != null && Hero_Frame[i] != null )
				{
					Hero_Frame[i].SetActive(false);
				}
			}

			for ( int i = 0; i < myHeroManager.listPlayerHeroInfo.Count; ++i )
			{
				HeroManageSystem.HeroInfo hero = myHeroManager.listPlayerHeroInfo[i];
				// The marker is cleared right away, and the coroutine turns it on only for heroes
				// whose state is DIE.
				m_Player_Hero_Death[i].SetActive(false);
				if ( hero.eState == HeroManageSystem.HERO_STATE.DIE )
				{	
					m_DeathDealyTime += 0.1f;
					StartCoroutine(SetDeathHero(m_DeathDealyTime, m_Player_Hero_Death[i]));
				}

				// Hero portraits use the "Square_" prefix plus the card's model name.
				// ShowResultReward uses the same convention for hero rewards.
				m_Player_Hero_Icon[i].spriteName = "Square_"+hero.cardData.m_Parameter.strModelName;
				if ( Hero_Frame != null && Hero_Frame[i] != null )
				{
					Hero_Frame[i].SetActive(true);
				}
			}
		}

		m_DeathDealyTime = m_DelayTime;
		if ( enemyManager != null )
		{
			for ( int i = 0; i < 3; i++ )
			{
				if ( Enemy_Frame != null && Enemy_Frame[i] != null )
				{
					Enemy_Frame[i].SetActive(false);
				}
			}

			for ( int i = 0; i < enemyManager.listPlayerHeroInfo.Count; ++i )
			{
				HeroManageSystem.HeroInfo hero = enemyManager.listPlayerHeroInfo[i];
				m_Enemy_Hero_Death[i].SetActive(false);
				if ( hero.eState == HeroManageSystem.HERO_STATE.DIE )
				{

					m_DeathDealyTime += 0.1f;
					StartCoroutine(SetDeathHero(m_DeathDealyTime, m_Enemy_Hero_Death[i]));
				}
				if ( Enemy_Frame != null && Enemy_Frame[i] != null )
				{
					Enemy_Frame[i].SetActive(true);
				}

				m_Enemy_Hero_Icon[i].spriteName = "Square_"+hero.cardData.m_Parameter.strModelName;
				// Enemy portraits are mirrored so that the two rows face each other.
				m_Enemy_Hero_Icon[i].flip = UIBasicSprite.Flip.Horizontally;
			}
		}

		// 리스트 정보 다 넣고 활성화
		m_Group_Result.SetActive(true);
		
		// 승,패 정보 세팅
		if ( win == true )
		{
			// With asset bundles the textures arrive through callbacks, so the backgrounds may
			// appear a little after the rest of the screen. Resources.Load assigns them at once.
			// The blue texture always goes to the user side and the red one to the enemy side.
			if(ResourceManager.Get().m_UseAssetBundle)
			{
				string wukeyPath = "Result_Blue_Win";
				AssetBundleManager.LoadTexture(  wukeyPath, (tex) => 
				{
					m_Texture_UserBG.mainTexture = tex;
				});
				
				wukeyPath = "Result_Red_Win";
				AssetBundleManager.LoadTexture(  wukeyPath, (tex) => 
				{
					m_Texture_EnemyBG.mainTexture = tex;
				});
			}
			else
			{
				string wukeyPath = "Texture/Texture/Result_Blue_Win";
				Texture tex = Resources.Load( wukeyPath ) as Texture;
				m_Texture_UserBG.mainTexture = tex;
				
				wukeyPath = "Texture/Texture/Result_Red_Win";
				tex = Resources.Load( wukeyPath ) as Texture;
				m_Texture_EnemyBG.mainTexture = tex;
			}
			
			if ( m_Object_Win != null )
			{	
				m_Object_Win.SetActive(true);
			}
			
			if ( m_Object_Lose != null )
			{	
				m_Object_Lose.SetActive(false);
			}

			// AI battles show no ranking. For a win the player's points appear in gold with a plus
			// sign and the enemy's in red. For example, new 1010 and old 1000 gives "1010
			// [FFD200FF](+10)".
			if( GlobalUserData.Get().aiBattle == false )
			{
				int nChangingPoint = m_resultData.nPlayerWinPoint - m_resultData.nPlayerWinPointOld;
				int nEnemyChangingPoint = m_resultData.nEnemyWinPoint - m_resultData.nEnemyWinPointOld;				
				
				m_Label_PlayerRanking.text = string.Format("{0} [FFD200FF](+{1})", m_resultData.nPlayerWinPoint, nChangingPoint );					
				m_Label_EnemyRanking.text = string.Format("{0} [DE0000FF]({1})", m_resultData.nEnemyWinPoint, nEnemyChangingPoint );
			}
		}
		else
		{
			if(ResourceManager.Get().m_UseAssetBundle)
			{
				string wukeyPath = "Result_Blue_Defeat";
				AssetBundleManager.LoadTexture(  wukeyPath, (tex) => 
				{
					m_Texture_UserBG.mainTexture = tex;
				});
				
				wukeyPath = "Result_Red_Defeat";
				AssetBundleManager.LoadTexture(  wukeyPath, (tex) => 
				{
					m_Texture_EnemyBG.mainTexture = tex;
				});
			}
			else
			{
				string wukeyPath = "Texture/Texture/Result_Blue_Defeat";
				Texture tex = Resources.Load( wukeyPath ) as Texture;
				m_Texture_UserBG.mainTexture = tex;
				
				wukeyPath = "Texture/Texture/Result_Red_Defeat";
				tex = Resources.Load( wukeyPath ) as Texture;
				m_Texture_EnemyBG.mainTexture = tex;
			}

			if ( m_Object_Win != null )
			{
				m_Object_Win.SetActive(false);
			}

			if ( m_Object_Lose != null )
			{	
				m_Object_Lose.SetActive(true);
			}

			// On a loss the colors swap. The plus sign is written literally in the gold format, so
			// a loser's negative delta shows inside the red format as, for example, "990
			// [DE0000FF](-10)".
			if( GlobalUserData.Get().aiBattle == false )
			{
				int nChangingPoint = m_resultData.nPlayerWinPoint - m_resultData.nPlayerWinPointOld;
				int nEnemyChangingPoint = m_resultData.nEnemyWinPoint - m_resultData.nEnemyWinPointOld;				
				
				m_Label_EnemyRanking.text = string.Format("{0} [FFD200FF](+{1})", m_resultData.nEnemyWinPoint, nEnemyChangingPoint );					
				m_Label_PlayerRanking.text = string.Format("{0} [DE0000FF]({1})", m_resultData.nPlayerWinPoint, nChangingPoint );
			}
		}
		
		if( GlobalUserData.Get().aiBattle == false )
		{
			// 등급 세팅	
			string imgPlayerRank = string.Format( "Challenge_Class_{0}", (m_resultData.nGrade+1) );		
			m_Texture_Player_Rank.spriteName = imgPlayerRank;
			
			string imgEnemyRank = string.Format( "Challenge_Class_{0}", ( m_resultData.nEnemyGrade+1 ) );		
			m_Texture_Enemy_Rank.spriteName = imgEnemyRank;
		}
		
		// 아이콘 세팅		
		SetResultAnimation();

		m_Sprite_Player_Icon.spriteName = CommonDefine.UI.GetPictureName(m_resultData.nMyIconNumber); 
		m_Sprite_Enemy_Icon.spriteName = CommonDefine.UI.GetPictureName(m_resultData.nEnemyIconNumber);
		m_Sprite_Player_Nation.spriteName = CommonDefine.UI.GetNationName(m_resultData.nMyIconNation);
		m_Sprite_Enemy_Nation.spriteName = CommonDefine.UI.GetNationName(m_resultData.nEnemyIconNation);

		// Normal matches show the full profile groups with names, ranks and both guilds. AI
		// battles hide those groups and show only the plain name labels, plus the user's guild.
		if( GlobalUserData.Get().aiBattle == false )
		{
			m_Label_PlayerID.text = m_resultData.strUserName;
			m_Label_EnemyID.text = m_resultData.strEnemyUserName;

			if ( DataManager.Instance.m_RecvUserData.m_Guild_ID > 0 )
			{
				m_Label_Player_Guild.gameObject.SetActive(true);
				m_Label_Player_Guild.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
			}
			else
			{
				m_Label_Player_Guild.gameObject.SetActive(false);
			}

			if ( DataManager.Instance.m_PVPEnemyInfo.m_GuildID > 0 )
			{
				m_Label_Enemy_Guild.gameObject.SetActive(true);
				m_Label_Enemy_Guild.text = DataManager.Instance.m_PVPEnemyInfo.m_GuildName;
			}
			else
			{
				m_Label_Enemy_Guild.gameObject.SetActive(false);
			}

			m_Group_Profile_me.SetActive(true);
			m_Group_Profile_en.SetActive(true);

			m_Label_PlayerID_ai.gameObject.SetActive(false);
			m_Label_EnemyID_ai.gameObject.SetActive(false);
		}
		else
		{
			m_Label_PlayerID_ai.text = m_resultData.strUserName;
			m_Label_EnemyID_ai.text = m_resultData.strEnemyUserName;

			if ( DataManager.Instance.m_RecvUserData.m_Guild_ID > 0 )
			{
				m_Label_Player_Guild_AI.gameObject.SetActive(true);
				m_Label_Player_Guild_AI.text = DataManager.Instance.m_RecvUserData.m_Guild_Name;
			}
			else
			{
				m_Label_Player_Guild_AI.gameObject.SetActive(false);
			}
			
			m_Group_Profile_me.SetActive(false);
			m_Group_Profile_en.SetActive(false);
			
			m_Label_PlayerID_ai.gameObject.SetActive(true);
			m_Label_EnemyID_ai.gameObject.SetActive(true);
		}

		// A rank gained in a real PvP match is recorded in m_GameResultData so it can be shown
		// later. Single-test and AI battles never set it.
		if (m_resultData.nGrade > m_resultData.nGradeOld && !m_resultData.bSingleTest && !GlobalUserData.Get().aiBattle) 
		{
			DataManager.Instance.m_GameResultData.m_PVPRankUPGrade = DataManager.Instance.m_RecvPvpInfo.m_nGrade;
		}

		// Chooses what follows the header. A tutorial goes straight to the close and end buttons.
		// An AI win shows rewards, while an AI loss goes to the close buttons. A replay goes
		// through the reward coroutine, which for replays only shows the close buttons. Every
		// other match decides between the today bonus and the result reward.
		if ( TutorialManager.Get() != null && TutorialManager.Get().isPlay() )
		{
			Invoke("ViewCloseButton", m_DelayTime);
			StartCoroutine(activeEndBtn(m_DelayTime+1.0f));
		}
		else if ( GlobalUserData.Get().aiBattle == true )
		{
			if ( win == true )
			{
				// 무조건 보상
				StartCoroutine(ShowResultReward(1.5f));
			}
			else
			{
				Invoke("ViewCloseButton", m_DelayTime);
				StartCoroutine(activeEndBtn(m_DelayTime+1.0f));
			}
		}
		else if (m_bReplay == true)
		{
			StartCoroutine(ShowResultReward(1.5f));
		}
		else
		{
			bool bPrizePass = false;
			bool bHoettimeBonus = false;

			// The today-bonus views receive the hot-time flag only when hot time is active and its
			// type is 2.
			if ( m_resultData.nHotTime == 1 && m_resultData.nPVPHotTimeType == 2 )
			{
				bHoettimeBonus = true;
			}

			List<rewardInfo> ltPVPReward = new List<rewardInfo>();
			// Reward table rows are read by keys 1 through Count, so the table is assumed to use
			// consecutive keys starting at 1.
			for( long l = 0; l < TableManager.Get().m_rewardInfo.dataMap.Count; l++ )
			{
				rewardInfo rewardInfo;
				TableManager.Get().m_rewardInfo.GetData( l + 1, out rewardInfo );
				ltPVPReward.Add(rewardInfo);
			}

			int nMaxMent = ltPVPReward.Count - 1;
			// This match's total gold: for example 750 win + 100 hero + 100 tower + 100 play =
			// 1050.
			int nTodayReward = m_resultData.nDailyWinRewardGold + m_resultData.nDailyHeroGoldReward + m_resultData.nDailyTowerGoldReward + m_resultData.nDailyPlayGold;
			// 당일 오늘의 보상 > 도달 -> 오늘의 보상 스킵 처리

			
			if ( (objTodayBonus.CheckPassTodayBonus( m_resultData.nDailyWinCnt, m_resultData.nDailyPlayCnt) == true) ||
					(m_resultData.nDailyWinPlayGoldSum >= m_resultData.nDailyWinPlayGoldMax && (m_resultData.nDailyWinRewardGold + m_resultData.nDailyPlayGold == 0)) )
			{
				bPrizePass = true;
			}
			
			if ( bPrizePass == true )
			{
				StartCoroutine(ShowResultReward(1.5f));
			}
			else
			{
				if ( m_bReplay == false )
				{
					// A loss with no participation gold has nothing to show in the today bonus, so
					// it goes straight to the reward view.
					if ( win == true || m_resultData.nDailyPlayGold > 0 )
					{
						StartCoroutine(ShowTodayBonus(m_resultData.nDailyWinCnt, m_resultData.nDailyWinRewardGold, m_resultData.nDailyPlayCnt, m_resultData.nDailyPlayGold, bHoettimeBonus));
					}
					else
					{
						StartCoroutine(ShowResultReward(1.5f));
					}
				}	
			}

			// 테스트 모드 패스 처리
			if ( m_bReplay == false && m_resultData.bSingleTest == false )
			{
				// Adds this match's gold to the locally held balance right away, so that the menu
				// shows it without a refetch. This is skipped for replay and single-test results.
				DataManager.Instance.m_RecvUserData.SetGold(DataManager.Instance.m_RecvUserData.m_nGold + nTodayReward);
			}
		}

		// Only the saved history depends on this call. SaveGameResult itself also returns early
		// for single-test and replay.
		if(GlobalUserData.Get().aiBattle == false)
		{
			SaveGameResult();
		}
	}

	/// <summary>
	/// Fills the reward area. AI battles lay out up to three reward cells from m_GameResultData.
	/// Other matches pass the honor change, the hot-time flag and the kill and tower gold to
	/// objResultReward, then mark any daily cap that has been reached.
	/// </summary>
	public void ShowResultReward()
	{
		if( GlobalUserData.Get().aiBattle == true )
		{
			m_Group_Reward_ai.SetActive(true);
			m_Group_Reward.SetActive(false);

			List<longint> rewards = DataManager.Instance.m_GameResultData.m_rewards;
			for(int i = 0; i < 3; i++)			// up to 3 rewards
			{
				if(i < rewards.Count)
				{
					equipInfo equip;
					// The reward category is the id divided by one million. Any id from 6000000 to
					// 6999999 gives 6. The cast to int is applied before the division.
					int type = (int)rewards[i].lValue / 1000000;
					if(type == 6)			// 6 means 'hero'
					{
						m_Sprite_Reward[i].gameObject.SetActive(false);
						m_Object_Reward3[i].SetActive(true);
						m_Object_Reward4[i].SetActive(false);
						m_Sprite_Reward3[i].spriteName = "Square_" + CommonDefine.UI.GetHeroModelbyToken(rewards[i].lValue);
						m_Label_Reward3[i].text = "x" + rewards[i].nValue;
					}
					else if(TableManager.Get().m_EquipInfoTable.GetData(rewards[i].lValue, out equip))	// equip 
					{
						m_Sprite_Reward[i].gameObject.SetActive(false);
						m_Object_Reward3[i].SetActive(false);
						m_Object_Reward4[i].SetActive(true);
						m_Sprite_Reward4[i].spriteName = equip.icon;
						m_Sprite_Reward4bg[i].spriteName = "Item_Bg_" + equip.grade;
						m_Sprite_Reward4fr[i].spriteName = "Weapone_Frame_" + equip.grade;
						m_Label_Reward4[i].text = "x" + rewards[i].nValue;
					}
					else	// gold or gem	~~~
					{
						m_Sprite_Reward[i].gameObject.SetActive(true);
						m_Object_Reward3[i].SetActive(false);
						m_Object_Reward4[i].SetActive(false);
						string name = CommonDefine.UI.GetGrowupIconName(rewards[i].lValue, rewards[i].nValue);
						m_Sprite_Reward[i].spriteName = name;
						m_Label_Reward[i].text = "x" + rewards[i].nValue;
					}
				}
				else
				{
					m_Sprite_Reward[i].gameObject.SetActive(false);
					m_Object_Reward3[i].SetActive(false);
					m_Object_Reward4[i].SetActive(false);
				}

			}
			m_Grid_Reward_ai.enabled = true;
		}
		else
		{
			m_Group_Reward_ai.SetActive(false);
			objResultReward.gameObject.SetActive(true);
			// The honor change is the new honor minus the old. The reward view's bonus flag uses
			// hot-time type 1, unlike the today-bonus views, which use type 2.
			int nChangingHonor = m_resultData.nHonor - m_resultData.nOldHonor;
			objResultReward.SetData( winned, nChangingHonor, m_resultData.nHotTime == 1 && m_resultData.nPVPHotTimeType == 1, m_resultData.nHeroKillCnt, m_resultData.nDailyHeroGoldReward, m_resultData.nTowerDestroyCnt, m_resultData.nDailyTowerGoldReward );

			// Each limit is shown once the running daily sum has reached its cap. For example, a
			// sum of 2500 against a cap of 2500 shows the hero-gold limit.
			if ( m_resultData.nDailyHeroGoldMax <= m_resultData.nDailyHeroGoldSum )
			{
				objResultReward.SetHeroGoldLimit( m_resultData.nDailyHeroGoldMax );
			}

			if ( m_resultData.nDailyTowerGoldMax <= m_resultData.nDailyTowerGoldSum )
			{
				objResultReward.SetTowerGoldLimit( m_resultData.nDailyTowerGoldMax );
			}

			if ( m_resultData.nDailyHonorMax <= m_resultData.nDailyHonorSum )
			{
				objResultReward.SetHonorLimit(m_resultData.nDailyHonorMax);
			}

			Invoke("ViewCloseButton", m_DelayTime);
			StartCoroutine(activeEndBtn(m_DelayTime+1.0f));
		}
	}

	/// <summary>
	/// StartCoroutine calls pick this overload by its float argument. After the delay, replays get
	/// only the close and end buttons, and other matches go on to the reward view.
	/// </summary>
	IEnumerator ShowResultReward(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);

		if ( m_bReplay == true )
		{
			Invoke("ViewCloseButton", m_DelayTime);
			StartCoroutine(activeEndBtn(m_DelayTime+1.0f));
		}
		else
		{
			ShowResultReward();
		}
	}


	/// <summary>
	/// Waits 1.5 seconds, then enables the today-bonus view and passes it the daily counts.
	/// Enabling comes before SetData, so the view is active when it receives its data.
	/// </summary>
	IEnumerator ShowTodayBonus( int nDailyWinCnt, int nDailyWinGold, int nDailyPlayCnt, int nDailyPlayGold, bool bHotTimeBonus )
	{
		yield return new WaitForSeconds(1.5f);
		objTodayBonus.gameObject.SetActive(true);
		objTodayBonus.SetData( nDailyWinCnt, nDailyWinGold, nDailyPlayCnt, nDailyPlayGold, bHotTimeBonus );
	}

	/// <summary>
	/// Reveals one death marker after its staggered delay.
	/// </summary>
	IEnumerator SetDeathHero(float delayTime, GameObject deathEffect)
	{
		yield return new WaitForSeconds(delayTime);
		deathEffect.SetActive(true);
	}

	/// <summary>
	/// Dismisses the notice opened by ShowTodayBonusInfo.
	/// </summary>
	public void OnClickOnecePopUp()
	{
		if( m_OneceNoti != null )
		{
			m_OneceNoti.SetActive(false);
		}
	}

	/// <summary>
	/// Ends any running in-game guide and hides the close button. It then plays both side panels'
	/// alpha tweens from their start after the base delay, over 0.3 seconds. Finally it pushes the
	/// base delay forward and schedules the close button and end-button unlock relative to it.
	/// </summary>
	void SetResultAnimation()
	{
		if( InGameGuide.Get().Use() )
		{
			InGameGuide.Get().EndGuide();
		}

		float screenRario = (float)Screen.width / (float)Screen.height;

		m_Button_Close.SetActive(false);

		m_Tween_LeftInfo.enabled = true;
		m_Tween_LeftInfo.delay = m_DelayTime;
		m_Tween_LeftInfo.duration = 0.3f;
		m_Tween_LeftInfo.ResetToBeginning();
		m_Tween_LeftInfo.Play(true);

		m_Tween_RightInfo.enabled = true;
		m_Tween_RightInfo.delay = m_DelayTime;
		m_Tween_RightInfo.duration = 0.3f;
		m_Tween_RightInfo.ResetToBeginning();
		m_Tween_RightInfo.Play(true);

		m_DelayTime += 0.9f;
		// ViewCloseButton can be scheduled more than once per result. It only activates objects,
		// so repeated calls leave the same state.
		Invoke("ViewCloseButton", m_DelayTime);
		StartCoroutine(activeEndBtn(m_DelayTime+1.0f));
	}

	// AI배틀 재도전 버튼
	public void OnButton_Retry()
	{
		Debug.Log("Retry");
		DataManager.Instance.m_RecvAibattleInfo.retry = true;
		GameSceneManager.Instance.LoadScene("SceneMainMenu"); 
	}

	/// <summary>
	/// Shows the close button, and outside a tutorial also the detail button plus one mode-specific
	/// button. That is retry after an AI loss, restart for a replay, or the today-bonus button for
	/// normal matches, with the hot-time variant added during type-2 hot time.
	/// </summary>
	void ViewCloseButton()
	{

		m_Button_Close.SetActive(true);

		if ( TutorialManager.Get() == null || !TutorialManager.Get().isPlay() )
		{
			objResultDetailBtn.SetActive(true);
			
			if(GlobalUserData.Get().aiBattle == true)
			{	
				if(winned == false)
				{
					objRetryBtn.SetActive(true);					
				}
			}
			else if (m_bReplay == true)
			{
				objRestartBtn.SetActive(true);
			}
			else
			{
				if ( m_resultData.nPVPHotTimeType == 2 && m_resultData.nHotTime == 1 )
				{
					objTodayBonusBtnHotTime.SetActive(true);
				}

				objTodayBonusBtn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Unlocks the end button after the delay, about one second after the matching close-button
	/// reveal.
	/// </summary>
	IEnumerator activeEndBtn(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		bEndBtnActive = true;
	}

	/// <summary>
	/// Taps are ignored until activeEndBtn has fired. Leaving a replay also clears the stored
	/// replay data and sets bReplayEnd before the main menu loads.
	/// </summary>
	public void GameEndBtnHandler()
	{
		if ( bEndBtnActive == true )
		{
			if( m_bReplay == true )
			{
				GlobalUserData.Get().ResetReplayData();
				GlobalUserData.Get().bReplayEnd = true;
			}

			GameSceneManager.Instance.LoadScene("SceneMainMenu"); 
		}
	}

	/// <summary>
	/// Once the daily win and play gold has reached its cap, a localized notice is shown instead of
	/// the breakdown. Otherwise the info panel receives the daily figures and the type-2 hot-time
	/// flag.
	/// </summary>
	public void ShowTodayBonusInfo()
	{
		// 하루 보상 보상을 만땅 채웠는가 체크.
		if ( m_resultData.nDailyWinPlayGoldSum >= m_resultData.nDailyWinPlayGoldMax )
		{
			if ( m_labelOneceNoti != null )
			{
				m_labelOneceNoti.text = LocalizationManager.Instance.GetTextValue(338, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			m_OneceNoti.SetActive(true);
		}
		else
		{
			objTodayBonusInfo.SetData(m_resultData.nDailyWinCnt, m_resultData.nDailyWinRewardGold, m_resultData.nDailyPlayCnt, m_resultData.nDailyPlayGold, m_resultData.nDailyWinPlayGoldSum, m_resultData.nDailyWinPlayGoldMax, m_resultData.nHotTime == 1 && m_resultData.nPVPHotTimeType == 2);
		}
	}

	/// <summary>
	/// Opens the detail panel. A replay passes the saved match record, and other matches call the
	/// overload without arguments.
	/// </summary>
	public void OnButton_Detail()
	{
		SoundManager.Get ().PlayEffect (ZALRANEXEffectType.UI_Touch);
		Debug.Log("Detail");
		UI.SetVisiblePanel<UIPanel_DetailResult>(true, (panel) => 
        {
            Debug.Log("set visible");
			if ( panel != null )
			{

				if(m_bReplay)
				{
					panel.SetData(GlobalUserData.Get().pvpResultData);
				}
				else
				{
					panel.SetData();
				}
			}
        });
	}

	/// <summary>
	/// Reloads the replay scene so the same match plays again.
	/// </summary>
	public void OnButton_RestartReplay()
	{
		GameSceneManager.Instance.LoadScene("SceneGameReplay"); 
	}

	/// <summary>
	/// Routes world events. Hero-init events are sorted by comparing the manager's player type with
	/// the user's. Game-over direction events set how long Update waits. PVP_GAMEOVER states arm
	/// the countdown and record the end type.
	/// </summary>
	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
		switch ( eEventType )
		{
		case WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT:
			{
				HeroManageSystem hero = (HeroManageSystem)param1;
				if ( hero.ePlayerType == GameWorld.Get().eUserPlayerType )
				{
					myHeroManager = (HeroManageSystem)param1;
				}
				else
				{
					enemyManager = (HeroManageSystem)param1;
				}
			}
			break;			

		case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_HERO_DEAD:
			{
				// The wait before the result shows depends on how the match ended: 2.5 seconds
				// after a hero death, 7.5 after time-over and 4.5 after a tower kill. These values
				// replace the 4.5 set in Start.
				fStartTime = 2.5f;
			}
			break;
			
		case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TIMEOVER:
			{
				fStartTime = 7.5f;
			}
			break;
			
		case WORLD_EVENT_TYPE.DIRECTION_REQUEST_PVP_GAMEOVER_TOWER_DESTROYED:
			{
				fStartTime = 4.5f;
			}
			break;

		case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
			{
				switch ( (GameManager.GameState)param1 )
				{
				case GameManager.GameState.PREPARE:
					break;

				case GameManager.GameState.UNIT_INIT_DEPLOY:
					break;

				case GameManager.GameState.PLAY:
					break;

				case GameManager.GameState.GAMEOVER:
					break;

				// The trailing comments give the nEndType code each state sets, which Update uses
				// to pick win, lose or draw handling.
				case GameManager.GameState.PVP_GAMEOVER_LOSE: // 2
					bStart = true;
					nEndType = 2;
					break;

				case GameManager.GameState.PVP_GAMEOVER_WIN: // 1
					bStart = true;
					nEndType = 1;
					break;
				
				case GameManager.GameState.PVP_GAMEOVER_DRAW: // 3
					bStart = true;
					nEndType = 3;
					break;
				}
			}
			break;
		};
	}


	/// <summary>
	/// Adds the finished match to the current user's local history. It wraps the stored result data
	/// and the game id in a PVPResultSaveData, appends it, and writes the list back under a key
	/// made from the user name. Single-test and replay results are never saved.
	/// </summary>
	void SaveGameResult()
	{
		if(GameWorld.Get()._singleTestMode == true || m_bReplay == true)
		{
			return;
		}
		PVPResultSaveData result = new PVPResultSaveData(GameWorld.Get().m_PVPResultData, GlobalUserData.Get().lPVPGameID);

		List<PVPResultSaveData> GameResultHistory = LoadGameResult(DataManager.Instance.m_RecvUserData.m_strUserName);
		// Keeps at most ten records, oldest first. With ten stored, entry 0 is dropped before the
		// new one is appended, so the count stays at ten.
		if(GameResultHistory.Count >= 10)
		{
			GameResultHistory.RemoveAt(0);
			GameResultHistory.Add(result);
		}
		else
		{
			GameResultHistory.Add(result);
		}

		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		// The list is binary-serialized into memory, then stored in PlayerPrefs as a Base64
		// string, because PlayerPrefs holds only strings.
		bf.Serialize(ms, GameResultHistory);

		string key = DataManager.Instance.m_RecvUserData.m_strUserName + "_PVPGameResultData";
		PlayerPrefs.SetString(key, System.Convert.ToBase64String(ms.GetBuffer()));

	}

	/// <summary>
	/// Reads the history that SaveGameResult writes under the same key. A missing or empty entry
	/// gives an empty list. Otherwise the Base64 text is decoded and deserialized back into the
	/// list.
	/// </summary>
	List<PVPResultSaveData> LoadGameResult(string userName)
	{
		List<PVPResultSaveData> GameResultHistory = new List<PVPResultSaveData>();

		string key = userName + "_PVPGameResultData";
		string data = PlayerPrefs.GetString(key);

		if ( string.IsNullOrEmpty(data) ) {
			GameResultHistory = new List<PVPResultSaveData>();
		}
		else {
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Convert.FromBase64String (data));
			GameResultHistory = (List<PVPResultSaveData>)bf.Deserialize(ms);
		}

		return GameResultHistory;
	}



	/// <summary>
	/// Snapshot of everything the result screen shows. Score, grade and honor each come as new and
	/// old pairs, so deltas can be computed. The daily fields pair a running sum with a cap, and a
	/// reached cap switches the screen to its limit display.
	/// </summary>
	struct ResultData
	{
		// 게임 결과
		public bool bSingleTest;
		public int nHotTime;              // hot time
		public int nPVPHotTimeType;			// 어떤 hot time : 1핫타임 2핫아워

		// 랭킹 점수
		public int nPlayerWinPoint;
		public int nPlayerWinPointOld;

		public int nEnemyWinPoint;
		public int nEnemyWinPointOld;

		// 등급
		public int nGrade;
		public int nGradeOld;

		public int nEnemyGrade;

		// 프로필
		public int nMyIconNumber;
		public int nEnemyIconNumber;
		public int nMyIconNation;
		public int nEnemyIconNation;

		public string strUserName;
		public string strEnemyUserName;

		public int nHonor;
		public int nOldHonor;

		// 오늘의 보상 정보
		public int nDailyWinCnt;			// 승수
		public int nDailyWinRewardGold;		// 현재까지 승리보상 골드
		public int nDailyPlayCnt;			// 참가수
		public int nDailyPlayGold;			// 현재까지 참가보상 골드
		public int nDailyWinPlayGoldSum;		// 현재까지 오늘의 보상 골드
		public int nDailyWinPlayGoldMax;		// 오늘의 보상 최대치

		// 결과화면 보상 정보
		public int nHeroKillCnt;				// 영웅 처치
		public int nTowerDestroyCnt;			// 타워 파괴

		public int nDailyHeroGoldSum;			// 현재까지 영웅처치 골드
		public int nDailyHeroGoldMax;			// 영웅처치 보상 최대치
		public int nDailyHeroGoldReward;

		public int nDailyTowerGoldSum;			// 현재까지 타워보상 골드
		public int nDailyTowerGoldMax;			// 타워처치 보상 최대치
		public int nDailyTowerGoldReward;

		public int nDailyHonorSum;				// 현재까지 획득 영예
		public int nDailyHonorMax;				// 오늘의 영예 보상 최대치

	}
}
