/*
 * Runs scripted sequences of UI and in-game steps, with one list of steps for each scene object,
 * advancing them frame by frame. Add stores the source lists. Play resolves each object path to a
 * live GameObject and copies every step into a fresh runtime entry. Compute is called repeatedly
 * and moves each entry through its steps. Each Compute call runs at most one step per entry:
 * instant steps move the entry's cursor on at once, while waits, eases and conditional steps keep
 * it in place until they finish. Elapsed time between calls comes from Time.time, and Play sets
 * the starting point.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds two lists: the source lists passed to Add, and the runtime entries built from them by
/// Play. Each entry keeps its own step cursor (action_num), its resolved object and per-step
/// progress fields. Play creates new EffPlay objects and copies no progress fields into them, so
/// Clear followed by Play rebuilds a run from the stored source. Only the load-type constants and
/// the layer helper are static, so separate instances run independent sequences.
/// </summary>
public class UIEffEditorPlayer
{

    /// <summary>
    /// Compute checks for this value. An entry of this type whose object did not resolve drops one
    /// step per call without running it, until its list is used up.
    /// </summary>
    public static readonly int OBJ_TYPE_NOMAL_LOAD = 0;
    /// <summary>
    /// Any load type other than OBJ_TYPE_NOMAL_LOAD, such as this one, lets steps run while the
    /// entry's object is null. Steps that find their target through a path in funtion_name and
    /// FindObjectLink work this way. Steps that touch the entry's own object still need it set.
    /// </summary>
    public static readonly int OBJ_TYPE_DIRECT_LOAD = 1;

    /// <summary>
    /// Compute compares each step's stored int action with these members cast to int, so the
    /// numbers select a case, not the names. Changing a number changes what existing step data with
    /// that number does. A value outside 0 to 55 matches no case, so action_num never moves and the
    /// entry keeps that step forever.
    /// </summary>
    public enum UI_EFF_ACTION
    {
        NONE_ACTION = 0,                            // 작동 안시키기
        WAIT_ACTION = 1,                            // 대기
        ACTIVE_ACTION = 2,                          // 오브젝트 On
        INACTIVE_ACTION = 3,                        // 오브젝트 Off
        CALL_FUNTION_NP_ACTION = 4,                 // 오브젝트 함수 호출
        CALL_FUNTION_1P_ACTION = 5,                 // 오브젝트 함수 호출 run(int)
        CALL_FUNTION_2P_ACTION = 6,                 // 오브젝트 함수 호출 run(int, int)
        TWEEN_ALPHA_RESET = 7,                      // 알파 reset
        PANEL_MODIFY_DEPTH = 8,                     // Panel 깊이 수정
        MODIFY_DEPTH = 9,                           // UIWidget 깊이 수정
        MOVE_POSITION = 10,                         // 위치 수정
        CALL_EVENT = 11,                            // Play 함수 재귀호출
        CHANGE_LABEL = 12,                          // 라벨 변경(Local)
        CLONE_PREFAB = 13,                          // 프리팹 복제 (Event >  index:자신에게 복제되는 경로 funtion_name:복제되는 경로 코네임:복제된 오브젝트 이름)
        DIRECT_PATH_DESTORY_PREFAB = 14,            // 프리팹 삭제 (Event > function_name:삭제 대상 경로)
        DIRECT_PATH_CHANGE_DEPTH = 15,              // UIWidget 깊이 수정 (index:깊이 funtion_name:경로)
        START_STORY = 16,                           // CommunityTextBox 출력.
        CLICK_EVENT_HOOK = 17,                      // 버튼 클릭 이벤트 > index:이벤트 넘겼을시 0 아니면나머지 function_name:이벤트명 function_name2:후킹함수명
        DELETE_CLICK_EVENT_HOOK = 18,               // 버튼 클릭 이벤트 > index:이벤트 넘겼을시 0 아니면나머지 function_name:이벤트명 function_name2:후킹함수명
        OBJECT_MOVE_POSITION = 19,                  // 현재 오브젝트를 원하는 오브젝트 위치 이동. index:타입(2d3d, 1:3dui->2d) function_name:경로
        START_SCENE = 20,                           // 씬 로딩 function_name 씬명
        INGAME_SETTING = 21,                        // 인게임 세팅 function_name: 영웅 코드 
        INGAME_PLAY_STOP = 22,                      // 인게임 플레이 정지 관련 index:타입 0일시 정지 1일시 재시작
        CHANGE_ROTATION = 23,                        // 회전
        CHANGE_SPRITE_NAME = 24,                    // sprite name 출력
        TUTORIAL_END = 25,                          // 튜토리얼 끝
        CALL_FUNTION_3P_ACTION = 26,                // 오브젝트 함수 호출 run(int, int, int)
        CHANGE_OBJECT_LAYER = 27,                   // 오브젝트 레이어 변경
        CALL_FUNTION_1P_GAMEOBJECT = 28,            // 오브젝트 함수 호출 run(GameObject)
        DIRECT_PATH_CHANGE_PANEL_DEPTH = 29,        // 패널 깊이 수정 
        CHANGE_SCALE = 30,                          // scale 수정
        CHANGE_POS_CURVE = 31,                      // 위치 수정 curve function name
        TWEEN_COLOR_RESET = 32,                     // tween color 추가
        DIRECT_PATH_CHANGE_SCALE = 33,              // 지정 오브젝트의 스케일 변경
        CALL_FUNTION_1P_STR_ACTION = 34,            // 오브젝트 함수 호출 run(string)
        NOTIFY_EVENT_HOOK = 35,                     // 인게임노티 발생시점 > index:이벤트 넘겼을시 0 아니면나머지 function_name:이벤트명 function_name2:후킹함수명
        DELETE_NOTIFY_EVENT_HOOK = 36,              // 인게임노티 발생시점 > index:이벤트 넘겼을시 0 아니면나머지 function_name:이벤트명 function_name2:후킹함수명
        CALL_FUNTION_1P_BOOL_ACTION = 37,           // 오브젝트 함수 호출 run(bool)
        INSERT_DEPTH = 38,                          // 깊이 덮어 씌우기
        CHANGE_LABEL_DIRECT = 39,                    // TEXT 바로 블러오기
        CHANGE_SPRITE_COLOR_TINT = 40,              // sprite color tint
        RELOAD_OBJECT = 41,                         // 연결된 오브젝트 리로드
        CHANGE_SPRITE = 42,                         // sprite name 출력
        INGAME_TARGET_ATTACK = 43,                  // 인게임 TARGET 공격
        INGAME_TARGET_SKILL1 = 44,                  // 인게임 TARGET 특수기
        INGAME_BLOCK_SKILL = 45,                    // 튜토리얼 스킬 블락
        INGAME_UNBLOCK_SKILL = 46,                  // 튜토리얼 스킬 언블락
        INGAME_BLOCK_MOVE_TOUCH = 47,               // 튜토리얼 플레이어 조작 루틴 블락
        INGAME_UNBLOCK_MOVE_TOUCH = 48,             // 튜토리얼 플레이어 조작 루틴 언블락
        INGAME_UNBLOCK_AI = 49,                     // 튜토리얼 AI 블럭제거
        INGAME_EVENT_RESERVATION = 50,              // 시간 단위 이벤트
        /// <summary>
        /// Compute holds this step until the object's local x and y are each within 1 unit of
        /// f_value1 and f_value2. It then dispatches funtion_name either to TutorialManager or to
        /// UIEffPlayerManager.
        /// </summary>
        INGAME_HERO_POS_EVENT = 51,
        /// <summary>
        /// Compute sets both the minimum and maximum recognition range parameters of the object's
        /// entity to 0.
        /// </summary>
        INGAME_HERO_ATK_RANGE_DELETE = 52,
        /// <summary>
        /// Compute holds this step until one of two things happens. If the entity's HP percentage
        /// falls to f_value1 or below, it dispatches funtion_name. If the game-time value reaches
        /// f_value2, it advances without dispatching.
        /// </summary>
        INGAME_HERO_CHECK_HP = 53,
        /// <summary>
        /// Compute sets the entity's maximum recognition range parameter to 12000 and its minimum
        /// to 0.
        /// </summary>
        INGAME_HERO_ATK_RANGE_SET = 54,
        /// <summary>
        /// Compute polls this step itself until a whole-second value built from the game manager's
        /// times reaches f_value1, then dispatches funtion_name. INGAME_EVENT_RESERVATION instead
        /// hands its time to TutorialManager and moves on at once.
        /// </summary>
        INGAME_EVENT_RESERVATION2 = 55,
    }

    /// <summary>
    /// _Player is created by its field initializer, but _Play_list stays null until Add runs, so
    /// Play has to be called after Add.
    /// </summary>
    public UIEffEditorPlayer()
    {

    }

    /// <summary>
    /// Keeps a reference to the caller's list, not a copy, so changes the caller makes before Play
    /// are seen by Play. Nothing runs until Play turns the list into runtime entries.
    /// </summary>
    public void Add(List<EffListData> Eff_list)
    {
        _Play_list = Eff_list;
    }

    /// <summary>
    /// Empties each runtime entry's step list and then the entry list itself. After this, Compute
    /// finds no entries and returns true without doing anything until Play fills the list again.
    /// The source list from Add is kept, so a later Play rebuilds the same run from the start.
    /// </summary>
    public void Clear()
    {
        for (int bstack0 = 0; bstack0 < _Player.Count; bstack0++)
        {
            _Player[bstack0].action_list.Clear();
        }
        _Player.Clear();
    }

    /// <summary>
    /// Resolves a slash-separated hierarchy path to a GameObject, or returns null. Everything
    /// before the last slash goes to GameObject.Find, which only finds active objects. The last
    /// segment is looked up with Transform.Find under that result, which also reaches inactive
    /// children. For example "Root/Panel/Button" splits into "Root/Panel" and "Button", so a hidden
    /// Button under an active Panel is still found.
    /// </summary>
    public GameObject FindObjectLink(string path)
    {
        GameObject obj = null;
        GameObject newObj = null;

        // String.Split always returns at least one token, so an empty path gives a single empty
        // token and takes the single-token branch below.
        string[] tokens = path.Split(new char[] { '/' });

        string object_name_path = string.Empty;
        string final_path = string.Empty;

        // 마지막 경로를 찾는다.
        for (int bstack0 = 0; bstack0 < tokens.Length - 1; bstack0++)
        {
            // The loop stops one token short of the end and puts a slash before every token except
            // the first. For "A/B/C" it builds "A/B" and leaves "C" for final_path.
            if (bstack0 != 0)
            {
                object_name_path += "/";
            }
            object_name_path += tokens[bstack0];
        }

        // 마지막의 오브젝트명 세팅
        if (tokens.Length > 0)
        {
            final_path = tokens[tokens.Length - 1];
        }

        // With a single token the parent part is empty, so the whole name goes to GameObject.Find.
        // That name must therefore belong to an active object.
        if (tokens.Length == 1)
        {
            newObj = GameObject.Find(final_path);
            object_name_path = final_path;
        }
        else
        {

            // If the parent path finds nothing, obj is null, newObj keeps its null, and the method
            // returns null.
            obj = GameObject.Find(object_name_path);

            if (obj != null)
            {
                // The last token contains no slash, so only a direct child of the parent can match
                // here.
                Transform obj_tr = obj.transform.Find(final_path);
                if (obj_tr == null)
                {
                    newObj = null;
                }
                else
                {
                    newObj = obj_tr.gameObject;
                }
            }
        }

        return newObj;
    }

    /// <summary>
    /// Builds one runtime entry per source item: it resolves the item's obj_path now, copies the
    /// load type, and copies each step's two names, nine values and curve into a new EffPlay.
    /// Entries are appended to _Player, not replacing what is there, so calling Play twice without
    /// Clear runs the sequence twice side by side. Objects are resolved only once here. A later
    /// change in the scene is picked up only by a RELOAD_OBJECT step.
    /// </summary>
    public void Play()
    {
        for (int bstack0 = 0; bstack0 < _Play_list.Count; bstack0++)
        {
            // The path is stored next to the resolved object so RELOAD_OBJECT can resolve it again
            // later. An object that cannot be found at this moment is stored as null.
            EffPlayListData play_list_data = new EffPlayListData(FindObjectLink(_Play_list[bstack0].obj_path), _Play_list[bstack0].obj_path);

            play_list_data.obj_type = _Play_list[bstack0].objType;

            for (int bstack1 = 0; bstack1 < _Play_list[bstack0].action_list.Count; bstack1++)
            {
                // Progress fields such as init, f_dest_value1, f_dest_value7, start and end are
                // not copied. They begin at whatever a new EffPlay holds, and the source steps are
                // not touched by Compute.
                EffPlay e_play = new EffPlay();
                e_play.funtion_name = _Play_list[bstack0].action_list[bstack1].funtion_name;
                e_play.funtion_name2 = _Play_list[bstack0].action_list[bstack1].funtion_name2;
                e_play.action = _Play_list[bstack0].action_list[bstack1].action;
                e_play.f_value1 = _Play_list[bstack0].action_list[bstack1].f_value1;
                e_play.f_value2 = _Play_list[bstack0].action_list[bstack1].f_value2;
                e_play.f_value3 = _Play_list[bstack0].action_list[bstack1].f_value3;
                e_play.f_value4 = _Play_list[bstack0].action_list[bstack1].f_value4;
                e_play.f_value5 = _Play_list[bstack0].action_list[bstack1].f_value5;
                e_play.f_value6 = _Play_list[bstack0].action_list[bstack1].f_value6;
                e_play.f_value7 = _Play_list[bstack0].action_list[bstack1].f_value7;
                e_play.f_value8 = _Play_list[bstack0].action_list[bstack1].f_value8;
                e_play.f_value9 = _Play_list[bstack0].action_list[bstack1].f_value9;

                e_play.curve = _Play_list[bstack0].action_list[bstack1].curve;

                play_list_data.action_list.Add(e_play);
            }

            _Player.Add(play_list_data);
        }

        // Sets the reference time for the first Compute, so its deltaTime measures the gap since
        // Play and not since an earlier run.
        oldTime = Time.time;
    }

    /// <summary>
    /// START_STORY passes this method to PveTextBox.SetData as the callback. It forwards the
    /// finished dialog key to TutorialManager and does nothing when no TutorialManager exists.
    /// </summary>
    public void DialogFinish(long key)
    {
        if (TutorialManager.Get() != null)
            TutorialManager.Get().DialogFinish(key);
    }

    /// <summary>
    /// Advances each entry by at most one step. It returns false once every entry has reached the
    /// end of its list, and true otherwise, including when there are no entries at all. Each case
    /// either moves action_num forward or leaves it so the same step runs again on the next call.
    /// For example, an entry with WAIT, ACTIVE and INACTIVE finishes two calls after the wait ends,
    /// and the call after that returns false.
    /// </summary>
    public bool Compute()
    {
        // Counts entries that still have steps left. It stays 0 only when every entry has reached
        // its end, and that is the one case that returns false.
        int play_count = 0;

        if (_Player.Count > 0)
        {
            // deltaTime is the Time.time difference since the previous Compute or Play. Only
            // WAIT_ACTION and CHANGE_POS_CURVE use it. The other eases move a fixed fraction per
            // call, whatever the frame time.
            float deltaTime = Time.time - oldTime;
            oldTime = Time.time;
            for (int bstack0 = 0; bstack0 < _Player.Count; bstack0++)
            {
                // An entry whose action_num has reached the list length is finished. It is passed
                // over without counting towards play_count.
                if (_Player[bstack0].action_num < _Player[bstack0].action_list.Count)
                {
                    play_count++;

                    // A normal-load entry with no object drops one step per call without running
                    // it, so even a missing object takes one call per step to finish.
                    if (_Player[bstack0].obj == null && _Player[bstack0].obj_type == OBJ_TYPE_NOMAL_LOAD)
                    {
                        _Player[bstack0].action_num += 1;
                        continue;
                    }

                    // Every case reads its step through action_list[action_num]. A case that
                    // increments action_num finishes the step; a case that leaves it unchanged
                    // repeats the step on the next call.
                    switch (_Player[bstack0].action_list[_Player[bstack0].action_num].action)
                    {
                        // Passes f_value1, truncated to int, and the event name to
                        // TutorialManager.SetTimeEvent, then finishes at once. Any waiting happens
                        // inside TutorialManager, not in this loop. Without a TutorialManager the
                        // step is just skipped.
                        case (int)UI_EFF_ACTION.INGAME_EVENT_RESERVATION:
                            {
                                if (TutorialManager.Get() != null)
                                    TutorialManager.Get().SetTimeEvent((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Logs and moves on. A step with this value acts as a placeholder that
                        // still costs one call.
                        case (int)UI_EFF_ACTION.NONE_ACTION:
                            {
                                Debug.Log("tutorial:액션없음");
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Sets the UISprite name from funtion_name when the object exists and has
                        // a UISprite; otherwise nothing changes. The step finishes either way, and
                        // CHANGE_SPRITE_NAME does exactly the same.
                        case (int)UI_EFF_ACTION.CHANGE_SPRITE:
                            {
                                if (_Player[bstack0].obj != null)
                                {
                                    UISprite sprite = _Player[bstack0].obj.GetComponent<UISprite>();
                                    if (sprite != null)
                                    {
                                        sprite.spriteName = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.CHANGE_SPRITE_COLOR_TINT:
                            {
                                if (_Player[bstack0].obj != null)
                                {
                                    UISprite sprite = _Player[bstack0].obj.GetComponent<UISprite>();
                                    if (sprite != null)
                                    {
                                        // funtion_name has to contain hex digits that
                                        // NumberStyles.HexNumber accepts, which excludes a 0x
                                        // prefix. uint.Parse throws on anything else before
                                        // action_num moves.
                                        uint color = uint.Parse(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, NumberStyles.HexNumber);
                                        sprite.color = NGUIMath.HexToColor(color);
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.CHANGE_SPRITE_NAME:
                            {
                                if (_Player[bstack0].obj != null)
                                {
                                    UISprite sprite = _Player[bstack0].obj.GetComponent<UISprite>();
                                    if (sprite != null)
                                    {
                                        sprite.spriteName = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.TUTORIAL_END:
                            {
                                // The step number in f_value1, truncated to int, goes to
                                // WebPacketManager.Send_Packet_TutorialStep only when the entry
                                // has an object and WebPacketManager.Instance exists. The step
                                // finishes either way.
                                if (_Player[bstack0].obj != null && WebPacketManager.Instance != null)
                                {
                                    WebPacketManager.Instance.Send_Packet_TutorialStep((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_EVENT_RESERVATION2:
                            {
                                // gameTime is GetInGameTime minus GetGamePlayProcessTime, split
                                // into minutes and seconds in units of 60000 and 1000 and put back
                                // together, which truncates it to whole seconds. For example,
                                // 180000 and 30500 give a gameTime of 149500, minute 2, second 29
                                // and delayTime 149.
                                int gameTime = GameWorld.Get().GetGameManager().GetInGameTime() - GameWorld.Get().GetGamePlayProcessTime();
                                int minute = gameTime / 60000;
                                int second = gameTime % 60000 / 1000;
                                int delayTime = minute * 60 + second;

                                // Continuing the example, currenTime is 180000 / 1000 minus 149,
                                // which is 31. A step with f_value1 of 30 fires on this call,
                                // while one with 40 keeps waiting.
                                int currenTime = GameWorld.Get().GetGameManager().GetInGameTime() / 1000 - delayTime;
                                if ((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 <= currenTime)
                                {
                                    // Names that contain "tuto", matched case-sensitively, go to
                                    // TutorialManager.LoadTuto; all others go to
                                    // UIEffPlayerManager.play. CALL_EVENT, INGAME_HERO_POS_EVENT
                                    // and INGAME_HERO_CHECK_HP split names the same way.
                                    if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Contains("tuto"))
                                    {
                                        if (TutorialManager.Get() != null)
                                            TutorialManager.Get().LoadTuto(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                    }
                                    else
                                    {
                                        UIEffPlayerManager.Get().play(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                    }
                                    // action_num only moves inside the time check, so the step is
                                    // tested again on every call until the time is reached.
                                    _Player[bstack0].action_num += 1;
                                }
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_HERO_CHECK_HP:
                            {
                                // Records whether the HP branch already finished this step, so the
                                // time fallback below does not run on the same call.
                                bool isChekced = false;
                                // If there is no object, no UnitController or no entity, neither
                                // check runs and the step stays current.
                                if (_Player[bstack0].obj != null)
                                {
                                    UnitController unitController = _Player[bstack0].obj.GetComponent<UnitController>();
                                    if (unitController != null)
                                    {
                                        Entity entity = unitController.ettEntity;                                        
                                        if (entity != null)
                                        {
                                            // The HP percentage is current HP divided by max HP
                                            // with buffs, times 100, truncated to a whole number.
                                            // For example, 350 of 1000 gives 35, which meets an
                                            // f_value1 of 40 but not one of 30.
                                            long percent = (long)(((float)entity.nCurHP / (float)entity.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint)) * 100f);
                                            Debug.Log("per : " + percent);
                                            if(percent <= (int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1)
                                            {
                                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Contains("tuto"))
                                                {
                                                    if (TutorialManager.Get() != null)
                                                        TutorialManager.Get().LoadTuto(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                                }
                                                else
                                                {
                                                    UIEffPlayerManager.Get().play(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                                }
                                                _Player[bstack0].action_num += 1;
                                                isChekced = true;
                                            }

                                            // If HP has not fallen far enough, the same game-time
                                            // formula as INGAME_EVENT_RESERVATION2 is checked
                                            // against f_value2. Reaching it finishes the step
                                            // without dispatching anything, so f_value2 works as a
                                            // time limit for the HP condition.
                                            if (!isChekced)
                                            {
                                                int gameTime = GameWorld.Get().GetGameManager().GetInGameTime() - GameWorld.Get().GetGamePlayProcessTime();
                                                int minute = gameTime / 60000;
                                                int second = gameTime % 60000 / 1000;
                                                int delayTime = minute * 60 + second;

                                                int currenTime = GameWorld.Get().GetGameManager().GetInGameTime() / 1000 - delayTime;
                                                Debug.Log("checkTime : " + currenTime);
                                                if ((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value2 <= currenTime)
                                                {
                                                    _Player[bstack0].action_num += 1;
                                                }
                                            }
                                            
                                        }
                                    }
                                }
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_HERO_POS_EVENT:
                            {
                                // A missing object or an empty event name finishes the step at
                                // once with nothing dispatched.
                                if(_Player[bstack0].obj == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                }
                                else
                                {
                                    UnitController unitController = _Player[bstack0].obj.GetComponent<UnitController>();
                                    Debug.Log("x:"+ _Player[bstack0].obj.transform.localPosition.x + " y:"+ _Player[bstack0].obj.transform.localPosition.y);
                                    // x and y must each be within 1 unit in local space; z is not
                                    // checked. With f_value1 100 and f_value2 -50, a position of
                                    // (100.6, -49.2) matches. Until it matches, the step stays
                                    // current and is tested again each call.
                                    if (Mathf.Abs(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 - _Player[bstack0].obj.transform.localPosition.x) <= 1f)
                                    {
                                        if (Mathf.Abs(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value2 - _Player[bstack0].obj.transform.localPosition.y) <= 1f)
                                        {
                                            if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Contains("tuto"))
                                            {
                                                if (TutorialManager.Get() != null)
                                                    TutorialManager.Get().LoadTuto(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                            }
                                            else
                                            {
                                                UIEffPlayerManager.Get().play(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                            }
                                            _Player[bstack0].action_num += 1;
                                        }
                                    }

                                }
                            }
                            break;
                        // Calls a public instance method named funtion_name on one of the object's
                        // components, passing f_value1 and f_value2 as its two arguments. The
                        // values are boxed as they are stored, so the target's parameter types
                        // must accept them, or MethodInfo.Invoke throws ArgumentException.
                        case (int)UI_EFF_ACTION.CALL_FUNTION_2P_ACTION:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                // The entry's object must exist here. The check at the top of the
                                // loop covers that only for OBJ_TYPE_NOMAL_LOAD entries.
                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    // Components are scanned from last to first and disabled ones
                                    // are skipped. The first component whose type has a matching
                                    // method gets the call and the scan stops. A component added
                                    // later therefore takes the call over an earlier one that has
                                    // a method with the same name.
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            // GetMethod(name, flags) throws
                                            // AmbiguousMatchException when the type has more than
                                            // one public instance overload with this name, so the
                                            // method being called should not be overloaded.
                                            MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                methodInfo.Invoke(coms[bstack1], new object[] { _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2 });
                                                Debug.Log("[1]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 + " [2]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2);
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The step finishes whether or not any component had the method,
                                // so a misspelled name does nothing and raises no error.
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Uses the same component search and method lookup as
                        // CALL_FUNTION_2P_ACTION, passing f_value1, f_value2 and f_value3 as the
                        // three arguments.
                        case (int)UI_EFF_ACTION.CALL_FUNTION_3P_ACTION:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                methodInfo.Invoke(coms[bstack1], new object[] { _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3 });
                                                break;
                                            }
                                        }
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Replaces any TweenColor on the object with a new one. The new tween runs
                        // from the colour in f_value1 to f_value4 to the colour in f_value5 to
                        // f_value8, each group read as red, green, blue and alpha, over f_value9
                        // as its duration.
                        case (int)UI_EFF_ACTION.TWEEN_COLOR_RESET:
                            {
                                GameObject temp_Panel = null;

                                temp_Panel = _Player[bstack0].obj;

                                if (temp_Panel == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }
                                TweenColor temp_tween = temp_Panel.GetComponent<TweenColor>();

                                if (temp_tween != null)
                                {
                                    // Object.Destroy removes the old tween at the end of the
                                    // frame, after which the one added next is the only TweenColor
                                    // left on the object.
                                    Object.Destroy(temp_tween);
                                }

                                TweenColor tween = temp_Panel.AddComponent<TweenColor>();

                                if (tween != null)
                                {
                                    tween.from = new Color(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4);
                                    tween.to = new Color(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value8);
                                    tween.duration = _Player[bstack0].action_list[_Player[bstack0].action_num].f_value9;
                                    // ResetToBeginning puts the tween back at its starting values
                                    // before PlayForward, so playing it again always starts from
                                    // the from colour.
                                    tween.ResetToBeginning();
                                    tween.PlayForward();
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Follows the TWEEN_COLOR_RESET pattern for TweenAlpha: it replaces any
                        // existing tween and plays alpha from f_value1 to f_value2 over f_value3.
                        case (int)UI_EFF_ACTION.TWEEN_ALPHA_RESET:
                            {
                                GameObject temp_Panel = null;

                                temp_Panel = _Player[bstack0].obj;

                                if (temp_Panel == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                TweenAlpha temp_tween = temp_Panel.GetComponent<TweenAlpha>();

                                if (temp_tween != null)
                                {
                                    Object.Destroy(temp_tween);
                                }

                                TweenAlpha tween = temp_Panel.AddComponent<TweenAlpha>();

                                if (tween != null)
                                {
                                    tween.from = _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1;
                                    tween.to = _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2;
                                    tween.duration = _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3;
                                    tween.ResetToBeginning();
                                    tween.PlayForward();
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Finds the panel through the path in funtion_name instead of the entry's
                        // object, and sets its depth to f_value1 truncated to int. A path that
                        // does not resolve, or an object without a UIPanel, finishes the step with
                        // nothing changed.
                        case (int)UI_EFF_ACTION.DIRECT_PATH_CHANGE_PANEL_DEPTH:
                            {
                                GameObject temp_Panel = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                if (temp_Panel == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                UIPanel panel = temp_Panel.GetComponent<UIPanel>();

                                if (panel != null)
                                {
                                    panel.depth = (int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1;
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Sets the entry object's own UIPanel depth to f_value1 truncated to int,
                        // so 12.9 becomes 12. An object without a UIPanel is left as it is.
                        case (int)UI_EFF_ACTION.PANEL_MODIFY_DEPTH:
                            {
                                GameObject temp_Panel = null;

                                temp_Panel = _Player[bstack0].obj;

                                if (temp_Panel == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                UIPanel panel = _Player[bstack0].obj.GetComponent<UIPanel>();

                                if (panel != null)
                                {
                                    panel.depth = (int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1;
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Overwrites the depth of the object's own enabled widgets. Children keep
                        // their depths, unlike MODIFY_DEPTH, which shifts the whole subtree.
                        case (int)UI_EFF_ACTION.INSERT_DEPTH:
                            {
                                GameObject temp_Obj = null;

                                temp_Obj = _Player[bstack0].obj;

                                if (temp_Obj == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                insertDepth(_Player[bstack0].obj, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1);

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Shifts the widget depths of the object and all of its descendants by
                        // f_value1 through modifyDepth.
                        case (int)UI_EFF_ACTION.MODIFY_DEPTH:
                            {
                                GameObject temp_Obj = null;

                                temp_Obj = _Player[bstack0].obj;

                                if (temp_Obj == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                modifyDepth(_Player[bstack0].obj, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1);

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Writes funtion_name, with surrounding whitespace trimmed, straight into
                        // the UILabel without any localization lookup.
                        case (int)UI_EFF_ACTION.CHANGE_LABEL_DIRECT:
                            {
                                GameObject temp_Obj = null;

                                temp_Obj = _Player[bstack0].obj;

                                if (temp_Obj == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                UILabel uiLabel = temp_Obj.GetComponent<UILabel>();
                                if (uiLabel != null)
                                {
                                    uiLabel.text = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Trim();
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Treats funtion_name as a numeric localization key and writes the text
                        // looked up in the Common table into the object's UILabel.
                        case (int)UI_EFF_ACTION.CHANGE_LABEL:
                            {
                                GameObject temp_Obj = null;

                                temp_Obj = _Player[bstack0].obj;

                                if (temp_Obj == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                UILabel uiLabel = temp_Obj.GetComponent<UILabel>();

                                if (uiLabel != null)
                                {
                                    long localKey = 0;
                                    string val = string.Empty;
                                    // If the name is not a whole number, the key is 0, or
                                    // LocalizationManager is missing, val stays empty and the
                                    // label is cleared rather than left as it was.
                                    if (long.TryParse(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Trim(), out localKey))
                                    {
                                        if (localKey != 0 && LocalizationManager.Instance != null)
                                            val = LocalizationManager.Instance.GetTextValue(localKey, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                                    }

                                    uiLabel.text = val;
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Moves the object and every descendant to the layer number in f_value1,
                        // truncated to int.
                        case (int)UI_EFF_ACTION.CHANGE_OBJECT_LAYER:
                            {
                                GameObject temp_Obj = null;

                                temp_Obj = _Player[bstack0].obj;

                                if (temp_Obj == null)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                ChangeLayersRecursively(temp_Obj.transform, (int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1);

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Calls the named method with the entry's own GameObject as the only
                        // argument, using the same component search as the other call steps.
                        case (int)UI_EFF_ACTION.CALL_FUNTION_1P_GAMEOBJECT:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                methodInfo.Invoke(coms[bstack1], new object[] { _Player[bstack0].obj });

                                                break;
                                            }

                                        }
                                    }
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Finds the object through the path in funtion_name and shifts its
                        // subtree's widget depths by f_value1. funtion_name must not be null here,
                        // because only its Length is checked. An empty or unresolved path finishes
                        // the step with nothing changed.
                        case (int)UI_EFF_ACTION.DIRECT_PATH_CHANGE_DEPTH:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                                {
                                    GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                    if (obj != null)
                                    {
                                        modifyDepth(obj, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1);
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Needs an entry object and a non-empty path. It then asks GameWorld to
                        // run the active skill of the enemy hero for the user's player type,
                        // passing that hero's own object id.
                        case (int)UI_EFF_ACTION.INGAME_TARGET_SKILL1:
                            {
                                if (_Player[bstack0].obj != null && _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                                {
                                    GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                    Entity entity = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(GameWorld.Get().eUserPlayerType);
                                    Entity target = obj != null ? obj.GetComponent<UnitController>().ettEntity : null;
                                    GameWorld.Get().ExecuteActiveSkill(entity, entity.nObjID, 0);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Resolves funtion_name to an object and takes its UnitController entity
                        // as the target. It then orders the enemy hero for the user's player type
                        // to attack that target by object id. If the path does not resolve, the
                        // step finishes without an attack.
                        case (int)UI_EFF_ACTION.INGAME_TARGET_ATTACK:
                            {
                                if (_Player[bstack0].obj != null && _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                                {
                                    GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                    Entity entity = GameWorld.Get().GetCurrentEnemyHeroByPlayerType(GameWorld.Get().eUserPlayerType);
                                    Entity target = obj != null ? obj.GetComponent<UnitController>().ettEntity : null;
                                    if (target != null)
                                        entity.AttackTarget(target.nObjID, true);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Destroys the object at the funtion_name path. The entry's own object is
                        // not involved, so a DIRECT_LOAD entry with no object can use this step.
                        case (int)UI_EFF_ACTION.DIRECT_PATH_DESTORY_PREFAB:
                            if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                            {
                                GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                if (obj != null)
                                {
                                    Object.Destroy(obj);
                                }
                            }
                            _Player[bstack0].action_num += 1;
                            break;
                        // Copies the object at the funtion_name path, places the copy under the
                        // entry's object and names it funtion_name2. Both the entry object and a
                        // non-empty path are needed; otherwise the step finishes with nothing
                        // made.
                        case (int)UI_EFF_ACTION.CLONE_PREFAB:
                            if (_Player[bstack0].obj != null && _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                            {
                                GameObject obj = _Player[bstack0].obj;
                                GameObject item = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                if (item != null)
                                {
                                    GameObject instance = (GameObject)Object.Instantiate(item);
                                    instance.name = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2;
                                    // Setting transform.parent keeps the world transform. The next
                                    // lines then set the copy's world position to the source's,
                                    // and copy the source's local rotation and scale, which now
                                    // apply relative to the new parent.
                                    instance.transform.parent = obj.transform;
                                    instance.transform.position = item.transform.position;
                                    instance.transform.localRotation = item.transform.localRotation;
                                    instance.transform.localScale = item.transform.localScale;
                                }
                            }
                            _Player[bstack0].action_num += 1;
                            break;
                        // On its first call this step moves the entry object onto the object at
                        // funtion_name. It then eases it in local space towards f_value4 to
                        // f_value6, the same way MOVE_POSITION does. init records that the first
                        // move has happened, so later calls only ease.
                        case (int)UI_EFF_ACTION.OBJECT_MOVE_POSITION:
                            if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                            {
                                GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                if (obj != null)
                                {
                                    // When funtion_name2 equals "3D" exactly, the target's world
                                    // position is turned into a viewport point by the camera that
                                    // renders its layer. It is then turned back into a world point
                                    // by the camera of the entry object's layer, so a UI object
                                    // can sit over a 3D object. z on the result is set to 0.
                                    if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2.Equals("3D"))
                                    {
                                        Camera main_camera = NGUITools.FindCameraForLayer(obj.layer);
                                        Camera ui_camera = NGUITools.FindCameraForLayer(_Player[bstack0].obj.layer);

                                        Vector3 pos1 = ui_camera.ViewportToWorldPoint(main_camera.WorldToViewportPoint(obj.transform.position));
                                        pos1.z = 0;
                                        _Player[bstack0].obj.transform.position = pos1;
                                    }
                                    else
                                    {
                                        _Player[bstack0].obj.transform.position = obj.transform.position;
                                    }
                                }
                                else
                                {
                                    // When the target path does not resolve, action_num moves on
                                    // here and this step ends for this call.
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                            }

                            if (_Player[bstack0].obj != null)
                            {
                                int check_int = 0;

                                // check_int counts the axes that are within 0.01 of the goal. The
                                // step can only finish by position when all three are.
                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                {
                                    check_int++;
                                }

                                // f_value7 is the share of the remaining distance covered on each
                                // call, and 0 finishes the step at once. On finishing, the object
                                // is moved by the offset from f_value1 to f_value4 on each axis,
                                // added to its current position, instead of being placed exactly
                                // on f_value4 to f_value6.
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                {
                                    _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].obj.transform.localPosition.x + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1), _Player[bstack0].obj.transform.localPosition.y + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2), _Player[bstack0].obj.transform.localPosition.z + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3));
                                    _Player[bstack0].action_num += 1;
                                }
                                else
                                {
                                    // Each call closes a fixed share of the gap, so progress
                                    // depends on the number of calls, not on time. With f_value7
                                    // 0.5 and a gap of 8, the gap shrinks to 4, 2, 1, 0.5 and so
                                    // on, reaching 0.01 or less after ten calls.
                                    float movex = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].obj.transform.localPosition.x) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movey = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].obj.transform.localPosition.y) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movez = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].obj.transform.localPosition.z) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].obj.transform.localPosition.x + movex, _Player[bstack0].obj.transform.localPosition.y + movey, _Player[bstack0].obj.transform.localPosition.z + movez);
                                }
                            }
                            else
                            {
                                _Player[bstack0].action_num += 1;
                                continue;
                            }
                            break;
                        // Sets the scale to f_value1 to f_value3 on the first call. It then eases
                        // towards f_value4 to f_value6 by the share f_value7 on each call, and
                        // sets the scale exactly to the goal once every axis is within 0.01.
                        case (int)UI_EFF_ACTION.CHANGE_SCALE:

                            if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                            {
                                _Player[bstack0].obj.transform.localScale = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3);
                                _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                            }

                            if (_Player[bstack0].obj != null)
                            {
                                int check_int = 0;

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localScale.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localScale.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localScale.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                {
                                    _Player[bstack0].obj.transform.localScale = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6);
                                    _Player[bstack0].action_num += 1;
                                }
                                else
                                {
                                    float movex = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].obj.transform.localScale.x) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movey = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].obj.transform.localScale.y) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movez = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].obj.transform.localScale.z) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    _Player[bstack0].obj.transform.localScale = new Vector3(_Player[bstack0].obj.transform.localScale.x + movex, _Player[bstack0].obj.transform.localScale.y + movey, _Player[bstack0].obj.transform.localScale.z + movez);
                                }
                            }
                            else
                            {
                                _Player[bstack0].action_num += 1;
                                continue;
                            }
                            break;
                        // Uses the CHANGE_SCALE scheme for local Euler angles: it starts at
                        // f_value1 to f_value3, eases towards f_value4 to f_value6, and sets the
                        // goal exactly when it finishes. localEulerAngles reads back in the range
                        // 0 to 360, and the 0.01 check compares against that value directly, so
                        // goals should be given in that range.
                        case (int)UI_EFF_ACTION.CHANGE_ROTATION:

                            if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                            {
                                _Player[bstack0].obj.transform.localRotation = Quaternion.Euler(new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3));
                                _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                            }

                            if (_Player[bstack0].obj != null)
                            {
                                int check_int = 0;

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localEulerAngles.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localEulerAngles.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localEulerAngles.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                {
                                    _Player[bstack0].obj.transform.localRotation = Quaternion.Euler(new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6));
                                    _Player[bstack0].action_num += 1;
                                }
                                else
                                {
                                    float movex = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].obj.transform.localEulerAngles.x) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movey = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].obj.transform.localEulerAngles.y) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movez = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].obj.transform.localEulerAngles.z) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    _Player[bstack0].obj.transform.localRotation = Quaternion.Euler(new Vector3(_Player[bstack0].obj.transform.localEulerAngles.x + movex, _Player[bstack0].obj.transform.localEulerAngles.y + movey, _Player[bstack0].obj.transform.localEulerAngles.z + movez));
                                }
                            }
                            else
                            {
                                _Player[bstack0].action_num += 1;
                                continue;
                            }

                            break;
                        // Moves the entry object along an AnimationCurve, and skips a step that
                        // has no curve. On the first call the object is placed on the object at
                        // funtion_name. Outside the "3D" case, start is then set to that spot, and
                        // end to that spot plus the offset from f_value1 to f_value4 on each axis.
                        // Each later call reads the curve at the elapsed time divided by f_value7
                        // and interpolates between start and end.
                        case (int)UI_EFF_ACTION.CHANGE_POS_CURVE:
                            if (_Player[bstack0].action_list[_Player[bstack0].action_num].curve == null)
                            {
                                _Player[bstack0].action_num += 1;
                            }
                            else
                            {
                                if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                                {
                                    GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                    if (obj != null)
                                    {
                                        if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2.Equals("3D"))
                                        {
                                            Camera main_camera = NGUITools.FindCameraForLayer(obj.layer);
                                            Camera ui_camera = NGUITools.FindCameraForLayer(_Player[bstack0].obj.layer);

                                            Vector3 pos1 = ui_camera.ViewportToWorldPoint(main_camera.WorldToViewportPoint(obj.transform.position));
                                            pos1.z = 0;
                                            _Player[bstack0].obj.transform.position = pos1;
                                        }
                                        else
                                        {
                                            _Player[bstack0].obj.transform.position = obj.transform.position;
                                            _Player[bstack0].action_list[_Player[bstack0].action_num].start = _Player[bstack0].obj.transform.localPosition;
                                            _Player[bstack0].action_list[_Player[bstack0].action_num].end = new Vector3(_Player[bstack0].obj.transform.localPosition.x + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1),
                                                _Player[bstack0].obj.transform.localPosition.y + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2),
                                                _Player[bstack0].obj.transform.localPosition.z + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3));
                                        }
                                    }

                                    _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                                }

                                if (_Player[bstack0].obj != null)
                                {
                                    int check_int = 0;

                                    if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                    {
                                        check_int++;
                                    }

                                    if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                    {
                                        check_int++;
                                    }

                                    if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                    {
                                        check_int++;
                                    }

                                    if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                    {
                                        // f_dest_value7 holds the elapsed time. If it is still 0,
                                        // the step ended on its first call and the offset is added
                                        // to the current position. Otherwise the object is placed
                                        // exactly on f_value4 to f_value6.
                                        if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_dest_value7 == 0)
                                        {
                                            _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].obj.transform.localPosition.x + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1), _Player[bstack0].obj.transform.localPosition.y + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2), _Player[bstack0].obj.transform.localPosition.z + (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3));
                                        }
                                        else
                                        {
                                            _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6);
                                        }
                                        _Player[bstack0].action_num += 1;
                                    }
                                    else
                                    {
                                        AnimationCurve curve = _Player[bstack0].action_list[_Player[bstack0].action_num].curve;
                                        // Vector3.Lerp clamps its factor to 0 to 1, so curve
                                        // values outside that range do not overshoot. Elapsed time
                                        // is added after the curve is read, so the first eased
                                        // call uses time 0. With f_value7 2 and 0.5 elapsed, the
                                        // curve is read at 0.25.
                                        _Player[bstack0].obj.transform.localPosition = Vector3.Lerp(_Player[bstack0].action_list[_Player[bstack0].action_num].start, _Player[bstack0].action_list[_Player[bstack0].action_num].end, curve.Evaluate(_Player[bstack0].action_list[_Player[bstack0].action_num].f_dest_value7 / _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7));
                                        _Player[bstack0].action_list[_Player[bstack0].action_num].f_dest_value7 += deltaTime;
                                    }
                                }
                                else
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }
                            }
                            break;
                        // Sets localPosition to f_value1 to f_value3 on the first call, then eases
                        // towards f_value4 to f_value6 by the share f_value7 on each call. Unlike
                        // OBJECT_MOVE_POSITION, it finishes by placing the object exactly on the
                        // goal.
                        case (int)UI_EFF_ACTION.MOVE_POSITION:

                            if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                            {
                                _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3);
                                _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                            }

                            if (_Player[bstack0].obj != null)
                            {
                                int check_int = 0;

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (Mathf.Abs(_Player[bstack0].obj.transform.localPosition.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                {
                                    check_int++;
                                }

                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                {
                                    _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6);
                                    _Player[bstack0].action_num += 1;
                                }
                                else
                                {
                                    float movex = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - _Player[bstack0].obj.transform.localPosition.x) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movey = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - _Player[bstack0].obj.transform.localPosition.y) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    float movez = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - _Player[bstack0].obj.transform.localPosition.z) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                    _Player[bstack0].obj.transform.localPosition = new Vector3(_Player[bstack0].obj.transform.localPosition.x + movex, _Player[bstack0].obj.transform.localPosition.y + movey, _Player[bstack0].obj.transform.localPosition.z + movez);
                                }
                            }
                            else
                            {
                                _Player[bstack0].action_num += 1;
                                continue;
                            }
                            break;
                        // Resolves obj_path again and replaces the entry's object, so the steps
                        // after this one act on whatever is now at that path. If nothing is found,
                        // the object becomes null, and a normal-load entry then drops its
                        // remaining steps one per call.
                        case (int)UI_EFF_ACTION.RELOAD_OBJECT:
                            {
                                _Player[bstack0].obj = FindObjectLink(_Player[bstack0].obj_path);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // f_dest_value1 adds up deltaTime until it reaches f_value1. With f_value1
                        // 1.5 and calls 0.5 apart, the third call finishes the step. A wait of 0
                        // still takes one call.
                        case (int)UI_EFF_ACTION.WAIT_ACTION:
                            {
                                _Player[bstack0].action_list[_Player[bstack0].action_num].f_dest_value1 += deltaTime;
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_dest_value1 >= _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1)
                                {
                                    _Player[bstack0].action_num += 1;
                                }
                            }
                            break;
                        // The object must carry a UnitController whose entity is set. The
                        // recognition range parameters then become 0 for the minimum and 12000 for
                        // the maximum.
                        case (int)UI_EFF_ACTION.INGAME_HERO_ATK_RANGE_SET:
                            {
                                if(_Player[bstack0].obj != null)
                                {
                                    UnitController unitController = _Player[bstack0].obj.GetComponent<UnitController>();
                                    unitController.ettEntity.SetParameterData(EntityParameter.NAME.MaxRecognitionRange, 12000);
                                    unitController.ettEntity.SetParameterData(EntityParameter.NAME.MinRecognitionRange, 0);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Logs the current minimum and maximum recognition ranges before setting
                        // both of them to 0. Like the set step, this needs a UnitController with
                        // an entity on the object.
                        case (int)UI_EFF_ACTION.INGAME_HERO_ATK_RANGE_DELETE:
                            {
                                if(_Player[bstack0].obj!= null)
                                {
                                    UnitController unitController = _Player[bstack0].obj.GetComponent<UnitController>();
                                    Debug.Log("[1]recog=" + unitController.ettEntity.GetParameterData(EntityParameter.NAME.MinRecognitionRange));
                                    Debug.Log("[2]recog=" + unitController.ettEntity.GetParameterData(EntityParameter.NAME.MaxRecognitionRange));
                                    unitController.ettEntity.SetParameterData(EntityParameter.NAME.MaxRecognitionRange, 0);
                                    unitController.ettEntity.SetParameterData(EntityParameter.NAME.MinRecognitionRange, 0);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // This step and the other block and unblock steps below switch TutorialUi
                        // flags and finish at once. When TutorialUi.Get() returns null, they do
                        // nothing.
                        case (int)UI_EFF_ACTION.INGAME_BLOCK_SKILL:
                            {
                                if (TutorialUi.Get() != null)
                                {
                                    TutorialUi.Get().BlockSkill(true);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_UNBLOCK_SKILL:
                            {
                                if (TutorialUi.Get() != null)
                                {
                                    TutorialUi.Get().BlockSkill(false);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_BLOCK_MOVE_TOUCH:
                            {
                                if (TutorialUi.Get() != null)
                                {
                                    TutorialUi.Get().BlockHeroMoveTouch(true);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Unlocks the AI of the other side: Player2 when the user is Player1, and
                        // Player1 for any other user type.
                        case (int)UI_EFF_ACTION.INGAME_UNBLOCK_AI:
                            {
                                if (GameWorld.Get().eUserPlayerType == SSGPlayerType.Player1)
                                {
                                    GameWorld.Get().GetInGamePlayerManager(SSGPlayerType.Player2).SetAiLock(false);
                                }
                                else
                                {
                                    GameWorld.Get().GetInGamePlayerManager(SSGPlayerType.Player1).SetAiLock(false);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.INGAME_UNBLOCK_MOVE_TOUCH:
                            {
                                if (TutorialUi.Get() != null)
                                {
                                    TutorialUi.Get().BlockHeroMoveTouch(false);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // SetActive is called without a null check, so a DIRECT_LOAD entry must
                        // have its object for this step and for INACTIVE_ACTION.
                        case (int)UI_EFF_ACTION.ACTIVE_ACTION:
                            _Player[bstack0].obj.SetActive(true);
                            _Player[bstack0].action_num += 1;
                            break;
                        case (int)UI_EFF_ACTION.INACTIVE_ACTION:
                            _Player[bstack0].obj.SetActive(false);
                            _Player[bstack0].action_num += 1;
                            break;
                        // Starts another tutorial or effect sequence by name, using the "tuto"
                        // rule, and finishes without waiting for it. This entry goes on to its
                        // next step on the following call.
                        case (int)UI_EFF_ACTION.CALL_EVENT:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Contains("tuto"))
                                {
                                    if (TutorialManager.Get() != null)
                                        TutorialManager.Get().LoadTuto(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                }
                                else
                                {
                                    UIEffPlayerManager.Get().play(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Shows dialog in a CommunityTextBox under the entry object. funtion_name
                        // is a comma-separated list of numeric ids and funtion_name2 is one
                        // numeric key; both go to PveTextBox.SetData together with DialogFinish.
                        // long.Parse throws on any item that is not a number, including the empty
                        // item left by a trailing comma.
                        case (int)UI_EFF_ACTION.START_STORY:
                            {
                                string[] tokens = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Split(new char[] { ',' });

                                List<long> list = new List<long>();

                                for (int index = 0; index < tokens.Length; index++)
                                {
                                    list.Add(long.Parse(tokens[index].Trim()));
                                }

                                GameObject load_obj = null;
                                GameObject target = _Player[bstack0].obj;
                                GameObject temp = null;

                                if (target != null)
                                {
                                    // An existing child named CommunityTextBox is reused, so
                                    // repeated story steps share one box instead of stacking new
                                    // ones.
                                    Transform child = target.transform.Find("CommunityTextBox");
                                    temp = child == null ? null : child.gameObject;

                                    if (temp == null)
                                    {
                                        // The prefab comes from the asset bundle when
                                        // ResourceManager uses bundles, and from Resources
                                        // otherwise. Either copy is placed at the parent's origin
                                        // with unit scale, and its panel depth is set to 120 when
                                        // it has a UIPanel.
                                        if (ResourceManager.Get().m_UseAssetBundle)
                                        {
                                            string tempstring = "ui/CommunityTextBox";
                                            load_obj = AssetBundleManager.LoadGameObjectSync(tempstring);
                                            if (load_obj != null)
                                            {
                                                temp = (GameObject)Object.Instantiate(load_obj);
                                                temp.name = "CommunityTextBox";
                                                temp.transform.parent = target.transform;
                                                temp.transform.localPosition = Vector3.zero;
                                                temp.transform.localScale = new Vector3(1f, 1f, 1f);

                                                if (temp.GetComponent<UIPanel>() != null)
                                                {
                                                    temp.GetComponent<UIPanel>().depth = 120;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            load_obj = Resources.Load("UI/PVEUI/CommunityTextBox") as GameObject;

                                            temp = (GameObject)Object.Instantiate(load_obj);
                                            temp.name = "CommunityTextBox";
                                            temp.transform.parent = target.transform;
                                            temp.transform.localPosition = Vector3.zero;
                                            temp.transform.localScale = new Vector3(1f, 1f, 1f);

                                            if (temp.GetComponent<UIPanel>() != null)
                                            {
                                                temp.GetComponent<UIPanel>().depth = 120;
                                            }
                                        }

                                    }
                                }

                                // With no entry object, no box is found or made, and the step
                                // finishes without showing anything.
                                if (temp != null)
                                {
                                    PveTextBox text_box = temp.GetComponent<PveTextBox>();
                                    text_box.SetData(list, long.Parse(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2.Trim()), DialogFinish);
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Registers a button hook under the entry object's name, using the event
                        // name from funtion_name and the hook function name from funtion_name2.
                        case (int)UI_EFF_ACTION.CLICK_EVENT_HOOK:
                            {
                                UIEffPlayerManager.Get().SetButtonHook(_Player[bstack0].obj.name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Removes the hook registered under the same object name, event name and
                        // hook name.
                        case (int)UI_EFF_ACTION.DELETE_CLICK_EVENT_HOOK:
                            {
                                UIEffPlayerManager.Get().RemoveButtonHook(_Player[bstack0].obj.name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Registers through the same SetButtonHook call as CLICK_EVENT_HOOK; the
                        // two actions differ only in their number.
                        case (int)UI_EFF_ACTION.NOTIFY_EVENT_HOOK:
                            {
                                UIEffPlayerManager.Get().SetButtonHook(_Player[bstack0].obj.name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.DELETE_NOTIFY_EVENT_HOOK:
                            {
                                UIEffPlayerManager.Get().RemoveButtonHook(_Player[bstack0].obj.name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // function_name: myhero code
                        // function_name2: enemyhero code
                        // other : ,(쉼표, 구분자) 로 나눔
                        case (int)UI_EFF_ACTION.INGAME_SETTING:
                            {
                                // f_value1, truncated to int, chooses which pair of
                                // TutorialManager settings to fill: 1 for heroes, 2 for units, 3
                                // for names and 4 for tower codes. For pairs 2 to 4, empty strings
                                // are replaced with a default. 0 and any other value write nothing
                                // but still finish the step.
                                switch ((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        TutorialManager.Get().MyHero = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                        TutorialManager.Get().EnemyHero = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2;

                                        if (TutorialManager.Get().MyHero.Split(new char[] { ',' }).Length < 0)
                                        {
                                            TutorialManager.Get().MyHero = "0,0,0";
                                        }

                                        if (TutorialManager.Get().EnemyHero.Split(new char[] { ',' }).Length < 0)
                                        {
                                            TutorialManager.Get().EnemyHero = "0,0,0";
                                        }
                                        break;
                                    case 2:
                                        TutorialManager.Get().MyUnit = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                        TutorialManager.Get().EnemyUnit = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2;

                                        if (TutorialManager.Get().MyUnit.Length <= 0)
                                        {
                                            TutorialManager.Get().MyUnit = "0";
                                        }

                                        if (TutorialManager.Get().EnemyUnit.Length <= 0)
                                        {
                                            TutorialManager.Get().EnemyUnit = "0";
                                        }
                                        break;
                                    case 3:
                                        TutorialManager.Get().UserName = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                        TutorialManager.Get().EnemyName = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2;

                                        if (TutorialManager.Get().UserName.Length <= 0)
                                        {
                                            TutorialManager.Get().UserName = "NONE";
                                        }

                                        if (TutorialManager.Get().EnemyName.Length <= 0)
                                        {
                                            TutorialManager.Get().EnemyName = "NONE";
                                        }
                                        break;
                                    case 4:
                                        TutorialManager.Get().MyTowerCode = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name;
                                        TutorialManager.Get().EnemyTowerCode = _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2;

                                        if (TutorialManager.Get().MyTowerCode.Length <= 0)
                                        {
                                            TutorialManager.Get().MyTowerCode = "0";
                                        }

                                        if (TutorialManager.Get().EnemyTowerCode.Length <= 0)
                                        {
                                            TutorialManager.Get().EnemyTowerCode = "0";
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;

                        case (int)UI_EFF_ACTION.START_SCENE:
                            {
                                // Asks GameSceneManager to load the named scene and finishes in
                                // the same call. The entry goes on to its next step on the next
                                // call without waiting for the load.
                                GameSceneManager.Instance.LoadScene(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // index:타입 0일시 정지 1일시 재시작
                        case (int)UI_EFF_ACTION.INGAME_PLAY_STOP:
                            {
                                // Values of f_value1 other than 0 and 1 change nothing but still
                                // finish the step.
                                switch ((int)_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1)
                                {
                                    case 0:
                                        GameWorld.Get().PauseWorld();
                                        break;
                                    case 1:
                                        GameWorld.Get().ResumeWorld();
                                        break;
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // function_name:함수명
                        case (int)UI_EFF_ACTION.CALL_FUNTION_NP_ACTION:
                            {
                                // For the no-argument call, null is passed as the argument array,
                                // which MethodInfo.Invoke accepts for a method with no parameters.
                                // Otherwise it searches the same way as the other call steps.
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            System.Reflection.MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                methodInfo.Invoke(coms[bstack1], null);
                                                Debug.Log("[1]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 + " [2]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2);
                                                break;
                                            }

                                        }
                                    }
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.CALL_FUNTION_1P_ACTION:
                            {
                                // Passes only f_value1 as the single argument. The search order
                                // and the rule that the step finishes even without a match are the
                                // same as in CALL_FUNTION_2P_ACTION.
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            System.Reflection.MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                methodInfo.Invoke(coms[bstack1], new object[] { _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 });
                                                Debug.Log("[1]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 + " [2]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2);
                                                break;
                                            }

                                        }
                                    }
                                }
                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.CALL_FUNTION_1P_BOOL_ACTION:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            System.Reflection.MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                // The argument passed is the constant false; no
                                                // value from the step is read for it.
                                                methodInfo.Invoke(coms[bstack1], new object[] { false });

                                                break;
                                            }
                                        }
                                    }
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        case (int)UI_EFF_ACTION.CALL_FUNTION_1P_STR_ACTION:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name == null || _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length <= 0)
                                {
                                    _Player[bstack0].action_num += 1;
                                    continue;
                                }

                                Component[] coms = _Player[bstack0].obj.GetComponents(typeof(MonoBehaviour));

                                if (coms != null)
                                {
                                    for (int bstack1 = (coms.Length - 1); bstack1 >= 0; --bstack1)
                                    {
                                        if (this == null)
                                            continue;

                                        if (coms[bstack1] == null)
                                            continue;

                                        MonoBehaviour temp_monobehavior = (MonoBehaviour)coms[bstack1];

                                        if (temp_monobehavior != null && temp_monobehavior.enabled == true)
                                        {
                                            System.Reflection.MethodInfo methodInfo = coms[bstack1].GetType().GetMethod(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance);

                                            if (methodInfo != null)
                                            {
                                                // funtion_name2 is passed as the single string
                                                // argument, so whatever the step stores there,
                                                // including null or an empty string, reaches the
                                                // method.
                                                methodInfo.Invoke(coms[bstack1], new object[] { _Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name2 });
                                                Debug.Log("[1]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value1 + " [2]:" + _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2);
                                                break;
                                            }

                                        }
                                    }
                                }

                                _Player[bstack0].action_num += 1;
                            }
                            break;
                        // Uses the CHANGE_SCALE easing, but on the object at the funtion_name
                        // path, which is resolved again on every call. The entry's own object is
                        // not needed. If the path does not resolve, the step finishes with nothing
                        // changed.
                        case (int)UI_EFF_ACTION.DIRECT_PATH_CHANGE_SCALE:
                            {
                                if (_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name.Length > 0)
                                {
                                    GameObject obj = FindObjectLink(_Player[bstack0].action_list[_Player[bstack0].action_num].funtion_name);

                                    if (obj != null)
                                    {
                                        if (!_Player[bstack0].action_list[_Player[bstack0].action_num].init)
                                        {
                                            obj.transform.localScale = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value1, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value2, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value3);
                                            _Player[bstack0].action_list[_Player[bstack0].action_num].init = true;
                                        }

                                        if (obj != null)
                                        {
                                            int check_int = 0;

                                            if (Mathf.Abs(obj.transform.localScale.x - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value4) <= 0.01f)
                                            {
                                                check_int++;
                                            }

                                            if (Mathf.Abs(obj.transform.localScale.y - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5) <= 0.01f)
                                            {
                                                check_int++;
                                            }

                                            if (Mathf.Abs(obj.transform.localScale.z - _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6) <= 0.01f)
                                            {
                                                check_int++;
                                            }

                                            if (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value7 == 0 || check_int == 3)
                                            {
                                                obj.transform.localScale = new Vector3(_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value5, _Player[bstack0].action_list[_Player[bstack0].action_num].f_value6);
                                                _Player[bstack0].action_num += 1;
                                            }
                                            else
                                            {
                                                float movex = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value4 - obj.transform.localScale.x) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                                float movey = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value5 - obj.transform.localScale.y) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                                float movez = (_Player[bstack0].action_list[_Player[bstack0].action_num].f_value6 - obj.transform.localScale.z) * _Player[bstack0].action_list[_Player[bstack0].action_num].f_value7;
                                                obj.transform.localScale = new Vector3(obj.transform.localScale.x + movex, obj.transform.localScale.y + movey, obj.transform.localScale.z + movez);
                                            }
                                        }
                                        else
                                        {
                                            _Player[bstack0].action_num += 1;
                                        }
                                    }
                                    else
                                    {
                                        _Player[bstack0].action_num += 1;
                                    }
                                }
                            }
                            break;
                    }

                    // Ends this entry's turn, so every entry gets exactly one pass through the
                    // switch per call, whether or not its step finished.
                    continue;
                }

            }

            // false is returned only when no entry had a step left, which lets the caller stop
            // calling Compute once the whole run is over.
            if (play_count == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds depth, truncated to int, to every enabled UIWidget on obj, then calls itself for each
    /// child, so the whole subtree shifts by the same amount. A widget at 5 with a depth of 10 ends
    /// at 15, and -3.8 lowers it by 3. Disabled widgets keep their depth.
    /// </summary>
    void modifyDepth(GameObject obj, float depth)
    {
        Component[] coms = obj.GetComponents(typeof(UIWidget));

        if (coms != null)
        {
            for (int bstack0 = (coms.Length - 1); bstack0 >= 0; --bstack0)
            {
                if (this == null)
                    continue;

                if (coms[bstack0] == null)
                    continue;

                UIWidget temp_widget = (UIWidget)coms[bstack0];

                if (temp_widget != null && 
                    temp_widget.enabled == true)
                {
                    temp_widget.depth = temp_widget.depth + (int)depth;
                }
            }
        }

        for (int bstack0 = 0; bstack0 < obj.transform.childCount; ++bstack0)
        {
            modifyDepth(obj.transform.GetChild(bstack0).gameObject, depth);
        }
    }


    /// <summary>
    /// Sets every enabled UIWidget on obj itself to depth truncated to int, so 7.9 gives 7. Unlike
    /// modifyDepth, it does not visit children, and disabled widgets are left unchanged.
    /// </summary>
    void insertDepth(GameObject obj, float depth)
    {
        Component[] coms = obj.GetComponents(typeof(UIWidget));

        if (coms != null)
        {
            for (int bstack0 = (coms.Length - 1); bstack0 >= 0; --bstack0)
            {
                if (this == null)
                    continue;

                if (coms[bstack0] == null)
                    continue;

                UIWidget temp_widget = (UIWidget)coms[bstack0];

                if (temp_widget != null &&
                    temp_widget.enabled == true)
                {
                    temp_widget.depth = (int)depth;
                }
            }
        }
    }

    /// <summary>
    /// Assigns the layer to trans and then, depth first, to every descendant, whether active or
    /// not. num must be a layer index from 0 to 31, the range Unity layers use.
    /// </summary>
    public static void ChangeLayersRecursively(Transform trans, int num)
    {
        trans.gameObject.layer = num;
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, num);
        }
    }

    /// <summary>
    /// The source lists handed over by Add. Only Play reads them; Compute works from the runtime
    /// copies in _Player.
    /// </summary>
    List<EffListData> _Play_list;
    /// <summary>
    /// Runtime entries, one per source item for each Play call. Each holds its resolved object, its
    /// path, its load type, its own step list and the cursor that Compute advances.
    /// </summary>
    List<EffPlayListData> _Player = new List<EffPlayListData>();


    /// <summary>
    /// Time.time at the most recent Play or Compute, used as the base for deltaTime.
    /// </summary>
    float oldTime;
}
