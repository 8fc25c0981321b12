/*
 * Hides the count sprite and its effect once the count tween ends.
 */
using UnityEngine;

public class UIInGameCount : MonoBehaviour {

    public GameObject objEffect = null;
	public GameObject objSprite = null;

	public void EndCountTween()
	{        
		objSprite.SetActive(false);
		objEffect.SetActive(false);
	}
}
