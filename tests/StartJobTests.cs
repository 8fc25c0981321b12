using UnityEngine;
using Xunit;

// Jobs 1-4 and 6: start, terms, server choice, log in, lobby.
public class StartJobTests : GameTest
{
    [Fact]
    public void Start_LoadsLanguageAndTables_AndShowsTheTerms()
    {
        GameHost.Boot(Url);
        Until(() => Panel<UIPanel_Policy>() != null, what: "the terms");
        Assert.True(TableManager.Get().m_HeroInfoTable.dataMap.Count > 0);
        Assert.False(string.IsNullOrEmpty(LocalizationManager.Instance.GetTextValue(9950000, LanguageDefine.Type.Term, LanguageDefine.StringType.name)));
    }

    [Fact]
    public void GuestLogin_ReachesTheLobby_WithTheServersPlayer()
    {
        ToLobby();
        Assert.Equal("SceneMainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(10000, DataManager.Instance.m_RecvUserData.m_nGold);
    }
}
