/*
 * Keeps a single scene-persistent component that owns one instance of every game data table and
 * exposes each as a public field, reached through the static Get accessor. Awake registers the
 * component as the shared instance and keeps it alive across scene loads. One of the two loading
 * methods must then run before any table field is non-null. immediateLoadingTable builds every
 * table in one call, while LoadingTable builds the same set inside a coroutine and then yields
 * once. ClearData asks each built table to clear itself, and OnDestroy runs it before dropping the
 * shared reference.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Each table sits in its own public field, so callers read it as TableManager.Get().m_SomeTable. A
/// table type can back more than one field, as sShopInfoTable does for the event shop and the start
/// shop, and each such field gets its own instance.
/// </summary>
public class TableManager : MonoBehaviour {

    /// <summary>
    /// Returns the component registered by the most recent Awake without searching for or creating
    /// one. It is null before any TableManager has woken, and null again after OnDestroy has run on
    /// the registered one.
    /// </summary>
    public static TableManager Get()
    {
        if (m_Instance == null)
            m_Instance = null;

        // The reference is returned as is, so callers that may run before a TableManager wakes
        // need their own null check.
        return m_Instance;
    }


    /// <summary>
    /// Shared reference written by Awake and reset to null by OnDestroy. If two TableManager
    /// components wake, the second overwrites the first here, and destroying either one nulls the
    /// reference.
    /// </summary>
    private static TableManager m_Instance = null;

    /// <summary>
    /// Every table field below starts null and, within this class, is assigned only by
    /// immediateLoadingTable and LoadingTable; code that can run before loading has to check for
    /// null.
    /// </summary>
    public skillInfoTable       m_SkillInfoTable        = null;

    public equipInfoTable       m_EquipInfoTable        = null;
    public equipExpInfoTable    m_EquipExpInfoTable     = null;                 // 장비 강화 테이블

    public heroInfoTable        m_HeroInfoTable         = null;

    public talentSetInfoTable   m_TalentSetInfoTable    = null;                 // 사도 장착 테이블

    public talentInfoTable      m_TalentInfoTable       = null;                 // 사도 개별정보 테이블

    public unitInfoTable        m_UnitInfoTable         = null;

    // 영지 Table
    public structureInfoTable   m_StructureInfoTable    = null;

    public skillActiveInfoTable m_SkillActiveInfoTable  = null;                 // 액티브 스킬 테이블

    public skillContInfoTable   m_SkillContInfoTable    = null;                 // 연속기 스킬 테이블

    public skillPassiveInfoTable    m_SkillPassiveInfoTable     = null;         // 패시브 스킬 테이블

    public skillConditionInfoTable  m_SkillConditionInfoTable   = null;         // 컨디션 스킬

    public skillFeatureInfoTable    m_SkillFeatureInfoTable     = null;         // 특성 스킬

    public runeTableInfoTable       m_RuneTableInfoTable        = null;         // 룬 테이블

    public commonInfoTable      m_CommonInfoTable       = null;                 // 각종 상수 타입

    public playerExpInfoTable   m_PlayerExpInfoTable    = null;                 // 계정 

    public modelInfoTable       m_ModelInfoTable        = null;

    public defInfoTable         m_DefInfoTable          = null;

    public mapRscInfoTable      m_MapResourceTable      = null;

    public objectRscInfoTable   m_ObjectResourceTable   = null;

    public effectRscInfoTable   m_EffectResourceTable   = null;

    public makingInfoTable      m_MakingInfoTable       = null;                 // 제작 조합 정보

    public equipCommonInfoTable m_EquipCommonInfoTable  = null;                 // 장비 기본 정보

    public dailyMissionInfoTable    m_DailyMissionInfoTable     = null;         // 일일 미션 정보

    public seasonMissionInfoTable   m_SeasonMissionInfoTable    = null;         // 1회성 미션

    public achievementMissionInfoTable m_AchievementMissionInfoTable = null;    // 업적 미션

    public achievementTypeTable m_AchievementTypeTable = null;                  // 업적 미션

    public dailyEventMissionInfoTable m_DailyEventMissionInfoTable = null;      // 일일 이벤트 미션 


    public soundRscInfoTable    m_SoundRscInfoTable     = null;

    public UISoundRscInfoTable  m_UISoundRscInfoTable   = null;

    public attackRangeInfoTable m_AttackRangeInfoTable  = null;                 // 공격거리 테이블

    public attackSpeedInfoTable m_AttackSpeedInfoTable  = null;                 // 공격속도 버프 테이블

    public moveSpeedInfoTable   m_MoveSpeedInfoTable    = null;                 // 이동속도 버프 테이블

    public cShopInfoTable       m_CashShopInfoTable     = null;                 // 캐시샵 정보 

    public hShopInfoTable       m_HonorShopInfoTable    = null;                 // 명예샵 정보

    public dShopInfoTable       m_DiamondShopInfoTable  = null;                 // 다이아 상점

    /// <summary>
    /// Shares its type with m_StartShopInfoTable; both loading methods construct a separate
    /// sShopInfoTable for each of the two fields.
    /// </summary>
    public sShopInfoTable       m_EventShopInfo         = null;                 // 이벤트 상점

    public shopConditionInfoTable m_ShopConditionInfoTable  = null;             // 상점 구매 조건

    public normalListInfoTable  m_NormalSupplyInfoTable = null;                 // 일반 상점 판매 리스트

    public heroListInfoTable    m_HeroSupplyInfotable   = null;                 // 영웅 상점 판매 리스트

    public sShopInfoTable       m_StartShopInfoTable    = null;                 // 스몰 상점


    public tipInfoTable         m_TipInfoTable          = null;                 // 팁

    public tipTypeInfoTable     m_TipTypeTable          = null;                 // 팁 타입 테이블


    public helpInfoTable        m_HelpInfoTable         = null;                 // 도움말

    public helpCategoryInfoTable m_HelpCategoryInfoTable = null;                // 도움말 카테고리


    public helpToolInfoTable    m_HelpToolInfoTable     = null;                 // 게임 설명

    public helpToolCategoryInfoTable    m_HelpToolCategoryInfoTable = null;     // 게임 설명 카테고리

    public uiInfoTable          m_HeroUiInfoTable       = null;                 // 영웅 UI 정보

    public gachaInfoTable       m_GachaInfoTable        = null;                 // 가챠 정보

    public profileInfoTable     m_ProfileInfoTable      = null;                 // 프로필 아이콘 및 프레임

    public countryInfoTable     m_CountyInfoTable       = null;                 // 국가 정보

    public ticketInfoTable      m_TicketInfoTable       = null;                 // 이용권 테이블

    public pvpInfoTable         m_PVPInfoTable          = null;                 // PVP테이블

    public aiInfoTable          m_AiInfoTable           = null;                 // Ai정보

    public aiDeckInfoTable      m_AiDeckInfoTable       = null;                 // Ai덱 정보


    public actInfoTable         m_ActInfoTable          = null;

    public chapterInfoTable     m_ChapterInfoTable      = null;

    public stageInfoTable       m_StageInfoTable        = null;

    public stepInfoTable        m_StepnfoTable          = null;

    public monsterPresetInfoTable   m_MonsterPresetInfoTable    = null;

    public monsterInfoTable     m_MonsterInfoTable      = null;

    public dropInfoTable        m_DropInfoTable         = null;

    // 맵 테이블
    public mapInfoTable         m_MapInfoTable          = null;

// event cinema
    public eventInfoTable       m_eventInfoTable        = null;           // 이벤트 정보

    public scriptInfoTable      m_scriptInfoTable       = null;         // 스크립트 정보

    public cinemaInfoTable      m_cinemaInfoTable       = null;         // 연출 스텝 정보

    public rewardInfoTable      m_rewardInfo            = null;
// play reward
    public playRewardInfoTable  m_playRewardInfo        = null;

    public mailTemplateInfoTable m_mailTemplateInfoTable = null;        // 메일 템플릿 테이블

    public attendanceInfoTable  m_attendanceInfoTable   = null;          // 출석테이블

    public attendanceRewardInfoTable m_attendanceRewardInfoTable = null; // 출석 보상 테이블

    public volumeInfoTable      m_VolumeInfoTable       = null;         // 볼륨 테이블

    public categoryConditioninfoTable m_ShopCategoryConditionInfoTable = null;  //상점 카테고리 컨디션

    public uiUnitInfoTable      m_UnitUiInfoTable       = null;         // 영웅 상점 vfx 정보.

    public errorInfoTable       m_ErrorInfoTable        = null;         // 에러 정보.



    /// <summary>
    /// Created by both loading methods alongside the tables, but ClearData touches neither this
    /// field nor m_produceCinemaManager, so their contents are left as they are when the manager
    /// clears or is destroyed.
    /// </summary>
    public AnimationEventDataManager m_aniEventManager = null;                  // Animation 오브젝트 이벤트 정보

    public ProduceEventDataManager m_produceCinemaManager = null;               // 제작연출 이벤트 정보

    public sModeInfoTable m_sModeInfoTable = null;                              // 시즌 모드 정보 테이블

    public sModeStageInfoTable m_sModeStageInfoTable = null;                    // 시즌 스테이지 정보 테이블

    public sModeRewardInfoTable m_sModeRewardInfoTable = null;                  // 시즌 모드 보상 테이블

    public sModeBuffInfoTable m_sModeBuffInfoTable = null;                      // 시즌 모드 버프 테이블



    public fShopInfoTable m_fShopInfoTable = null;                              // 친밀도 상점

    public tapArrayTable m_ShopTapArrayTable = null;                            // 상점 정보 테이블

    public shopEffectTable m_ShopEffectTable = null;                            // 상점 연출 정보 

    public communityInfoTable   m_communityInfoTable = null;                    // 커뮤니티

    /// <summary>
    /// Calls ClearData on every table that has been constructed, skipping null fields so it can run
    /// before any loading method has, for example from OnDestroy on an instance that never loaded.
    /// Afterwards the fields still point at the emptied tables, so a later lookup reaches an
    /// existing but cleared table rather than null. Running a loading method again replaces them
    /// with fresh instances.
    /// </summary>
    public void ClearData()
    {
        // Every block repeats one pattern: a null field means that table was never built, and it
        // is simply skipped.
        if (m_DefInfoTable != null)
        {
            m_DefInfoTable.ClearData();
        }

        if (m_ModelInfoTable != null)
        {
            m_ModelInfoTable.ClearData();
        }

        if (m_EquipInfoTable != null)
        {
            m_EquipInfoTable.ClearData();
        }

        if (m_EquipExpInfoTable != null)
        {
            m_EquipExpInfoTable.ClearData();
        }

        if (m_HeroInfoTable != null)
        {
            m_HeroInfoTable.ClearData();
        }

        if (m_TalentSetInfoTable != null)
        {
            m_TalentSetInfoTable.ClearData();
        }

        if (m_TalentInfoTable != null)
        {
            m_TalentInfoTable.ClearData();
        }

        if (m_UnitInfoTable != null)
        {
            m_UnitInfoTable.ClearData();
        }

        if (m_StructureInfoTable != null)
        {
            m_StructureInfoTable.ClearData();
        }

        if (m_SkillInfoTable != null)
        {
            m_SkillInfoTable.ClearData();
        }

        if (m_SkillActiveInfoTable != null)
        {
            m_SkillActiveInfoTable.ClearData();
        }

        if (m_SkillContInfoTable != null)
        {
            m_SkillContInfoTable.ClearData();
        }

        if (m_SkillPassiveInfoTable != null)
        {
            m_SkillPassiveInfoTable.ClearData();
        }

        if (m_SkillConditionInfoTable != null)
        {
            m_SkillConditionInfoTable.ClearData();
        }

        if (m_SkillFeatureInfoTable != null)
        {
            m_SkillFeatureInfoTable.ClearData();
        }

        if (m_RuneTableInfoTable != null)
        {
            m_RuneTableInfoTable.ClearData();
        }

        if (m_CommonInfoTable != null)
        {
            m_CommonInfoTable.ClearData();
        }

        if (m_PlayerExpInfoTable != null)
        {
            m_PlayerExpInfoTable.ClearData();
        }

        if (m_ActInfoTable != null)
        {
            m_ActInfoTable.ClearData();
        }

        if (m_ChapterInfoTable != null)
        {
            m_ChapterInfoTable.ClearData();
        }

        if (m_StageInfoTable != null)
        {
            m_StageInfoTable.ClearData();
        }

        if (m_StepnfoTable != null)
        {
            m_StepnfoTable.ClearData();
        }

        if (m_MonsterPresetInfoTable != null)
        {
            m_MonsterPresetInfoTable.ClearData();
        }

        if (m_MonsterInfoTable != null)
        {
            m_MonsterInfoTable.ClearData();
        }

        if (m_DropInfoTable != null)
        {
            m_DropInfoTable.ClearData();
        }

        if (m_MapInfoTable != null)
        {
            m_MapInfoTable.ClearData();
        }

        // The event, script and cinema tables are cleared back to back, matching how both loading
        // methods construct them as a group.
        if (m_eventInfoTable != null)
        {
            m_eventInfoTable.ClearData();
        }
        if (m_scriptInfoTable != null)
        {
            m_scriptInfoTable.ClearData();
        }
        if (m_cinemaInfoTable != null)
        {
            m_cinemaInfoTable.ClearData();
        }

        if (m_rewardInfo != null)
        {
            m_rewardInfo.ClearData();
        }
        if (m_playRewardInfo != null)
        {
            m_playRewardInfo.ClearData();
        }


        if (m_MapResourceTable != null)
        {
            m_MapResourceTable.ClearData();
        }

        if ( m_ObjectResourceTable != null )
        {
            m_ObjectResourceTable.ClearData();
        }

        if (m_EffectResourceTable != null)
        {
            m_EffectResourceTable.ClearData();
        }

        if (m_MakingInfoTable != null)
        {
            m_MakingInfoTable.ClearData();
        }

        if (m_EquipCommonInfoTable != null)
        {
            m_EquipCommonInfoTable.ClearData();
        }


        if (m_DailyMissionInfoTable != null)
        {
            m_DailyMissionInfoTable.ClearData();
        }

        if (m_SeasonMissionInfoTable != null)
        {
            m_SeasonMissionInfoTable.ClearData();
        }

        if (m_AchievementMissionInfoTable != null)
        {
            m_AchievementMissionInfoTable.ClearData();
        }

        if (m_DailyEventMissionInfoTable != null)
        {
            m_DailyEventMissionInfoTable.ClearData();
        }

        if (m_AchievementTypeTable != null)
        {
            m_AchievementTypeTable.ClearData();
        }


        if (m_SoundRscInfoTable != null)
        {
            m_SoundRscInfoTable.ClearData();
        }

        if ( m_UISoundRscInfoTable != null )
        {
            m_UISoundRscInfoTable.ClearData();
        }

        

        if (m_AttackRangeInfoTable != null)
        {
            m_AttackRangeInfoTable.ClearData();
        }

        if (m_AttackSpeedInfoTable != null)
        {
            m_AttackSpeedInfoTable.ClearData();
        }

        if (m_MoveSpeedInfoTable != null)
        {
            m_MoveSpeedInfoTable.ClearData();
        }

        if (m_CashShopInfoTable != null)
        {
            m_CashShopInfoTable.ClearData();
        }

        if (m_HonorShopInfoTable != null)
        {
            m_HonorShopInfoTable.ClearData();
        }

        if (m_DiamondShopInfoTable != null)
        {
            m_DiamondShopInfoTable.ClearData();
        }

        // Clears the event shop instance; the start shop's separate sShopInfoTable is cleared
        // further down.
        if (m_EventShopInfo != null)
        {
            m_EventShopInfo.ClearData();
        }

        if (m_ShopConditionInfoTable != null)
        {
            m_ShopConditionInfoTable.ClearData();
        }

        if (m_NormalSupplyInfoTable != null)
        {
            m_NormalSupplyInfoTable.ClearData();
        }

        if (m_HeroSupplyInfotable != null)
        {
            m_HeroSupplyInfotable.ClearData();
        }

        if (m_PVPInfoTable != null)
        {
            m_PVPInfoTable.ClearData();
        }

        if (m_AiInfoTable != null)
        {
            m_AiInfoTable.ClearData();
        }

        if (m_AiDeckInfoTable != null)
        {
            m_AiDeckInfoTable.ClearData();
        }

        if (m_mailTemplateInfoTable != null)
        {
            m_mailTemplateInfoTable.ClearData();
        }

        if (m_attendanceInfoTable != null)
        {
            m_attendanceInfoTable.ClearData();
        }

        if (m_attendanceRewardInfoTable != null)
        {
            m_attendanceRewardInfoTable.ClearData();
        }

        if (m_VolumeInfoTable != null)
        {
            m_VolumeInfoTable.ClearData();
        }

        if (m_ShopCategoryConditionInfoTable != null)
        {
            m_ShopCategoryConditionInfoTable.ClearData();
        }

        if (m_UnitUiInfoTable != null)
        {
            m_UnitUiInfoTable.ClearData();
        }

        if (m_ErrorInfoTable != null)
        {
            m_ErrorInfoTable.ClearData();
        }

        // From here the same null check is written without braces; it behaves exactly like the
        // braced blocks above.
        if (m_StartShopInfoTable != null)
            m_StartShopInfoTable.ClearData();


        if (m_TipInfoTable != null)
            m_TipInfoTable.ClearData();

        if (m_TipTypeTable != null)
            m_TipTypeTable.ClearData();


        if (m_HelpInfoTable != null)
            m_HelpInfoTable.ClearData();

        if (m_HelpCategoryInfoTable != null)
            m_HelpCategoryInfoTable.ClearData();


        if (m_HelpToolInfoTable != null)
            m_HelpToolInfoTable.ClearData();

        if (m_HelpToolCategoryInfoTable != null)
            m_HelpToolCategoryInfoTable.ClearData();

        if (m_HeroUiInfoTable != null)
            m_HeroUiInfoTable.ClearData();

        if (m_GachaInfoTable != null)
            m_GachaInfoTable.ClearData();

        if (m_ProfileInfoTable != null)
            m_ProfileInfoTable.ClearData();

        if (m_CountyInfoTable != null)
            m_CountyInfoTable.ClearData();

        if (m_TicketInfoTable != null)
            m_TicketInfoTable.ClearData();

       
        // The four season mode tables are cleared together, just as both loading methods construct
        // them together.
        if (m_sModeInfoTable != null)
            m_sModeInfoTable.ClearData();

        if (m_sModeStageInfoTable != null)
            m_sModeStageInfoTable.ClearData();

        if (m_sModeRewardInfoTable != null)
            m_sModeRewardInfoTable.ClearData();

        if (m_sModeBuffInfoTable != null)
            m_sModeBuffInfoTable.ClearData();

        if (m_fShopInfoTable != null)
            m_fShopInfoTable.ClearData();

        if (m_ShopTapArrayTable != null)
            m_ShopTapArrayTable.ClearData();

        if (m_ShopEffectTable != null)
            m_ShopEffectTable.ClearData();

        // Last table in the sweep. When the method returns, no field has been set to null and
        // m_Instance is unchanged, so the manager stays reachable through Get.
        if (m_communityInfoTable != null)
            m_communityInfoTable.ClearData();
    }

    /// <summary>
    /// Starts false, is set false again at the start of Awake and true at its end. Nothing in this
    /// class resets it later, so once Awake has finished, LOAD stays true.
    /// </summary>
    bool _bLoading = false;

    /// <summary>
    /// Read-only view of _bLoading. It reflects whether Awake has completed, not whether either
    /// loading method has built the tables, since neither of them touches the flag.
    /// </summary>
    public bool LOAD
    {
        get { return _bLoading; }
    }

    /// <summary>
    /// Runs when Unity creates the component, before any loading method can be called on it, and is
    /// what makes Get return this instance.
    /// </summary>
    void Awake()
    {
        _bLoading = false;

        // Assigned before the flag is raised, so by the time LOAD reads true, Get already returns
        // this component.
        m_Instance = this;

        // Passing the component keeps its GameObject alive when a new scene loads, so the instance
        // and its tables outlive the scene that created them.
        DontDestroyOnLoad(this);

        _bLoading = true;
    }

    /// <summary>
    /// Clears the tables first and then drops the shared reference, so Get returns null once the
    /// registered manager is gone.
    /// </summary>
    void OnDestroy()
    {
        // ClearData skips null fields, so a manager destroyed before any loading method ran passes
        // through this call without touching any table.
        ClearData();

        m_Instance = null;
    }

    /// <summary>
    /// Builds every table synchronously in one call by constructing a new instance for each field,
    /// including the two event data managers, between a start and a done log line. Tables assigned
    /// earlier are replaced, and their ClearData is not called here. Nothing is called on a table
    /// after its constructor returns.
    /// </summary>
    public void immediateLoadingTable()
    {
        // print is the MonoBehaviour helper that writes to the Unity console.
        print(" Data Table Loading Start !! ");

        // The construction order differs slightly from LoadingTable; for example, the event,
        // script, cinema and reward tables come right after the map table here. No table is passed
        // to another in either method.
        m_EquipInfoTable = new equipInfoTable();
        m_EquipExpInfoTable = new equipExpInfoTable();

        m_HeroInfoTable = new heroInfoTable();

        m_TalentSetInfoTable = new talentSetInfoTable();

        m_TalentInfoTable = new talentInfoTable();

        m_UnitInfoTable = new unitInfoTable();

        m_StructureInfoTable = new structureInfoTable();

        m_SkillInfoTable = new skillInfoTable();

        m_SkillActiveInfoTable = new skillActiveInfoTable();

        m_SkillContInfoTable = new skillContInfoTable();

        m_SkillPassiveInfoTable = new skillPassiveInfoTable();

        m_SkillConditionInfoTable = new skillConditionInfoTable();

        m_SkillFeatureInfoTable = new skillFeatureInfoTable();

        m_RuneTableInfoTable = new runeTableInfoTable();

        m_CommonInfoTable = new commonInfoTable();

        m_PlayerExpInfoTable = new playerExpInfoTable();

        m_ModelInfoTable = new modelInfoTable();

        m_DefInfoTable = new defInfoTable();

        m_ActInfoTable = new actInfoTable();

        m_ChapterInfoTable = new chapterInfoTable();

        m_StageInfoTable = new stageInfoTable();

        m_StepnfoTable = new stepInfoTable();

        m_MonsterPresetInfoTable = new monsterPresetInfoTable();

        m_MonsterInfoTable = new monsterInfoTable();

        m_DropInfoTable = new dropInfoTable();

        m_MapInfoTable = new mapInfoTable();

        m_eventInfoTable = new eventInfoTable();
        m_scriptInfoTable = new scriptInfoTable();
        m_cinemaInfoTable = new cinemaInfoTable();

        m_rewardInfo = new rewardInfoTable();
        m_playRewardInfo = new playRewardInfoTable();

        m_MakingInfoTable = new makingInfoTable();

        m_EquipCommonInfoTable = new equipCommonInfoTable();

        m_DailyMissionInfoTable = new dailyMissionInfoTable();
        m_SeasonMissionInfoTable = new seasonMissionInfoTable();
        m_AchievementMissionInfoTable = new achievementMissionInfoTable();
        m_DailyEventMissionInfoTable = new dailyEventMissionInfoTable();

        m_AchievementTypeTable = new achievementTypeTable();

        m_SoundRscInfoTable = new soundRscInfoTable();

        m_UISoundRscInfoTable = new UISoundRscInfoTable();

        m_MapResourceTable = new mapRscInfoTable();

        m_ObjectResourceTable = new objectRscInfoTable();

        m_EffectResourceTable = new effectRscInfoTable();

        m_AttackRangeInfoTable = new attackRangeInfoTable();

        m_AttackSpeedInfoTable = new attackSpeedInfoTable();

        m_MoveSpeedInfoTable = new moveSpeedInfoTable();

        m_CashShopInfoTable = new cShopInfoTable();

        m_HonorShopInfoTable = new hShopInfoTable();

        m_DiamondShopInfoTable = new dShopInfoTable();

        // m_EventShopInfo here and m_StartShopInfoTable further down each receive a new
        // sShopInfoTable, so the two fields never share an instance.
        m_EventShopInfo = new sShopInfoTable();

        m_ShopConditionInfoTable = new shopConditionInfoTable();

        m_NormalSupplyInfoTable = new normalListInfoTable();

        m_HeroSupplyInfotable = new heroListInfoTable();

        m_mailTemplateInfoTable = new mailTemplateInfoTable();

        m_attendanceInfoTable = new attendanceInfoTable();

        m_attendanceRewardInfoTable = new attendanceRewardInfoTable();

        m_VolumeInfoTable = new volumeInfoTable();

        m_ShopCategoryConditionInfoTable = new categoryConditioninfoTable();

        m_UnitUiInfoTable = new uiUnitInfoTable();

        m_ErrorInfoTable = new errorInfoTable();

        // The animation and production event managers are built in the same pass as the tables,
        // but ClearData leaves them out.
        m_aniEventManager = new AnimationEventDataManager();

        m_produceCinemaManager = new ProduceEventDataManager();

        m_PVPInfoTable = new pvpInfoTable();

        m_AiInfoTable = new aiInfoTable();

        m_AiDeckInfoTable = new aiDeckInfoTable();

        m_StartShopInfoTable = new sShopInfoTable();

        m_TipInfoTable = new tipInfoTable();

        m_TipTypeTable = new tipTypeInfoTable();


        m_HelpInfoTable = new helpInfoTable();

        m_HelpCategoryInfoTable = new helpCategoryInfoTable();


        m_HelpToolInfoTable = new helpToolInfoTable();

        m_HelpToolCategoryInfoTable = new helpToolCategoryInfoTable();

        m_HeroUiInfoTable = new uiInfoTable();

        m_GachaInfoTable = new gachaInfoTable();

        m_ProfileInfoTable = new profileInfoTable();

        m_CountyInfoTable = new countryInfoTable();

        m_TicketInfoTable = new ticketInfoTable();

        m_sModeInfoTable = new sModeInfoTable();

        m_sModeStageInfoTable = new sModeStageInfoTable();

        m_sModeRewardInfoTable = new sModeRewardInfoTable();

        m_sModeBuffInfoTable = new sModeBuffInfoTable();

        m_fShopInfoTable = new fShopInfoTable();

        m_ShopTapArrayTable = new tapArrayTable();

        m_ShopEffectTable = new shopEffectTable();

        m_communityInfoTable = new communityInfoTable();

        // Printed only after every constructor has returned. An exception in any constructor stops
        // the method before this line and leaves the later fields as they were.
        print(" Data Table Loading Done");
    }

    /// <summary>
    /// Coroutine form of immediateLoadingTable that assigns the same set of fields. All
    /// construction happens before the single yield, so when started with StartCoroutine, every
    /// table is built during that call, in the same frame. The coroutine then finishes on the next
    /// frame, so a caller waiting on it with yield return resumes one frame after the tables exist.
    /// Unlike immediateLoadingTable, it prints no start message.
    /// </summary>
    public IEnumerator LoadingTable()
    {
        // Existing tables are overwritten here as well, without their ClearData being called.
        m_EquipInfoTable = new equipInfoTable();
        m_EquipExpInfoTable = new equipExpInfoTable();

        m_HeroInfoTable = new heroInfoTable();

        m_TalentSetInfoTable = new talentSetInfoTable();
        m_TalentInfoTable = new talentInfoTable();

        m_UnitInfoTable = new unitInfoTable();

        m_StructureInfoTable    = new structureInfoTable();

        m_SkillInfoTable        = new skillInfoTable();

        m_SkillActiveInfoTable  = new skillActiveInfoTable();

        m_SkillContInfoTable    = new skillContInfoTable();

        m_SkillPassiveInfoTable = new skillPassiveInfoTable();

        m_SkillConditionInfoTable = new skillConditionInfoTable();

        m_SkillFeatureInfoTable = new skillFeatureInfoTable();

        m_RuneTableInfoTable    = new runeTableInfoTable();

        m_CommonInfoTable = new commonInfoTable();

        m_PlayerExpInfoTable = new playerExpInfoTable();

        m_ModelInfoTable = new modelInfoTable();

        m_DefInfoTable = new defInfoTable();

        m_ActInfoTable = new actInfoTable();

        m_ChapterInfoTable = new chapterInfoTable();

        m_StageInfoTable = new stageInfoTable();

        m_StepnfoTable = new stepInfoTable();

        m_MonsterPresetInfoTable = new monsterPresetInfoTable();

        m_MonsterInfoTable = new monsterInfoTable();

        m_DropInfoTable = new dropInfoTable();

        // After the map table, the order departs from immediateLoadingTable: the making, equipment
        // and mission tables come before the event and reward tables.
        m_MapInfoTable = new mapInfoTable();

        //--------------------------------------------------
        m_MakingInfoTable = new makingInfoTable();

        m_EquipCommonInfoTable = new equipCommonInfoTable();

        m_DailyMissionInfoTable = new dailyMissionInfoTable();
        m_SeasonMissionInfoTable = new seasonMissionInfoTable();
        m_AchievementMissionInfoTable = new achievementMissionInfoTable();
        m_DailyEventMissionInfoTable = new dailyEventMissionInfoTable();

        m_AchievementTypeTable = new achievementTypeTable();

        m_SoundRscInfoTable = new soundRscInfoTable();

        m_UISoundRscInfoTable = new UISoundRscInfoTable();


        m_eventInfoTable = new eventInfoTable();
        m_scriptInfoTable = new scriptInfoTable();
        m_cinemaInfoTable = new cinemaInfoTable();


        m_rewardInfo = new rewardInfoTable();
        m_playRewardInfo = new playRewardInfoTable();



        // 리소스 로딩
        m_MapResourceTable = new mapRscInfoTable();

        m_ObjectResourceTable = new objectRscInfoTable();

        m_EffectResourceTable = new effectRscInfoTable();

        m_AttackRangeInfoTable = new attackRangeInfoTable();

        m_AttackSpeedInfoTable = new attackSpeedInfoTable();

        m_MoveSpeedInfoTable = new moveSpeedInfoTable();

        m_CashShopInfoTable = new cShopInfoTable();

        m_HonorShopInfoTable = new hShopInfoTable();

        m_DiamondShopInfoTable = new dShopInfoTable();

        m_EventShopInfo = new sShopInfoTable();

        m_ShopConditionInfoTable = new shopConditionInfoTable();

        m_NormalSupplyInfoTable = new normalListInfoTable();

        m_HeroSupplyInfotable = new heroListInfoTable();

        m_PVPInfoTable = new pvpInfoTable();

        m_AiInfoTable = new aiInfoTable();

        m_AiDeckInfoTable = new aiDeckInfoTable();

        m_mailTemplateInfoTable = new mailTemplateInfoTable();

        m_attendanceInfoTable = new attendanceInfoTable();
        m_attendanceRewardInfoTable = new attendanceRewardInfoTable();


        m_VolumeInfoTable = new volumeInfoTable();

        m_ShopCategoryConditionInfoTable = new categoryConditioninfoTable();

        m_UnitUiInfoTable = new uiUnitInfoTable();

        m_ErrorInfoTable = new errorInfoTable();

        // The two event data managers are created in the same pass as the tables.
        m_aniEventManager = new AnimationEventDataManager();

        m_produceCinemaManager = new ProduceEventDataManager();

        m_StartShopInfoTable = new sShopInfoTable();

        m_TipInfoTable = new tipInfoTable();

        m_TipTypeTable = new tipTypeInfoTable();

        m_HelpInfoTable = new helpInfoTable();

        m_HelpCategoryInfoTable = new helpCategoryInfoTable();


        m_HelpToolInfoTable = new helpToolInfoTable();

        m_HelpToolCategoryInfoTable = new helpToolCategoryInfoTable();

        m_HeroUiInfoTable = new uiInfoTable();

        /////////////////////////////////////////////////////////
        m_GachaInfoTable = new gachaInfoTable();

        m_ProfileInfoTable = new profileInfoTable();

        m_CountyInfoTable = new countryInfoTable();

        m_TicketInfoTable = new ticketInfoTable();

        m_sModeInfoTable = new sModeInfoTable();

        m_sModeStageInfoTable = new sModeStageInfoTable();

        m_sModeRewardInfoTable = new sModeRewardInfoTable();

        m_sModeBuffInfoTable = new sModeBuffInfoTable();

        m_fShopInfoTable = new fShopInfoTable();

        m_ShopTapArrayTable = new tapArrayTable();

        m_ShopEffectTable = new shopEffectTable();

        m_communityInfoTable = new communityInfoTable();

        // Logged before the yield, so the message appears in the frame the tables were built, one
        // frame before the coroutine completes.
        print(" Data Table Loading Done");

        // The only yield; it delays completion by one frame and hands no value back to the caller.
        yield return null;
    }
}    
