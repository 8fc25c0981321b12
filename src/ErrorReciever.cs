/*
 * Watches Unity's log stream and reacts to the first error or exception by showing a Toast child,
 * opening a mail draft with the message and stack trace, and forwarding them to the network debug
 * log. From then on, every message of any type is only forwarded to that debug log. Get returns
 * the instance set in Awake, so it is null before one wakes.
 */
using UnityEngine;

public class ErrorReciever : MonoBehaviour
{
    static private ErrorReciever m_Instance = null;
    static public ErrorReciever Get() { return m_Instance; }

    /// <summary>
    /// False until an error has been handled with a Toast; once true, OnLog forwards every message
    /// and stops reacting to errors.
    /// </summary>
    bool bRecieve;

    void Awake()
    {
        m_Instance = this;

        bRecieve = false;

        // Removed again in OnDestroy, so a destroyed instance stops receiving log callbacks.
        Application.logMessageReceived += OnLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= OnLog;
    }

    public void OnLog(string logString, string stackTrace, LogType type)
    {
        if (bRecieve)
        {
            GameNetworkDebug debug = GameNetworkDebug.Get();
            if (debug)
                debug.LogCommon(logString + "\n" + stackTrace);
            return;
        }

        if (type == LogType.Exception || type == LogType.Error)
        {
            Toast pToast = UnityUtil.FindChildComponent<Toast>(this.gameObject, "Toast");
            // With no child named Toast, nothing happens and bRecieve stays false, so the next
            // error tries again.
            if (pToast != null)
            {
                pToast.gameObject.SetActive(true);
                pToast.SetMessage("에러발생!!! 텍스트 저장합니다. 메신저에 붙여넣기!!!!!");

                string lpszMailTo = "support@studio.example";
                string lpszSubject = "Error!!!!!!!!!!!!";
                string lpszBody = logString + "\n" + stackTrace; 

                // The body is percent-escaped so the newline and the stack trace's symbols stay
                // inside the mailto link.
                Application.OpenURL("mailto:" + lpszMailTo + "?subject=" + lpszSubject + "&body=" + System.Uri.EscapeDataString(lpszBody));

                GameNetworkDebug debug = GameNetworkDebug.Get();
                if (debug)
                    debug.LogCommon(logString + "\n" + stackTrace);

                bRecieve = true;
            }

        }

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
