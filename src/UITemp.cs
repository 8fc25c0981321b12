/*
 * Shows or hides the object by its name and the current play type. In single play only winBtn and
 * defeatBtn stay active; otherwise only NetworkBtn does. NetworkBtn's label follows the network
 * manager's state. Pressing any other button moves the local player to the enemy side and shows
 * that side's name.
 */
using UnityEngine;

public class UITemp : MonoBehaviour 
{
	public UILabel			m_labelBtnText;
	/// <summary>
	/// Cached in Start; Update and BtnHandler read its state each time they run.
	/// </summary>
	GameNetworkManager m_GNM;

	void Start () 
	{
		m_GNM = GameNetworkManager.Get();
		if( GameWorldInterface.Get().m_eMultiType == ZALRANEXNetworkGamePlayType.Single )
		{
			if( 0 == string.Compare(gameObject.name, "winBtn") || 0 == string.Compare(gameObject.name, "defeatBtn") )
			{
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}

			return;
		}
		
		if( 0 == string.Compare(gameObject.name, "NetworkBtn") )
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( 0 == string.Compare(gameObject.name, "NetworkBtn") )
		{
			// Any state without a case here leaves the label as it was.
			switch(m_GNM.eGameNetworkState)
			{
			case GameNetworkManager.GameNetworkState.NotConnected:
				m_labelBtnText.text = "Connect";
				break;
			case GameNetworkManager.GameNetworkState.ServerConnected:
				m_labelBtnText.text = "Login";
				break;
			case GameNetworkManager.GameNetworkState.Login_Done:
				m_labelBtnText.text = "WaitRoom";
				break;
			case GameNetworkManager.GameNetworkState.Room_Wait:
				m_labelBtnText.text = "RoomCancel";
				break;
			case GameNetworkManager.GameNetworkState.Game_Play:
				m_labelBtnText.text = "Game";
				break;
			}
		}
	}
	
	public void BtnHandler()
	{
		if( 0 == string.Compare(gameObject.name, "NetworkBtn") )
		{
			switch(m_GNM.eGameNetworkState)
			{
			case GameNetworkManager.GameNetworkState.NotConnected:
				{
				}
				break;
				
			case GameNetworkManager.GameNetworkState.ServerConnected:
				{
				}
				break;
			
			case GameNetworkManager.GameNetworkState.Login_Done:
				{
				}
				break;

			case GameNetworkManager.GameNetworkState.Room_Wait:
				{
				}
				break;

			case GameNetworkManager.GameNetworkState.Game_Play:
				{
				}
				break;
			}
		}
		else
		{
			// Replaces eUserPlayerType with what GetEnemyUserType returns for the current value,
			// then writes the new value's name to this button's label.
			GameWorld.Get().eUserPlayerType = GameWorld.Get().GetEnemyUserType(GameWorld.Get().eUserPlayerType);
			m_labelBtnText.text = GameWorld.Get().eUserPlayerType.ToString();
		}
	}
}
