/*
 * Drives one hero slot in the in-game top bar. It finds its child widgets by path, fills the
 * portrait and type sprites from the hero and model tables, and switches visual states by toggling
 * a death marker and tinting sprites between a full and a dimmed color. Awake must set the two
 * colors before InitializeElement, because InitState reads the dimmed color. The slot index and
 * selection flag are only stored here for callers to read back.
 */
using UnityEngine;

public class PVEHeroTopItem : MonoBehaviour
{
	public UISprite _heroTypeSprite;
	public GameObject _heroDeath;
	public UISprite _heroEffectSprite;
	public UISprite _heroPortraitSprite;
	public Color _enableColor;
	public Color _unableColor;

	private HeroManageSystem.HeroInfo m_heroManageInfo;

	private int _heroSlotIndex;

	private bool _selectHeroSlot;

	private void Awake()
	{
		// Both colors are assigned in Awake, so any values set in the Inspector are replaced.
		this._enableColor = new Color(1f, 1f, 1f);
		this._unableColor = new Color(0.41568628f, 0.41568628f, 0.41568628f);
		this.InitializeElement();
		this._heroSlotIndex = 0;
		this._selectHeroSlot = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void InitializeElement()
	{
		this._heroTypeSprite = base.transform.Find(PVEPath._herotypesprite).GetComponent<UISprite>();
		this._heroDeath = base.transform.Find(PVEPath._herodeath).gameObject;
		this._heroEffectSprite = base.transform.Find(PVEPath._heroeffect).GetComponent<UISprite>();
		this._heroPortraitSprite = base.transform.Find(PVEPath._heroportrait).GetComponent<UISprite>();
		this.InitState();
	}

	public void SetData(HeroManageSystem.HeroInfo heroManageInfo, int slotindex)
	{
		this._heroSlotIndex = slotindex;
		this._selectHeroSlot = false;
		this.m_heroManageInfo = heroManageInfo;
		heroInfo data;
		TableManager.Get().m_HeroInfoTable.GetData(this.m_heroManageInfo.lHeroCode, out data);
		modelInfo data2;
		TableManager.Get().m_ModelInfoTable.GetData(data.modelCode, out data2);
		this._heroPortraitSprite.spriteName = data2.modelCodeName;
		// The type sprite name is built from the hero table's type value through a format pattern.
		this._heroTypeSprite.spriteName = string.Format(PVEUIString._herotype, data.type);
		this.EnableState();
	}

	public void InitState()
	{
		this._heroDeath.SetActive(false);
		// Only InitState hides the effect sprite; the other states leave it as it is, and
		// InitState tints the portrait but not the type sprite.
		this._heroEffectSprite.gameObject.SetActive(false);
		this._heroPortraitSprite.color = this._unableColor;
	}

	public void EnableState()
	{
		this._heroDeath.SetActive(false);
		this._heroPortraitSprite.color = this._enableColor;
		this._heroTypeSprite.color = this._enableColor;
	}

	public void DisableState()
	{
		this._heroDeath.SetActive(false);
		this._heroPortraitSprite.color = this._unableColor;
		this._heroTypeSprite.color = this._unableColor;
	}

	public void DeathState()
	{
		this._heroDeath.SetActive(true);
		this._heroPortraitSprite.color = this._unableColor;
		this._heroTypeSprite.color = this._unableColor;
	}

	public void SetSelected(bool select)
	{
		this._selectHeroSlot = select;
	}

	public bool GetSelected()
	{
		return this._selectHeroSlot;
	}

	public int GetSlotIndex()
	{
		return this._heroSlotIndex;
	}
}
