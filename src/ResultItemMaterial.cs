/*
 * Looks up a name label, a count label and an item sprite under its own transform when the object
 * wakes. It then blanks the name and sets the count to zero.
 */
using UnityEngine;

public class ResultItemMaterial : MonoBehaviour
{
	#region Variable

	/// <summary>
	/// InitializeElement reassigns all three fields in Awake, so anything set in the inspector is
	/// replaced by the looked-up children.
	/// </summary>
	public UILabel _itemName;
	public UILabel _itemCount;
	public UISprite _itemSprite;

	#endregion

	#region MonoBehaviour

	void Awake()
	{
		InitializeElement();
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	#endregion

	#region Public Method

	public void InitializeElement()
	{
		_itemName = this.transform.Find(PVEPath._itemnamelabel).GetComponent<UILabel>();
		_itemCount = this.transform.Find(PVEPath._itemcountlabel).GetComponent<UILabel>();
		_itemSprite = this.transform.Find(PVEPath._itemmaterialsprite).GetComponent<UISprite>();

		_itemName.text = string.Empty;
		_itemCount.text = "0";
	}
	
	public void SetInfo()
	{
	}

	#endregion
}
