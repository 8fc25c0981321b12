using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Security.Cryptography;



using UnityEngine;

using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;
#endif

#if UNITY_IPHONE
#endif


public class RecvState
{
    public bool m_bPopuped;

    public bool m_bSend;
    public int m_iSendTime;

    public RecvCallbackFun m_RetryFunc;
    public RecvCallbackFun m_RetryFailFunc;
    public string m_strRetryProtocol;
    public string m_strRetryBody;

    public WWW m_CurWWW;

    public bool m_bNeedWWWDisposeToRetry = true;

    public RecvState()
    {
    }

    public void ClearData()
    {
        m_RetryFunc = null;
        m_RetryFailFunc = null;
        m_bPopuped = false;
        m_bSend = false;
        m_iSendTime = 0;
        m_bNeedWWWDisposeToRetry = true;
    }
}

public class WebServerCommon : MonoBehaviour
{
    static string strGameServerUrl_Login_In = "http://192.168.0.222:8000/";
    private static WebServerCommon Instance;

    private Dictionary<string, RecvState> g_dicWebPacketState = new Dictionary<string, RecvState>();

    public string strResoueceUrl = "http://192.168.0.222:80/resource/";


    private string m_Key = "12345678901234567890123456789012";
    private string m_IV = "1234567890123456";

    static string strCookieID = "";

    bool b_isSend = false;

    public static WebServerCommon Get()
    {
        if (Instance == null)
            Instance = (WebServerCommon)FindObjectOfType(typeof(WebServerCommon));

        return Instance;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private void Awake()
    {

        Instance = this;

        DontDestroyOnLoad(gameObject);


    }

    public void SendPacket(
        string protocol,
        string body,
        RecvCallbackFun func,
        RecvCallbackFun failFunc,
        bool bIsLogin = false,
        bool bNeedRetry = false,
        bool bForceNoEncoding = false,
        bool bNeedWWWDisposeToRetry = false//retry시 기존의 www는 dispose하고 새로운 www 생성
        )
    {
        StartCoroutine(WaitForRequest(protocol, body, func, failFunc, bNeedRetry, bForceNoEncoding, bNeedWWWDisposeToRetry, bIsLogin));


    }

    int m_SendPacketCount = 0;


    IEnumerator WaitForRequest(
        string strProtocol,
        string strBody,
        RecvCallbackFun func,
        RecvCallbackFun failFunc,
        bool bNeedRetry,
        bool bForceNoEncoding,
        bool bNeedWWWDisposeToRetry,
        bool bIsLogin = false)
    {
        UI.OpenIndicator();

        ++m_SendPacketCount;

        if (b_isSend)
            yield break;

        string strURI = string.Empty;

        if (bIsLogin == false)
        {
            if (DataManager.Instance.m_RecvLoginData.m_strGameAddress == null)
            {
                strURI = strProtocol;
            }
            else
            {
                strURI = DataManager.Instance.m_RecvLoginData.m_strGameAddress + "/" + strProtocol;
            }
        }
        else
        {
            if (DataManager.Instance.m_Server_List.servers.Count > 0)
            {
                strURI = DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].game + strProtocol;
                strResoueceUrl = DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].cdn;
            }
            else
            {
                strURI = strGameServerUrl_Login_In + strProtocol;
            }
        }

        Dictionary<string, string> headers = new Dictionary<string, string>();
        if ((strCookieID != null) && (strCookieID != string.Empty))
        {
            headers.Add("cookie", strCookieID);
        }

        byte[] param = System.Text.Encoding.UTF8.GetBytes(strBody);
        WWW www = new WWW(strURI, param, headers);

        CheckNeedRetry(www, strProtocol, strBody, func, failFunc, bNeedRetry, bNeedWWWDisposeToRetry);

        yield return www;

        --m_SendPacketCount;

