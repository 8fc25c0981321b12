/*
 * Drives the PVP matchmaking overlay through three states, loading, cancel confirmation and a
 * matched countdown, each shown by toggling its group objects. Enabling or invalidating the panel
 * runs RefreshSetting, which locks parts of the main UI, resets timers and labels, and opens the
 * loading state. OnUpdate shows elapsed search time while loading is visible and counts down once
 * SetMatching opens the matched view, loading the gameplay scene when the countdown runs out.
 * Cancel paths tell the network manager and restore the main UI and lobby, and an application
 * pause abandons the search and disconnects.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIPanel_PVPBattleMatching : UI_Panel
{
	public UIPanel m_UIPanel;

	public GameObject m_Group_Loading;

	public GameObject m_Group_Cancel;

	public GameObject m_Group_Matching;

	public Transform m_Transform_Loading;

	public UILabel m_Label_LoadingTime;

	public UILabel m_Label_CancelTime;

	public UILabel m_Label_MatchingTime;

	public UITexture m_Texture_Matching;

	public GameObject m_Group_Loading_Particle;

	public TweenAlpha m_TweenAlpha_Loading;

	public TweenPosition m_TweenPos_Loading;

	public TweenScale m_TweenScale_Cancel;

	public TweenScale m_TweenScale_Matching;

	private bool m_isInvalidateState;

	private GameNetworkManager m_GNM;

	private GameNetworkManager.GameNetworkState m_GNM_State;

	/// <summary>
	/// The initializer is overwritten: ResetCooltime sets this to 3 on every refresh, matching the
	/// "3" that ResetLabel writes.
	/// </summary>
	private float cooltime = 4f;

	/// <summary>
	/// Sub-second accumulator shared by the loading timer and the matching countdown; it is cleared
	/// each time it passes one second.
	/// </summary>
	private float cooltimeLeft;

	private float cooltimeLeft2;

	[Range(0f, 1f)]
	private float percentage;

	/// <summary>
	/// Whole seconds counted by OnUpdate; it is zeroed again when matching starts, so the countdown
	/// does not continue from the search time.
	/// </summary>
	private float current_time;

	/// <summary>
	/// When true, the loading timer in OnUpdate stops advancing.
	/// </summary>
	private bool m_Cancel_State;

	private bool m_Matching_State;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f);
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	private void OnEnable()
	{
		m_isInvalidateState = false;
		m_Group_Loading.SetActive(false);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(false);
		RefreshSetting();
	}

	public void StartAnimation_Cancel()
	{
		m_TweenScale_Cancel.enabled = true;
		m_TweenScale_Cancel.ResetToBeginning();
		m_TweenScale_Cancel.Play(true);
	}

	public void StartAnimation_Matching()
	{
		m_TweenScale_Matching.enabled = true;
		m_TweenScale_Matching.ResetToBeginning();
		m_TweenScale_Matching.Play(true);
	}

	private void RefreshSetting()
	{
		UI.GetPanel<UIPanel_MainUI>(delegate(UIPanel_MainUI panel)
		{
			if (panel != null)
			{
				// These main UI objects stay active while a search is running and are turned off
				// again by both cancel paths.
				panel.m_Sprite_AiLockbg.SetActive(true);
				panel.m_Object_WorldMap_None.SetActive(true);
			}
		});
		ResetCooltime();
		m_GNM_State = GameNetworkManager.GameNetworkState.NotConnected;
		// Callback_RoomOut clears this reference, so the next refresh fetches the manager again.
		if (m_GNM == null)
		{
			m_GNM = GameNetworkManager.Get();
		}
		ResetLabel();
		SetPanelChange_Main(7);
		OpenLoading();
	}

	/// <summary>
	/// Returns true when the cancel or matched view is showing. Calling it from the cancel view
	/// also steps back to the loading view, while the matched view is left as it is.
	/// </summary>
	public bool CheckState()
	{
		if (m_Group_Cancel.activeSelf)
		{
			OpenLoading();
			return true;
		}
		if (m_Group_Matching.activeSelf)
		{
			return true;
		}
		return false;
	}

	private void OpenLoading()
	{
		m_Group_Loading.SetActive(true);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(false);
		if (UI_DirectBattle.Get() != null)
		{
			UI_DirectBattle.Get().SetStart(true);
		}
	}

	private void OpenCancel()
	{
		// The loading group stays on under the cancel group, so the search timer keeps running
		// while the confirmation is open.
		m_Group_Loading.SetActive(true);
		m_Group_Cancel.SetActive(true);
		m_Group_Matching.SetActive(false);
		if ((bool)UI_DirectBattle.Get())
		{
			UI_DirectBattle.Get().SetStart(false);
		}
		StartAnimation_Cancel();
	}

	private void OpenMatching()
	{
		m_Group_Loading.SetActive(false);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(true);
		if ((bool)UI_DirectBattle.Get())
		{
			UI_DirectBattle.Get().SetVisible(false);
		}
		StartAnimation_Matching();
		SoundManager.Get().PlayEffect(SSGEffectType.UI_PVP_Matching, false);
	}

	public bool GetMatching_CountDown()
	{
		return m_Group_Matching.activeSelf;
	}

	public void SetPanelChange_Main(int depth)
	{
		m_UIPanel.depth = depth;
	}

	public void SetMove_In(bool main = false)
	{
		m_TweenPos_Loading.enabled = true;
		// Slides the loading box at x 390 from y 165 down to y -30 over 0.4 s, with an extra 0.3 s
		// delay when main is true.
		m_TweenPos_Loading.@from = new Vector3(390f, 165f, 0f);
		m_TweenPos_Loading.to = new Vector3(390f, -30f, 0f);
		if (main)
		{
			m_TweenPos_Loading.delay = 0.3f;
		}
		else
		{
			m_TweenPos_Loading.delay = 0f;
		}
		m_TweenPos_Loading.duration = 0.4f;
		m_TweenPos_Loading.ResetToBeginning();
		m_TweenPos_Loading.Play(true);
	}

	public void SetMove_Out()
	{
		m_TweenPos_Loading.enabled = true;
		m_TweenPos_Loading.@from = new Vector3(390f, -30f, 0f);
		m_TweenPos_Loading.to = new Vector3(390f, 165f, 0f);
		m_TweenPos_Loading.delay = 0f;
		m_TweenPos_Loading.duration = 0.4f;
		m_TweenPos_Loading.ResetToBeginning();
		m_TweenPos_Loading.Play(true);
	}

	private void SetPanelChange_Main_End()
	{
		m_Group_Loading_Particle.SetActive(true);
	}

	public void OnButton_OpenCancel()
	{
		OpenCancel();
	}

	public void OnButton_CloseCancel()
	{
		OpenLoading();
	}

	public void OnButton_SearchingCancel()
	{
		// Only the lobby refresh, the main UI unlock and the cancel message happen here. Hiding
		// the groups and closing the panel are done by SearchingCancel.
		UI.GetPanel<UIPanel_PVPBattleLobby>(delegate(UIPanel_PVPBattleLobby panel)
		{
			if (panel != null && panel.IsVisible())
			{
				panel.RefreshSetting();
			}
		});
		UI.GetPanel<UIPanel_MainUI>(delegate(UIPanel_MainUI panel)
		{
			if (panel != null)
			{
				panel.m_Sprite_AiLockbg.SetActive(false);
				panel.m_Object_WorldMap_None.SetActive(false);
			}
		});
		m_GNM_State = GameNetworkManager.GameNetworkState.NotConnected;
		m_GNM.SendCancel();
		if ((bool)UI_DirectBattle.Get())
		{
			UI_DirectBattle.Get().SetStart(false);
		}
	}

	public void SearchingCancel()
	{
		ResetCooltime();
		ResetLabel();
		m_Group_Loading.SetActive(false);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(false);
		Callback_RoomOut();
		UI.GetPanel<UIPanel_PVPBattleLobby>(delegate(UIPanel_PVPBattleLobby panel)
		{
			if (panel != null && panel.IsVisible())
			{
				panel.RefreshSetting();
			}
		});
		UI.GetPanel<UIPanel_MainUI>(delegate(UIPanel_MainUI panel)
		{
			if (panel != null)
			{
				panel.m_Sprite_AiLockbg.SetActive(false);
				panel.m_Object_WorldMap_None.SetActive(false);
			}
		});
		if ((bool)UI_DirectBattle.Get())
		{
			UI_DirectBattle.Get().OnButton_OpenCancle();
		}
	}

	public void Callback_RoomOut()
	{
		// Dropping the manager reference and resetting the state makes the next RefreshSetting
		// start from NotConnected with a freshly fetched manager.
		m_GNM = null;
		m_GNM_State = GameNetworkManager.GameNetworkState.NotConnected;
		OnButtonClose();
	}

	public void SetMatching()
	{
		OpenMatching();
		// Setting the cancel flag freezes the loading timer, and the matching flag enables the
		// countdown branch of OnUpdate.
		m_Cancel_State = true;
		m_Matching_State = true;
		current_time = 0f;
	}

	private void OpenPanel_Search()
	{
		m_Group_Loading.SetActive(false);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(false);
		ResetCooltime();
		GameSceneManager.Instance.LoadScene("SceneGamePlay");
	}

	private void ResetLabel()
	{
		m_Label_LoadingTime.text = "00:00";
		m_Label_CancelTime.text = "00:00";
		m_Label_MatchingTime.text = "3";
	}

	private void ResetCooltime()
	{
		current_time = 0f;
		m_Cancel_State = false;
		m_Matching_State = false;
		cooltimeLeft = 0f;
		cooltime = 3f;
	}

	private void UpdateMatchingImage(float percentage)
	{
		m_Texture_Matching.fillAmount = 1f - percentage;
	}

	protected override void OnUpdate()
	{
		if (m_Group_Loading.activeSelf && !m_Cancel_State)
		{
			cooltimeLeft += Time.deltaTime;
			// A label updates only after more than one second has built up. The whole seconds are
			// then added and the remainder is discarded. For example, current_time 75 gives 75 /
			// 60 = 1 and 75 - 60 = 15, so both labels show "01:15".
			if (1f < cooltimeLeft)
			{
				current_time += (int)cooltimeLeft;
				cooltimeLeft = 0f;
				int num = (int)(current_time / 60f);
				int num2 = (int)(current_time - (float)(num * 60));
				m_Label_LoadingTime.text = $"{num:00}:{num2:00}";
				m_Label_CancelTime.text = $"{num:00}:{num2:00}";
			}
		}
		if (!m_Group_Matching.activeSelf || !m_Matching_State)
		{
			return;
		}
		cooltimeLeft += Time.deltaTime;
		cooltimeLeft2 += Time.deltaTime;
		// fillAmount works out to cooltimeLeft2 / cooltime. With cooltime 3, the fill grows by a
		// third for each second that cooltimeLeft2 accumulates.
		percentage = (cooltime - cooltimeLeft2) / cooltime;
		UpdateMatchingImage(percentage);
		if (1f < cooltimeLeft)
		{
			current_time += (int)cooltimeLeft;
			cooltimeLeft = 0f;
			int num3 = (int)(current_time / 60f);
			int num4 = (int)(current_time - (float)(num3 * 60));
			// With cooltime 3 the label reads 2, 1, 0 and then -1. When the seconds count reaches
			// 4 the difference goes negative and the gameplay scene loads.
			m_Label_MatchingTime.text = $"{cooltime - (float)num4}";
			if (cooltime - (float)num4 < 0f)
			{
				OpenPanel_Search();
			}
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			return;
		}
		m_Group_Loading.SetActive(false);
		m_Group_Cancel.SetActive(false);
		m_Group_Matching.SetActive(false);
		UI.GetPanel<UIPanel_PVPBattleLobby>(delegate(UIPanel_PVPBattleLobby panel)
		{
			if (panel != null && panel.IsVisible())
			{
				panel.RefreshSetting();
			}
		});
		// A cancel is sent only while the manager reports Room_Wait. The disconnect follows 0.2 s
		// later through the coroutine below.
		if (GameNetworkManager.Get().eGameNetworkState == GameNetworkManager.GameNetworkState.Room_Wait)
		{
			m_GNM.SendCancel();
		}
		m_GNM_State = GameNetworkManager.GameNetworkState.NotConnected;
		StartCoroutine(Disconnect());
		// If a match was already found, the player is shown an error message box whose confirm
		// callback loads the login scene.
		if (m_Matching_State)
		{
			string textValue = LocalizationManager.Instance.GetTextValue(901L, LanguageDefine.Type.Error, LanguageDefine.StringType.name);
			if (m_Matching_State)
			{
				UI.OpenMessageBox(10001, textValue, true, true, false, delegate
				{
					GameSceneManager.Instance.LoadScene("SceneLogin");
				});
			}
		}
	}

	private IEnumerator Disconnect()
	{
		yield return new WaitForSeconds(0.2f);
		m_GNM.Disconnect();
	}
}
