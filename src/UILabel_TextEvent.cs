using UnityEngine;

public class UILabel_TextEvent : MonoBehaviour {

	public UILabel_TextEvent()
	{

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opens the link under the last NGUI touch point; clicks outside a link give null and do
	/// nothing.
	/// </summary>
	void OnClick()
	{
		var lbl = GetComponent<UILabel>();
		var url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
		
		Debug.Log("Clicked on: " + url);
		
		if(url != null)
		{
			Debug.Log("Clicked on URL correct");
			Application.OpenURL(url);
		}
	}
}
