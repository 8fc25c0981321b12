/*
 * Finds or adds a TweenAlpha on this object, rewinds it and keeps it disabled until FadeInStart
 * enables it and plays it forward or in reverse; other methods pass finish callbacks and duration
 * through to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeIn : MonoBehaviour {

	TweenAlpha tweenAlpha;

	// Use this for initialization
	void Awake () {
		// A TweenAlpha already on the object is reused, so its settings stay; a missing one is
		// added.
		tweenAlpha = transform.GetComponent<TweenAlpha> ();
		if (tweenAlpha == null) {
			tweenAlpha = transform.gameObject.AddComponent<TweenAlpha> ();
		}
		tweenAlpha.ResetToBeginning();
		// Disabled so it stays at its start value instead of playing on its own.
		tweenAlpha.enabled = false;
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetFinish(EventDelegate evtdel)
	{
		tweenAlpha.SetOnFinished (evtdel);

	}

	public void RemoveFinish(EventDelegate evtdel)
	{
		tweenAlpha.RemoveOnFinished (evtdel);
	}

	public void FadeInStart(bool foward)
	{
		tweenAlpha.enabled = true;

		// false plays the same tween backwards, from its end value to its start.
		if (foward) {
			tweenAlpha.PlayForward();
		} else {
			tweenAlpha.PlayReverse();
		}
	}
	public void SetDuration(float dura)
	{
		tweenAlpha.duration = dura;
	}

	public void ResetToBegin()
	{
		tweenAlpha.ResetToBeginning();
	}
}
