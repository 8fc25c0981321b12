/*
 * Debug overlay that keeps rolling text logs of sent, received and general messages in three
 * labels, and offers buttons to save and upload a replay and to drop or restore the network link.
 * Other code reaches the instance set in Awake through Get() and calls the Log methods, each of
 * which pushes one line into a DebugPanel. Update shows the panels only while bOn and bShowLog are
 * both true, and redraws their text only while bOn is true. The panels are built in Start, so Log
 * calls made before Start find no line array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class GameNetworkDebug : MonoBehaviour
{
    public static GameNetworkDebug m_Instance;

    public bool bShowLog;
    public UILabel     labelSend;
    public UILabel     labelReceive;
    public UILabel     labelCommon;
    public GameObject  buttonSave;
    public GameObject  buttonConnect;
    public GameObject  buttonTest;

    public float fDebugParam1;
    public float fDebugParam2;

    public int nMaxLine;

    private DebugPanel panelSend;
    private DebugPanel panelRecieve;

    private bool bOn;

    /// <summary>
    /// Joins the cdn entry of the currently selected server with upload.php, read fresh on each
    /// use.
    /// </summary>
    string m_URL => System.IO.Path.Combine(DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].cdn, "upload.php");


    private DebugPanel panelCommon;

    public UILabel labelConnectBtn;

    public static GameNetworkDebug Get()
    {
        return m_Instance;
    }

    /// <summary>
    /// A fixed window of log lines under a header line. It is a struct held in fields, and methods
    /// are called on those fields directly, so their changes persist; a local copy would change
    /// only the copy.
    /// </summary>
    struct DebugPanel
    {
        private UILabel labelPrint;
        private string[] strField;
        private  bool bFlush;

        public DebugPanel(UILabel label , int nMaxLine , string headName)
        {
            labelPrint = label;
            // Slot 0 holds the header and the remaining nMaxLine slots hold log lines, so nMaxLine
            // 3 gives 4 slots.
            strField = new string[nMaxLine + 1];
            bFlush = true;

            SetHead(headName);
            AddString(string.Empty);
            
        }
        
        public void Flush()
        {
            if (bFlush == false)
            {
                return;
                
            }

            StringBuilder sb = new StringBuilder();

            // Every slot is written, including the header and still-empty lines, each followed by
            // a newline.
            for (int i = 0; i < strField.Length; i++)
            {
                sb.Append(strField[i]);
                sb.Append("\n");
            }
            

            labelPrint.text = sb.ToString();

        }

        public void AddString(string newLog)
        {
            // Shifts lines up one place, dropping slot 1, the oldest, while slot 0 keeps the
            // header. With slots [H,a,b,c], adding d gives [H,b,c,d].
            for (int i = 1; i < strField.Length - 1; i ++)
            {
                strField[i] = strField[i + 1];
            }

            strField[strField.Length - 1] = newLog;

            bFlush = true;

        }

        public void SetDisplay(bool bOn)
        {
            labelPrint.gameObject.SetActive(bOn);

        }

        private void SetHead(string head)
        {

            strField[0] = head;
            bFlush = true;
        }




    }


	// Use this for initialization
	void Awake () 
    {
        m_Instance = this;
    }

    void Start()
    {

        panelSend = new DebugPanel(labelSend,nMaxLine,"SendLog");
        panelRecieve = new DebugPanel(labelReceive,nMaxLine,"RecieveLog");

        panelCommon = new DebugPanel(labelCommon, nMaxLine, "Common");

        bOn = false;

        buttonSave.SetActive(false);

        labelConnectBtn.text = "Disconnect";
        buttonConnect.SetActive(false);

    }
	// Update is called once per frame
	void Update () 
    {

        // Non-short-circuit & on two bools gives the same result as &&.
        panelSend.SetDisplay(bOn & bShowLog);
        panelRecieve.SetDisplay(bOn & bShowLog);
        panelCommon.SetDisplay(bOn & bShowLog);

        if (bOn == true)
        {

            panelSend.Flush();
            panelRecieve.Flush();
            panelCommon.Flush();
        }

	}

    public void LogSend(string log)
    { 
        panelSend.AddString(log);

    }

    public void LogSend(int nSize, byte[] contents)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.AppendFormat("SIZE={0},", nSize);

        // Reads the first nSize bytes and writes their decimal values with no separator, so nSize
        // 2 with {1,20} logs SIZE=2,120.
        for (int i = 0; i < nSize; i++)
        {
            sb.Append(contents[i].ToString());
        }

        panelSend.AddString(sb.ToString());
    }

    public void LogRecieve(string log)
    {
        panelRecieve.AddString(log);

    }

    public void LogRecieve(int nId , int nSize, byte[] contents)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.AppendFormat("PID={0},SIZE={1},", nId,nSize);

        // With null contents only the PID and SIZE are logged.
        if (contents != null )
        {
            for (int i = 0; i < nSize; i++)
            {
                sb.Append(contents[i].ToString());
            }

        }

        panelRecieve.AddString(sb.ToString());

    }

    public void OnOffHandler()
    {
        // Panel visibility follows this flag on the next Update.
        bOn = !bOn;


        buttonSave.SetActive(bOn);
        buttonConnect.SetActive(bOn);
        buttonTest.SetActive(bOn);

    }


    public void LogCommon(string log)
    {
        panelCommon.AddString(log);

    }

    
    public void SaveReplay()
    {
        // The upload reads the file under the name and folder SaveReplayData wrote it to.
        string strReplayName = GameWorldInterface.Get().SaveReplayData();

        panelCommon.AddString("SaveComplete!!!");

        UploadFile(FileManager._strReplayDataPath + strReplayName, m_URL);

    }

    IEnumerator UploadFileCo(string localFileName, string uploadURL)
    {

        WWW localFile = new WWW("file://" + localFileName);
        yield return localFile;
        if (localFile.error == null)
            Debug.Log("Loaded file successfully");
        else
        {
            Debug.Log("Open file error: " + localFile.error);
            yield break; // stop the coroutine here
        }

        Debug.Log(localFile.size);

        WWWForm postForm = new WWWForm();
        // Sent as form field file, with the full local path as its file name.
        postForm.AddBinaryData("file", localFile.bytes, localFileName);

        WWW upload = new WWW(uploadURL, postForm);
        yield return upload;
        if (upload.error == null)
            Debug.Log("upload done :" + upload.text);
        else
            Debug.Log("Error during upload: " + upload.error);
        
    }

    void UploadFile(string localFileName, string uploadURL)
    {

        
        StartCoroutine(UploadFileCo(localFileName, uploadURL));
    }

    public void ConnectControll()
    {
         // The label names the action the next press will take: when disconnected, it reconnects
         // and offers Disconnect.
         if (GameNetworkManager.Get().eGameNetworkState == eNETWORK_STATE.eNETWORK_STATE_DISCONNECTED)
        {
            labelConnectBtn.text = "Disconnect";

            GameNetworkManager.Get().DoRelayReconnectPlaying();

        }
         else
        {
            labelConnectBtn.text = "Connect";
            GameNetworkManager.Get().Disconnect();

        }
    }

    public void TestBtnHandler()
    {

    }
    
}
