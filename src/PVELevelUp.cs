/*
 * Shows a level-up popup. Awake caches the label, number and sprite into both the loose fields and
 * the struct, and leaves the scale tween rewound and disabled. Nothing plays until SetData or
 * TestData activates the object, sets the level text and replays the tween from the start; a click
 * hides the popup again.
 */
using UnityEngine;

public class PVELevelUp : MonoBehaviour
{
	public struct levelUpObject
	{
		public UILabel _levelUpLabel;

		public UILabel _leveUpNumber;

		public UISprite _levelUpSprite;
	}

	public GameObject _levelupObject;

	public UILabel _levelUpLabel;

	public UILabel _levelUpNumber;

	public UISprite _levelUpSprite;

	public PVELevelUp.levelUpObject _levelUp;

	private TweenScale _tween;

	private void Awake()
	{
		this.InitializeElement();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void InitializeElement()
	{
		this._levelupObject = base.transform.gameObject;

		this._levelUpLabel = this._levelUp._levelUpLabel = base.transform.Find(PVEPath._leveluplabel).GetComponent<UILabel>();
		this._levelUpNumber = this._levelUp._leveUpNumber = base.transform.Find(PVEPath._levelupnumber).GetComponent<UILabel>();
		this._levelUpSprite = this._levelUp._levelUpSprite = base.transform.Find(PVEPath._levelupsprite).GetComponent<UISprite>();

		this._tween = base.transform.GetComponent<TweenScale>();
		this._tween.ResetToBeginning();
		this._tween.enabled = false;
	}

	public void SetData()
	{
		base.transform.gameObject.SetActive(true);
		// The level comes from the received user data, not from a parameter; TestData takes the
		// level directly.
		this._levelUpNumber.text = DataManager.Instance.m_RecvUserData.m_nLevel.ToString();
		this._tween.ResetToBeginning();
		this._tween.enabled = true;
		this._tween.PlayForward();
	}

	public void TestData(int level)
	{
		base.transform.gameObject.SetActive(true);
		this._levelUpNumber.text = level.ToString();
		this._tween.ResetToBeginning();
		this._tween.enabled = true;
		this._tween.PlayForward();
	}

	public void OnClick()
	{
		print("level up click");
		// Only hides the object; the tween is reset on the next show.
		base.transform.gameObject.SetActive(false);
	}
}
