using UnityEngine;
using System;

/// <summary>
/// Base for NGUI panels: handles show and hide, optional fade, deferred refresh and the last-open
/// time used for sorting.
/// </summary>
public class UI_Panel : MonoBehaviour
{
	protected UIPanel m_Panel;
	protected Transform m_Transform;
	private string m_Name = string.Empty;
    public string Name { get { return m_Name; } }

    private bool m_isVisible = false;
	private bool m_isInvalidate = false;
	private UI_FADE.State m_fadeState = null;

	private float m_UseTime = 0.0f;

    private void Awake()
	{
		m_Panel = gameObject.GetComponent<UIPanel>();
		m_Transform = gameObject.transform;
		m_Name = GetType().Name;
		OnAwake();
	}

	private void Start()
	{
		OnStart();
	}

	private void OnDestroy()
	{
		OnEnd();

		// Unregisters from UI after subclass cleanup so OnEnd still sees the panel registered.
		UI.RemovePanel(this);
	}

	private void Update()
	{
		if (m_fadeState != null)
		{
			m_fadeState.Process(Time.deltaTime);
		}

		CheckValidate();

		OnUpdate();
	}

	/// <summary>
	/// Panel Fade Enable
	/// </summary>
	/// <param name="fadeInTime">Fade In 에 걸리는 시간. 생략되면 0.2초</param>
	/// <param name="fadeOutTime">Fade Out 에 걸리는 시간. 생략되면 0초</param>
	protected void EnableFade( float fadeInTime = 0.2f, float fadeOutTime = 0.0f )
	{
		if (m_fadeState == null)
		{
			m_fadeState = new UI_FADE.State();
		}
		// Starts transparent; the panel becomes visible only through BeginFadeIn callbacks.
		m_Panel.alpha = 0;
		m_fadeState.Init(fadeInTime, fadeOutTime);
	}

	protected UIPanel GetUIPanel()
	{
		return m_Panel;
	}

	public void Invalidate()
	{
		m_isInvalidate = true;
	}

	/// <summary>
	/// With fading on, a requested refresh is held until the fade reaches Show, so OnInvalidate
	/// never runs mid-fade.
	/// </summary>
	private void CheckValidate()
	{
		if (m_isInvalidate)
		{
			if (m_fadeState != null)
			{
				if (m_fadeState.IsShow() == true)
				{
					OnInvalidate();
					m_isInvalidate = false;
				}
			}
			else
			{
				OnInvalidate();
				m_isInvalidate = false;
			}
		}
	}
    





    public bool IsVisible()
	{
		return m_isVisible;
	}


	/// <summary>
	/// UI 가 숨겨진상태에서 SetVisible에 들어와 Show 시키는 경우 Fade State가 Show 상태가 아닐 수 있다.
	/// => 안정성을 위함. 이런 현상때문에 UI Refresh 가 보이지 않는 부분이 있어 예외체크 
	/// </summary>
	public void SetVisible(bool isVisible)
	{
		if (m_isVisible.Equals(isVisible) == false)
		{
			m_isVisible = isVisible;

			if (m_isVisible == true)
			{
				// Activate before starting the fade so the fade-in callbacks affect an active,
				// on-screen panel.
				SetHide(false);

				if (m_fadeState != null)
				{
					// 사라지고 있는 상태에서 다시 자기 자신을 호출할때의 문제를 해결하기 위해 순서를 정의함.
					m_fadeState.BeginFadeIn((float ratio) =>
					{
						m_Panel.alpha = ratio;
						OnFadeIn(ratio);
					});
				}

				// Recorded on every open so recent-use sorting reflects the latest open.
				SetUseTime();

				OnOpen();
			}
			else
			{
				bool executeImediately = true;
				if (m_fadeState != null)
				{
					executeImediately = false;
					m_fadeState.BeginFadeOut((float ratio) =>
					{
						m_Panel.alpha = 1.0f - ratio;
						OnFadeOut(ratio);
						// With fading, hiding and OnClose wait for the final fade-out frame; a
						// reopen before then replaces the callback and skips them.
						if (ratio >= 1.0)
						{
							SetHide(true);
							OnClose();
						}
					});
				}

				if (executeImediately == true)
				{
					SetHide(true);
					OnClose();
				}
			}
		}
	}

	protected void SetHide(bool isHide)
	{
		if (isHide == true)
		{

			// Moved to the hide position as well as deactivated.
			m_Transform.localPosition = UI.HidePosition;
			gameObject.SetActive(false);

		}
		else
		{
			if (gameObject.activeSelf == false)
			{
				// Handles a refresh requested while the object was inactive, since Update does not
				// run then.
				CheckValidate();
			}

			if (m_Transform != null)
			{
				m_Transform.localPosition = Vector3.zero;
			}

			gameObject.SetActive(true);

		}
	}
    
	protected void SetUseTime()
	{
		m_UseTime = Time.realtimeSinceStartup;
	}

	public double GetUseTime()
	{
		return m_UseTime;
	}



    public virtual void OnButtonClose()
    {
        /// UI가 화면에서 닫힐때 자동 재생 되는 기본 소리
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
        SetVisible(false);
    }


    protected virtual void OnAwake() { }
	protected virtual void OnStart() { }
	protected virtual void OnEnd() { }

	protected virtual void OnOpen() { }
	protected virtual void OnClose() { }

	protected virtual void OnInvalidate() { }
	protected virtual void OnUpdate() { }
	protected virtual void OnFadeIn(float value) { }
	protected virtual void OnFadeOut(float vlaue) { }
}
