using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the login scene: server check, language and patch steps through Patcher, table load,
/// then the terms or the login screen. Its labels show the progress of those steps.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    private static LoadingManager m_Instance = null;

    public UILabel m_Label_Info;
    public UILabel m_Label_Loading;
    public UILabel m_Label_Percent;
    public UISprite m_Sprite_Loading;
    public GameObject m_Group_Loading;
    public UILogin m_UILogin;

    public bool m_Login = false;

    public static LoadingManager Get()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    void Start()
    {
        LocalizationManager.Instance.Restart();
        ShowInputLogin(false);
        // The texts first, so that a message of the server check (no server, maintenance) can be read.
        LocalizationManager.Instance.LoadLanguage(delegate { Patcher.m_Instance.CheckServerStart(); });
    }

    public void CheckDataFileStart()
    {
        Patcher.m_Instance.CheckDataStart();
    }

    public void PatchComplete()
    {
        StartCoroutine(LoadTable());
    }

    IEnumerator LoadTable()
    {
        yield return StartCoroutine(TableManager.Get().LoadingTable());

        if (OptionManager.Policy == false)
        {
            UI.SetVisiblePanel<UIPanel_Policy>(true);
        }
        else
        {
            SetLogin();
        }
    }

    public void SetLogin()
    {
        m_Login = true;
        m_Group_Loading.SetActive(false);
        UI.SetVisiblePanel<UIPanel_Login>(true);
    }

    public void ShowInputLogin(bool show)
    {
        m_UILogin.gameObject.SetActive(show);
    }

    public void SetInfo(string text)
    {
        m_Label_Info.text = text;
    }

    public void SetLoadingText(string text)
    {
        m_Label_Loading.text = text;
    }

    public void SetLoading(int count, int total, string text, bool hide)
    {
        m_Group_Loading.SetActive(!hide);
        m_Label_Loading.text = text;
        m_Label_Percent.text = string.Format("{0} / {1}", count, total);
        m_Sprite_Loading.fillAmount = total > 0 ? (float)count / total : 0f;
    }

    public void SetLoading_Percent(float percent, int count, int total, string text, bool hide)
    {
        m_Group_Loading.SetActive(!hide);
        m_Label_Loading.text = text;
        m_Label_Percent.text = string.Format("{0}%", (int)(percent * 100f));
        m_Sprite_Loading.fillAmount = percent;
    }
}
