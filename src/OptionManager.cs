/*
 * 
 * PlayerPrefs Keys
 * 
 * 
 * string.CUT_Produce : 제작사 연출 (0 미스킵, 1 스킵)
 * string.CUT_Prologue : 프롤로그 연출 (0 미스킵, 1 스킵)
 * 
 */
using UnityEngine;

/// <summary>
/// Static wrappers over PlayerPrefs for user settings; each getter supplies a default when the key
/// was never saved and each setter writes straight through. The component holds no state, so
/// members work without an instance.
/// </summary>
public sealed class OptionManager : MonoBehaviour
{

    void Awake()
    {
    }

    #region Functions

    /// <summary>
    /// Booleans are kept as 1 or 0 in an int key.
    /// </summary>
    private static void SetBoolean(string key, bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    /// <summary>
    /// Any nonzero stored int reads as true; defaultValue applies only when the key is absent, so
    /// Vibration, passing 1, reads true on a fresh install.
    /// </summary>
    private static bool GetBoolean(string key, int defaultValue = 0)
    {
        return (PlayerPrefs.GetInt(key, defaultValue) == 0) ? false : true;
    }

    /// <summary>
    /// Reads with default 0, so an unset key becomes true after the first toggle.
    /// </summary>
    private static void ToggleOption(string key)
    {
        bool value = GetBoolean(key, 0);

        SetBoolean(key, !value);
    }

    #endregion Functions

    #region Options

    /// <summary> 배경음 크기 </summary>
    public static float BGM_Volume
    {
        // Defaults to 1.0 when unset; the setter stores the value as given without clamping.
        get { return PlayerPrefs.GetFloat("BGM_VOLUME", 1.0f); }
        set { PlayerPrefs.SetFloat("BGM_VOLUME", value); }
    }

    /// <summary> 효과음 크기 </summary>
    public static float Effect_Volume
    {
        get { return PlayerPrefs.GetFloat("EFFECT_VOLUME", 1.0f); }
        set { PlayerPrefs.SetFloat("EFFECT_VOLUME", value); }
    }

    /// <summary> 진동 여부 </summary>
    public static bool Vibration
    {
        get { return GetBoolean("Vibration", 1); }
        set { SetBoolean("Vibration", value); }
    }

    /// <summary> 전투 진행시 카메라 움직임 여부 (밝기조절에 많이 들어가기 때문에 인게임 옵션에서 제공을 안하고 있습니다) </summary>
    public static bool BattleCamera
    {
        get { return GetBoolean("BattleCamera", 0); }
        set { SetBoolean("BattleCamera", value); }
    }

    /// <summary> 페이스북 운영 방침 동의 여부 </summary>
    public static bool Policy
    {
        get { return GetBoolean("Policy", 0); }
        set { SetBoolean("Policy", value); }
    }

    /// <summary> 0: Facebook, 1: Google </summary>
    public static int Push
    {
        // Defaults to 1 when unset.
        get { return PlayerPrefs.GetInt("Push", 1); }
        set { PlayerPrefs.SetInt("Push", value); }
    }

    /// <summary> 0: Facebook, 1: Google </summary>
    public static int Receive
    {
        get { return PlayerPrefs.GetInt("Receive", 1); }
        set { PlayerPrefs.SetInt("Receive", value); }
    }

    /// <summary> 선택된 계정 - 구글 </summary>
    public static string Account_Google
    {
        // Missing accounts read as an empty string, as PlayerPrefs.GetString returns for absent
        // keys.
        get { return GetString("Account_Google"); }
        set { SetString("Account_Google", value); }
    }

    /// <summary> 선택된 계정 - 페이스북 </summary>
    public static string Account_Facebook
    {
        get { return GetString("Account_Facebook"); }
        set { SetString("Account_Facebook", value); }
    }

    /// <summary> 선택된 계정 - 게임센터 </summary>
    public static string Account_GameCenter
    {
        get { return GetString("Account_GameCenter"); }
        set { SetString("Account_GameCenter", value); }
    }

    /// <summary> 선택된 계정 - 게스트 </summary>
    public static string Account_Guest
    {
        get { return GetString("Account_Guest"); }
        set { SetString("Account_Guest", value); }
    }

    /// <summary>0 : 디바이스 언어 / 프로젝트에서 사용하는 특정언어 : 그 외</summary>
    public static int Language
    {
        // Holds a SystemLanguage value as int, or 0 when unset; LocalizationManager.Awake replaces
        // 0 with the device language and Initialize maps unsupported values to English.
        get { return PlayerPrefs.GetInt("Language", 0); }
        set { PlayerPrefs.SetInt("Language", value); }
    }

    public static void SetTableVersion(string name, int version)
    {
        // The table name itself is the key, so it must not collide with the fixed keys the
        // properties here use.
        PlayerPrefs.SetInt(name, version);
    }

    public static int GetTableVersion(string name)
    {
        // 0 means no version was ever stored for that name.
        return PlayerPrefs.GetInt(name, 0);
    }

    //string Hash Version
    public static string ClientVersion
    {
        get { return GetString("ClientVersion"); }
        set { SetString("ClientVersion", value); }
    }


    // <Summary> 문자열 set </Summary>
    public static void SetString(string key, string str)
    {
        PlayerPrefs.SetString(key, str);
    }

    // <Summary> 문자열 get </Summary>
    public static string GetString(string key)
    {
        // Missing keys read as an empty string.
        return PlayerPrefs.GetString(key);
    }

    /// <summary> 제작사 연출 스킵 유무</summary>
    public static int CUT_Produce
    {
        // Stored under the key CutProduce, which differs from the property name; unset reads as 0.
        get { return PlayerPrefs.GetInt("CutProduce", 0); }
        set { PlayerPrefs.SetInt("CutProduce", value); }
    }

    /// <summary> 프롤로그 연출 스킵 유무</summary>
    public static int CUT_Prologue_1
    {
        // Each prologue part has its own key, Prologue1 to Prologue5, each reading 0 when unset.
        get { return PlayerPrefs.GetInt("Prologue1", 0); }
        set { PlayerPrefs.SetInt("Prologue1", value); }
    }

    public static int CUT_Prologue_2
    {
        get { return PlayerPrefs.GetInt("Prologue2", 0); }
        set { PlayerPrefs.SetInt("Prologue2", value); }
    }

    public static int CUT_Prologue_3
    {
        get { return PlayerPrefs.GetInt("Prologue3", 0); }
        set { PlayerPrefs.SetInt("Prologue3", value); }
    }

    public static int CUT_Prologue_4
    {
        get { return PlayerPrefs.GetInt("Prologue4", 0); }
        set { PlayerPrefs.SetInt("Prologue4", value); }
    }

    public static int CUT_Prologue_5
    {
        get { return PlayerPrefs.GetInt("Prologue5", 0); }
        set { PlayerPrefs.SetInt("Prologue5", value); }
    }

    public static bool PushNotification
    {
        // Stored under PushNoti and off until set.
        get { return GetBoolean("PushNoti", 0); }
        set { SetBoolean("PushNoti", value); }
    }

    public static string PushDeviceToken
    {
        // Stored under DeviceToken; empty until set.
        get { return GetString("DeviceToken"); }
        set { SetString("DeviceToken", value); }
    }

    /// <summary>정렬에 대한 정보(영웅, 데크모드)</summary>
    public static int Sort_DeckMode_Hero
    {
        // Sort mode index, 0 when unset; the paired _UP flag defaults to true.
        get { return PlayerPrefs.GetInt("Sort_DeckMode_Hero", 0); }
        set { PlayerPrefs.SetInt("Sort_DeckMode_Hero", value); }
    }

    public static bool Sort_DeckMode_Hero_UP
    {
        get { return GetBoolean("Sort_DeckMode_Hero_UP", 1); }
        set { SetBoolean("Sort_DeckMode_Hero_UP", value); }
    }

    /// <summary>정렬에 대한 정보(유닛, 데크모드)</summary>
    public static int Sort_DeckMode_Unit
    {
        get { return PlayerPrefs.GetInt("Sort_DeckMode_Unit", 0); }
        set { PlayerPrefs.SetInt("Sort_DeckMode_Unit", value); }
    }

    public static bool Sort_DeckMode_Unit_UP
    {
        get { return GetBoolean("Sort_DeckMode_Unit_UP", 1); }
        set { SetBoolean("Sort_DeckMode_Unit_UP", value); }
    }

    /// <summary>정렬에 대한 정보(장비, 영웅관리)</summary>
    public static int Sort_HeroManage_Equip
    {
        get { return PlayerPrefs.GetInt("Sort_HeroManage_Equip", 0); }
        set { PlayerPrefs.SetInt("Sort_HeroManage_Equip", value); }
    }

    public static bool Sort_HeroManage_Equip_UP
    {
        get { return GetBoolean("Sort_HeroManage_Equip_UP", 1); }
        set { SetBoolean("Sort_HeroManage_Equip_UP", value); }
    }

    /// <summary>정렬에 대한 정보(장비, 장비강화)</summary>
    public static int Sort_EquipLevelUP
    {
        get { return PlayerPrefs.GetInt("Sort_EquipLevelUP", 0); }
        set { PlayerPrefs.SetInt("Sort_EquipLevelUP", value); }
    }

    public static bool Sort_EquipLevelUP_UP
    {
        get { return GetBoolean("Sort_EquipLevelUP_UP", 1); }
        set { SetBoolean("Sort_EquipLevelUP_UP", value); }
    }

    public static bool ViewScenario
    {
        // Reads true when never saved.
        get { return GetBoolean("ViewScenario", 1); }
        set { SetBoolean("ViewScenario", value); }
    }

    #endregion Options
}
