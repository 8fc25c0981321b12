/*
 * Holds the client's copies of received and in-game data, one container object per area, reached
 * through the static Instance. Awake sets Instance and creates each property's container, so the
 * properties are non-null from then on. Restart replaces them with fresh empty objects and sets
 * the server selection back to -1, dropping everything they held. OnDestroy sets most of them to
 * null and clears Instance. The private setters let other code change what a container holds but
 * not replace the container.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// A public static field that anything can overwrite. It is set in Awake and becomes null in
    /// OnDestroy, so callers that might run outside that window need a null check.
    /// </summary>
    public static DataManager Instance = null;

    public RecvSystemData m_RecvSystemData { get; private set; }
    public RecvLoginData m_RecvLoginData { get; private set; }
    public RecvUserData m_RecvUserData { get; private set; }
    public RecvDeckData m_RecvDeckData { get; private set; }
    public RecvHeroData m_RecvHeroData { get; private set; }
    public RecvUnitData m_RecvUnitData { get; private set; }
    public RecvCrestData m_RecvCrestData { get; private set; }
    public RecvInvenData m_RecvInvenData { get; private set; }
    public RecvStageData m_RecvStageData { get; private set; }
    public RecvEquipData m_RecvEquipData { get; private set; }
    public RecvItemData m_RecvItemData { get; private set; }
    /// <summary>
    /// Each battle mode has its own UseDeckData (your PVP deck, the PVP enemy deck, PVE and AI
    /// battle), so loading one does not overwrite another.
    /// </summary>
    public UseDeckData m_PVP_DeckData { get; private set; }
    public UseDeckData m_PVP_Enemy_DeckData { get; private set; }
    public RecvPVPEnemyInfo m_PVPEnemyInfo { get; private set; }
    public UseDeckData m_PVE_DeckData { get; private set; }
    public UseDeckData m_AiBattle_DeckData { get; private set; }
    public RecvPvpInfo m_RecvPvpInfo { get; private set; }
    public RecvPvpServer m_RecvPvpServer { get; private set; }
    public RecvSupplyData m_RecvSupplyData { get; private set; }
    public RecvMissionData m_RecvMissionData { get; private set; }
    public RecvMailData m_RecvMailData { get; private set; }
    public RecvMetaInfo m_RecvMetaInfo { get; private set; }
    public GameResultData m_GameResultData { get; private set; }
    public ViewNotiInfo m_ViewNotiInfo { get; private set; }
    public RecvGrowMissionInfo m_RecvGrowMissionInfo { get; private set; }
    public RecvAibattleInfo m_RecvAibattleInfo { get; private set; }
    public RecvExploreInfo m_RecvExploreInfo { get; private set; }
    public TempExploreInfo m_TempExploreInfo { get; private set; }
    public RecvHotTimeInfoData m_HotTimeInfoData { get; private set; }
    public RecvAttendanceData m_RecvAttendanceData { get; private set; }
    public RecvGuildData m_RecvGuildData { get; private set; }
    /// <summary>
    /// -1 means no server has been chosen; Awake and Restart both reset it to that value.
    /// </summary>
    public int m_Select_Server { get; set; }

    /// <summary>
    /// Neither Awake nor Restart creates or clears this, so it keeps whatever value it had through
    /// a Restart.
    /// </summary>
    public Server_List m_Server_List;

    /// <summary>
    /// Stays "NotInit" until some other code assigns it; Restart does not reset it.
    /// </summary>
    public string m_LatestPatchDataTime = "NotInit";

    /// <summary>
    /// Instance is assigned before the containers are created. Another object's Awake can run
    /// before this one, since Unity does not fix that order, and would then see Instance as null.
    /// </summary>
    void Awake()
    {
        Instance = this;
        m_RecvSystemData    = new RecvSystemData();
        m_RecvLoginData     = new RecvLoginData();
        m_RecvUserData      = new RecvUserData();
        m_RecvDeckData      = new RecvDeckData();
        m_RecvHeroData      = new RecvHeroData();
        m_RecvUnitData      = new RecvUnitData();
        m_RecvCrestData     = new RecvCrestData();
        m_RecvInvenData     = new RecvInvenData();
        m_RecvStageData     = new RecvStageData();
        m_RecvEquipData     = new RecvEquipData();
        m_RecvItemData      = new RecvItemData();
        m_PVP_DeckData      = new UseDeckData();
        m_PVP_Enemy_DeckData= new UseDeckData();
        m_PVPEnemyInfo      = new RecvPVPEnemyInfo();
        m_PVE_DeckData      = new UseDeckData();
        m_AiBattle_DeckData = new UseDeckData();
        m_RecvPvpInfo       = new RecvPvpInfo();
        m_RecvPvpServer     = new RecvPvpServer();
        m_RecvSupplyData    = new RecvSupplyData();
        m_RecvMissionData   = new RecvMissionData();
        m_RecvMailData      = new RecvMailData();
        m_RecvMetaInfo      = new RecvMetaInfo();
        m_RecvAttendanceData= new RecvAttendanceData();
        m_RecvGuildData     = new RecvGuildData();
        m_GameResultData    = new GameResultData();
        m_ViewNotiInfo      = new ViewNotiInfo();
        m_RecvGrowMissionInfo = new RecvGrowMissionInfo();
        m_RecvAibattleInfo  = new RecvAibattleInfo();
        m_RecvExploreInfo   = new RecvExploreInfo();
        m_TempExploreInfo   = new TempExploreInfo();
        m_HotTimeInfoData   = new RecvHotTimeInfoData();
        m_Select_Server     = -1; 
    }

    /// <summary>
    /// Creates new objects instead of clearing the old ones. Any code that kept a reference to an
    /// old container keeps reading that stale copy, so it should read through Instance again after
    /// a Restart.
    /// </summary>
    public void Restart()
    {
        m_RecvSystemData = new RecvSystemData();
        m_RecvLoginData = new RecvLoginData();
        m_RecvUserData = new RecvUserData();
        m_RecvDeckData = new RecvDeckData();
        m_RecvHeroData = new RecvHeroData();
        m_RecvUnitData = new RecvUnitData();
        m_RecvCrestData = new RecvCrestData();
        m_RecvInvenData = new RecvInvenData();
        m_RecvStageData = new RecvStageData();
        m_RecvEquipData = new RecvEquipData();
        m_RecvItemData = new RecvItemData();
        m_PVP_DeckData = new UseDeckData();
        m_PVP_Enemy_DeckData = new UseDeckData();
        m_PVPEnemyInfo = new RecvPVPEnemyInfo();
        m_PVE_DeckData = new UseDeckData();
        m_AiBattle_DeckData = new UseDeckData();
        m_RecvPvpInfo = new RecvPvpInfo();
        m_RecvPvpServer = new RecvPvpServer();
        m_RecvSupplyData = new RecvSupplyData();
        m_RecvMissionData = new RecvMissionData();
        m_RecvMailData = new RecvMailData();
        m_RecvMetaInfo = new RecvMetaInfo();
        m_RecvAttendanceData = new RecvAttendanceData();
        m_RecvGuildData = new RecvGuildData();
        m_GameResultData = new GameResultData();
        m_HotTimeInfoData = new RecvHotTimeInfoData();
        m_ViewNotiInfo = new ViewNotiInfo();
        m_RecvGrowMissionInfo = new RecvGrowMissionInfo();
        m_RecvAibattleInfo = new RecvAibattleInfo();
        m_RecvExploreInfo = new RecvExploreInfo();
        m_TempExploreInfo = new TempExploreInfo();
        m_Select_Server = -1;
    }

    /// <summary>
    /// After this runs, reads of the nulled properties return null and Instance is null.
    /// </summary>
    void OnDestroy()
    {
        m_RecvSystemData = null;
        m_RecvLoginData = null;
        m_RecvUserData = null;
        m_RecvDeckData = null;
        m_RecvHeroData = null;
        m_RecvUnitData = null;
        m_RecvInvenData = null;
        m_RecvStageData = null;
        m_RecvEquipData = null;
        m_RecvItemData = null;
        m_PVP_DeckData = null;
        m_PVP_Enemy_DeckData = null;
        m_PVPEnemyInfo = null;
        m_PVE_DeckData = null;
        m_AiBattle_DeckData = null;
        m_RecvPvpInfo = null;
        m_RecvPvpServer = null;
        m_RecvStageData = null;
        m_RecvMissionData = null;
        m_RecvMailData = null;
        m_RecvMetaInfo = null;
        m_RecvAttendanceData = null;
        m_GameResultData = null;
        m_ViewNotiInfo = null;
        m_RecvGrowMissionInfo = null;
        m_RecvAibattleInfo = null;
        m_RecvExploreInfo = null;
        m_TempExploreInfo = null;
        m_HotTimeInfoData = null;

        Instance = null;
    }
}
