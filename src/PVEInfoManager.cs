/*
 * Holds the state of the PVE stage being played: the ordered step list, one map per step, the
 * current step index, and the monster preset and extra event spawns chosen for the current step.
 * InitailizeInfo fills the steps and maps either from the single-test stage table or from received
 * stage data, and then calls GetMonsterPresetResult. NextStepIncrease and InfoReStart call
 * GetMonsterPresetResult again whenever the step changes. That method rebuilds the event spawn
 * lists and ends by calling FindStepBoss. The dialog checks match event-table rows on the stage
 * code and on a point number derived from the current step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One trigger for an extra monster spawn in the current step, built by GetMonsterPresetResult. In
/// server mode eventType is always "time" and eventValue comes from the add-monster entry's tm.
/// </summary>
public class StepAddSpawn
{
    public string eventType;
    public long eventValue;
    public bool doit;
    public StepAddSpawn()
    {
        eventType = string.Empty;
        eventValue = 0;
        doit = false;
    }
}

public class PVEInfoManager
{
    public enum PVESTAGETYPE
    {
        Scenario = 0,
        Special = 1
    }

    /// <summary>
    /// Step and map lists run in parallel: m_listMapInfo[i] is the map of m_listStep[i], and both
    /// are indexed by m_curDoingStep.
    /// </summary>
    public List<stepInfo> m_listStep = new List<stepInfo>();
    public List<mapInfo> m_listMapInfo = new List<mapInfo>();
    /// <summary>
    /// Zero-based index of the current step. DoStep exposes it for writing with no range check.
    /// </summary>
    int m_curDoingStep = 0;
    long _stageCode = 0;
    public stageInfo doingStageInfo = null;
    public long m_lMonsterPresetCode = 0;
    public monsterPresetInfo m_monsterPreset;
    /// <summary>
    /// Rebuilt by GetMonsterPresetResult for every step. Codes are recorded even when the preset
    /// lookup yields null, so this list can hold more entries than m_listEventMonster.
    /// </summary>
    public List<long> m_listEventMonsterCode;
    public List<monsterPresetInfo> m_listEventMonster;
    public List<StepAddSpawn> m_stepEventSpawn;
    /// <summary>
    /// Total monsters across all event presets of the current step. m_eventMonsterSpawnIndex walks
    /// m_listEventMonster and is reset to 0 on each rebuild.
    /// </summary>
    public int m_eventMonsterAllCount = 0;
    public int m_eventMonsterSpawnIndex = 0;
    /// <summary>
    /// Set to 0 on each rebuild, then filled by FindStepBoss.
    /// </summary>
    public long m_stepBossCode = 0;
    bool missionStart = false;
    bool _stepStart = false;
    bool _dialogView = false;

    public bool m_isScenario = true;
    public PVESTAGETYPE m_pveKind;

    /// <summary>
    /// Monster count of the chosen preset. It is only updated when a preset was found, so a failed
    /// lookup leaves the previous step's count in place.
    /// </summary>
    int _nStepMonsterCount = 0;
    /// <summary>
    /// Running total that SetAllUnitCount adds to. Nothing in this class resets it apart from the
    /// constructor.
    /// </summary>
    int _nAllUnitCount = 0;

    public PVEInfoManager()
    {
        doingStageInfo = new stageInfo();
        m_listStep.Clear();
        m_listMapInfo.Clear();
        missionStart = false;
        _stepStart = false;
        m_curDoingStep = 0;
        _nStepMonsterCount = 0;
        _nAllUnitCount = 0;
        _dialogView = false;
        m_eventMonsterAllCount = 0;
    }

    /// <summary>
    /// Leaves the step, map and event lists null. Methods that clear or index them must not be
    /// called afterwards; only GetAllStepCount checks for null, and it returns 0 in that case.
    /// </summary>
    public void DestroyClear()
    {
        if (m_stepEventSpawn != null)
            m_stepEventSpawn.Clear();
        m_stepEventSpawn = null;

        if (m_listEventMonsterCode != null)
            m_listEventMonsterCode.Clear();
        if (m_listEventMonster != null)
            m_listEventMonster.Clear();
        m_listEventMonsterCode = null;
        m_listEventMonster = null;

        doingStageInfo = null;

        if (m_listStep != null)
            m_listStep.Clear();
        m_listStep = null;

        if (m_listMapInfo != null)
            m_listMapInfo.Clear();
        m_listMapInfo = null;

        m_monsterPreset = null;
    }

    public void Update()
    {
    }

    public int DoStep
    {
        get { return m_curDoingStep; }
        set { m_curDoingStep = value; }
    }

    public bool MISSION
    {
        get { return missionStart; }
        set { missionStart = value; }
    }

    public bool STEPSTART
    {
        get { return _stepStart; }
        set { _stepStart = value; }
    }

    public bool DIALOG
    {
        get { return _dialogView; }
        set { _dialogView = value; }
    }

    // 새로운 스테이지에 대한 정보 세팅.
    public void InitailizeInfo()
    {
        // Resets progress before the lists are refilled, so step 0 is used for the first preset
        // roll at the end of this method.
        m_curDoingStep = 0;
        missionStart = false;
        _stepStart = false;
        m_listStep.Clear();
        m_listMapInfo.Clear();

        if (GameWorld.Get()._singleTestMode) // 단일 테스트
        {
            _stageCode = GameWorld.Get()._singleTestPVEStage;
            // 시나리오 여부 유저정보에서...
            m_isScenario = GlobalUserData.Get().bSpecial;
            if (m_isScenario)
            {
                m_pveKind = PVESTAGETYPE.Scenario;
            }
            else
            {
                m_pveKind = PVESTAGETYPE.Special;
            }
            TableManager.Get().m_StageInfoTable.GetData(_stageCode, out doingStageInfo);
            // In test mode the step codes come from the stage table row itself, in table order.
            for (int i = 0; i < doingStageInfo.step.Count; i++)
            {
                stepInfo _stepInfo;
                TableManager.Get().m_StepnfoTable.GetData(doingStageInfo.step[i], out _stepInfo);
                m_listStep.Add(_stepInfo);
            }
            MonoBehaviour.print("step count " + doingStageInfo.step.Count);
        }
        else
        {
            // Regular stage data takes precedence. Special stage data is read only when no regular
            // stage info was received, and if neither is present _stageCode keeps its earlier
            // value.
            if (DataManager.Instance.m_RecvStageData.m_Stage_Info != null)
            {
                _stageCode = DataManager.Instance.m_RecvStageData.m_Stage_Info.m_nCode;
            }
			else
			{
				if (DataManager.Instance.m_RecvStageData.m_Special_Stage_Info != null)
					_stageCode = DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_nCode;
			}
			
            TableManager.Get().m_StageInfoTable.GetData(_stageCode, out doingStageInfo); // 테이블 정보는 있다 없다 여부를 파악하는것...
            // The kind is decided by which received info is present, not by the table row; steps
            // come from the server's step codes in received order.
            if (DataManager.Instance.m_RecvStageData.m_Stage_Info != null)
            {
                for (int i = 0; i < DataManager.Instance.m_RecvStageData.m_Stage_Info.m_List_Step.Count; i++)
                {
                    stepInfo _stepInfo;
                    TableManager.Get().m_StepnfoTable.GetData((long)DataManager.Instance.m_RecvStageData.m_Stage_Info.m_List_Step[i].cd, out _stepInfo);
                    m_listStep.Add(_stepInfo);
                }
                m_isScenario = true;
                m_pveKind = PVESTAGETYPE.Scenario;
            }
            else
            {
                for (int i = 0; i < DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_List_Step.Count; i++)
                {
                    stepInfo _stepInfo;
                    TableManager.Get().m_StepnfoTable.GetData((long)DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_List_Step[i].cd, out _stepInfo);
                    m_listStep.Add(_stepInfo);
                }
                m_isScenario = false;
                m_pveKind = PVESTAGETYPE.Special;
            }
            MonoBehaviour.print("step count " + m_listStep.Count);
        }

        // 스텝 정보에서 맵 정보가 추출됨.
        for (int i = 0; i < m_listStep.Count; i++)
        {
            mapInfo _mapInfo;
            TableManager.Get().m_MapInfoTable.GetData(m_listStep[i].map, out _mapInfo);
            m_listMapInfo.Add(_mapInfo);
        }
        MonoBehaviour.print("map count " + m_listMapInfo.Count);

        // 스텝에서 몬스터 프리셋 코드값으로 테이블 정보 확인함.
        GetMonsterPresetResult();
        if (m_monsterPreset != null)
            _nStepMonsterCount = m_monsterPreset.monster.Count;
        MonoBehaviour.print("monster count " + _nStepMonsterCount);
    }

    /// <summary>
    /// Restarts the same stage from step 0 without reloading steps or maps. The preset is cleared
    /// first, so a failed lookup leaves it null rather than stale.
    /// </summary>
    public void InfoReStart()
    {
        m_curDoingStep = 0;
        missionStart = false;
        _stepStart = false;
        m_monsterPreset = null;

        GetMonsterPresetResult();
        if (m_monsterPreset != null)
            _nStepMonsterCount = m_monsterPreset.monster.Count;
        MonoBehaviour.print("monster count " + _nStepMonsterCount);
    }

    public long GetStageCode()
    {
        return _stageCode;
    }

    public stageInfo GetStageInfo()
    {
        return doingStageInfo;
    }

    public List<mapInfo> GetStepMapList()
    {
        return m_listMapInfo;
    }

    /// <summary>
    /// Throws if the step index is outside the map list, for example when the list is empty.
    /// </summary>
    public mapInfo GetCurStepMapInfo()
    {
        return m_listMapInfo[m_curDoingStep];
    }

    public monsterPresetInfo GetCurStepMonsterPreset()
    {
        return m_monsterPreset;
    }

    public int GetCurrentStepMonsterCount()
    {
        return _nStepMonsterCount;
    }

    public stepInfo GetCurStepInfo()
    {
        return m_listStep[m_curDoingStep];
    }

    public int GetAllStepCount()
    {
        if (m_listStep != null)
            return m_listStep.Count;
        return 0;
    }

    /// <summary>
    /// Advances one step but clamps at the last one: with 3 steps at index 2, the index goes to 3,
    /// 3 &lt;= 3 is true, so it returns to 2. The preset and event spawns are rerolled either way.
    /// </summary>
    public void NextStepIncrease()
    {
        m_curDoingStep++;
        if (m_listStep.Count <= m_curDoingStep)
            m_curDoingStep--;

        GetMonsterPresetResult();
        if (m_monsterPreset != null)
            _nStepMonsterCount = m_monsterPreset.monster.Count;
        MonoBehaviour.print("monster count " + _nStepMonsterCount);
    }

    /// <summary>
    /// Adds to the total rather than replacing it: calls with 5 and then 3 leave 8.
    /// </summary>
    public void SetAllUnitCount(int count)
    {
        _nAllUnitCount = _nAllUnitCount + count;
    }

    public int GetAllUnitCount()
    {
        return _nAllUnitCount;
    }

    public int GetAllEventMonsterCount()
    {
        return m_eventMonsterAllCount;
    }

    /// <summary>
    /// Returns null once the index has passed the last event preset, which marks the end of the
    /// event spawns for this step.
    /// </summary>
    public monsterPresetInfo GetEventMonsterPresetInfo()
    {
        if (m_eventMonsterSpawnIndex >= m_listEventMonster.Count)
            return null;
        return m_listEventMonster[m_eventMonsterSpawnIndex];
    }

    public void IncreaseEventIndex()
    {
        m_eventMonsterSpawnIndex++;
    }

    public List<StepAddSpawn> GetEventSpawn()
    {
        return m_stepEventSpawn;
    }

    /// <summary>
    /// Picks the current step's monster preset and rebuilds the event spawn data. The three event
    /// lists are reused when they exist, so callers holding GetEventSpawn's list see it change.
    /// Test mode rolls weighted choices from the step table, while server mode takes the preset
    /// codes the server sent. The method finishes by counting event monsters, finding the boss and
    /// rewinding the spawn index, so it must run after m_curDoingStep is set.
    /// </summary>
    public void GetMonsterPresetResult()
    {

        if (m_stepEventSpawn == null)
            m_stepEventSpawn = new List<StepAddSpawn>();
        else
            m_stepEventSpawn.Clear();

        if (m_listEventMonster == null)
            m_listEventMonster = new List<monsterPresetInfo>();
        else
            m_listEventMonster.Clear();

        if (m_listEventMonsterCode == null)
            m_listEventMonsterCode = new List<long>();
        else
            m_listEventMonsterCode.Clear();

        m_stepBossCode = 0;
        if (GameWorld.Get()._singleTestMode)    // 단일에서는 이걸 사용함...
        {
            // When presetRatio is empty neither branch runs, so m_monsterPreset and
            // m_lMonsterPresetCode keep their previous values.
            if (m_listStep[m_curDoingStep].presetRatio.Count == 1)
            {
                m_lMonsterPresetCode = m_listStep[m_curDoingStep].monsterPreset[0];
                TableManager.Get().m_MonsterPresetInfoTable.GetData(m_lMonsterPresetCode, out m_monsterPreset);
            }
            else if (m_listStep[m_curDoingStep].presetRatio.Count > 1)
            {
                int maxvalue = 0;
                for (int i = 0; i < m_listStep[m_curDoingStep].presetRatio.Count; i++)
                {
                    maxvalue += m_listStep[m_curDoingStep].presetRatio[i];
                }

                // Weighted pick over the cumulative sums. With ratios [30, 70] the total is 100
                // and the roll falls in 1..99: rolls 1..30 pick preset 0 and rolls 31..99 pick
                // preset 1. If no sum is reached, the previous preset code stays.
                int randomvalue = GetRandomIndex(maxvalue);
                int check = 0;
                for (int i = 0; i < m_listStep[m_curDoingStep].presetRatio.Count; i++)
                {
                    check += m_listStep[m_curDoingStep].presetRatio[i];
                    if (randomvalue <= check)
                    {
                        m_lMonsterPresetCode = m_listStep[m_curDoingStep].monsterPreset[i];
                        break;
                    }
                }
                TableManager.Get().m_MonsterPresetInfoTable.GetData(m_lMonsterPresetCode, out m_monsterPreset);
            }
            // 이벤트 추가 몬스터 처리
            for (int i = 0; i < m_listStep[m_curDoingStep].addMonster.Count; i++)
            {
                StepAddSpawn data = new StepAddSpawn();
                data.eventType = m_listStep[m_curDoingStep].addMonster[i].info.strEvent;
                data.eventValue = m_listStep[m_curDoingStep].addMonster[i].info.nValue;
                m_stepEventSpawn.Add(data);

                int max = 0;
                for (int j = 0; j < m_listStep[m_curDoingStep].addMonster[i].ListInt.Count; j++)
                {
                    max += m_listStep[m_curDoingStep].addMonster[i].ListInt[j];
                }
                // The weights are subtracted until the roll reaches zero or below. With weights
                // [50, 50] and a total of 100, rolls 1..50 choose index 0 and rolls 51..99 choose
                // index 1. If no weight brings the roll to zero, index stays 0.
                int random = GetRandomIndex(max);
                int index = 0;
                for (int j = 0; j < m_listStep[m_curDoingStep].addMonster[i].ListInt.Count; j++)
                {
                    random -= m_listStep[m_curDoingStep].addMonster[i].ListInt[j];
                    if (random <= 0)
                    {
                        index = j;
                        break;
                    }
                }
                m_listEventMonsterCode.Add(m_listStep[m_curDoingStep].addMonster[i].ListLong[index]);
                monsterPresetInfo info = null;
                TableManager.Get().m_MonsterPresetInfoTable.GetData(m_listStep[m_curDoingStep].addMonster[i].ListLong[index], out info);
                if (info != null)
                {
                    m_listEventMonster.Add(info);
                }
            }
        }
        else
        {
            // The server fixes the preset, so no roll happens here. The step index must be valid
            // for the received step list.
            if (DataManager.Instance.m_RecvStageData.m_Stage_Info != null)
            {
                m_lMonsterPresetCode = DataManager.Instance.m_RecvStageData.m_Stage_Info.m_List_Step[m_curDoingStep].mp;
            }
            else
            {
                m_lMonsterPresetCode = DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_List_Step[m_curDoingStep].mp;
            }
            TableManager.Get().m_MonsterPresetInfoTable.GetData(m_lMonsterPresetCode, out m_monsterPreset);

            // Only special stages carry extra spawns in server mode, and each one is timed by tm.
            if (DataManager.Instance.m_RecvStageData.m_Special_Stage_Info != null)
            {
                for (int i = 0; i < DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_List_Step[m_curDoingStep].addmon.Count; i++)
                {
                    AddMonsterInfo _addMon = DataManager.Instance.m_RecvStageData.m_Special_Stage_Info.m_List_Step[m_curDoingStep].addmon[i];
                    StepAddSpawn data = new StepAddSpawn();
                    data.eventType = "time";
                    data.eventValue = _addMon.tm;
                    m_stepEventSpawn.Add(data);
                    m_listEventMonsterCode.Add(_addMon.mp);
                    monsterPresetInfo info = null;
                    TableManager.Get().m_MonsterPresetInfoTable.GetData(_addMon.mp, out info);
                    if (info != null)
                    {
                        m_listEventMonster.Add(info);
                    }
                }
            }
        }
        // Counts monsters only over presets that were found, so entries whose lookup yielded null
        // add nothing.
        m_eventMonsterAllCount = 0;
        for (int i = 0; i < m_listEventMonster.Count; i++)
        {
            m_eventMonsterAllCount += m_listEventMonster[i].monster.Count;
        }
        FindStepBoss();
        m_eventMonsterSpawnIndex = 0;
    }

    /// <summary>
    /// Event points encode when a dialog plays: step index + 1 marks a step's start, step index +
    /// 11 marks its end, and 100 marks the end of the stage. At step 0 the start point is 1 and the
    /// end point is 11. The first matching row in dictionary order wins.
    /// </summary>
    public bool IsStartDialogExist(out long cinemakey)
    {
        bool correct = false;
        cinemakey = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == m_curDoingStep + 1)
            {
                correct = true;
                cinemakey = entry.Value.cinemaInfo;
                break;
            }
        }

        return correct;
    }

    public bool IsStepEndDialogExist(out long cinemakey)
    {
        bool correct = false;
        cinemakey = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == m_curDoingStep + 11)
            {
                correct = true;
                cinemakey = entry.Value.cinemaInfo;
                break;
            }
        }

        return correct;
    }

    public bool IsEndDialogExist(out long cinemakey)
    {
        bool correct = false;
        cinemakey = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == 100)
            {
                correct = true;
                cinemakey = entry.Value.cinemaInfo;
                break;
            }
        }

        return correct;
    }

    /// <summary>
    /// Same match as IsStartDialogExist, but it also returns the row's code and a copy of its
    /// script list. listdialog stays null when nothing matches.
    /// </summary>
    public bool CheckDialogStepStart(out List<long> listdialog, out long dialogkey, out long cinemaCode)
    {
        bool correct = false;
        listdialog = null;
        dialogkey = 0;
        cinemaCode = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == m_curDoingStep + 1)
            {
                correct = true;
                listdialog = new List<long>();
                dialogkey = entry.Value.code;
                cinemaCode = entry.Value.cinemaInfo;
                for (int i = 0; i < entry.Value.script.Count; i++)
                {
                    listdialog.Add(entry.Value.script[i]);
                }
                break;
            }
        }

        return correct;
    }

    /// <summary>
    /// Matches the step-end point, which is the step index + 11.
    /// </summary>
    public bool CheckDialogStepEnd(out List<long> listdialog, out long dialogkey, out long cinemaCode)
    {
        bool correct = false;
        listdialog = null;
        dialogkey = 0;
        cinemaCode = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == m_curDoingStep + 11)
            {
                correct = true;
                listdialog = new List<long>();
                dialogkey = entry.Value.code;
                cinemaCode = entry.Value.cinemaInfo;
                for (int i = 0; i < entry.Value.script.Count; i++)
                {
                    listdialog.Add(entry.Value.script[i]);
                }
                break;
            }
        }

        return correct;
    }


    /// <summary>
    /// Matches point 100, the end of the whole stage, whatever the current step is.
    /// </summary>
    public bool CheckDialogEnd(out List<long> listdialog, out long dialogkey, out long cinemaCode)
    {
        bool correct = false;
        listdialog = null;
        dialogkey = 0;
        cinemaCode = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == _stageCode && entry.Value.point == 100)
            {
                correct = true;
                listdialog = new List<long>();
                dialogkey = entry.Value.code;
                cinemaCode = entry.Value.cinemaInfo;
                for (int i = 0; i < entry.Value.script.Count; i++)
                {
                    listdialog.Add(entry.Value.script[i]);
                }
                break;
            }
        }

        return correct;
    }

    // Test code...
    public bool TestDialog(int stageCode, int stepNumber, out List<long> listdialog, out long dialogkey)
    {
        bool correct = false;
        listdialog = null;
        dialogkey = 0;
        foreach (KeyValuePair<long, eventInfo> entry in TableManager.Get().m_eventInfoTable.dataMap)
        {
            if (entry.Value.stage == stageCode && entry.Value.point == stepNumber)
            {
                correct = true;
                listdialog = new List<long>();
                dialogkey = entry.Value.code;
                for (int i = 0; i < entry.Value.script.Count; i++)
                {
                    listdialog.Add(entry.Value.script[i]);
                }
                break;
            }
        }

        return correct;
    }

    /// <summary>
    /// A monster counts as a boss when its table rank is 2. Entries whose monster lookup yields
    /// null are skipped.
    /// </summary>
    public bool CheckBoss()
    {
        bool result = false;
        if (m_monsterPreset == null)
            return false;

        foreach (longint entry in m_monsterPreset.monster)
        {
            monsterInfo _monInfo;
            TableManager.Get().m_MonsterInfoTable.GetData(entry.lValue, out _monInfo);
            if (_monInfo != null)
            {
                if (_monInfo.rank == 2)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    // 보스 몬스터가 없을수도 있고
    public long GetBossCode()
    {
        long result = 0;

        if (m_monsterPreset == null)
            return 0;

        foreach (longint entry in m_monsterPreset.monster)
        {
            monsterInfo _monInfo;
            TableManager.Get().m_MonsterInfoTable.GetData(entry.lValue, out _monInfo);
            if (_monInfo != null)
            {
                if (_monInfo.rank == 2)
                {
                    result = entry.lValue;
                    break;
                }
            }
        }
        return result;
    }

    // 몇번째 자리에 들어가는지
    public int GetBossPos()
    {
        int result = 0;
        foreach (longint entry in m_monsterPreset.monster)
        {
            monsterInfo _monInfo;
            TableManager.Get().m_MonsterInfoTable.GetData(entry.lValue, out _monInfo);
            if (_monInfo != null)
            {
                if (_monInfo.rank == 2)
                {
                    result = entry.nValue;
                    break;
                }
            }
        }
        return result;
    }


    // 몬스터 프리셋 결정 되었을때 부름
    public void FindStepBoss()
    {
        if (m_monsterPreset == null)
            return;

        foreach (longint entry in m_monsterPreset.monster)
        {
            monsterInfo _monInfo;
            TableManager.Get().m_MonsterInfoTable.GetData(entry.lValue, out _monInfo);
            if (_monInfo != null)
            {
                if (_monInfo.rank == 2)
                {
                    m_stepBossCode = entry.lValue;
                    break;
                }
            }
        }
        for (int i = 0; i < m_listEventMonster.Count; i++)
        {
            foreach (longint entry in m_listEventMonster[i].monster)
            {
                monsterInfo _monInfo;
                TableManager.Get().m_MonsterInfoTable.GetData(entry.lValue, out _monInfo);
                if (_monInfo != null)
                {
                    if (_monInfo.rank == 2)
                    {
                        m_stepBossCode = entry.lValue;
                        break;
                    }
                }
            }
        }
    }

    public long GetStepBossCode()
    {
        return m_stepBossCode;
    }

    // PVE 시나리오 여부 판단
    public bool IsPVEScenario()
    {
        return m_isScenario;
    }

    public PVESTAGETYPE GetPVEKind()
    {
        return m_pveKind;
    }

    /// <summary>
    /// Unity's integer Range includes the minimum and excludes the maximum, so the result lies in
    /// 1..maxcount-1. For example, 100 gives 1..99.
    /// </summary>
    public int GetRandomIndex(int maxcount)
    {
        int nRandom = 0;

        nRandom = UnityEngine.Random.Range(1, maxcount); // Include Min, Exclude Max...

        return nRandom;
    }
}