        if (m_SendPacketCount <= 0)
        {
            m_SendPacketCount = 0;
            UI.CloseIndicator();

        }
        try
        {
            if (www.bytes == null)
            {
                UI.OpenMessageBox(10001, 20082, true, false);

            }
            else
            {
                string strRecv = System.Text.Encoding.UTF8.GetString(www.bytes);

                if (www.error == null)
                {
                    if (strRecv.Equals("Hello, world!\n\n"))
                    {
                        UI.OpenMessageBox(10001, 20083, true, false);
                    }
                    else
                    {
                        if (strRecv.Contains("\"at\":1"))
                        {
                             if (SceneManager.GetActiveScene().name.Equals("SceneMainMenu"))
                             {
                                WebPacketManager.Instance.Check_Packet_AlertNotice(strRecv);
                             }
                        }
                        else if (strRecv.Contains("\"at\":0"))
                        {
                            if (SceneManager.GetActiveScene().name.Equals("SceneMainMenu"))
                            {
                                if (AlertNotice.Get() != null)
                                {
                                    AlertNotice.Get().NotiStop();
                                }
                            }
                        }

                        if (www.responseHeaders.ContainsKey("SET-COOKIE"))
                        {
                            strCookieID = www.responseHeaders["SET-COOKIE"];
                            Debug.Log("strCookieID : updated");
                        }

                        if (func != null)
                        {
                            func(strRecv);
                            b_isSend = false;

                            func = null;
                            failFunc = null;
                        }
                    }
                }
                else
                {
                    {
                        if (failFunc != null)
                            failFunc(strRecv);
                    }
                    
                    if (www.text.Equals(string.Empty))
                    {
 

                        string[] strError = www.error.Split(':');
 
                  
                        if (strError.Length > 3)
                        {
                            if (strError[3].Equals(" ETIMEDOUT (Connection timed out)"))
                            {
                                string strErrName = LocalizationManager.Instance.GetTextValue(19999, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                                UI.OpenMessageBox(10001, strErrName, false, true, true, delegate (bool state)
                                {
                                    if (state == true)
                                    {
                                        b_isSend = false;
                                        StartCoroutine(WaitForRequest(strProtocol, strBody, func, failFunc, bNeedRetry, bForceNoEncoding, bNeedWWWDisposeToRetry, bIsLogin));
                                    }
                                });
                            }
                            else
                            {
                                b_isSend = false;
                                func = null;
                                failFunc = null;

                                string strErrName = LocalizationManager.Instance.GetTextValue(19998, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                                UI.OpenMessageBox(10001, strErrName, true, true, true, delegate (bool state)
                                {
                                    if (state == true)
                                    {
                                        SceneManager.LoadScene("SceneLogin");
                                    }
                                });
                            }
                        }
                        else if (strError.Length <= 1)
                        {
                            string strErrName = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
                            string strErrDesc = LocalizationManager.Instance.GetTextValue(20090, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
                            UI.OpenMessageBox(strErrName, strErrDesc, true, true, true, delegate (bool state)
                            {
                                if (state == true)
                                {
                                    SceneManager.LoadScene("SceneLogin");
                                }
                            });
                        }
                        else if (strError[1].Equals(" Timed out"))
                        {
                            string strErrName = LocalizationManager.Instance.GetTextValue(19999, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                            UI.OpenMessageBox(10001, strErrName, false, true, true, delegate (bool state)
                            {
                                if (state == true)
                                {
                                    b_isSend = false;
                                    StartCoroutine(WaitForRequest(strProtocol, strBody, func, failFunc, bNeedRetry, bForceNoEncoding, bNeedWWWDisposeToRetry, bIsLogin));
                                }
                            });
                        }
                        else
                        {
                            b_isSend = false;
                            func = null;
                            failFunc = null;
                        }
                        
                    }
                    else
                    {
                        b_isSend = false;
                        func = null;
                        failFunc = null;


                        Recv_Error recvError = JsonHelper.Deserialize<Recv_Error>(www.text);

                        if (recvError.rs.Equals(ResultCode.Error))
                        {
                            string strMsg = LocalizationManager.Instance.GetTextValue(Convert.ToInt32(recvError.error.c), LanguageDefine.Type.Error, LanguageDefine.StringType.name);
                            if (TableManager.Get().m_ErrorInfoTable == null)
                            {
                                if (strMsg == recvError.error.c)
                                    strMsg = LocalizationManager.Instance.GetTextValue(23003, LanguageDefine.Type.Error, LanguageDefine.StringType.name);

                                UI.OpenMessageBox(10001, strMsg, true, true, true, delegate (bool state)
                                {
                                    if (state == true)
                                    {
                                        SceneManager.LoadScene("SceneLogin");
                                    }
                                });
                            }
                            else
                            {
                                errorInfo info = null;
                                if (TableManager.Get().m_ErrorInfoTable.GetData(Convert.ToInt32(recvError.error.c), out info) == false)
                                {
                                    strMsg = LocalizationManager.Instance.GetTextValue(recvError.error.c, LanguageDefine.Type.Error, LanguageDefine.StringType.name);
                                    if (strMsg == recvError.error.c)
                                        strMsg = string.Format(LocalizationManager.Instance.GetTextValue(0, LanguageDefine.Type.Error, LanguageDefine.StringType.name), recvError.error.c);

                                    UI.OpenMessageBox(10001, strMsg, true, true, true, delegate (bool state)
                                    {
                                        if (state == true)
                                        {
                                        }
                                    });
                                }
                                else
                                {

                                    if (info.process == "guide")
                                    {
                                        UI.OpenToastNotice(strMsg);
                                    }
                                    else
                                    {
                                        if (TutorialManager.Get() != null)
                                        {
                                            if (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion() )
                                            {
                                                //튜토리얼 도중 팝업이 화면에 표시될 경우 둘째반응을 꺼준다.
                                                if (UIEffPlayerManager.Get() != null)
                                                {
                                                    UIEffPlayerManager.Get().ClearHook();
                                                }
                                            }
                                        }

                                            UI.OpenMessageBox(10001, strMsg, true, true, (info.process == "lobby" || info.process == "title" | info.process == "retry"), delegate (bool state)
                                        {
                                            if (state == true)
                                            {
                                                if (info.process == "lobby")
                                                {
                                                    if (SceneManager.GetActiveScene().name.Equals("SceneMainMenu"))
                                                    {
                                                        UI.AllClosePanel();
                                                        UI.SetVisiblePanel<UIPanel_MainUI>(true);
                                                    }
                                                    else
                                                    {
                                                        SceneManager.LoadScene("SceneMainMenu");
                                                    }
                                                }
                                                else if (info.process == "title")
                                                    SceneManager.LoadScene("SceneLogin");
                                                else if (info.process == "retry")
                                                    StartCoroutine(WaitForRequest(strProtocol, strBody, func, failFunc, bNeedRetry, bForceNoEncoding, bNeedWWWDisposeToRetry, bIsLogin));
                                                else if (info.process == "smode")
                                                {
                                                    if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>() == true)
                                                        UI.SetVisiblePanel<UIPanel_DeckMode_AI>(false);
                                                    if (UI.IsVisiblePanel<UIPanel_Message_UseGold>() == true)
                                                        UI.SetVisiblePanel<UIPanel_Message_UseGold>(false);
                                                    WebPacketManager.Instance.Send_Packet_AiBattle();
                                                }
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (NullReferenceException)
        {
            string strErrName = LocalizationManager.Instance.GetTextValue(www.error, LanguageDefine.Type.Error, LanguageDefine.StringType.name);
            string strDesc = LocalizationManager.Instance.GetTextValue(www.error, LanguageDefine.Type.Error, LanguageDefine.StringType.desc);
            print("web server error " + strErrName + "     \n desc : " + strDesc);
        }


    }

    void CheckNeedRetry(WWW www, string protocol, string body, RecvCallbackFun func, RecvCallbackFun failFunc, bool bNeedRetry, bool bNeedWWWDisposeToRetry)
    {
        //retry pool에 넣어놓는다.
        if (bNeedRetry == false)//재시도 안하는것은 리턴
            return;

        if (bNeedRetry == true)
        {

            RecvState recvData;
            g_dicWebPacketState.TryGetValue(protocol, out recvData);

            if (recvData == null)
            {
                recvData = new RecvState();
                recvData.m_strRetryProtocol = protocol;
                recvData.m_strRetryBody = body;
                recvData.m_RetryFunc = func;
                recvData.m_RetryFailFunc = failFunc;
                recvData.m_iSendTime = System.Environment.TickCount;

                recvData.m_bSend = true;
                recvData.m_bPopuped = false;

                recvData.m_bNeedWWWDisposeToRetry = bNeedWWWDisposeToRetry;

                if (bNeedWWWDisposeToRetry)
                    recvData.m_CurWWW = www;

                g_dicWebPacketState.Add(recvData.m_strRetryProtocol, recvData);
            }
            else
            {
                recvData.m_strRetryProtocol = protocol;
                recvData.m_strRetryBody = body;
                recvData.m_RetryFunc = func;
                recvData.m_RetryFailFunc = failFunc;
                recvData.m_iSendTime = System.Environment.TickCount;
                recvData.m_bSend = true;

                recvData.m_bPopuped = false;

                recvData.m_bNeedWWWDisposeToRetry = bNeedWWWDisposeToRetry;

                if (bNeedWWWDisposeToRetry)
                {
                    if (recvData.m_CurWWW != null)
                    {
                        recvData.m_CurWWW.Dispose();
                        recvData.m_CurWWW = null;
                    }
                    recvData.m_CurWWW = www;
                }
            }
        }
    }

    /// <summary>
    /// Encrypt & Decrypt
    /// </summary>
    string Encrypt(string strEncrypt)
    {
        try
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(m_Key);
            byte[] ecryptArray = UTF8Encoding.UTF8.GetBytes(strEncrypt);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.IV = UTF8Encoding.UTF8.GetBytes(m_IV);
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(ecryptArray, 0, ecryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        catch (Exception)
        {
            return null;
        }
    }

    string Decrypt(string strDecrypt)
    {
        try
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(m_Key);
            byte[] decryptArray = System.Convert.FromBase64String(strDecrypt);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.PKCS7;

            rDel.IV = UTF8Encoding.UTF8.GetBytes(m_IV);
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(decryptArray, 0, decryptArray.Length);
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
        catch (Exception)
        {
            return null;
        }
    }

}
