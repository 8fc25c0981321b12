/*
 * Exercises the settings panel and the user-info screens: sound, vibration, battle camera and push
 * options, language, account link and log out, coupons, help topics, and name, portrait and flag
 * changes. Each test reaches the lobby, opens the screen through OpenSettings or OpenInfoChange,
 * and taps handlers by name. It then waits with Until for the client's DataManager or
 * OptionManager and checks the server's record of the player through Me. Refusals are checked by
 * their toast or message text, and then by showing that neither side changed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Settings, language, account link, log out, name, portrait and flag, coupon, help.
public class SettingsJobTests : GameTest
{
    /// <summary>
    /// Looks up the server's player by the uid the client holds, so it only means something after
    /// login has filled m_nUserID.
    /// </summary>
    GameServer.Player Me => Server.PlayerByUid(DataManager.Instance.m_RecvUserData.m_nUserID);

    /// <summary>
    /// Null when no message panel is open, so waits on a given text stay false until it appears.
    /// </summary>
    static string MessageText() => Panel<UIPanel_Message>()?.m_Label_Message.text;

    void OpenSettings()
    {
        Tap("UIPanel_MainUI", "OnButton_Option");
        Until(() => Panel<UIPanel_Setting>() != null, what: "the settings");
    }

    [Fact]
    public void SoundVibrationAndBattleCamera_AreKeptAcrossARestart_AndPushGoesToTheServer()
    {
        ToLobby();
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_BGM_OFF");
        Tap("UIPanel_Setting", "OnButton_Vibration_OFF");
        Tap("UIPanel_Setting", "OnButton_BattleCamera_ON");
        Assert.True(OptionManager.BattleCamera);
        // The push switch sits on the Notice tab, so that tab is opened before Push_OFF is tapped.
        Tap("UIPanel_Setting", "OnButton_Tab_Notice");
        Tap("UIPanel_Setting", "OnButton_Push_OFF");
        // Push off must reach both the server's pushon and OptionManager.Push.
        Until(() => Me.pushon == 0 && OptionManager.Push == 0, what: "push off on the server");
        // The options must already be written to PlayerPrefs.json before the restart, or the reset
        // would lose them.
        Assert.Contains("BGM_VOLUME", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

        // EngineHost.Reset restarts the app without clearing stored prefs, so the reopened
        // settings must show the values chosen before.
        EngineHost.Reset();
        ToLobby();
        OpenSettings();
        var setting = Panel<UIPanel_Setting>();
        // A non-empty language label shows the panel has drawn its stored values; checking the
        // toggles sooner could read defaults.
        Until(() => setting.m_Game_Label_Language.text != "", what: "the settings drawn");
        Assert.True(setting.m_Game_BGM_Off.activeSelf && !setting.m_Game_BGM_On.activeSelf);
        Assert.True(setting.m_Game_Vibration_Off.activeSelf && !setting.m_Game_Vibration_On.activeSelf);
        Assert.True(setting.m_Game_BattleCamera_On.activeSelf && !setting.m_Game_BattleCamera_Off.activeSelf);
        // BGM off is stored as a volume of 0.
        Assert.Equal(0f, OptionManager.BGM_Volume);
    }

    [Fact]
    public void NameChange_FromTheUserInfo_RenamesOnTheServerAndOnScreen()
    {
        ToLobby();
        OpenInfoChange();
        // The handler's name is spelled as it stands in the panel.
        Tap("UIPanel_UserInfoChange", "OnButon_ChangeName");
        Until(() => Panel<UIPanel_SetUserName>() != null, what: "the name entry");
        Panel<UIPanel_SetUserName>().m_Input_Name.value = "Renamed";
        Tap("UIPanel_SetUserName", "OnButton_Change");

        // The client's name is waited on first; by then the server's record and the info panel's
        // label must agree.
        Until(() => DataManager.Instance.m_RecvUserData.m_strUserName == "Renamed", what: "the new name");
        Assert.Equal("Renamed", Me.user.name);
        Assert.Equal("Renamed", Panel<UIPanel_UserInfoChange>().m_Label_Name.text);
    }

    /// <summary>
    /// The lobby's SetName button opens the player's info panel, and its SetEdit button opens
    /// UIPanel_UserInfoChange, where the name, portrait and flag buttons are.
    /// </summary>
    void OpenInfoChange()
    {
        Tap("UIPanel_MainUI", "OnButton_SetName");
        Until(() => Panel<UIPanel_PVPRanking_Info>() != null, what: "the user info");
        Tap("UIPanel_PVPRanking_Info", "OnButton_SetEdit");
        Until(() => Panel<UIPanel_UserInfoChange>() != null, what: "the info change");
    }

    [Fact]
    public void ProfileChange_SavesThePortrait()
    {
        ToLobby();
        OpenInfoChange();
        Tap("UIPanel_UserInfoChange", "OnButton_ChangeProfile");
        Until(() => Panel<UIListItem_Profile>() != null, what: "the portraits");
        // Selecting a portrait cell and then the panel's Select saves it; 9200001 must land on
        // both the client and the server.
        Tap("UIListItem_Profile#2", "OnButton_Select");
        Tap("UIPanel_UserProfileChange", "OnButton_Select");

        Until(() => DataManager.Instance.m_RecvUserData.m_nIconNumber == 9200001, what: "the new portrait");
        Assert.Equal(9200001, Me.user.pic);
    }

    [Fact]
    public void Coupon_Welcome_SendsItsRewardToTheMailbox()
    {
        ToLobby();
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Tab_Account");
        Tap("UIPanel_Setting", "OnButton_Coupon");
        Until(() => Panel<UIPanel_Coupon>() != null, what: "the coupon entry");
        // The code is written into the input's value directly instead of typed.
        Panel<UIPanel_Coupon>().m_input.value = "WELCOME";
        Tap("UIPanel_Coupon", "OnButton_Use");

        Until(() => MessageText() == "The coupon was used.", what: "the coupon message");
        // The coupon's reward is sent as a server mailbox mail carrying an item with c 103 and t
        // 100, not added to the balance, and the code is recorded in the player's coupons.
        Assert.Contains(Me.mailbox, m => m.r.Any(it => it.c == 103 && it.t == 100));
        Assert.Contains("WELCOME", Me.coupons);
    }

    [Fact]
    public void Coupon_Unknown_IsRefusedWithTheServersError()
    {
        ToLobby();
        // Diamonds are read before the attempt so the refusal can be shown to leave them
        // unchanged.
        int dia = Me.user.dia;
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Tab_Account");
        Tap("UIPanel_Setting", "OnButton_Coupon");
        Until(() => Panel<UIPanel_Coupon>() != null, what: "the coupon entry");
        Panel<UIPanel_Coupon>().m_input.value = "NOPE";
        Tap("UIPanel_Coupon", "OnButton_Use");

        Until(() => Panel<UIPanel_ToastNotice>()?.m_Label_Message.text == "That coupon cannot be used.", what: "the refusal");
        Assert.Equal(dia, Me.user.dia);
        // A refused code is not recorded.
        Assert.Empty(Me.coupons);
    }

    [Fact]
    public void GoogleLink_ConnectsTheAccount_AndLogOutGoesToLogin()
    {
        ToLobby();
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Tab_Account");
        Tap("UIPanel_Setting", "OnButton_Google_ON");
        Until(() => Panel<UIPanel_Message>() != null, what: "the link question");
        // Confirming the link question makes the server add 20 to the player's ptypes.
        Tap("UIPanel_Message", "OnButton_OK");
        Until(() => Me.ptypes.Contains(20), what: "the Google link on the server");

        // GameCenter_OFF ends the session: the scene goes back to SceneLogin.
        Tap("UIPanel_Setting", "OnButton_GameCenter_OFF");
        Until(() => SceneManager.GetActiveScene().name == "SceneLogin" && Panel<UIPanel_Login>() != null, what: "the login screen");
    }

    [Fact]
    public void Language_Korean_GoesBackToTheLoginInKorean()
    {
        ToLobby();
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Language_ON");
        Until(() => Panel<UIListItem_Language>() != null, what: "the languages");
        Tap("UIListItem_Language", "OnButton_Select");
        Until(() => Panel<UIPanel_Message>() != null, what: "the language question");
        // Confirming the language change sends the user back to the login scene.
        Tap("UIPanel_Message", "OnButton_OK");

        Until(() => SceneManager.GetActiveScene().name == "SceneLogin" && Panel<UIPanel_Login>() != null, what: "the login screen");
        // The chosen language is stored as the SystemLanguage value cast to int.
        Assert.Equal((int)SystemLanguage.Korean, OptionManager.Language);
        // The localization tables have been reloaded, so both a login text and a hero name now
        // come back in Korean.
        Assert.Equal("알림", LocalizationManager.Instance.GetTextValue(10000, LanguageDefine.Type.Login, LanguageDefine.StringType.name));
        Assert.Equal("아리아", LocalizationManager.Instance.GetTextValue(1001100, LanguageDefine.Type.Hero, LanguageDefine.StringType.name));
    }

    [Fact]
    public void Help_ShowsTheHelpTablesTopics()
    {
        ToLobby();
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Help");
        Until(() => Panel<UIPanel_Help>() != null, what: "the help");
        Until(() => Panel<UIPanel_Help>().m_Desc_Parent.GetComponentsInChildren<UILabel>().Any(l => l.text == "Tap your hero to use its skill when the skill gauge is full."), what: "the help topics");
        // The topic list in m_Grid_Text must include "Basics" next to the topic text shown under
        // m_Desc_Parent.
        Assert.Contains(Panel<UIPanel_Help>().m_Grid_Text.GetComponentsInChildren<UILabel>(), l => l.text == "Basics");
    }

    [Fact]
    public void GoogleLink_ToAnotherAccount_OffersBothAndSwitchesToTheOther()
    {
        // Logging in with Google from the login screen creates the Google player whose uid is
        // kept; the lobby is given 60 seconds.
        ToLogin();
        Tap("UIPanel_Login", "OnButton_ConnectGoolge");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the Google player's lobby");
        int googleUid = DataManager.Instance.m_RecvUserData.m_nUserID;

        EngineHost.Reset();
        // Reset plus deleting all prefs makes the next ToLobby create a new guest player, which
        // the uid check confirms.
        PlayerPrefs.DeleteAll();
        ToLobby();
        Assert.NotEqual(googleUid, DataManager.Instance.m_RecvUserData.m_nUserID);
        OpenSettings();
        Tap("UIPanel_Setting", "OnButton_Tab_Account");
        Tap("UIPanel_Setting", "OnButton_Google_ON");
        Until(() => Panel<UIPanel_Message>() != null, what: "the link question");
        Tap("UIPanel_Message", "OnButton_OK");
        // Linking a Google account that already belongs to another player offers both accounts in
        // UIPanel_Account instead of linking.
        Until(() => Panel<UIPanel_Account>() != null, what: "the account choice");
        Assert.Equal("Bronze 3", Panel<UIPanel_Account>().m_Label_Class_Current.text);

        // Choosing the other account logs out with a notice and returns to the login screen.
        Tap("UIPanel_Account", "OnButton_Other");
        Until(() => MessageText() == "You will go back to the title screen.", what: "the log out notice");
        Tap("UIPanel_Message", "OnButton_OK");
        Until(() => SceneManager.GetActiveScene().name == "SceneLogin" && Panel<UIPanel_Login>() != null, what: "the login screen");
        // The Google account stays stored through the log out, so the next Google connect logs in
        // as the first player.
        Assert.NotEqual(string.Empty, OptionManager.Account_Google);
        Tap("UIPanel_Login", "OnButton_ConnectGoolge");
        Until(() => Panel<UIPanel_MainUI>() != null, 60f, "the lobby");
        Assert.Equal(googleUid, DataManager.Instance.m_RecvUserData.m_nUserID);
    }

    [Fact]
    public void NameChange_WithASpace_IsRefusedBySrcAndNothingIsSent()
    {
        ToLobby();
        string name = Me.user.name;
        OpenInfoChange();
        Tap("UIPanel_UserInfoChange", "OnButon_ChangeName");
        Until(() => Panel<UIPanel_SetUserName>() != null, what: "the name entry");
        Panel<UIPanel_SetUserName>().m_Input_Name.value = "Bad Name";
        // A name with a space must be refused before anything is sent.
        Tap("UIPanel_SetUserName", "OnButton_Change");

        Until(() => Panel<UIPanel_ToastNotice>()?.m_Label_Message.text == "Names cannot be empty or contain spaces.", what: "the refusal");
        // The 10 frames give any request time to arrive before checking that the server's name is
        // unchanged; the input is also cleared.
        GameHost.Frames(10);
        Assert.Equal(name, Me.user.name);
        Assert.Equal(name, DataManager.Instance.m_RecvUserData.m_strUserName);
        Assert.Equal("", Panel<UIPanel_SetUserName>().m_Input_Name.value);
    }

    [Fact]
    public void NationChange_SavesTheFlag()
    {
        ToLobby();
        OpenInfoChange();
        Tap("UIPanel_UserInfoChange", "OnButton_ChangeNation");
        Until(() => Panel<UIListItem_World>() != null, what: "the flags");
        // Selecting a flag cell and then the panel's Select saves it; 9210001 must land on both
        // the client and the server.
        Tap("UIListItem_World#2", "OnButton_Select");
        Tap("UIPanel_UserInfoWorld", "OnButton_Select");

        Until(() => DataManager.Instance.m_RecvUserData.m_nIconNation == 9210001, what: "the new flag");
        Assert.Equal(9210001, Me.user.na);
    }
}
