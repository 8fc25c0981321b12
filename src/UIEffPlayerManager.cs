/*
 * Stores named UI effect sequences and plays them. UIEffAllSaveData holds the loaded lists by
 * name; play hands a named list to a new UIEffEditorPlayer and starts it, and Compute advances the
 * running players. A second mechanism maps an object and function name pair to an event name, so a
 * button press can trigger an effect or a tutorial load once. The data classes describe an effect
 * object and its action list, and EffPlay and EffPlayListData add the state used while playing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using System;

public class UIEffAllSaveData
{
    public List<UIEffSaveList> _Save_list = new List<UIEffSaveList>();

    static UIEffAllSaveData instance = null;

    /// <summary>
    /// Created lazily on first call and held in a static field, so the loaded lists are independent
    /// of any scene load.
    /// </summary>
    public static UIEffAllSaveData Get()
    {
        if (instance == null)
        {
            instance = new UIEffAllSaveData();
        }
        return instance;
    }

    /// <summary>
    /// Fills the list with the same element references as _list, so a later edit to an element
    /// shows through both lists.
    /// </summary>
    public void Copy(List<UIEffSaveList> _list)
    {
        _Save_list.Clear();
        for (int i = 0; i < _list.Count; ++i)
        {
            _Save_list.Add(_list[i]);
        }
    }
};

public class UIEffSaveList
{
    public string name = string.Empty;
    public List<EffListData> eff_list = new List<EffListData>();
}

public class EffPlayInfo
{
    public int action; // 이펙트 이벤트 타입.
    public float f_value1; // 이벤트에 필요한 값.
    public float f_value2;
    public float f_value3;
    public float f_value4;
    public float f_value5;
    public float f_value6;
    public float f_value7;
    public float f_value8;
    public float f_value9;
    public string funtion_name = string.Empty;
    public string funtion_name2 = string.Empty;
    /// <summary>
    /// Each instance gets its own new curve, but Clone shares it rather than copying it.
    /// </summary>
    public AnimationCurve curve;

    public EffPlayInfo()
    {
        action = 0;
        f_value1 = 0.0f;
        f_value2 = 0.0f;
        f_value3 = 0.0f;
        f_value4 = 0.0f;
        f_value5 = 0.0f;
        f_value6 = 0.0f;
        f_value7 = 0.0f;
        f_value8 = 0.0f;
        f_value9 = 0.0f;
        funtion_name = string.Empty;
        funtion_name2 = string.Empty;
        curve = new AnimationCurve();
    }

    public EffPlayInfo Clone()
    {
        EffPlayInfo temp = new EffPlayInfo();
        temp.action = action;
        temp.f_value1 = f_value1;
        temp.f_value2 = f_value2;
        temp.f_value3 = f_value3;
        temp.f_value4 = f_value4;
        temp.f_value5 = f_value5;
        temp.f_value6 = f_value6;
        temp.f_value7 = f_value7;
        temp.f_value8 = f_value8;
        temp.f_value9 = f_value9;
        temp.funtion_name = funtion_name;
        temp.funtion_name2 = funtion_name2;
        // AnimationCurve is a reference type, so the clone and its source point to one curve;
        // editing keys on either changes both.
        temp.curve = curve;
        return temp;
    }
}

public class EffListData
{
    public int objType;                 // 타입
    public List<EffPlayInfo> action_list = new List<EffPlayInfo>(); // 이펙트 정보 리스트
    // 오브젝트 데이터
    public string obj_path = string.Empty;
    /// <summary>
    /// XmlSerializer skips obj, so only obj_path survives a save and a loaded entry starts with obj
    /// null.
    /// </summary>
    [XmlIgnore]
    public GameObject obj;

    public string name = string.Empty;

    // 오브젝트 이펙트 정보
    public EffListData()
    {
        objType = 0;
        obj = null;
        obj_path = string.Empty;
        name = "이펙트 없음";
    }

    /// <summary>
    /// Clones each action one by one, while obj is shared with the source.
    /// </summary>
    public EffListData Clone()
    {
        EffListData temp = new EffListData();
        for(int i = 0; i < action_list.Count; ++i)
        {
            temp.action_list.Add(action_list[i].Clone());
        }
        temp.obj = obj;
        temp.obj_path = obj_path;
        temp.name = name;
        return temp;
    }
}

/// <summary>
/// Extends an action with destination values, start and end positions, and done and init state used
/// at runtime.
/// </summary>
public class EffPlay : EffPlayInfo
{
    public float f_dest_value1; // 이벤트에 필요한 값.
    public float f_dest_value2;
    public float f_dest_value3;
    public float f_dest_value4;
    public float f_dest_value5;
    public float f_dest_value6;
    public float f_dest_value7;
    public float f_dest_value8;
    public float f_dest_value9;
    public Vector3 start;
    public Vector3 end;
    public int is_done;
    public bool init;

    public EffPlay()
    {
        f_dest_value1 = 0.0f;
        f_dest_value2 = 0.0f;
        f_dest_value3 = 0.0f;
        f_dest_value4 = 0.0f;
        f_dest_value5 = 0.0f;
        f_dest_value6 = 0.0f;
        f_dest_value7 = 0.0f;
        f_dest_value8 = 0.0f;
        f_dest_value9 = 0.0f;
        start = Vector3.zero;
        end = Vector3.zero;
        is_done = 0;
        init = false;
    }
}

// 실제 재생되는 정보
public class EffPlayListData
{
    public int action_num;
    public GameObject obj;
	public string obj_path;
    public int is_del;
    public int obj_type;
    public List<EffPlay> action_list = new List<EffPlay>();

    public EffPlayListData(GameObject link_obj, string link_path)
    {
        action_num = 0;
        obj = link_obj;
		obj_path = link_path;
        is_del = 0;
        obj_type = 0;
    }
}

public class UIEffPlayerManager
{
    /// <summary>
    /// Running players: play appends to this list, Compute removes finished ones, and Clear drops
    /// them all.
    /// </summary>
    private List<UIEffEditorPlayer> player = new List<UIEffEditorPlayer>();
    static UIEffPlayerManager instance = null;
    /// <summary>
    /// Filled by SetButtonHook without any duplicate check, so one object and function pair can
    /// appear several times.
    /// </summary>
    private List<ButtonHookData> hookList = new List<ButtonHookData>();

    public class ButtonHookData
    {
        public int isClick = 0;
        public int isDel = 0;
        public string objName = string.Empty;
        public string funName = string.Empty;
        public string eventName = string.Empty;
    };

    public static UIEffPlayerManager Get()
    {
        if (instance == null)
        {
            instance = new UIEffPlayerManager();
        }
        return instance;
    }

    public void Init()
    {
        hookList.Clear();
        Clear();
    }

    /// <summary>
    /// Drops both the running effects and every button hook, so callers that leave a scene through
    /// it carry no hook forward.
    /// </summary>
    public void Clear()
    {
        hookList.Clear();
		player.Clear();
	}

    public void ClearHook()
    {
        hookList.Clear();
    }

    public void Compute()
    {
        int playCount = player.Count;

        int deleteIndex = -1;

        // Every player advances on each call. Only one index is recorded, the last whose Compute
        // returned false, and it is removed after the loop, so indexes still being visited do not
        // shift.
        for (int i = 0; i < playCount; ++i)
        {
            if (!player[i].Compute())
            {
                deleteIndex = i;
            }
        }

        if (deleteIndex != -1)
        {
            player.RemoveAt(deleteIndex);
        }

    }

    /// <summary>
    /// Searches linearly by name, and the first list with a matching name wins. An unknown name
    /// returns without creating a player.
    /// </summary>
    public void play(string eff_name)
    {
        int index = -1;

        UIEffEditorPlayer _temp = new UIEffEditorPlayer();
        for (int i = 0; i < UIEffAllSaveData.Get()._Save_list.Count; ++i)
        {
            if (UIEffAllSaveData.Get()._Save_list[i].name.Equals(eff_name))
            {
                index = i;
                break;
            }
        }

        if (index < 0)
        {
            return;
        }

        _temp.Clear();
        _temp.Add(UIEffAllSaveData.Get()._Save_list[index].eff_list);
        _temp.Play();

        player.Add(_temp);
    }

    /// <summary>
    /// Only the first matching hook counts. On its first check it fires: event names containing
    /// tuto7 load a tutorial through TutorialManager, and others play the effect with that trimmed
    /// name. It then stays marked clicked and keeps returning true without firing again until
    /// removed; false means no hook exists for the pair.
    /// </summary>
    public bool CheckButtonHooking(string objName, string funName)
    {
        for (int i = 0; i < hookList.Count; ++i)
        {
            if (hookList[i].objName == objName && hookList[i].funName == funName)
            {
                // 클릭되었는가 본다.
                if (hookList[i].isClick == 0)
                {
                    if (hookList[i].eventName.Contains("tuto7"))
                    {
                        if (TutorialManager.Get() != null)
                        {
                            TutorialManager.Get().LoadTuto(hookList[i].eventName.Trim());
                        }
                    }
                    else
                    {
                        Get().play(hookList[i].eventName.Trim());
                    }
                    hookList[i].isClick = 1;
                }
                return true;
            }
        }
        return false;
    }

    public void RemoveButtonHook(string objName, string funName, string eventName)
    {
        List<ButtonHookData> RemoveList = new List<ButtonHookData>();
        for (int i = 0; i < hookList.Count; ++i)
        {
            if (hookList[i].objName == objName && hookList[i].funName == funName)
            {
                RemoveList.Add(hookList[i]);
            }
        }
        // Matches are collected first and removed afterwards, so hookList is not changed while it
        // is being looped over. Every hook for the pair goes, whatever its event name.
        hookList.RemoveAll(RemoveList.Contains);
    }

    public void SetButtonHook(string objName, string funName, string eventName)
    {
        ButtonHookData temp = new ButtonHookData();
        temp.isClick = 0;

        temp.objName = objName;
        temp.funName = funName;
        temp.eventName = eventName;

        hookList.Add(temp);

    }

}
