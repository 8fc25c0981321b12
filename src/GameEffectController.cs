/*
 * Drives one pooled visual effect from start to its return to the effect system. A caller starts
 * it through one of the Play overloads, which reset the time limit, place and turn the object and
 * start the particles. Update then runs each frame: it can follow a target transform, aim along
 * its own motion, keep line endpoints on two transforms, and end the effect. The effect ends when
 * its set time runs out or, with no time set, when the particles die. Each end path goes through
 * ReturnResource, which clears the target and time limit before the effect is removed.
 */
using UnityEngine;

public class GameEffectController : InGameResourceFactoryItem
{
	[SerializeField] public EFFECT_LAYER_TYPE eLayerType;
	[SerializeField] public EFFECT_POSITION_TYPE eEffectPositionType;
	[SerializeField] public bool bSyncPosition;
	[SerializeField] public bool bSyncRotation;
	[SerializeField] public bool bSyncScale;
	[SerializeField] public UNIT_EFFECT_POSITION_TYPE ePositionType;
	[SerializeField] public EFFECT_START_ROTATION_TYPE eStartRotationType;
	[SerializeField] public int nRandomRangeY;

	private Transform m_EffectTransform;
	private Transform m_EffectFromTransform;
	private Vector3 m_lastPosition;
	private Vector3 m_initTweenToPos;

	private GameEffectSystem m_EffectSystem;
	private float m_fDuration;
	private bool m_bDuration;

	/// <summary>
	/// Clears the time limit so a reused effect does not keep the countdown from an earlier play.
	/// Every Play method calls this first, before SetEffectDuration, since the reverse order would
	/// wipe the new limit.
	/// </summary>
	void 	InitDuration()
	{
		m_bDuration		= false;
		m_fDuration		= 0f;
	}


	/// <summary>
	/// Looks up GameEffectSystem the first time it is needed and keeps that reference for later
	/// calls.
	/// </summary>
	GameEffectSystem EffectSystem
	{
		get 
		{
			if (m_EffectSystem == null)
			{
				m_EffectSystem = GameEffectSystem.Get();
			}
			
			return m_EffectSystem;
		}
	}

	public ParticleSystem effectParticle {get; private set;}

	void Awake()
	{
		// Looks for a child named "Play", then "play". When neither exists the particle system
		// stays null, and every particle call below checks for that.
		effectParticle = UnityUtil.FindChildComponent<ParticleSystem>(this.gameObject,"Play");
		if( effectParticle == null )
		{
			effectParticle = UnityUtil.FindChildComponent<ParticleSystem>(this.gameObject,"play");
		}


		GameWorldEventManager.Get().AddListener(WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD,WorldEventListener);

		// EFFECT puts the object and all its children on the "EffectCamera" layer; any other layer
		// type puts them on "Effect".
		if(eLayerType == EFFECT_LAYER_TYPE.EFFECT )
		{
			gameObject.layer = LayerMask.NameToLayer("EffectCamera");
			NGUITools.SetChildLayer(this.gameObject.transform, LayerMask.NameToLayer("EffectCamera"));
		}
		else
		{
			NGUITools.SetChildLayer(this.gameObject.transform, LayerMask.NameToLayer("Effect"));
			gameObject.layer = LayerMask.NameToLayer("Effect");
		}

		// Keeps the tween's first target so the random Y offset in PlayWithTweenPositionXZWithY is
		// added to this value each time. Without it the offsets would pile up over reuses.
		TweenPosition tweenPos = UnityUtil.FindChildComponent<TweenPosition>(this.gameObject,"Play");
		if (tweenPos != null)
			m_initTweenToPos = tweenPos.to;

		InitDuration();
	}	


	void Update()
	{
		// The object follows the target only when the position type is not POSITION and a target
		// has been set.
		if( m_EffectTransform != null && eEffectPositionType != EFFECT_POSITION_TYPE.POSITION)
		{
			if( bSyncPosition == true )
			{
                gameObject.transform.position = m_EffectTransform.transform.position;
			}
			if( bSyncRotation == true )
			{
				gameObject.transform.rotation = m_EffectTransform.rotation;
			}
			if( bSyncScale == true )
			{
			}
		}

		if( eStartRotationType == EFFECT_START_ROTATION_TYPE.MISSILE)
		{
			// Places the look point ahead by the last frame's movement, so the effect faces the
			// way it travels. Moving from (0,0,0) to (1,0,0) gives a look point of (2,0,0).
			Vector3 vLook = gameObject.transform.position - m_lastPosition + gameObject.transform.position;
			gameObject.transform.LookAt(vLook );
			m_lastPosition = gameObject.transform.position;
		}

		//기한이 있는 경우 
		if( m_bDuration != false)
		{
			// The countdown ends the effect on the first frame the time goes below zero.
			m_fDuration -= Time.deltaTime;
			if( m_fDuration < 0f )
			{
					ReturnResource();
			}
		}
		else if( effectParticle != null )
		{
			// With no time limit, the effect ends once the particle system and its children are no
			// longer alive.
			if( effectParticle.IsAlive(true) == false)
			{
				ReturnResource();
			}
		}

		// Keeps both line ends on their transforms each frame. Only the Transform overload of
		// PlayLineEffect sets both.
		if(lineRender != null && m_EffectTransform != null && m_EffectFromTransform != null)
		{
			lineRender.SetPosition(0, m_EffectFromTransform.position);
			lineRender.SetPosition(1, m_EffectTransform.position);
		}
	}
	public void Play(Vector3 pos)
	{
		InitDuration();
		gameObject.transform.position = pos;
		if( effectParticle != null )
		{
			effectParticle.Play(true);
		}
	}

