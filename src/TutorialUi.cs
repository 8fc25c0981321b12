/*
 * Runs the tutorial overlay during play. It is a singleton component that shows or hides the skip
 * button and the highlight backgrounds, sends scripted moves and clicks into the game input,
 * spawns enemy units, and runs the skip confirmation flow. Skip picks a message box by tutorial
 * stage. In the non-expansion path it also asks Update to pause time and hides an active camera
 * object, recording that in m_camera_on. Refusing the prompt, CloseSkip and TempTouchEvent restore
 * time scale and camera, while accepting sets the tutorial's skip flag and loads the main menu
 * scene. m_skipPop is static, so the open-prompt state outlives this component, and Start resets
 * it when the gameplay scene begins.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialUi : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned by Get. The last instance to wake replaces any earlier one, and
    /// Get returns null until one has woken.
    /// </summary>
    static TutorialUi instance = null;					// 싱글턴 사용
	/// <summary>
	/// stopTime and stopTimeValue form a delayed pause: Update counts stopTimeValue down by
	/// Time.deltaTime and sets timeScale to zero once it reaches zero. Skip sets the value to 0.0,
	/// so the pause lands on the very next frame.
	/// </summary>
	public bool stopTime;
	private float stopTimeValue = 0.0f;

	public GameObject m_skip;

    public GameObject m_unitBg;
	public GameObject m_skillBg;
	public GameObject m_heroBg;
	public GameObject m_swapBg;
	public GameObject m_landBg;
	public GameObject m_camera;

	public GameObject m_labelBox;
	/// <summary>
	/// True only when Skip hid m_camera because it was active. The close paths reactivate it only
	/// in that case and then reset the flag, so a camera that was already off stays off.
	/// </summary>
	bool m_camera_on = false;

	public bool m_blockHeroSkill;
	public bool m_blockHeroMoveTouch;

	/// <summary>
	/// Static, so it blocks a second prompt across instances. Skip returns early while it is true,
	/// and each accept, refuse or close path resets it to false.
	/// </summary>
	static bool m_skipPop = false;
	public string nowTutoName = string.Empty;
	/// <summary>
	/// Set to 1, 2 or 3 by Start from EnemyHero, otherwise left at -1. Skip copies it into
	/// TutorialManager.isIngame and uses it to choose whether the gameplay prompt opens.
	/// </summary>
	int ingameSkipIndex = -1;
	/// <summary>
	/// True only after Start ran in the gameplay scene. TempTouchEvent and CloseSkip do nothing
	/// while it is false.
	/// </summary>
	bool ingame = false;

	int TempValue = -1;

	// 임시 터치이벤트
	public void TempTouchEvent()
	{
		// Performs the same steps as CloseSkip: hides the message panel, restores time scale to 1,
		// reactivates the camera if Skip hid it, and plays the up effect.
		if (ingame)
		{
			if (m_skipPop)
			{
				UI.SetVisiblePanel<UIPanel_Message>(false);
				m_skipPop = false;
				Time.timeScale = 1;
				stopTime = false;
				if (m_camera != null)
				{
					if (m_camera_on)
					{
						m_camera.SetActive(true);
						m_camera_on = false;
					}
				}
				UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
			}
		}
	}

	public static TutorialUi Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

	private void Start()
	{
		// All setup is limited to the scene named SceneGamePlay. In any other scene ingame stays
		// false and the skip button keeps whatever state it was authored with.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("SceneGamePlay"))
		{
			m_skipPop = false;

			// 스킵을 활성화 할지 처리
			long active = 0;
			commonInfo temp = new commonInfo();
			// Common info row 81 gates the skip button. When the row is missing or its param is 0,
			// active stays 0 and the button is hidden.
			if (TableManager.Get().m_CommonInfoTable.GetData(81L, out temp))
			{
				active = temp.param;
			}

			ingame = true;
			if (active == 0)
			{
				if (m_skip != null)
				{
					m_skip.SetActive(false);
				}
			}

			// 확장 관련.
			if (TutorialManager.Get() != null && TutorialManager.Get().Expansion())
			{
				if (m_skip != null)
				{
					// 스킵하지 못하게 하자.
					m_skip.SetActive(false);
				}
			}
			else if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
			{
			}
			else
			{
				// 없어도 되는 경우.
				if (m_skip != null)
				{
					m_skip.SetActive(false);
				}
			}

			if (TutorialManager.Get() != null && TutorialManager.Get().Expansion())
			{
				// 확장인 경우, 따로 처리하는 로직이 없다.
			}
			else if (TutorialManager.Get() != null)
			{
				if (TutorialManager.Get().isPlay())
				{
					// Contains is a substring test, and the first code found wins in the order
					// tested. A string matching none of them leaves ingameSkipIndex at -1 and
					// plays no start effect.
					if (TutorialManager.Get().EnemyHero.Contains("9990094"))
					{
						UIEffPlayerManager.Get().play("시작막기");
						ingameSkipIndex = 1;
					}
					else if (TutorialManager.Get().EnemyHero.Contains("9990095"))
					{
						UIEffPlayerManager.Get().play("시작막기");
						ingameSkipIndex = 2;
					}
					else if (TutorialManager.Get().EnemyHero.Contains("9990096"))
					{
						UIEffPlayerManager.Get().play("시작막기");
						ingameSkipIndex = 3;
					}
				}
			}
		}
	}

	void Update()
    {
		// 스탑
		if (stopTime)
		{
			// deltaTime is scaled by timeScale. For example, a stopTimeValue of 0.5 at 60 frames
			// per second pauses after about 30 frames, and a value of 0.0 pauses on the next
			// frame.
			stopTimeValue -= Time.deltaTime;
			if (stopTimeValue <= 0.0f)
			{
				// Only the pause happens here. Setting timeScale back to 1 is left to the accept,
				// refuse and close paths.
				Time.timeScale = 0;
				stopTime = false;
			}
		}

		if (TutorialManager.Get() != null)
		{
			if (TutorialManager.Get().isPlay())
			{
				// While a tutorial plays and the gacha result panel is visible, the skip button is
				// forced hidden every frame, so enabling it elsewhere does not last during that
				// time.
				UIPanel_Gacha_Result gacha = UI.GetPanel<UIPanel_Gacha_Result>();
				if (gacha != null)
				{
					if (gacha.IsVisible())
					{
						if (m_skip != null)
						{
							m_skip.SetActive(false);
						}
					}
				}
			}
		}
	}

	public void MoveHero()
	{
		// The move helpers share one pattern. Each needs both the game world interface and the
		// input manager, then injects a move at fixed world coordinates. A missing object makes
		// the call do nothing.
		if (GameWorldInterface.Get() != null)
        {
            GameObject _environmentUI = GameWorldInterface.Get().gameObject;

            if (_environmentUI != null)
            {
                InGameInputManager _inGameInput = InGameInputManager.Get();
                if (_inGameInput != null)
                {
                    _inGameInput.TutoMoveEvent(0, 0);
                }
            }
        }
    }

	public void UseSkillHero2()
	{
		if (GameWorldInterface.Get() != null)
		{
			GameObject _environmentUI = GameWorldInterface.Get().gameObject;

			if (_environmentUI != null)
			{
				InGameInputManager _inGameInput = InGameInputManager.Get();
				if (_inGameInput != null)
				{
					_inGameInput.TutoMoveEvent(12000, 2200);
				}
			}
		}
	}

	public void UseSkillHero1()
	{
		if (GameWorldInterface.Get() != null)
		{
			GameObject _environmentUI = GameWorldInterface.Get().gameObject; ;

			if (_environmentUI != null)
			{
				InGameInputManager _inGameInput = InGameInputManager.Get();
				if (_inGameInput != null)
				{
					_inGameInput.TutoMoveEvent(13000, 118);
				}
			}
		}
	}

	public void MoveHealZone()
	{
		if (GameWorldInterface.Get() != null)
		{
			GameObject _environmentUI = GameWorldInterface.Get().gameObject;

			if (_environmentUI != null)
			{
				InGameInputManager _inGameInput = InGameInputManager.Get();
				if (_inGameInput != null)
				{
					_inGameInput.TutoMoveEvent(-24732, 13320);
				}
			}
		}
	}

	/// <summary>
	/// obj is only null-checked and is not itself clicked. The clicked unit is the child with the
	/// name below under the game world interface object; Transform.Find matches direct child names,
	/// and nothing happens if no child matches.
	/// </summary>
	public void ClickUnit(GameObject obj)
	{
		if (GameWorldInterface.Get() != null && obj != null)
		{
			GameObject _environmentUI = GameWorldInterface.Get().gameObject;

			if (_environmentUI != null)
			{
				InGameInputManager _inGameInput = InGameInputManager.Get();
				if (_inGameInput != null)
				{
					Transform realObj = null;
					if ((realObj = GameWorldInterface.Get().gameObject.transform.Find("Unit_Swordman_002_lod(Clone)3")) != null)
					{
						_inGameInput.TutoClickUnitEvent(realObj.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Works like ClickUnit, but targets the child named my_target.
	/// </summary>
	public void NewClickUnit(GameObject obj)
	{
		if (GameWorldInterface.Get() != null && obj != null)
		{
			GameObject _environmentUI = GameWorldInterface.Get().gameObject;

			if (_environmentUI != null)
			{
				InGameInputManager _inGameInput = InGameInputManager.Get();
				if (_inGameInput != null)
				{
					Transform realObj = null;
					if ((realObj = GameWorldInterface.Get().gameObject.transform.Find("my_target")) != null)
					{
						_inGameInput.TutoClickUnitEvent(realObj.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Parses EnemyHero as comma-separated codes and skips blank items, so "12, ,34" gives [12,
	/// 34]. Only the first code is spawned, for Player2 at (20000, 0). long.Parse throws on a
	/// non-numeric item, which fails the whole call.
	/// </summary>
	public void MakeHeroTest()
	{
		string[] strArray;
		List<long> heroCodes = new List<long>();
		if (TutorialManager.Get() != null)
		{
			if (TutorialManager.Get().EnemyHero != null)
			{
				strArray = TutorialManager.Get().EnemyHero.Split(',');
				heroCodes = new List<long>();
				for (int i = 0; i < strArray.Length; ++i)
				{
					if (strArray[i].Trim().Length > 0)
						heroCodes.Add(long.Parse(strArray[i].Trim()));
				}
			}
		}
		if (heroCodes.Count > 0)
		{
			GameWorldPosition pos = new GameWorldPosition(20000, 0);
			GameWorld.Get().CreateUnitCommand(pos, heroCodes[0], SSGPlayerType.Player2);
		}
	}

	/// <summary>
	/// Coordinates are truncated toward zero, so 1.9 becomes 1 and -1.9 becomes -1. A float holds
	/// integers exactly only up to 16,777,216, so a larger code can arrive changed after the long
	/// cast.
	/// </summary>
	public void MakeUnitP2(float code, float x, float y)
	{
		GameWorld.Get().CreateUnitCommand(new GameWorldPosition((int)x, (int)y), (long)code, SSGPlayerType.Player2);
	}

	public void ViewCharSelect()
	{
		UI.SetVisiblePanel<UIPanel_MainUI>(false);
		UI.SetVisiblePanel<UIPanel_CharacterSelect>(true);
	}

	/// <summary>
	/// Acts only in the gameplay scene with a prompt open. Without an open prompt, time scale and
	/// camera are left untouched.
	/// </summary>
	public void CloseSkip()
	{
		if (ingame)
		{
			if (m_skipPop)
			{
				UI.SetVisiblePanel<UIPanel_Message>(false);
				m_skipPop = false;
				Time.timeScale = 1;
				stopTime = false;
				if (m_camera != null)
				{
					if (m_camera_on)
					{
						m_camera.SetActive(true);
						m_camera_on = false;
					}
				}
				UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
			}
		}
	}

	/// <summary>
	/// Handles the skip button. It returns early while a prompt is open; otherwise it marks a
	/// prompt open before branching, then chooses the message body by tutorial stage.
	/// </summary>
	public void Skip()
	{
		if (TutorialManager.Get() != null)
		{
			if (m_skipPop)
			{
				return;
			}
			m_skipPop = true;
			if (m_skip)
			{
				// Expansion path: isIngame is forced to -1 and the body depends on the stage
				// index, with one text up to 134, another for 135 to 158, and another for 159 to
				// 176. Above 176 no box opens. Time is not paused in this branch.
				if (TutorialManager.Get().Expansion()) // 확장인 경우
				{
					TutorialManager.Get().isIngame = -1;
					int index = TutorialManager.Get().GetNowTutoIndex();
					if (index <= 134)
					{
						UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
						// The callback's state tells accept from refuse. Accepting marks the
						// tutorial skipped, clears running effects and button hooks, loads the
						// main menu and restores time scale. Refusing runs the same restore steps
						// as CloseSkip.
						UI.OpenMessageBox(9990201, 9990210, false, false, (bool state) =>
						{
							if (state)
							{
								m_skipPop = false;
								TutorialManager.Get().skipTuto = true;
								UIEffPlayerManager.Get().Clear();
								GameSceneManager.Instance.LoadScene("SceneMainMenu");
								Time.timeScale = 1;
							}
							else
							{
								m_skipPop = false;
								Time.timeScale = 1;
								stopTime = false;
								if (m_camera != null)
								{
									if (m_camera_on)
									{
										m_camera.SetActive(true);
										m_camera_on = false;
									}
								}
								UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
							}
						});
					}
					else if (index <= 158)
					{
						UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
						UI.OpenMessageBox(9990201, 9990211, false, false, (bool state) =>
						{
							if (state)
							{
								m_skipPop = false;
								TutorialManager.Get().skipTuto = true;
								UIEffPlayerManager.Get().Clear();
								GameSceneManager.Instance.LoadScene("SceneMainMenu");
								Time.timeScale = 1;
							}
							else
							{
								m_skipPop = false;
								Time.timeScale = 1;
								stopTime = false;
								if (m_camera != null)
								{
									if (m_camera_on)
									{
										m_camera.SetActive(true);
										m_camera_on = false;
									}
								}
								UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
							}
						});
					}
					else if (index <= 176)
					{
						UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
						UI.OpenMessageBox(9990201, 9990212, false, false, (bool state) =>
						{
							if (state)
							{
								m_skipPop = false;
								TutorialManager.Get().skipTuto = true;
								UIEffPlayerManager.Get().Clear();
								GameSceneManager.Instance.LoadScene("SceneMainMenu");
								Time.timeScale = 1;
							}
							else
							{
								m_skipPop = false;
								Time.timeScale = 1;
								stopTime = false;
								if (m_camera != null)
								{
									if (m_camera_on)
									{
										m_camera.SetActive(true);
										m_camera_on = false;
									}
								}
								UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
							}
						});
					}
				}
				else if (TutorialManager.Get().isPlay())        // 진행중일 경우
				{
					// isIngame is reset to -1 first, and in the gameplay scene it is overwritten
					// with ingameSkipIndex.
					TutorialManager.Get().isIngame = -1;
					if (ingame)
					{
						TutorialManager.Get().isIngame = ingameSkipIndex;
						int index = TutorialManager.Get().GetNowTutoIndex();
						if (ingameSkipIndex == 1)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990213, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
						else if (ingameSkipIndex == 2)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990213, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
						else if (ingameSkipIndex == 3 || index <= 37)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990213, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
					}
					else
					{
						int index = TutorialManager.Get().GetNowTutoIndex();
						// Menu-scene thresholds: under 8, under 18, under 34, up to 37. Past 37 no
						// prompt opens and time is not paused.
						if (index > 37)
						{
							m_skipPop = false;
							return;
						}
						if (index < 8)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990202, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
						else if (index < 18)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990203, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
						else if (index < 34)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990204, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
						else if (index <= 37)
						{
							UIEffPlayerManager.Get().play("UIPanel_Tutorial_Down");
							UI.OpenMessageBox(9990201, 9990206, false, false, (bool state) =>
							{
								if (state)
								{
									m_skipPop = false;
									TutorialManager.Get().skipTuto = true;
									UIEffPlayerManager.Get().Clear();
									GameSceneManager.Instance.LoadScene("SceneMainMenu");
									Time.timeScale = 1;
								}
								else
								{
									m_skipPop = false;
									Time.timeScale = 1;
									stopTime = false;
									if (m_camera != null)
									{
										if (m_camera_on)
										{
											m_camera.SetActive(true);
											m_camera_on = false;
										}
									}
									UIEffPlayerManager.Get().play("UIPanel_Tutorial_Up");
								}
							});
						}
					}
					// Reached after either branch above opened its box, unless the menu branch
					// returned early. It requests a pause on the next Update and hides an active
					// camera, remembering it in m_camera_on so the close paths can bring it back.
					stopTime = true;
					stopTimeValue = 0.0f;
					if (m_camera)
					{
						if (m_camera.activeSelf)
						{
							m_camera.SetActive(false);
							m_camera_on = true;
						}
					}
				}
				else
				{
					// Reached when no tutorial is running and it is not an expansion; then the
					// button only hides itself.
					m_skip.SetActive(false);
				}
			}
		}
	}

	// 이 튜토리얼의 경우 팝업이 없다.
	public void SkipDirect()
	{
		// Leaves without a prompt. An expansion sets skipTutoDirect2 and normal play sets
		// skipTutoDirect; both then clear effects and hooks and load the main menu, leaving time
		// scale untouched. With no tutorial running the button is only hidden.
		if (TutorialManager.Get() && m_skip)
        {
			if(TutorialManager.Get() != null && TutorialManager.Get().Expansion())
			{
				TutorialManager.Get().skipTutoDirect2 = true;
				UIEffPlayerManager.Get().Clear();
				GameSceneManager.Instance.LoadScene("SceneMainMenu");
			}
            else if(TutorialManager.Get().isPlay())
            {
                TutorialManager.Get().skipTutoDirect = true;
				UIEffPlayerManager.Get().Clear();
				GameSceneManager.Instance.LoadScene("SceneMainMenu");
			}
            else
            {
                m_skip.SetActive(false);
            }
        }
	}

	// 점프가 되는 경우 실제 튜토 로직은 죽지만 튜토 팝업은 남아있기에 해결법.
	public void chitskip()
	{
		// Loads the main menu after clearing effects and hooks, without setting any skip flag on
		// TutorialManager.
		UIEffPlayerManager.Get().Clear();
		GameSceneManager.Instance.LoadScene("SceneMainMenu");
	}

	/// <summary>
	/// Each SetVisible*Bg method toggles one highlight object and ignores a field that is not
	/// assigned.
	/// </summary>
	public void SetVisibleSkillBg(bool how)
	{
		if (m_skillBg != null)
		{
			m_skillBg.SetActive(how);
		}
	}

	public void SetVisibleUnitBg(bool how)
	{
		if (m_unitBg != null)
		{
			m_unitBg.SetActive(how);
		}
	}

	public void SetVisibleHeroBg(bool how)
	{
		if (m_heroBg != null)
		{
			m_heroBg.SetActive(how);
		}
	}

	public void SetVisibleSwapBg(bool how)
	{
		if (m_swapBg != null)
		{
			m_swapBg.SetActive(how);
		}
	}

	public void SetVisibleLandBg(bool how)
	{
		if (m_landBg != null)
		{
			m_landBg.SetActive(how);
		}
	}

	/// <summary>
	/// Forwards to TutorialManager.EndTuto, and does nothing when there is no manager.
	/// </summary>
	public void LastTutoMsg()
	{
		if (TutorialManager.Get() != null)
		{
			TutorialManager.Get().EndTuto();
		}
	}

	/// <summary>
	/// Only stores the flag; this class never reads m_blockHeroSkill or m_blockHeroMoveTouch
	/// itself.
	/// </summary>
	public void BlockSkill(bool how)
	{
		m_blockHeroSkill = how;
	}

	public void BlockHeroMoveTouch(bool how)
	{
		m_blockHeroMoveTouch = how;
	}

	public void SetIntValue(int _temp)
	{
		TempValue =_temp;
	}
}
