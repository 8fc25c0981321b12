/*
 * Keeps one scene-wide reference to the component, set in Awake, and on LogOut clears the
 * connection flag and writes a fixed text to the optional label.
 */
using UnityEngine;


/// <summary>
/// 게임센터 접속 매니저
/// </summary>
public class GameCenterManager : MonoBehaviour
{
    static GameCenterManager instance = null;

    /// <summary>
    /// Returns null until some instance's Awake has run; a later Awake replaces the earlier
    /// reference.
    /// </summary>
    public static GameCenterManager Get()
    {
        return instance;
    }

    public UILabel label;

    private bool isConnect = false;

    public delegate void AuthCallBackLogin(string id);
    private AuthCallBackLogin callBackTemp;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    public void Login()
	{

    }

    private float CallTime = 0.0f;
    private string CallResult = string.Empty;

    public void Update()
    {
        
    }
    /// <summary>
    /// 로그아웃
    /// </summary>
    public void LogOut()
    {
        isConnect = false;

        if (label != null)
        {
            label.text = "login out";
        }
    }

    public void LoginCall(AuthCallBackLogin callBack)
    {
        
    }
}
