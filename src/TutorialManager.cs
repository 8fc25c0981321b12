/*
 * Drives a scripted tutorial: each step is a named event handed to UIEffPlayerManager, and the
 * manager tracks the current step number, the step to auto-play next, whether a tutorial is
 * running and whether it is in the expansion range. On Awake it becomes the static instance and
 * fills the UIEffAllSaveData singleton from an XML resource. Outside code advances the flow
 * through CheckTutorial (entry points and skip requests), DialogFinish (dialog keys) and
 * AutoPlayTutorial (the stored next step), all of which end in LoadTuto. Each frame, Update ticks
 * the effect player and, while a tutorial runs, fires at most one queued time event.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
    private Queue<string> m_log = new Queue<string>();

    public UILabel m_logLabel;

    /// <summary>
    /// Holds the last component to run Awake, so Get returns null until one has woken.
    /// </summary>
    private static TutorialManager instance;

    private bool isPlayTuto = false;
    private bool m_expansion = false;

    private int nowTutoIndex = 0;

    private string lastTutoName = string.Empty;
    private string nextTutoName = string.Empty;

    /// <summary>
    /// Only values 1 to 3 change the skip path in CheckTutorial; -1, 0 and any other value fall
    /// through to the step-number table.
    /// </summary>
    public int isIngame = -1;

    [HideInInspector]
    public string MyHero = "0,0,0";
    [HideInInspector]
    public string MyUnit = string.Empty;
    [HideInInspector]
    public string UserName = "NONE";

    [HideInInspector]
    public string EnemyHero = "0,0,0";
    [HideInInspector]
    public string EnemyUnit = string.Empty;
    [HideInInspector]
    public string EnemyName = "NONE";
    
    [HideInInspector]
    public string MyTowerCode = "0";
    [HideInInspector]
    public string EnemyTowerCode = "0";

    public bool okpop = false;

    void Awake()
    {
        // The instance is set and the effect player cleared before the XML is read, so effects are
        // never played against stale data.
        instance = this;

        UIEffPlayerManager.Get().Clear();
        
        // A fresh object is deserialized and its _Save_list copied into the shared singleton. If
        // the resource is missing, the empty list of the new object is what gets copied.
        UIEffAllSaveData data = new UIEffAllSaveData();
        ResourcesReadXml<UIEffAllSaveData>(ref data);
        UIEffAllSaveData.Get().Copy(data._Save_list);
    }

    public static TutorialManager Get()
    {
        return instance;
    }

    /// <summary>
    /// Returns true only while a tutorial runs outside expansion mode. Expansion returns true only
    /// when both flags are set, so between them exactly one is true whenever isPlayTuto is set.
    /// </summary>
    public bool isPlay()
    {
        if( m_expansion )
        {
            return false;
        }

        return isPlayTuto;
    }

    public void SetExpansion( bool how )
    {
        m_expansion = how;
    }

    public bool Expansion()
    {
        if (m_expansion && isPlayTuto)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears only the running flag. The step index, next name and expansion flag stay as they
    /// were, which is why init exists for a full reset.
    /// </summary>
    public void EndTuto()
    {
        isPlayTuto = false;

        if (GpgButton.Get() != null)
        {
            GpgButton.Get().ButtonSetActive(true);
        }

        if (TutorialUi.Get() != null)
        {
            TutorialUi.Get().m_skip.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves m_expansion and skipButtonOff untouched, so a caller that needs a clean base tutorial
    /// must also call SetExpansion(false).
    /// </summary>
    public void init()
    {
        isPlayTuto = false;
        lastTutoName = string.Empty;
        nextTutoName = string.Empty;
        nowTutoIndex = 0;
        m_timeEvent.Clear();
    }

    //해당 파일을 로드하여 값을 data 변수에 입력
    public void ResourcesReadXml<T>(ref T data)
    {
        TextAsset textAsset = (TextAsset)Resources.Load("Data/tutorialData");
        if (textAsset == null)
            return;

        StringReader strReader = new StringReader(textAsset.ToString());
        if (strReader == null)
            return;

        //데이터 Xml변환
        XmlSerializer serializer = new XmlSerializer(data.GetType());
        data = (T)serializer.Deserialize(strReader);
        strReader.Close();
    }

    // Update is called once per frame
    void Update()
    {
        UIEffPlayerManager.Get().Compute();

        // Together the two checks let the loop run whenever isPlayTuto is true, in base and
        // expansion mode alike.
        if (!isPlay() && !Expansion())
        {
            return;
        }

        if( m_timeEvent.Count > 0 )
        {
            // Elapsed play time in milliseconds is split into minutes and seconds and then
            // rejoined. For example, 125000 ms gives 2 min and 5 s, so nowCompSec is 125, which
            // equals the milliseconds divided by 1000 and truncated.
            int gameTime = ((GameWorld.Get().GetGameManager().GetInGameTime()) - GameWorld.Get().GetGamePlayProcessTime());
            int gameMin = (gameTime / 60000);
            int gameSec = (gameTime % 60000) / 1000;

            //초로 대기열 체크 
            int nowCompSec = gameMin * 60 + gameSec;
            
            // An entry qualifies while nowCompSec is at or below its sec. The loop breaks after
            // the first hit because RemoveAt shifts later entries, so at most one event plays per
            // frame.
            for( int i = 0; i < m_timeEvent.Count; i++  )
            {
                //실행되지 않았는데
                if (m_timeEvent[i].isplay == 0 &&
                    nowCompSec <= m_timeEvent[i].sec)
                {
                    //싱행하겠다.
                    m_timeEvent[i].isplay = 1;
                    UIEffPlayerManager.Get().play(m_timeEvent[i].eventName);
                    m_timeEvent.RemoveAt(i);
                    break;
                }
            }
        }

    }

    public static int hero1 = 1010200;
    public static int hero2 = 1006200;
    public static int hero2_token = 6006200;

    public static int unit1 = 2001101;
    public static int unit2 = 2002101;
    public static int unit3 = 2015101;
    public static int unit4 = 2003101;


    /// <summary>
    /// Plays the named event and marks the tutorial as running. It then updates the step index,
    /// next name and expansion flag from the name, reports milestone names to AdJustManager and
    /// sets the skip button. Every other entry point funnels through here.
    /// </summary>
    public void LoadTuto(string name)
    {
        // Deck sort options are reset on every step load.
        OptionManager.Sort_DeckMode_Unit = 1;
        OptionManager.Sort_DeckMode_Unit_UP = true;
        if (TutorialUi.Get() != null)
        {
            TutorialUi.Get().nowTutoName = name;
        }

        UIEffPlayerManager.Get().play(name);

        lastTutoName = name;
        isPlayTuto = true;

        if (GpgButton.Get() != null)
        {
            GpgButton.Get().ButtonSetActive(false);
        }

        //이벤트명으로 비교하므로 영문으로 해야한다.
        if (name.Contains("tuto"))
        {
            int outnow = 0;
            if (int.TryParse(name.Replace("tuto", string.Empty), out outnow))
            {
                //확장튜토
                if (outnow >= 101)
                {
                    SetExpansion(true);
                }

                nowTutoIndex = outnow;
                nextTutoName = "tuto" + (nowTutoIndex + 1);
            }
        }

        //첫튜토가 시작될때(계정생성)
        if (name.Equals("tuto8"))
        {
            if(AdJustManager.Get() != null)
            {
                AdJustManager.Get().SetEventDic("Tutorial1_Complete", 0);
            }
        }
        //2튜토가 시작될때()
        else if (name.Equals("tuto19"))
        {
            if (AdJustManager.Get() != null)
            {
                AdJustManager.Get().SetEventDic("Tutorial2_Complete", 0);
            }
        }
        else if (name.Equals("tuto38") || name.Equals("tuto39"))
        {
            if (AdJustManager.Get() != null)
            {
                AdJustManager.Get().SetEventDic("Tutorial3_Complete", 0);
            }
        }

        // The button is shown unless an earlier step latched skipButtonOff. The listed names then
        // hide it and set the latch, but only when TutorialUi exists.
        if (TutorialUi.Get() != null && !skipButtonOff)
        {
            TutorialUi.Get().m_skip.SetActive(true);
        }

        if(name.Equals("tuto38") || name.Equals("tuto39")
            || name.Equals("tuto34")
            || name.Equals("tuto116")
            || name.Equals("tuto134")
            || name.Equals("tuto158"))
        {
            if (TutorialUi.Get() != null)
            {
                TutorialUi.Get().m_skip.SetActive(false);
                skipButtonOff = true;
            }
        }
        // Set on every load, and nothing in this class clears it.
        okpop = true;
    }

    /// <summary>
    /// Records the step and its successor the same way LoadTuto does, but plays nothing, touches no
    /// UI and never changes the expansion flag.
    /// </summary>
    public void SetNext(string name)
    {
        lastTutoName = name;
        isPlayTuto = true;

        if (name.Contains("tuto"))
        {
            int outnow = 0;
            if (int.TryParse(name.Replace("tuto", string.Empty), out outnow))
            {
                //올 튜토리얼 완료시에는 nextTutoName의 name을 변경하면 강제로 확장튜토가 진행된다.
                nowTutoIndex = outnow;
                nextTutoName = "tuto" + (nowTutoIndex + 1);
            }
        }
    }

    public string GetNextTutoName()
    {
        string nextname = string.Empty;

        return nextname;
    }

    public int GetNowTutoIndex()
    {
        return nowTutoIndex;
    }
    /// <summary>
    /// Unlike LoadTuto, this stores "tuto"+index itself, not index+1, as the next name. With 40,
    /// for example, AutoPlayTutorial would then load "tuto40".
    /// </summary>
    public int SetNowTutoIndex(int index)
    {
        nextTutoName = ("tuto" + index);
        return nowTutoIndex = index;
    }
    
    //튜토리얼을 체크해 다음 튜토리얼 로드를 시작한다.
    // 명령한 index의 튜토순번 실행 하며 
    //돌아갈 튜토 인덱스를 지정
    public string CheckTutorial(int num)
    {
        //101턴 부터는 확장튜토리얼이 된다.
        if (num >= 101)
        {
            SetExpansion(true);
            skipButtonOff = false;
        }

        string tutoName = "tuto0";

        //튜토리얼 스킵명령을 받았다면
        if( skipTuto )
        {
            //인게임 스킵일때 //0 인게임아님 1 무덤이 국왕2 복구국왕
            if (isIngame > 0 && isIngame < 4)
            {
                switch (isIngame)
                {
                    case 1:
                        tutoName = "tuto8";
                        SetTutorialStart(8);
                        skipButtonOff = true;
                        break;
                    case 2:
                        tutoName = "tuto19";
                        SetTutorialStart(18);
                        skipButtonOff = false;
                        break;
                    case 3:
                        tutoName = "tuto38";
                        SetTutorialStart(38);
                        break;
                }
            }
            else
            {
                // The skip target comes from the current step. For example, index 20 falls under
                // 34, so it loads "tuto34" with SetTutorialStart(34). Index 100 loads "tuto40"
                // without resetting data, and an index above 176 keeps "tuto0".
                if (nowTutoIndex < 8)
                {
                    tutoName = "tuto8";
                    SetTutorialStart(8);
                    skipButtonOff = true;
                }
                else if (nowTutoIndex < 18)
                {
                    tutoName = "tuto19";
                    SetTutorialStart(18);
                    skipButtonOff = false;
                }
                else if (nowTutoIndex < 34)
                {
                    tutoName = "tuto34";
                    SetTutorialStart(34);
                    skipButtonOff = true;
                }
                else if (nowTutoIndex < 36)
                {
                    tutoName = "tuto38";
                    SetTutorialStart(38);
                }
                else if (nowTutoIndex <= 99)
                {
                    tutoName = "tuto39";
                    SetTutorialStart(39);
                }
                else if (nowTutoIndex <= 100)
                {
                    tutoName = "tuto40";
                }
                else if (nowTutoIndex <= 134)
                {
                    tutoName = "tuto134";
                    skipButtonOff = true;
                }
                else if (nowTutoIndex <= 158)
                {
                    tutoName = "tuto158";
                    skipButtonOff = true;
                }
                else if (nowTutoIndex <= 176)
                {
                    tutoName = "endSkip";
                }
            }

            // The flag is cleared before LoadTuto so that a nested CheckTutorial call cannot
            // repeat the skip.
            skipTuto = false;
            LoadTuto(tutoName);
            return tutoName;
        }
        //튜토리얼을 건너뛰고 바로 시작하려면
        else if (skipTutoDirect)
        {
            skipTutoDirect = false;
            tutoName = "tuto39";
            LoadTuto(tutoName);
            return tutoName;
        }
        else if (skipTutoDirect2)
        {
            skipTutoDirect2 = false;
            tutoName = "chitskip";
            LoadTuto(tutoName);
            return tutoName;
        }

        switch (num)
        {
            case 102:
                tutoName = "tuto102";
                skipButtonOff = false;
                LoadTuto(tutoName);
                return tutoName;
            case 136:
                tutoName = "tuto136";
                skipButtonOff = false;
                LoadTuto(tutoName);
                return tutoName;
            case 160:
                tutoName = "tuto160";
                skipButtonOff = false;
                LoadTuto(tutoName);
                return tutoName;
            case 177:
                SetExpansion(false);
                // Ends expansion without loading anything. Because isPlayTuto stays as it was,
                // Update keeps servicing time events while it is true.
                return "none";
            case 158:
                tutoName = "tuto160";
                skipButtonOff = true;
                LoadTuto(tutoName);
                TutorialUi.Get().m_skip.SetActive(false);
                return tutoName;
            case 134:
                tutoName = "tuto136";
                skipButtonOff = true;
                LoadTuto(tutoName);
                TutorialUi.Get().m_skip.SetActive(false);
                return tutoName;
            // The first call turns expansion on and loads "tuto100". A later call with 100, while
            // a tutorial is still running, loads "tuto102" instead.
            case 100:
                if (!Expansion())
                {
                    SetExpansion(true);
                    tutoName = "tuto100";
                    skipButtonOff = true;
                    LoadTuto(tutoName);
                    return tutoName;
                }
                else
                {
                    tutoName = "tuto102";
                    skipButtonOff = true;
                    LoadTuto(tutoName);
                    return tutoName;
                }
            //게임컷 초기화
            case 0:
                tutoName = "tuto0";
                skipButtonOff = true;
                if (AdJustManager.Get() != null)
                {
                    AdJustManager.Get().SetEventDic("game_cut", 0);
                }
                break;
            case 8:
                tutoName = "tuto" + num;
                skipButtonOff = true;
                break;
            //계정생성 후 
            case 7://계정생성과 첫게임시작 /인게임튜토시작과  18/19
                // Uses the stored index rather than num. For example, after "tuto7" the index is
                // 7, so this loads "tuto8".
                tutoName = "tuto" + (nowTutoIndex + 1);
                skipButtonOff = false;
                break;
            case 19://디펜드
                //계정생성과 첫게임시작 /인게임튜토시작과  18/19
                tutoName = "tuto" + (num);
                skipButtonOff = false;
                break;
            case 18://프로세스모드 시작 새로운 카테고리
                tutoName = "tuto" + (nowTutoIndex + 1);
                skipButtonOff = false;
                break;
            case 34://2튜 다음
                tutoName = "tuto" + num;
                LoadTuto(tutoName);
                nextTutoName = "tuto36";//35턴 이벤트가 실행되지 않고 바로게임씬으로 이동하기 때문에 오류가 난다.
                skipButtonOff = true;
                return tutoName;
            case 37://프로세스모드 수동인계기
                tutoName = "tuto" + (num + 1);
                break;
            //튜토리얼 완료후 39 메인
            case 99://인계기 시전 후
                tutoName = "tuto38";
                break;
            case 101:
                tutoName = "tuto" + (nowTutoIndex + 1);
                skipButtonOff = true;
                break;
        }

        // Numbers without a case fall through with "tuto0" and load it.
        LoadTuto(tutoName);

        return tutoName;
    }

    /// <summary>
    /// Uses isPlay, so nothing auto-advances during expansion mode. There, steps move on only
    /// through explicit CheckTutorial or DialogFinish calls.
    /// </summary>
    public void AutoPlayTutorial()
    {
        if (!isPlay())
        {
            return;
        }

        LoadTuto(nextTutoName);
    }


    /// <summary>
    /// Maps a finished dialog key to the next step. Most keys load "tuto" plus key+1, and a few
    /// load named events. The local tutoName is never returned.
    /// </summary>
    public void DialogFinish(long key)
    {
        string tutoName = "tuto0";

        switch (key)
        {
            case 6:
                LoadTuto("tuto7");
                break;
            case 12:
                LoadTuto("tuto13");
                break;
            case 14:
                LoadTuto("tuto15");
                break;
            case 16:
                LoadTuto("첫전투스킬사용");
                break;
            case 17:
                // The index is set before loading because LoadTuto leaves it unchanged for a
                // non-"tuto" name.
                nowTutoIndex = 8;
                tutoName = "타워타겟";
                LoadTuto(tutoName);
                break;
            case 21:
                LoadTuto("tuto22");
                break;
            case 29:
                LoadTuto("tuto30");
                break;
            case 69:
                LoadTuto("tuto39");
                break;
            case 77:
                LoadTuto("tuto40");
                break;
            case 100:
                LoadTuto("계정생성후겜시작");
                break;
            case 102:
                LoadTuto("tuto103");
                break;
            case 106:
                LoadTuto("tuto107");
                break;
            case 108:
                LoadTuto("tuto109");
                break;
            case 112:
                LoadTuto("tuto113");
                break;
            case 116:
                LoadTuto("tuto117");
                break;
            case 120:
                LoadTuto("tuto121");
                break;
            case 125:
                LoadTuto("tuto126");
                break;
            case 131:
                LoadTuto("tuto132");
                break;
            case 136:
                LoadTuto("tuto137");
                break;
            case 142:
                LoadTuto("tuto143");
                break;
            case 147:
                LoadTuto("tuto148");
                break;
            case 160:
                LoadTuto("tuto161");
                break;
            case 167:
                LoadTuto("tuto168");
                break;
            case 172:
                LoadTuto("tuto173");
                break;
            case 187:
                LoadTuto("2전투2번영웅생성");
                // Set after loading the named event, which itself cannot move the index.
                nowTutoIndex = 18;
                break;
            case 192:
                LoadTuto("3전투회복존이동");
                break;
            case 194:
                LoadTuto("3전투소환변경");
                nowTutoIndex = 37;
                break;
            case 210:
                LoadTuto("tuto105");
                break;
            case 1000:
                tutoName = "tuto1";
                LoadTuto(tutoName);
                break;
            case 1001:
                tutoName = "타워타겟";
                LoadTuto(tutoName);
                break;

            //튜토리얼 일때만 작동하도록 설정
            default:
                // Unlisted keys advance to nextTutoName, but only during a base tutorial, as
                // AutoPlayTutorial requires.
                AutoPlayTutorial();
                break;
        }
    }

    /// <summary>
    /// Latch that LoadTuto reads to keep the skip button hidden. It is set by the milestone names
    /// and by several CheckTutorial branches, and cleared only in CheckTutorial.
    /// </summary>
    bool skipButtonOff = false;
    /// <summary>
    /// Public request flags. Each is consumed and reset by the next CheckTutorial call, with
    /// skipTuto taking priority over the two direct flags.
    /// </summary>
    public bool skipTuto = false;
    public bool skipTutoDirect = false;
    public bool skipTutoDirect2 = false;

    /// <summary>
    /// 로비에서 바로 시작시 step에는 영웅선택을 했다면 0, 덱선택까지 1을넣도록
    /// </summary>
    public void SetTutorialStart(int step)
    {
        if (step <= 19)
        {
            step = 0;
        }
        else if (step >= 34 && step <= 37)
        {
            step = 1;
        }
        else if (step <= 99)
        {
            step = 1;
        }
        DataManager.Instance.m_RecvUserData.SetTutorialData(step);
        DataManager.Instance.m_RecvDeckData.SetTutorialData(step);
        DataManager.Instance.m_RecvHeroData.SetTutorialData(step);
        DataManager.Instance.m_RecvUnitData.SetTutorialData(step);
    }

    /// <summary>
    /// A pending time-triggered event. Update plays it once and removes it from the list.
    /// </summary>
    public class TimeEvent
    {
        public int sec;             //실행상대 게임 진행 시간(초)
        public int isplay;          //실행여부
        public string eventName;    //이벤트명
        public TimeEvent()
        {
            sec = 0;
            eventName = string.Empty;
            isplay = 0;
        }
    }

    /// <summary>
    /// Emptied by init and appended to by SetTimeEvent. Update removes entries one at a time as
    /// they fire.
    /// </summary>
    List<TimeEvent> m_timeEvent = new List<TimeEvent>();

    //0은 아무 초기화는 없이 이벤트 실행시
    public void SetTimeEvent(int _t, string _eventName)
    {
        TimeEvent temp = new TimeEvent();
        temp.sec = _t;
        temp.eventName = _eventName;
        m_timeEvent.Add(temp);
    }
}
