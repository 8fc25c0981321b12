/*
 * Shows emoticon faces for one side of the match. On the local side, the icon opens a flag of four
 * face buttons. Picking one plays that face's tweens and sound, hides flag and icon, brings the
 * icon back after fCoolTime seconds and posts the face index. The enemy-side instance listens for
 * the rival's face event and plays the same face without cooldown or post. Awake must cache each
 * face's tweens before any face is shown, and any game input closes an open flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInGameEmoticon : MonoBehaviour {

	/// <summary>
	/// The value is the index into every per-face array and the ushort posted for the rival. Child
	/// names use index plus one, so Single_Face1 is HAPPINESS.
	/// </summary>
	enum FACE_TYPE
	{
		HAPPINESS,	// 기쁨
		ANGER,		// 분노
		SADNESS,	// 슬픔
		PLEASURE,	// 즐거움
		MAX
	}

	/// <summary>
	/// Chooses which events Start subscribes to, and skips the cooldown and post in ShowSingleFace
	/// when true.
	/// </summary>
	public bool				m_bEnemy		= false;

	public GameObject		Icon			= null;
	
	public GameObject		Flag			= null;
	private TweenScale		tweenFlag		= null;

	public GameObject		SingleFace		= null;
	private TweenAlpha[]	tweenAlphaSingleFace	= null;
	/// <summary>
	/// A face may own several scale tweens, so each face keeps a list.
	/// </summary>
	private List<TweenScale>[]	tweenScaleSingleFace	= null;
	private TweenRotation[]	tweenRotationSingleFace	= null;
	private TweenPosition[]	tweenPositionSingleFace	= null;
	ZALRANEXEffectType[] soundType = null;

	/// <summary>
	/// Seconds before the icon reappears after the local player sends a face.
	/// </summary>
	public float fCoolTime;

	private void Awake()
	{
		tweenFlag = Flag.GetComponent<TweenScale>();
		tweenAlphaSingleFace = new TweenAlpha[(int)FACE_TYPE.MAX];
		tweenScaleSingleFace = new List<TweenScale>[(int)FACE_TYPE.MAX];
		tweenRotationSingleFace = new TweenRotation[(int)FACE_TYPE.MAX];
		tweenPositionSingleFace = new TweenPosition[(int)FACE_TYPE.MAX];
		soundType = new ZALRANEXEffectType[(int)FACE_TYPE.MAX];

		soundType[(int)FACE_TYPE.HAPPINESS] = ZALRANEXEffectType.Sound_Emotion_Joy; // 기쁨
		soundType[(int)FACE_TYPE.PLEASURE] = ZALRANEXEffectType.Sound_Emotion_Pleasure; // 즐거움
		soundType[(int)FACE_TYPE.SADNESS] = ZALRANEXEffectType.Sound_Emotion_Sadness; // 슬픔
		soundType[(int)FACE_TYPE.ANGER] = ZALRANEXEffectType.Sound_Emotion_Aggro; // 분노

		for ( int i = 0; i < (int)FACE_TYPE.MAX; ++ i )
		{
			tweenAlphaSingleFace[i] = UnityUtil.FindChildComponent<TweenAlpha>(SingleFace, "Single_Face" + (i+1));
			// Every face's alpha tween calls SingleFaceEndCB when it finishes.
			tweenAlphaSingleFace[i].onFinished.Add(new EventDelegate(this, "SingleFaceEndCB"));

			tweenRotationSingleFace[i] = UnityUtil.FindChildComponent<TweenRotation>(SingleFace, "Single_Face" + (i+1));
			tweenPositionSingleFace[i] = UnityUtil.FindChildComponent<TweenPosition>(SingleFace, "Single_Face" + (i+1));

			tweenScaleSingleFace[i] = new List<TweenScale>();

			// When no scale tweens are found, that face keeps an empty list.
			TweenScale[] ts = UnityUtil.FindChildComponents<TweenScale>(SingleFace, "Single_Face" + (i+1));
			if ( ts != null )
			{
				tweenScaleSingleFace[i].AddRange(ts);
			}
		}
    }
	
	// Use this for initialization
	void Start ()
	{
		// The icon stays hidden until the PLAY state turns it on.
		Icon.SetActive(false);
		Flag.SetActive(false);
		SingleFace.SetActive(true);

		if ( m_bEnemy )
		{
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_RIVAL_EMOTICON_SHOW,			new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		}
		else
		{
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN,			new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL,		new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD,			new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE,		new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
			GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE,		new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
		}

		GameWorldEventManager.Get().AddListener( WORLD_EVENT_TYPE.GAME_STATE_CHANGE,			new GameWorldEventManager.GameWorldOnEvent( WorldEventListener ) );
	}

	/// <summary>
	/// Swaps the icon for the face picker flag and replays the flag's scale tween from the start.
	/// </summary>
	public void IconClick()
	{
		Flag.SetActive(true);
		Icon.SetActive(false);
		tweenFlag.ResetToBeginning();		
		tweenFlag.PlayForward();		
	}


	public void HappinessClick()
	{
		ShowSingleFace(FACE_TYPE.HAPPINESS);
	}

	public void AngerClick()
	{
		ShowSingleFace(FACE_TYPE.ANGER);
	}


	public void SadnessClick()
	{
		ShowSingleFace(FACE_TYPE.SADNESS);
	}

	public void PleasureClick()
	{
		ShowSingleFace(FACE_TYPE.PLEASURE);
	}

	void ShowSingleFace(FACE_TYPE eType)
	{
		// Each tween is reset before it plays, so repeating a face restarts it. Rotation and
		// position tweens are optional per face; the alpha tween is required.
		tweenAlphaSingleFace[(int)eType].gameObject.SetActive(true);
		tweenAlphaSingleFace[(int)eType].ResetToBeginning();
		tweenAlphaSingleFace[(int)eType].PlayForward();

		if (tweenScaleSingleFace[(int)eType] != null)
		{
			foreach (TweenScale t in tweenScaleSingleFace[(int)eType])
			{
				t.ResetToBeginning();
				t.PlayForward();
			}
		}

		if ( tweenRotationSingleFace[(int)eType] != null )
		{
			tweenRotationSingleFace[(int)eType].ResetToBeginning();
			tweenRotationSingleFace[(int)eType].PlayForward();
		}

		if ( tweenPositionSingleFace[(int)eType] != null )
		{
			tweenPositionSingleFace[(int)eType].ResetToBeginning();
			tweenPositionSingleFace[(int)eType].PlayForward();
		}

		SoundManager.Get().PlayEffect( soundType[(int)eType],                   0.5f, false );

		if ( m_bEnemy == false )
		{
			Flag.SetActive(false);
			Icon.SetActive(false);
			StartCoroutine(ShowIcon());

			// The face index goes out as a ushort, the same form the GAME_RIVAL_EMOTICON_SHOW case
			// casts back to FACE_TYPE.
			GameWorldEventManager.Get().PostNotification( WORLD_EVENT_TYPE.GAME_MY_EMOTICON_SHOW, (ushort)eType, null );
		}
	}

	IEnumerator ShowIcon()
	{
		yield return new WaitForSeconds(fCoolTime);
		Icon.SetActive(true);
	}

	/// <summary>
	/// Any face's alpha tween ending hides every face, not just its own.
	/// </summary>
	public void SingleFaceEndCB()
	{
		for( int i = 0; i < (int)FACE_TYPE.MAX; ++ i )
		{
			tweenAlphaSingleFace[i].gameObject.SetActive(false);
		}
	}


	public void WorldEventListener( WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch( eEventType )
		{
		case WORLD_EVENT_TYPE.GAME_RIVAL_EMOTICON_SHOW:
		{
			ushort index = (ushort)param1;
			FACE_TYPE type = (FACE_TYPE)index;
			ShowSingleFace(type);
		}
		break;


		case WORLD_EVENT_TYPE.GAME_STATE_CHANGE:
		{
			GameManager.GameState eState = (GameManager.GameState)param1;
			switch(eState)
			{
			case GameManager.GameState.PREPARE:
				break;
			case GameManager.GameState.PLAY:
					// In a tutorial the icon stays hidden; this break only leaves the inner
					// switch.
					if(TutorialManager.Get() != null && (TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
					{
						break;
					}
				
				// The icon appears only on the local side and never in AI battles.
				if(GlobalUserData.Get().aiBattle == false)
				{
					Icon.SetActive(!m_bEnemy);
				}
				break;
			case GameManager.GameState.PVP_GAMEOVER_LOSE:
				Flag.SetActive(false);
				break;
			case GameManager.GameState.PVP_GAMEOVER_WIN:
				Flag.SetActive(false);
				break;
			}
		}
		break;

		case WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN:
		case WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL:
		case WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD:
		case WORLD_EVENT_TYPE.UI_INPUT_UNIT_CREATE:
		case WORLD_EVENT_TYPE.UI_INPUT_HERO_CREATE:
			// Any gameplay input closes an open flag and restores the icon without sending a face.
			if ( Flag.activeSelf )
			{
				Flag.SetActive(false);
				Icon.SetActive(true);
			}
			break;
		}
	}
}
