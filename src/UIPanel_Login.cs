using UnityEngine;
using System;			// Serializable

#region ETC
#endregion ETC


/// <summary>
/// UIPanel_Login
/// </summary>
public class UIPanel_Login : UI_Panel 
{
	#region Var
    public UIGrid m_Grid;
    public Transform m_Transform_Use;
    public Transform m_Transform_Temp;

    public GameObject m_Button_Facebook;
    public GameObject m_Button_Google;
    public GameObject m_Button_GameCenter;
    public GameObject m_Button_Guest;
    public GameObject m_Button_Test;

    private bool m_isInvalidateState = false;

    int resultptype = 0;
    int resultLogin;
    string resultPid = string.Empty;
    float currTime = 0.0f;
    bool button_state = false;
    #endregion Var

	#region Func.Panel
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        
        EnableFade( 0.2f, 0.0f );
    }

    void OnEnable()
    {
        m_isInvalidateState = false;
        
        Invalidate();
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        RefreshSetting();
    }

    /// <summary>
    /// Buttons under m_Transform_Use are laid out by the grid, and hidden ones are moved under
    /// m_Transform_Temp so they take no grid slot; the grid is enabled at the end to reposition
    /// them.
    /// </summary>
    void RefreshSetting()
    {
        if (m_Button_Facebook != null)
        {
            m_Button_Facebook.SetActive(true);
            m_Button_Facebook.transform.parent = m_Transform_Use;
        }
        
        if (m_Button_Google != null)
        {
            m_Button_Google.SetActive(true);
            m_Button_Google.transform.parent = m_Transform_Use;
        }
        
        if (m_Button_GameCenter != null)
        {
            m_Button_GameCenter.SetActive(false);
            m_Button_GameCenter.transform.parent = m_Transform_Temp;
        }
        
        if (m_Button_Guest != null)
        {
            m_Button_Guest.SetActive(true);
            m_Button_Guest.transform.parent = m_Transform_Use;
        }

        if (m_Button_Test != null)
        {
            m_Button_Test.SetActive(false);
            m_Button_Test.transform.parent = m_Transform_Temp;
        }
        
        m_Grid.enabled = true;
    }

    /// <summary>
    /// Drives the login state machine: resultLogin 0 means idle or waiting, 1 means a provider
    /// returned an id to send, 2 means the login packet was sent, and -1 means the provider failed
    /// and an error box should be shown.
    /// </summary>
    protected override void OnUpdate()
    {
        // The auth callback only records the result; the packet is built and sent here on the next
        // frame, so the send happens in Update rather than inside the provider's callback.
        if (resultLogin == 1)
        {
            int _Ptype = resultptype;
            string _Pid = resultPid;

            // Only the whole hours of the UTC offset are kept, so a +5:30 zone is sent as 5 and
            // the 30 minutes are lost.
            int timezone = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).Hours;

            string _location = string.Format("{0},{1}", Application.systemLanguage, GCMReceiver.CountryCode);
            string _loca = GCMReceiver.CountryName;
            string _loca_Pos = GCMReceiver.CountryPos;

            // Only the text before the first '/' is kept; if the string has no '/', Split returns
            // the whole string as element 0.
            string[] operating_systems = SystemInfo.operatingSystem.Split('/');
            string _os = operating_systems[0];

            string _device = SystemInfo.deviceModel;
            // On desktop, the device type name replaces the model string.
            if (SystemInfo.deviceType.Equals(DeviceType.Desktop))
            {
                _device = SystemInfo.deviceType.ToString();
            }

            switch(resultptype)
            {
                case CommonDefine.LoginType.Facebook:
                    {																		
                        // Exactly one account slot is kept filled, so the guest id and any other
                        // provider id saved earlier are cleared.
                        OptionManager.Account_Guest = string.Empty;
                        OptionManager.Account_Facebook = _Pid;
                        OptionManager.Account_GameCenter = string.Empty;
                        OptionManager.Account_Google = string.Empty;

                        SetVisible(false);
                        WebPacketManager.Instance.Send_Packet_NewLogin(_Ptype, _Pid, timezone, _location, _os, _device, _loca, _loca_Pos);
                    }
                    break;
                case CommonDefine.LoginType.Google:
                    {                        
                        OptionManager.Account_Guest = string.Empty;
                        OptionManager.Account_Facebook = string.Empty;
                        OptionManager.Account_GameCenter = string.Empty;
                        OptionManager.Account_Google = _Pid;

                        SetVisible(false);						
						WebPacketManager.Instance.Send_Packet_NewLogin(_Ptype, _Pid, timezone, _location, _os, _device, _loca, _loca_Pos);
                    }
                    break;
                case CommonDefine.LoginType.GameCenter:
                    {                        
                        OptionManager.Account_Guest = string.Empty;
                        OptionManager.Account_Facebook = string.Empty;
                        OptionManager.Account_GameCenter = _Pid;
                        OptionManager.Account_Google = string.Empty;

                        SetVisible(false);						
						WebPacketManager.Instance.Send_Packet_NewLogin(_Ptype, _Pid, timezone, _location, _os, _device, _loca, _loca_Pos);
                    }
                    break;
            }

            // Setting the state to 2 stops a second send on later frames, while the button lock
            // stays on until the 5 second timeout.
            resultLogin = 2;
        }

        else if (resultLogin == -1)
        {
            switch(resultptype)
            {
                case CommonDefine.LoginType.Facebook:
                    {                        
                        // The OK callback clears the button lock again, but the lock is also
                        // cleared just below, so the buttons unlock even before the box is closed.
                        UI.OpenMessageBox(MessageBoxType.Ok_CallBack, 20200, true, false, 
                            (bool state) => 
                            {
                                button_state = false;
                            });                        
                    }
                    break;
                case CommonDefine.LoginType.Google:
                    {
                        UI.OpenMessageBox(MessageBoxType.Ok_CallBack, 20200, true, false, 
                            (bool state) => 
                            {
                                button_state = false;
                            });                        
                    }
                    break;
                case CommonDefine.LoginType.GameCenter:
                    {
                        UI.OpenMessageBox(MessageBoxType.Ok_CallBack, 20090, true, false,
                            (bool state) =>
                            {
                                button_state = false;
                            });  
                    }
                    break;
            }

            resultLogin = 0;
            button_state = false;
            UI.CloseIndicator();        
        }        

        // This safety timeout releases the button lock 5 seconds after a press, so a provider that
        // never calls back cannot block the buttons for good.
        if (button_state)
        {
            currTime += Time.deltaTime;
            if (currTime >= 5.0f)
            {
                currTime = 0.0f;
                button_state = false;
            }
        }
    }
	#endregion Func.Panel
    
	#region Func.Button
    /// <summary>
    /// The provider is only called if its manager exists; otherwise the indicator is closed and
    /// the buttons are unlocked again.
    /// </summary>
    public void OnButton_ConnectFacebook()
    {
        if (button_state)
            return;

        UI.OpenIndicator();
        button_state = true;
		
        if (FaceBookManager.Get() != null)
        {
            resultLogin = 0;
            resultPid = string.Empty;
            resultptype = CommonDefine.LoginType.Facebook;
            FaceBookManager.Get().LoginCall(new FaceBookManager.AuthCallBackLogin(AuthCallBack));
        }
        else
        {
            button_state = false;
            UI.CloseIndicator();
        }
    }

    public void OnButton_ConnectGameCenter()
    {
        if (button_state)
            return;

        UI.OpenIndicator();
        button_state = true;

        if (GameCenterManager.Get() != null)
        {
            resultLogin = 0;
            resultPid = string.Empty;
            resultptype = CommonDefine.LoginType.GameCenter;
            GameCenterManager.Get().LoginCall(new GameCenterManager.AuthCallBackLogin(AuthCallBack));
        }
        else
        {
            button_state = false;
            UI.CloseIndicator();
        }
    }

    /// <summary>
    /// The provider signals failure by passing "erro"; any other string is taken as the player id.
    /// A null result would throw here.
    /// </summary>
    public void AuthCallBack(string result)
    {
        if(result.Equals("erro"))
        {
            resultLogin = -1;
            resultPid = string.Empty;

            button_state = false;        
            UI.CloseIndicator();
        }
        else
        {
            resultLogin = 1;
            resultPid = result;
        }
    }

    public void OnButton_ConnectGoolge()
    {
        if (button_state)
            return;

        UI.OpenIndicator();
        button_state = true;

        if (GooglePlayManager.Get() != null)
        {
            resultLogin = 0;
            resultPid = string.Empty;
            resultptype = CommonDefine.LoginType.Google;
            GooglePlayManager.Get().LoginCall(new GooglePlayManager.AuthCallBackLogin(AuthCallBack));
        }
        else
        {
            button_state = false;
            UI.CloseIndicator();
        }
    }

    /// <summary>
    /// A guest logs in at once, with no provider step and no state machine; the panel stays
    /// visible.
    /// </summary>
    public void OnButton_ConnectGuest()
    {
        if (button_state)
            return;
        UI.OpenIndicator();
        button_state = true;

        // The first guest login saves the device unique identifier, and later guest logins reuse
        // that saved value even if the identifier changes.
        string device_id = OptionManager.Account_Guest;
        if( device_id.Equals(string.Empty) )
        {
            OptionManager.Account_Guest = SystemInfo.deviceUniqueIdentifier;
            device_id = SystemInfo.deviceUniqueIdentifier;
        }

        int _Ptype = CommonDefine.LoginType.Guest;
        string _Pid = device_id;

        int timezone = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).Hours;

        string _location = string.Format("{0},{1}", Application.systemLanguage, GCMReceiver.CountryCode);
        string _loca = GCMReceiver.CountryName;
        string _loca_Pos = GCMReceiver.CountryPos;

        string[] operating_systems = SystemInfo.operatingSystem.Split('/');
        string _os = operating_systems[0];

        string _device = SystemInfo.deviceModel;
        if (SystemInfo.deviceType.Equals(DeviceType.Desktop))
        {
            _device = SystemInfo.deviceType.ToString();
        }

        WebPacketManager.Instance.Send_Packet_NewLogin(_Ptype, _Pid, timezone, _location, _os, _device, _loca, _loca_Pos);                               
    }

    /// <summary>
    /// The test button is always hidden and moved to the temp parent by RefreshSetting.
    /// </summary>
    public void OnButton_ConnectTest()
    {        
        SetVisible(false);
        LoadingManager.Get().ShowInputLogin(true);
    }
	#endregion Func.Button
}
