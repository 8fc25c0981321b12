/*
 * Rotates a hero model around the world Y axis when a single finger drags it, and turns a short
 * touch on it into a slot click on UI_CharacterManager. The target transform's name picks the
 * model: Slot_1 to Slot_3 map to lobby models 0 to 2, and Slot maps to the inventory model.
 * hitName and m_Draggle carry the result of the touch-began check into later frames. The shared
 * timer measures both drag move time and a one-second cooldown after a tap.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class UI_ModelTouchDrag : MonoBehaviour 
{
	public Camera m_Target_Camera;
	public Transform m_Target_Model;
	public string m_Target_Model_Name;
	public float m_DragSpeed = 1f;
	public bool m_Enable_Reverse = false;

	private bool m_Draggle = false;
	private Vector3 m_StartPos;

	private string hitName = string.Empty;

	/// <summary>
	/// Counts seconds of Moved frames since a drag began, or seconds since a tap while heroTouch is
	/// set.
	/// </summary>
	private float timer;
	private bool heroTouch;

	/// <summary>
	/// Resets the model to a fixed orientation each time the component is enabled.
	/// </summary>
	private void OnEnable()
	{
		if( m_Target_Model != null )
			m_Target_Model.localRotation = new Quaternion( 0f, 150f, 0f, 0f );
	}

	private void Update()
	{
		if( m_Target_Camera == null || m_Target_Model == null || !m_Target_Camera.enabled )
			return;


		// 튜토리얼 진행중일때 스킵~
		if (TutorialManager.Get() != null)
		{
			// This return comes before the cooldown update, so the tap cooldown does not advance
			// while a tutorial runs.
			if (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion())
				return;
		}

		// After a tap, further taps are blocked until more than one second of frames has passed;
		// then the hit name is cleared.
		if( heroTouch )
		{
			timer += Time.deltaTime;
			if( timer > 1f )
			{
				hitName = string.Empty;
				heroTouch = false;
				timer = 0f;
            }
		}
		// Only a single touch is handled; with two or more fingers down nothing happens.
		if (Input.touchCount == 1)
		{
			if (UI.IsVisiblePanel<UIPanel_Mail>() ||
			   UI.IsVisiblePanel<UIPanel_Setting>() ||
			   UI.IsVisiblePanel<UIPanel_PVPRanking_Info>() ||
			   UI.IsVisiblePanel<UIPanel_Notice_1>() ||
			   UI.IsVisiblePanel<UIPanel_Message_IAA>() ||
			   UI.IsVisiblePanel<UIPanel_Gacha_Result>())
			{
				return;
			}


			if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
			{

				UIPanel_PVPBattleMatching matching = UI.GetPanel("UIPanel_PVPBattleMatching") as UIPanel_PVPBattleMatching;
				if (matching.GetMatching_CountDown())
				{
					return;
				}

				if (matching.m_Group_Cancel.activeSelf)
				{
					return;
				}

			}

			Touch touch = Input.touches[0];
			// A new touch clears the previous hit. A drag starts only when the closest object hit
			// by the ray has the name of this slot's model; any other target name leaves
			// targetName empty.
			if( touch.phase == TouchPhase.Began )
			{
				hitName = String.Empty;
				
				RaycastHit hitInfo;
				if( Physics.Raycast( m_Target_Camera.ScreenPointToRay( touch.position ), out hitInfo ) )
				{
					string targetName = string.Empty;
					if( m_Target_Model.name.Equals( "Slot_1" ) )
					{
						targetName = UI_CharacterManager.Instance.GetLobbyModeName(0);
					}
					else if( m_Target_Model.name.Equals( "Slot_2" ) )
					{
						targetName = UI_CharacterManager.Instance.GetLobbyModeName(1);
					}
					else if( m_Target_Model.name.Equals( "Slot_3" ) )
					{
						targetName = UI_CharacterManager.Instance.GetLobbyModeName(2);
					}

					if( m_Target_Model.name.Equals("Slot") )
					{
						targetName = UI_CharacterManager.Instance.GetInvenModelName();
					}

					if (hitInfo.transform.name.Equals(targetName))
					{
						hitName = hitInfo.transform.name;
						m_StartPos = touch.position;
						m_Draggle = true;
						timer = 0f;
					}
				}
			}
			
			// The timer grows only during Moved frames, so a touch that barely moves keeps a small
			// value and can still count as a tap.
			if( m_Draggle && touch.phase == TouchPhase.Moved )
			{
				timer += Time.deltaTime;
					
				// Horizontal finger movement becomes degrees of Y rotation: deltaPosition.x 10 at
				// speed 1 turns the model -10 degrees, or +10 when reversed.
				if( m_Enable_Reverse ) 
					m_Target_Model.Rotate( new Vector3(0, touch.deltaPosition.x * m_DragSpeed, 0), Space.World);
				else
					m_Target_Model.Rotate( new Vector3(0, touch.deltaPosition.x * -m_DragSpeed, 0), Space.World);

			}

			if ( touch.phase == TouchPhase.Ended ||  touch.phase == TouchPhase.Canceled)
			{
				 // A tap needs under 0.2 seconds of accumulated move time, no cooldown in
				 // progress, a touch-began hit on this slot's model, and UI.GetModelTouchState
				 // returning false.
				 if (timer < 0.2f)
				 {
				 	if ( !heroTouch)
					{
							
						if( m_Target_Model.name.Equals( "Slot_1" ) )
						{
							string targetName = UI_CharacterManager.Instance.GetLobbyModeName(0);
							if( hitName.Equals(targetName) )
							{
                                if( UI.GetModelTouchState() )
                                    return;

                                heroTouch = true;
								UI_CharacterManager.Instance.OnClick_LobbySlot_1();
							}
						}
						else if( m_Target_Model.name.Equals( "Slot_2" ) )
						{
							string targetName = UI_CharacterManager.Instance.GetLobbyModeName(1);
							if( hitName.Equals(targetName) )
							{
                                if( UI.GetModelTouchState() )
                                    return;

                                heroTouch = true;
                                UI_CharacterManager.Instance.OnClick_LobbySlot_2();
							}
						}
						else if( m_Target_Model.name.Equals( "Slot_3" ) )
						{
							string targetName = UI_CharacterManager.Instance.GetLobbyModeName(2);
							if( hitName.Equals(targetName) )
							{
                                if( UI.GetModelTouchState() )
                                    return;

                                heroTouch = true;
                                UI_CharacterManager.Instance.OnClick_LobbySlot_3();
							}
						}

						if( m_Target_Model.name.Equals( "Slot" ) )
						{
							string targetName = UI_CharacterManager.Instance.GetInvenModelName();
							if( hitName.Equals(targetName) )
							{
                                if( UI.GetModelTouchState() )
                                    return;

                                heroTouch = true;
                                UI_CharacterManager.Instance.OnClick_Slot();
							}
						}
					}
				}

				m_Draggle = false;
			}           
		}

	}
}