	public void SetTargetTransform(Transform tr)
	{
		m_EffectTransform = tr;
	}

	public void Play(Transform target, Transform lookTarget)
	{
		InitDuration();
		// With a null target the object keeps its position and rotation and only the particles
		// start.
		m_EffectTransform = target;
		if( m_EffectTransform != null )
		{
            gameObject.transform.position = m_EffectTransform.transform.position;
			if( eStartRotationType == EFFECT_START_ROTATION_TYPE.TRANSFORM)
			{
				gameObject.transform.rotation = m_EffectTransform.rotation;
			}
			else if( eStartRotationType == EFFECT_START_ROTATION_TYPE.NONE)
			{
				gameObject.transform.rotation = Quaternion.identity;
			}
			else if( eStartRotationType == EFFECT_START_ROTATION_TYPE.LOOK_TARGET)
			{
				if( lookTarget != null)
				{
					gameObject.transform.LookAt(lookTarget);
				}
			}
			else if( eStartRotationType == EFFECT_START_ROTATION_TYPE.MISSILE)
			{
				m_lastPosition = gameObject.transform.position;
			}
		}

		if( effectParticle != null )
		{
			effectParticle.Play(true);
		}
	}

	/// <summary>
	/// The tween on this object moves from startPos to endPos. The child "Play" tween is sent to
	/// its saved target plus a random whole-number Y offset; for nRandomRangeY of 3, that offset is
	/// -3 to 2.
	/// </summary>
	public void PlayWithTweenPositionXZWithY( Vector3 startPos, Vector3 endPos, float fDuration)
	{
		InitDuration();
        TweenPosition pos = this.GetComponent(typeof(TweenPosition)) as TweenPosition;
        if(pos != null )
        {
            pos.from = startPos;
            pos.to = endPos;
			// A duration of zero keeps the tween's own duration and sets no time limit, so the
			// effect ends when its particles die.
			if (fDuration != 0f)
			{
				SetEffectDuration(fDuration);
				pos.duration = fDuration; 
			}
			pos.ResetToBeginning();
            pos.PlayForward();
        }
		pos = UnityUtil.FindChildComponent<TweenPosition>(this.gameObject,"Play");
		if (pos != null)
		{
			pos.to = m_initTweenToPos + new Vector3(0f, Random.Range(-nRandomRangeY, nRandomRangeY),0f);
			if (fDuration != 0f)
			{
				SetEffectDuration(fDuration);
				pos.duration = fDuration;
			}
			pos.ResetToBeginning();
			pos.PlayForward();
		}

		if( eStartRotationType == EFFECT_START_ROTATION_TYPE.NONE)
		{
			gameObject.transform.rotation = Quaternion.identity;
		}
		else if( eStartRotationType == EFFECT_START_ROTATION_TYPE.LOOK_TARGET)
		{
            gameObject.transform.LookAt(endPos);
		}
		else if( eStartRotationType == EFFECT_START_ROTATION_TYPE.MISSILE)
		{
            m_lastPosition = gameObject.transform.position;
		}

		if( effectParticle != null )
		{
			effectParticle.Play(true);
		}
	}

	LineRenderer lineRender;
	public void PlayLineEffect(Vector3 startPos, Vector3 endPos, float fDuration)
	{
		InitDuration();

		lineRender = UnityUtil.FindChildComponent<LineRenderer>(this.gameObject, "Play");

		lineRender.positionCount = 2;
		lineRender.SetPosition(0, startPos);
		lineRender.SetPosition(1, endPos);
		if (fDuration != 0f)
		{
			SetEffectDuration(fDuration);
		}

		if (effectParticle != null)
		{
			effectParticle.Play(true);
		}
	}

	public void PlayLineEffect(Transform from, Transform to, float fDuration)
	{
		InitDuration();

		lineRender = UnityUtil.FindChildComponent<LineRenderer>(this.gameObject, "Play");

		m_EffectTransform = to;
		m_EffectFromTransform = from;

		lineRender.positionCount = 2;
		lineRender.SetPosition(0, from.position);
		lineRender.SetPosition(1, to.position);
		if (fDuration != 0f)
		{
			SetEffectDuration(fDuration);
		}

		if (effectParticle != null)
		{
			effectParticle.Play(true);
		}
	}

	/// <summary>
	/// Once set, Update ends the effect by this countdown instead of by particle life.
	/// </summary>
	public void SetEffectDuration(float fDuration)
	{
		m_bDuration		= true;
		m_fDuration 	= fDuration;
	}

	/// <summary>
	/// Stops the particles and returns the effect at once, without waiting for them to fade.
	/// </summary>
	public void Stop()
	{
		if( effectParticle != null )
		{
			effectParticle.Stop(true);
		}
		ReturnResource();
	}
	public void Resume()
	{
		if( effectParticle != null )
		{
			effectParticle.Play(true);
		}
	}

	public void Pause()
	{
		if( effectParticle != null )
		{
			effectParticle.Pause(true);
		}
	}
	
	/// <summary>
	/// Clears the target so the next play does not follow an old transform.
	/// </summary>
	public override void ReturnResource()
	{
		m_EffectTransform = null;
		InitDuration();
		EffectSystem.Remove(this);
	}

	public void WorldEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2)
	{
	}
}
