/*
 * Moves the object from a recorded starting pose to targetPosition and targetRotation over
 * duration seconds, easing position by distanceCurve and rotation by pitchCurve, then calls the
 * delegate given to SetFinish. SetInitOrigin must run before the ProduceStart coroutine.
 */
using UnityEngine;
using System.Collections;

public class PVEProduceCamera : MonoBehaviour {

	public delegate void produceFinished();

	public Vector3 targetPosition;
	public Vector3 targetRotation;
	
	public float duration = 1f;

	[HideInInspector]
	public AnimationCurve pitchCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	[HideInInspector]
	public AnimationCurve distanceCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

	Vector3 originPos;
	Quaternion originQuat;

	Quaternion targetQuat;

	produceFinished finish;


	// Use this for initialization
	public void Awake () {
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetInitOrigin()
	{
		originPos = transform.position;
		originQuat = transform.rotation;
	}

	public void SetFinish( produceFinished delefun )
	{
		finish = delefun;
	}

	public IEnumerator ProduceStart()
	{
	
		targetQuat = Quaternion.Euler(targetRotation);
		
		float timer = 0;
		
		
		// Progress is timer / duration: with duration 2 and timer 0.5, both curves are read at
		// 0.25.
		while (timer <= duration) {
			transform.position = Vector3.Lerp(originPos, targetPosition, distanceCurve.Evaluate(timer / duration));
			transform.rotation = Quaternion.Slerp(originQuat, targetQuat, pitchCurve.Evaluate(timer / duration));
			
			timer += Time.deltaTime;
			
			yield return null;
		}
		if (finish != null) {
			finish();
		}

	}



}
