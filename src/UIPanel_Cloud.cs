/*
 * Plays a cloud transition with two cloud halves. Cloud_MoveIn slides them toward each other until
 * they cross and cover the screen. Cloud_MoveOut slides them apart after a 0.5 s delay, then a
 * coroutine hides the group, stops the tweens and hides the panel. OnEnable parks both halves
 * off-screen at ±1300 with the group hidden.
 */
using UnityEngine;
using System.Collections;

public class UIPanel_Cloud : UI_Panel {
	public GameObject m_Group_Cloud;
	public TweenPosition m_Tween_Cloud_Left;
	public TweenPosition m_Tween_Cloud_Right;
	public TweenAlpha m_Tween_Alpha_Left;
	public TweenAlpha m_Tween_Alpha_Right;

	
	protected override void OnAwake() {
		UI.AddPanel(this);
		EnableFade(0.2f, 0f);
	}
	
	void OnEnable () {
		SetCloud();
	}

	public void Cloud_MoveIn(float duration = 0.8f, bool alpha = false) {
		SetCloudMoveIn(duration, alpha);
	}
	
	public void Cloud_MoveOut(float duration = 0.8f, bool alpha = false) {
		SetCloudMoveOut(duration, alpha);
	}
	
	/// <summary>
	/// The left half goes from -800 to 700 and the right from 800 to -700, so they overlap past the
	/// center. The alpha fade is optional.
	/// </summary>
	private void SetCloudMoveIn(float duration = 0.8f, bool alpha = false) {
		m_Group_Cloud.SetActive(true);
		
		m_Tween_Cloud_Left.enabled = true;
		m_Tween_Cloud_Left.delay = 0f;
		m_Tween_Cloud_Left.from = new Vector3(-800f, 0f, 0f);
		m_Tween_Cloud_Left.to = new Vector3(700f, 0f, 0f);
		m_Tween_Cloud_Left.duration = duration;
		m_Tween_Cloud_Left.ResetToBeginning();
		m_Tween_Cloud_Left.Play(true);
		
		m_Tween_Cloud_Right.enabled = true;
		m_Tween_Cloud_Right.delay = 0f;
		m_Tween_Cloud_Right.from = new Vector3(800f, 0f, 0f);
		m_Tween_Cloud_Right.to = new Vector3(-700f, 0f, 0f);
		m_Tween_Cloud_Right.duration = duration;
		m_Tween_Cloud_Right.ResetToBeginning();
		m_Tween_Cloud_Right.Play(true);
		
		if (alpha) {
			m_Tween_Alpha_Left.enabled = true;
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Left.duration = duration;
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Left.PlayForward();
			
			m_Tween_Alpha_Right.enabled = true;
			m_Tween_Alpha_Right.ResetToBeginning();
			m_Tween_Alpha_Right.duration = duration;
			m_Tween_Alpha_Right.ResetToBeginning();
			m_Tween_Alpha_Right.PlayForward();
		}
		else {
			// Without alpha, the fade tweens are only reset to their start value and not played.
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Right.ResetToBeginning();
		}
	}
	
	private void SetCloudMoveOut(float duration = 0.8f, bool alpha = false) {
		m_Group_Cloud.SetActive(true);
		
		m_Tween_Cloud_Left.enabled = true;
		// Move-out reverses the move-in endpoints and waits 0.5 s before moving.
		m_Tween_Cloud_Left.delay = 0.5f;
		m_Tween_Cloud_Left.from = new Vector3(700f, 0f, 0f);
		m_Tween_Cloud_Left.to = new Vector3(-800f, 0f, 0f);
		m_Tween_Cloud_Left.duration = duration;
		m_Tween_Cloud_Left.ResetToBeginning();
		m_Tween_Cloud_Left.Play(true);
		
		m_Tween_Cloud_Right.enabled = true;
		m_Tween_Cloud_Right.delay = 0.5f;
		m_Tween_Cloud_Right.from = new Vector3(-700f, 0f, 0f);
		m_Tween_Cloud_Right.to = new Vector3(800f, 0f, 0f);
		m_Tween_Cloud_Right.duration = duration;
		m_Tween_Cloud_Right.ResetToBeginning();
		m_Tween_Cloud_Right.Play(true);
		
		
		if (alpha) {
			m_Tween_Alpha_Left.enabled = true;
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Left.delay = 0.5f;
			m_Tween_Alpha_Left.duration = duration;
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Left.PlayForward();
			
			m_Tween_Alpha_Right.enabled = true;
			m_Tween_Alpha_Right.ResetToBeginning();
			m_Tween_Alpha_Right.delay = 0.5f;
			m_Tween_Alpha_Right.duration = duration;
			m_Tween_Alpha_Right.ResetToBeginning();
			m_Tween_Alpha_Right.PlayForward();
		}
		else {
			m_Tween_Alpha_Left.ResetToBeginning();
			m_Tween_Alpha_Right.ResetToBeginning();
		}

		// The coroutine waits for duration plus the 0.5 s delay; the default 0.8 gives 1.3 s.
		StartCoroutine(CloudMoveOutEnd(duration));
	}

	private void SetCloud() {
		m_Group_Cloud.SetActive(false);
		
		m_Tween_Cloud_Left.enabled = false;
		m_Tween_Cloud_Right.enabled = false;

		m_Tween_Cloud_Left.transform.localPosition = new Vector3(-1300f, 0f, 0f);
		m_Tween_Cloud_Right.transform.localPosition = new Vector3(1300f, 0f, 0f);
	}

	IEnumerator CloudMoveOutEnd(float duration = 0.8f) {
		yield return new WaitForSeconds(duration+ 0.5f);

		m_Group_Cloud.SetActive(false);
		
		m_Tween_Cloud_Left.enabled = false;
		m_Tween_Cloud_Right.enabled = false;
		
		// Positions are zeroed after move-out; SetCloud moves them back to ±1300 the next time the
		// panel is enabled.
		m_Tween_Cloud_Left.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_Tween_Cloud_Right.transform.localPosition = new Vector3(0f, 0f, 0f);


		SetVisible(false);
	}
}
