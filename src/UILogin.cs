/*
 * Login screen controller. On start it puts the saved account ID and password back into the
 * inputs. On confirm it checks the ID, stores it, gathers locale and device details and sends a
 * login packet through WebPacketManager. The server button opens a selection dialog that reports
 * its choice back through Callbakc_SelectServer.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class UILogin : MonoBehaviour 
{
	public UIInput UIInputID;
	public UIInput UIInputPassword;

	public UILabel m_Label_Server;
	string m_strID;
	string m_strPassword;

	void Start () 
	{
		Callbakc_SelectServer(string.Empty);

		UIInputID.value = OptionManager.GetString("Account_ID");
		UIInputPassword.value = OptionManager.GetString("Account_Password");
	}

	public void OnClidk_CompleteLogin()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch,true );
		// When the ID input is not assigned, m_strID keeps whatever value it held from an earlier
		// call.
		if( UIInputID != null )
			m_strID = UIInputID.value;

		// A null or empty ID shows a message box and returns before the indicator opens and before
		// anything is saved or sent.
		if( string.IsNullOrEmpty( m_strID ) )
		{
			UI.OpenLoginMessageBox( LocalizationManager.Instance.GetTextValue(10000, LanguageDefine.Type.Common, LanguageDefine.StringType.name), LocalizationManager.Instance.GetTextValue(20015, LanguageDefine.Type.Common, LanguageDefine.StringType.name), true );
			return;
		}

		UI.OpenIndicator();

        m_strPassword = m_strID;

		OptionManager.SetString("Account_ID", m_strID );
		OptionManager.SetString("Account_Password", m_strPassword );

		Int32 PACKET_CODE = CommonDefine.Login.PACKET_ID_NEW;
		// Whole-hour offset of the local time zone from UTC; minutes are dropped because the
		// field holds whole hours.
		int deviceOffsetTime = TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).Hours;
		// Joins the system language name and the country code with a comma, for example "English,"
		// followed by the code.
		string strOption = string.Format("{0},{1}", Application.systemLanguage.ToString(), GCMReceiver.CountryCode );
		string countryName = GCMReceiver.CountryName;
		string countryPos = GCMReceiver.CountryPos;
		// Keeps only the text before the first '/', or the whole string when it contains none.
		string[] os = SystemInfo.operatingSystem.Split('/');
		string strDeviceOSType = os[0];
		string strDeviceName = SystemInfo.deviceModel;
		if( SystemInfo.deviceType == DeviceType.Desktop )
		{
			strDeviceName = SystemInfo.deviceType.ToString();
		}

        WebPacketManager.Instance.Send_Packet_NewLogin( PACKET_CODE, m_strID, deviceOffsetTime, strOption, strDeviceOSType, strDeviceName, countryName, countryPos );
    }

	public void OnClick_Server()
	{
		SoundManager.Get().PlayEffect( SSGEffectType.UI_Touch,false );
		UI.OpenSelectServer ( Callbakc_SelectServer );
	}

	public void Callbakc_SelectServer( string server )
	{
	}
}
