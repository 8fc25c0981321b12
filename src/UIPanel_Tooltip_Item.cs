/*
 * Shows a tooltip for one piece of equipment and lets the player act on it. SetData(RecvEquipInfo)
 * fills the name, grade, level, stat rows and experience bar, and decides which action buttons
 * appear. When the hero management panel is visible, it also compares the item with whatever the
 * focused hero has in the matching slot and marks each difference as up, down or same. The button
 * handlers read the stored m_Equip_Info and m_SelectAccessorySlot, so SetData must run before any
 * of them. Each handler checks other panels' state, then either sends an equip packet or opens
 * another panel, and most of them then close the tooltip.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// None of the public scene references below is assigned in this class. SetData dereferences every
/// one of them except m_EquipIcon, which is the only one checked for null.
/// </summary>
public class UIPanel_Tooltip_Item : UI_Panel
{
	#region members
	/// <summary>
	/// Receives the item's display name from SetData; the RecvItemInfo overload reuses it for plain
	/// items.
	/// </summary>
	public UILabel m_Label_Name;
	public UILabel m_Label_Level;
	public UILabel m_Label_Rare;
	/// <summary>
	/// Gets the text from CommonDefine.Equip.GetItemType for the item's equip type, while
	/// m_Sprite_ItemType gets the matching sprite name from the same type value.
	/// </summary>
	public UILabel m_Label_ItemType;
	/// <summary>
	/// Hidden by default and shown only when the item has a bind hero, either on the instance or in
	/// its data, or when it binds on pickup.
	/// </summary>
	public UILabel m_Label_Hero_Reversion;
	public UISprite m_Sprite_ItemType;
	/// <summary>
	/// Status rows filled from index 0 upward, one per nonzero getter, in this order: Attack,
	/// AttackPercent, Defense, HP, HPPercent, MoveSpeed, AttackSpeed, CriticalChance,
	/// CriticalMod(0). Rows left over stay hidden with empty text.
	/// </summary>
	public UILabel[] m_Label_Status;
	/// <summary>
	/// Description label; it is hidden when the description is empty and moved down by 32 units for
	/// each filled status row.
	/// </summary>
	public UILabel m_Label_Info;

	/// <summary>
	/// Experience bar: its fillAmount is the 0 to 1 progress within the current level, and it is
	/// forced to 1 at max level.
	/// </summary>
	public UISprite m_Sprite_Level;
	/// <summary>
	/// Shows "current / next-level max" experience, or localized text 348 at max level, and is
	/// hidden for items whose m_IsMine is false.
	/// </summary>
	public UILabel m_Label_Exp;

	/// <summary>
	/// Optional icon widget; SetData forwards the item to it only when the reference is set.
	/// </summary>
	public UITooltip_EquipIcon m_EquipIcon;

	/// <summary>
	/// Shown only when m_nLevel has reached m_Max_Level; hidden otherwise.
	/// </summary>
	public GameObject m_Group_Max;
	/// <summary>
	/// Turned on by the equipment SetData and off by the RecvItemInfo overload, so plain items hide
	/// this whole label group.
	/// </summary>
	public GameObject m_Group_Label;
    public GameObject m_Button_Enchant;
    public GameObject m_Button_Enchant_Max;
    public GameObject m_Button_Equip;
    public GameObject m_Button_Unequip;
	public GameObject m_Button_Equip_Disable;
	/// <summary>
	/// Shown below max level when the hot-time check for equipment enchant experience returns 1.
	/// </summary>
	public GameObject m_Group_HotTime;

	/// <summary>
	/// Parent of all action buttons; it is hidden for info-only tooltips and for plain items.
	/// </summary>
	public GameObject m_Group_Button;
	public Transform m_Transform_Right;
    /// <summary>
    /// Moved to (-720, -50) for info-only tooltips, to (0, -100) for plain items, and to the origin
    /// otherwise.
    /// </summary>
    public Transform m_Trans_Center;
    /// <summary>
    /// Equip button position: x is -287 at max level, where the enchant button is hidden, and -177
    /// otherwise.
    /// </summary>
    public Transform m_Transform_Button_Equip;

	public UILabel m_Label_HeroName;
	/// <summary>
	/// Focused-hero summary rows, indexed 0 HP, 1 attack, 2 critical chance, 3 critical damage, 4
	/// attack speed, 5 move speed, 6 attack range, as the inline notes in SetData record.
	/// </summary>
	public UILabel[] m_Label_HeroStatus;

	/// <summary>
	/// Comparison rows that share indices 0 to 5 with m_Label_HeroStatus. m_Sprite_Equip holds the
	/// arrow for the same index, and SetEquipStat writes both.
	/// </summary>
	public UILabel[] m_Label_Equip;
	public UISprite[] m_Sprite_Equip;

	/// <summary>
	/// The equipment last passed to SetData. RefreshData, OnButton_ChageAccssory and every button
	/// handler read it, and it is null until SetData has run.
	/// </summary>
	RecvEquipInfo m_Equip_Info;

    /// <summary>
    /// Shown only for tooltips that are not info-only.
    /// </summary>
    public GameObject m_Group_DetailInfo;
    /// <summary>
    /// Base-stat comparison group; SetData hides it, and CheckEqupStat shows it again unless the
    /// item is already worn.
    /// </summary>
    public GameObject m_Group_Stat;
    /// <summary>
    /// Used only for accessories, where it compares against GetEquip(2). m_Sprite_Stat_2 compares
    /// against GetEquip(3) for accessories, or against the weapon or armor slot.
    /// </summary>
    public UISprite m_Sprite_Stat_1;
    public UISprite m_Sprite_Stat_2;

    /// <summary>
    /// Both tweens are rewound and replayed by StartAnimation each time the panel is enabled.
    /// </summary>
    public TweenScale m_TweenScale_BG;
    public TweenPosition m_TweenPosition_Detail;

    /// <summary>
    /// The sprites of the enchant, equip and unequip buttons; SetData greys them out and restores
    /// them together with each button's scale and motion components.
    /// </summary>
    public UISprite m_Sprite_Button_Enchant;
    public UISprite m_Sprite_Button_Equip;
    public UISprite m_Sprite_Button_Unequip;

    /// <summary>
    /// True when the shown item is already on the focused hero. SetData sets it from its argument,
    /// and the HeroManage callback in SetData can also set it. When true, the comparison rows and
    /// stat arrows are suppressed and unequip closes the tooltip.
    /// </summary>
    private bool m_SlotItem = false;

    /// <summary>
    /// The accessory slot compared and targeted, either 2 or 3; it is passed to GetEquip and picks
    /// ACCESSORY_2 in OnButton_Equip when it is 3. OnEnable resets it, and OnButton_ChageAccssory
    /// toggles it.
    /// </summary>
    private int m_SelectAccessorySlot = 2;

    #endregion
    #region virtual
    /// <summary>
    /// Registers the panel with UI and sets up the fade through EnableFade(0.2f, 0) before any data
    /// is shown.
    /// </summary>
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0);
    }
    
    /// <summary>
    /// Redraws the stored item with buttons visible and the unequip button off. slotItem falls back
    /// to false, so m_SlotItem is then recomputed only by the HeroManage check inside SetData.
    /// </summary>
    public void RefreshData()
    {
        SetData(m_Equip_Info, false, false);
    }
    
    /// <summary>
    /// Chooses the default accessory slot each time the panel becomes active, then replays the
    /// opening tweens.
    /// </summary>
    void OnEnable()
    {
        // Defaults to slot 2 so that a value chosen during an earlier opening does not carry over.
        m_SelectAccessorySlot = 2;
        UI.GetPanel<UIPanel_HeroManage>((manager) =>
        {
            if (manager != null)
            {
                // GetItemEquipCode is queried with 3 and 4 here, while comparisons use GetEquip
                // with 2 and 3. If the first code is set and the second is zero, slot 3 is chosen;
                // for example, codes 51 and 0 select 3, while 0 and 0 keep 2.
                long nAccessorySlotId_1 = manager.GetHeroInfo().GetItemEquipCode(3);
                long nAccessorySlotId_2 = manager.GetHeroInfo().GetItemEquipCode(4);

                if (!nAccessorySlotId_1.Equals(0)
                    && nAccessorySlotId_2.Equals(0))
                {
                    m_SelectAccessorySlot = 3;
                }
            }
        });
        StartAnimation();
    }
    
    /// <summary>
    /// Restarts both tweens from their first frame; ResetToBeginning comes before Play so that a
    /// panel reopened mid-tween animates from the start.
    /// </summary>
    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);

        m_TweenPosition_Detail.enabled = true;
        m_TweenPosition_Detail.ResetToBeginning();
        m_TweenPosition_Detail.Play(true);
    }
    #endregion

    #region callback
    /// <summary>
    /// Fills the tooltip from info. infoOnly hides buttons and detail and skips the comparison,
    /// unequip shows Unequip instead of Equip, and slotItem seeds m_SlotItem. The method runs in
    /// stages: layout, status rows, HeroManage-dependent button styling, binding rules for the
    /// equip button, the button pass, the experience bar, and finally the per-stat comparison
    /// against the focused hero.
    /// </summary>
    public void SetData(RecvEquipInfo info, bool infoOnly = false, bool unequip = false, bool slotItem = false)
    {
        // Assigned first because the HeroManage callback below can overwrite it with true, and the
        // comparison at the end reads the result.
        m_SlotItem = slotItem;

        m_Equip_Info = info;

        m_Group_Label.SetActive(true);
		// Info-only mode shifts the content left to (-720, -50) and hides both the button group
		// and the detail group.
		if (infoOnly)
		{
			m_Group_Button.SetActive(false);
			m_Trans_Center.localPosition = new Vector3(-720.0f, -50, 0);

            m_Group_DetailInfo.SetActive(false);
        }
		else
		{
			m_Group_Button.SetActive(true);
			m_Trans_Center.localPosition = Vector3.zero;

            m_Group_DetailInfo.SetActive(true);
            if(UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
                m_Trans_Center.localPosition = new Vector3(0, 0, 0);
            }
        }

		// Clears every status row first, so rows filled for a previous item do not survive when
		// this item has fewer nonzero stats.
		for (int nStat = 0; nStat < m_Label_Status.Length; ++nStat)
		{
			m_Label_Status[nStat].gameObject.SetActive(false);
			m_Label_Status[nStat].text = string.Empty;
		}

        m_Label_Name.text = info.GetData_Name();

        // An empty description hides the label entirely; assigning the empty text as well keeps
        // the label from holding the previous item's text.
        if (info.GetData_Desc().Equals(string.Empty))
        {
            m_Label_Info.gameObject.SetActive(false);
            m_Label_Info.text = info.GetData_Desc();
        }
        else
        {
            m_Label_Info.gameObject.SetActive(true);
            m_Label_Info.text = info.GetData_Desc();
        }

        // At level 10 or above only the "level :" caption is shown; below 10 the caption gets a
        // "+level" suffix, for example "+7".
        if (info.m_nLevel >= 10)
        {
            m_Label_Level.text = string.Format("{0} :", LocalizationManager.Instance.GetTextValue(422));
        }
        else
        {
            m_Label_Level.text = string.Format("{0} : +{1}", LocalizationManager.Instance.GetTextValue(422), info.m_nLevel);
        }
		// Localized text 419 is used as a format string, with the grade colour code joined
		// directly to the grade name as its argument.
		m_Label_Rare.text = string.Format(LocalizationManager.Instance.GetTextValue(419), CommonDefine.Equip.GetItemGradeColor(info.GetData_Grade()) + CommonDefine.Equip.GetItemGrade(info.GetData_Grade()));
		m_Label_ItemType.text = CommonDefine.Equip.GetItemType(info.GetData_EquipType());
        m_Sprite_ItemType.spriteName = CommonDefine.Equip.GetItemType_SpriteName(info.GetData_EquipType());

        // Index of the next free status row; it rises by one for each nonzero stat and is later
        // used to move m_Label_Info.
        int nStat2 = 0;
        if (info.GetData_Attack() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1}", LocalizationManager.Instance.GetTextValue(11), info.GetData_Attack());
            ++nStat2;
        }

        if (info.GetData_AttackPercent() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            // Percentage stats are stored scaled by 1000 and printed with one decimal; for
            // example, 1500 × 0.001 prints "+1.5%".
            m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(11), info.GetData_AttackPercent() * 0.001f);
            ++nStat2;
        }
        
        if (info.GetData_Defense() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1}", LocalizationManager.Instance.GetTextValue(12), info.GetData_Defense());
            ++nStat2;
        }

        if (info.GetData_HP() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1}", LocalizationManager.Instance.GetTextValue(30), info.GetData_HP());
            ++nStat2;
        }

        if (info.GetData_HPPercent() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(30), info.GetData_HPPercent() * 0.001f);
            ++nStat2;
        }

        if (info.GetData_MoveSpeed() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(31), info.GetData_MoveSpeed() * 0.001f);
            ++nStat2;
        }

        if (info.GetData_AttackSpeed() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            // Attack speed is multiplied by -0.001 instead of 0.001, so a stored -2000 prints
            // "+2.0%" and a stored 2000 prints "+-2.0%".
            m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(32), info.GetData_AttackSpeed() * -0.001f);
            ++nStat2;
        }

        if (info.GetData_CriticalChance() != 0)
        {
            m_Label_Status[nStat2].gameObject.SetActive(true);
            m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(33), info.GetData_CriticalChance() * 0.001f);
            ++nStat2;
        }
		
		if (info.GetData_CriticalMod(0) != 0)
		{
			m_Label_Status[nStat2].gameObject.SetActive(true);
			m_Label_Status[nStat2].text = string.Format("{0} +{1:F1}%", LocalizationManager.Instance.GetTextValue(25), info.GetData_CriticalMod(0) * 0.001f);
			++nStat2;
		}

        // Keeps the description under the last filled row, 32 units per row below 95.8. For
        // example, three rows give y = 95.8 - 96 = -0.2.
        m_Label_Info.transform.localPosition = new Vector3(m_Label_Info.transform.localPosition.x, (95.8f - (nStat2 * 32)));
        // Equip starts hidden and its disabled twin visible; only the binding checks below and the
        // final button pass can reverse this.
        m_Button_Equip.SetActive(false);
        m_Button_Equip_Disable.SetActive(true);

        //Stat_System
        m_Group_Stat.SetActive(false);

        // The block below runs only when HeroManage is visible. It styles the buttons according to
        // the focused hero's state and asks HeroManage to preview this item's stats.
        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
			UI.GetPanel<UIPanel_HeroManage>((manager) =>
			{
                if (manager != null)
                {
                    RecvHeroInfo heroInfo = manager.GetHeroInfo();
                    if(heroInfo != null)
                    {
                        // If the item's m_nEquipHeroCode is the focused hero's code, the item
                        // counts as already worn, whatever slotItem was passed in.
                        if (heroInfo.m_nCode == info.m_nEquipHeroCode)
                        {
                            m_SlotItem = true;
                        }

                        // While the hero's m_Is_eIng flag is set, the equip button is greyed, its
                        // scale response disabled and its UIButtonMotion removed. Otherwise these
                        // are restored, and a motion component is added only when none is found.
                        if (heroInfo.m_Is_eIng == true)
                        {
                            m_Sprite_Button_Equip.GrayScale(true);
                            m_Button_Equip.GetComponent<UIButtonScale>().enabled = false;
                            // Unity destroys the component at the end of the frame, so the null
                            // check in the restore branch avoids adding a second UIButtonMotion if
                            // the state flips within the same frame.
                            Object.Destroy(m_Button_Equip.GetComponent<UIButtonMotion>());
                        }
                        else
                        {
                            m_Sprite_Button_Equip.GrayScale(false);
                            m_Button_Equip.GetComponent<UIButtonScale>().enabled = true;
                            if(m_Button_Equip.GetComponent<UIButtonMotion>() == null)
                            {
                                m_Button_Equip.AddComponent<UIButtonMotion>();
                            }
                        }

                        // This check is keyed on the item's m_nEquipHeroCode rather than on the
                        // focused hero, and it greys enchant and unequip together.
                        if (DataManager.Instance.m_RecvHeroData.CheckIsIng((int)m_Equip_Info.m_nEquipHeroCode) == true)
                        {
                            m_Sprite_Button_Enchant.GrayScale(true);
                            m_Button_Enchant.GetComponent<UIButtonScale>().enabled = false;
                            Object.Destroy(m_Button_Enchant.GetComponent<UIButtonMotion>());

                            m_Sprite_Button_Unequip.GrayScale(true);
                            m_Button_Unequip.GetComponent<UIButtonScale>().enabled = false;
                            Object.Destroy(m_Button_Unequip.GetComponent<UIButtonMotion>());
                        }
                        else
                        {
                            m_Sprite_Button_Enchant.GrayScale(false);
                            m_Button_Enchant.GetComponent<UIButtonScale>().enabled = true;
                            if (m_Button_Enchant.GetComponent<UIButtonMotion>() == null)
                            {
                                m_Button_Enchant.AddComponent<UIButtonMotion>();
                            }

                            m_Sprite_Button_Unequip.GrayScale(false);
                            m_Button_Unequip.GetComponent<UIButtonScale>().enabled = true;
                            if (m_Button_Unequip.GetComponent<UIButtonMotion>() == null)
                            {
                                m_Button_Unequip.AddComponent<UIButtonMotion>();
                            }
                        }

                        // Weapons and armor are matched against the hero's allowed lists. When
                        // usable, they get the base-stat arrows (slot 0 or 1) unless already worn.
                        // The last argument to HeroManage's SetEquipStat_* is true only when the
                        // hero cannot use the item.
                        if (m_Equip_Info.GetData_Weapon())
                        {
                            List<string> useHero = heroInfo.GetData_EnableWeapon();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                if(m_SlotItem == true)
                                {
                                    m_Group_Stat.SetActive(false);
                                }
                                else
                                {
                                    CheckEqupStat(heroInfo, 0);
                                }
                                manager.SetEquipStat_Weapon(m_Equip_Info, m_SlotItem, false);
                            }
                            else
                            {
                                manager.SetEquipStat_Weapon(m_Equip_Info, m_SlotItem, true);
                            }
                        }
                        else if (m_Equip_Info.GetData_Armor())
                        {
                            List<string> useHero = heroInfo.GetData_EnableArmor();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                if (m_SlotItem == true)
                                {
                                    m_Group_Stat.SetActive(false);
                                }
                                else
                                {
                                    CheckEqupStat(heroInfo, 1);
                                }
                                manager.SetEquipStat_Armor(m_Equip_Info, m_SlotItem, false);
                            }
                            else
                            {
                                manager.SetEquipStat_Armor(m_Equip_Info, m_SlotItem, true);
                            }
                        }
                        else
                        {
                            // Accessories skip the usability list and compare against both
                            // accessory slots. HeroManage gets the current slot choice as a bool
                            // that is true for slot 3.
                            if (m_SlotItem == true)
                            {
                                m_Group_Stat.SetActive(false);
                            }
                            else
                            {
                                CheckEqupStat(heroInfo);
                            }
                            manager.SetEquipStat_Accessory(m_Equip_Info, (m_SelectAccessorySlot == 3), m_SlotItem);
                        }
                    }
                }
            });
        }

		// A nonzero m_nBindHeroCode on the instance means the item is already bound. The label
		// shows the bound hero's name, and the equip button is enabled only for a hero related to
		// that binding.
		if (info.m_nBindHeroCode != 0)
		{
            m_Label_Hero_Reversion.gameObject.SetActive(true);
			m_Label_Hero_Reversion.text = string.Format(LocalizationManager.Instance.GetTextValue(9910312), info.GetData_BindHeroCode_Name());

            RecvHeroInfo heroInfo = null;
            if(UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
				// This read assumes GetHeroInfo returns a value, because heroInfo is dereferenced
				// without a null check.
				heroInfo = UI.GetPanel<UIPanel_HeroManage>().GetHeroInfo();

                // When the focused hero's GetData_PrtCode equals the bind code, Equip is shown
                // directly and its disabled twin hidden.
                if (heroInfo.GetData_PrtCode().Equals((long)info.m_nBindHeroCode))
                {
                    m_Button_Equip.SetActive(true);
                    m_Button_Equip_Disable.SetActive(false);
                }
                else
                {
                    // The branches below only toggle m_Button_Equip_Disable; the button pass
                    // further down then shows Equip when the disabled twin ended up inactive.
                    if (m_Equip_Info.m_nEquipHeroCode != 0)
                    {
                        if (m_Equip_Info.m_nEquipHeroCode.Equals(heroInfo.m_nCode))
                        {
                            m_Button_Equip_Disable.SetActive(false);
                        }
                        else
                        {
                            m_Button_Equip_Disable.SetActive(true);
                        }
                    }
                    else
                    {
                        // When the item is not worn, it may be equipped if it is bound to this
                        // exact hero. Otherwise the bound hero's table row is looked up, and a
                        // match between its prtHeroCode and the focused hero's PrtCode also allows
                        // it.
                        if (m_Equip_Info.m_nBindHeroCode == heroInfo.m_nCode)
                        {
                            m_Button_Equip_Disable.SetActive(false);
                        }
                        else
                        {
                            bool bParent = false;
                            heroInfo h = null;
                            // If the table has no row for the bind code, bParent stays false and
                            // the disabled button stays on.
                            if (TableManager.Get().m_HeroInfoTable.GetData(m_Equip_Info.m_nBindHeroCode, out h))
                            {
                                if (h.prtHeroCode.Equals(heroInfo.GetData_PrtCode()))
                                {
                                    bParent = true;
                                }
                            }

                            if (bParent == true)
                            {
                                m_Button_Equip_Disable.SetActive(false);
                            }
                            else
                            {
                                m_Button_Equip_Disable.SetActive(true);
                            }
                        }
                    }
                }
			}
		}
		else 
		{
            // For an item without an instance binding, the label starts hidden and is shown again
            // only by the data-level bind or the pickup-bind cases below.
            m_Label_Hero_Reversion.gameObject.SetActive(false);
            RecvHeroInfo heroInfo = null;
            if (UI.IsVisiblePanel<UIPanel_HeroManage>())
            {
                heroInfo = UI.GetPanel<UIPanel_HeroManage>().GetHeroInfo();

                // A bind hero defined in the item data shows that hero's name. Equip is switched
                // on only when the PrtCode matches; otherwise the Equip and disabled states set
                // before this block stay as they are.
                if (info.GetData_BindHero_Code() != 0)
                {
                    m_Label_Hero_Reversion.gameObject.SetActive(true);
                    m_Label_Hero_Reversion.text = string.Format(LocalizationManager.Instance.GetTextValue(9910312), info.GetData_BindHero_Name());

                    if (heroInfo.GetData_PrtCode().Equals(info.GetData_BindHero_Code()))
                    {
                        m_Button_Equip.SetActive(true);
                        m_Button_Equip_Disable.SetActive(false);
                    }
                }
                else
                {
                    // With no binding at all, the disabled twin is shown first and cleared only
                    // when the item is worn by this hero or is usable by it.
                    m_Button_Equip_Disable.SetActive(true);
                    if (m_Equip_Info.m_nEquipHeroCode != 0)
                    {
                        if (m_Equip_Info.m_nEquipHeroCode.Equals(heroInfo.m_nCode))
                        {
                            m_Button_Equip_Disable.SetActive(false);
                        }
                    }
                    else
                    {
                        // When GetData_BindPickUP returns 1, localized notice 9910311 is shown. It
                        // is independent of whether the item can be equipped.
                        if (info.GetData_BindPickUP() == 1)
                        {
                            m_Label_Hero_Reversion.gameObject.SetActive(true);
                            m_Label_Hero_Reversion.text = LocalizationManager.Instance.GetTextValue(9910311);
                        }
                        
                        if (m_Equip_Info.GetData_Weapon())
                        {
                            List<string> useHero = heroInfo.GetData_EnableWeapon();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                m_Button_Equip.SetActive(true);
                                m_Button_Equip_Disable.SetActive(false);
                            }
                        }
                        else if (m_Equip_Info.GetData_Armor())
                        {
                            List<string> useHero = heroInfo.GetData_EnableArmor();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                m_Button_Equip.SetActive(true);
                                m_Button_Equip_Disable.SetActive(false);
                            }
                        }
                        else
                        {
                            // Accessories have no usability list here, so an unworn, unbound
                            // accessory can always be equipped.
                            m_Button_Equip.SetActive(true);
                            m_Button_Equip_Disable.SetActive(false);
                        }
                    }
                }
            }
        }
        
        // While the equipment level-up panel is open, all four action buttons are hidden, since
        // that panel handles the item.
        if (UI.IsVisiblePanel<UIPanel_HeroEquipLevelUP>())
        {
            m_Button_Enchant.SetActive(false);
            m_Button_Enchant_Max.SetActive(false);

            m_Button_Equip.SetActive(false);
            m_Button_Unequip.SetActive(false);
        }
        else
        {
            m_Button_Enchant_Max.SetActive(false);
            // Outside level-up, this block shows Equip when unequip is false and the binding
            // checks above left the disabled button off.
            m_Button_Enchant.SetActive(true);
            // The caller's unequip flag swaps Equip for Unequip without regard to the binding
            // checks above.
            if (unequip)
            {
                m_Button_Equip.SetActive(false);
                m_Button_Unequip.SetActive(true);
            }
            else
            {
                m_Button_Equip.SetActive(!m_Button_Equip_Disable.activeSelf);
                m_Button_Unequip.SetActive(false);
            }
        }

        // The max-level test runs after the button pass and sets the enchant button again. Below
        // max level the button is shown, even in the branch above that hid it for the level-up
        // panel.
        if (info.m_nLevel >= info.m_Max_Level)
		{
            m_Button_Enchant.SetActive(false);
			m_Transform_Button_Equip.localPosition = new Vector3(-287, -195, 0);
            m_Group_Max.SetActive(true);

			m_Sprite_Level.fillAmount = 1;
			m_Label_Exp.text = LocalizationManager.Instance.GetTextValue(348);
        }
        else
        {
            if(DataManager.Instance.m_HotTimeInfoData.CheckHotTime_EnchantEquipExp() == 1)
            {
                m_Group_HotTime.SetActive(true);
            }
            else
            {
                m_Group_HotTime.SetActive(false);
            }

            m_Button_Enchant.SetActive(true);
			m_Transform_Button_Equip.localPosition = new Vector3(-177, -195, 0);
            int nCurLevel = info.m_nLevel;
            // Progress is measured within the current level. For example, prev 100, max 300 and
            // exp 200 give (200-100)/(300-100) = 0.5; when both bounds are equal, fExp is 0 so the
            // division is skipped.
            long nPrevExp = info.GetData_MaxExp(nCurLevel - 1);
            long nMaxExp = info.GetData_MaxExp(nCurLevel);
            float fExp = (nMaxExp - nPrevExp) == 0 ? 0 : ((float)(info.m_nExp - nPrevExp) / (nMaxExp - nPrevExp));
            m_Group_Max.SetActive(false);

			m_Sprite_Level.fillAmount = fExp;
			// The label shows raw totals, such as "200 / 300", not the level-relative values used
			// for the bar.
			m_Label_Exp.text = string.Format("{0} / {1}", info.m_nExp, nMaxExp);
        }

		if(!info.m_IsMine)
		{
			m_Label_Exp.gameObject.SetActive(false);
		}
		else
		{
			m_Label_Exp.gameObject.SetActive(true);
		}

		// The icon widget is optional, so it is updated only when assigned.
		if (m_EquipIcon != null)
		{
			m_EquipIcon.SetData(info);
		}


		// Comparison stage: it fills the focused hero's summary, then writes the signed difference
		// between this item and the hero's item in the same slot into m_Label_Equip and
		// m_Sprite_Equip.
		if (UI.IsVisiblePanel<UIPanel_HeroManage>())
		{
			// Info-only tooltips, a null item and a null focused hero each stop here, after the
			// rest of the tooltip has already been filled.
			if (infoOnly)
				return;

            if (m_Equip_Info == null)
                return;
            
			RecvHeroInfo FocusHeroInfo = UI.GetPanel<UIPanel_HeroManage>().GetHeroInfo();
            if (FocusHeroInfo == null)
                return;

            //Stat
            int nTotalMoveSpeed = 100000 + FocusHeroInfo.GetEquipTotal_MoveSpeed();
            // Both totals are offset by 100000 before going to GameWorldUtil.GetMultipleRatio
            // together with the hero's base value; the results are converted to names by
            // CommonDefine.UI.
            int nTotalAttackSpeed = 100000 + FocusHeroInfo.GetEquipTotal_AtkSpeed();

            int nMoveSpeed = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_MoveSpeed(), nTotalMoveSpeed);
            int nAtkSpeed = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_AttackSpeed(), nTotalAttackSpeed);

            int nCriPercent = FocusHeroInfo.GetData_CritialChance();
            int nTotalCriPercent = FocusHeroInfo.GetEquipTotal_CriChance();
            int nCriDamage = FocusHeroInfo.GetData_CritialMod();
            int nTotalCriDamage = FocusHeroInfo.GetEquipTotal_CriMod();
            
			m_Label_HeroName.text = FocusHeroInfo.GetData_FullName();
            // The attack and HP summaries are sums of the hero's base value, the flat equipment
            // total and the percent equipment total, each obtained from its own getter.
            m_Label_HeroStatus[1].text = string.Format("{0}", FocusHeroInfo.GetData_Attack() + FocusHeroInfo.GetEquipTotal_Attack() + FocusHeroInfo.GetEquipTotal_AttackPercent()); // 공격력
			m_Label_HeroStatus[0].text = string.Format("{0}", FocusHeroInfo.GetData_HP() + FocusHeroInfo.GetEquipTotal_HP() + FocusHeroInfo.GetEquipTotal_HPPercent()); // 체력
			m_Label_HeroStatus[5].text = CommonDefine.UI.GetMoveSpeedName(nMoveSpeed); // 이동 속도
			m_Label_HeroStatus[4].text = CommonDefine.UI.GetAttackSpeedName(nAtkSpeed); // 공격 속도
			// Critical chance and damage are each the hero's base value plus the equipment total,
			// both scaled by 0.001; for example, 5000 + 2500 prints "7.5%".
			m_Label_HeroStatus[2].text = string.Format("{0:F1}%", (nCriPercent * 0.001f + nTotalCriPercent * 0.001f), 1);	// 치명타 확률
			m_Label_HeroStatus[3].text = string.Format("{0:F1}%", (nCriDamage * 0.001f + nTotalCriDamage * 0.001f), 1);		// 치명타 피해
			m_Label_HeroStatus[6].text = CommonDefine.UI.GetAttackRangeName(FocusHeroInfo.GetData_MaxAttackRange());			// 사거리
			
            // All comparison labels and arrows are cleared before any row is written, so rows for
            // stats this item lacks stay blank.
            for (int index = 0; index < m_Label_Equip.Length; ++index)
			{
				m_Label_Equip[index].text = string.Empty;
			}

			for (int index = 0; index < m_Sprite_Equip.Length; ++index)
			{
				m_Sprite_Equip[index].gameObject.SetActive(false);
			}
            
            // Reads m_SlotItem after the HeroManage callback above has had the chance to set it; a
            // worn item shows no comparison rows.
            if (m_SlotItem)
                return; // 이미 착용중인 셀

			// Weapons are compared with GetEquip(0) only when the hero may use them; an unusable
			// weapon leaves every comparison row blank.
			if (m_Equip_Info.GetData_Weapon())
			{
				List<string> useHero = FocusHeroInfo.GetData_EnableWeapon();
				if (m_Equip_Info.GeData_UseHero(useHero))
				{
					// equipInfo is null for an empty slot. Each stat is then compared against
					// zero, so every nonzero stat on this item shows as a gain.
					RecvEquipInfo equipInfo = FocusHeroInfo.GetEquip(0);

					int nCalcAttack = 0;
					// Each stat follows the same pattern: if this item has the stat, show this
					// item's value minus the worn one; if only the worn item has it, show its
					// negative. If neither has it, the row stays blank.
					if(m_Equip_Info.GetData_Attack() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_Attack();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_Attack();
						}
                        nCalcAttack = nCalcValue;

                        SetEquipStat(1, nCalcValue, nCalcValue.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_Attack() != 0)
						{
							int nCalcValue = equipInfo.GetData_Attack() * -1;
                            nCalcAttack = nCalcValue;
                            SetEquipStat(1, nCalcValue, nCalcValue.ToString());
						}
					}
					
					// The attack percent difference is turned into flat attack through
					// GetMultipleRatio against the hero's base attack and added to the flat
					// difference. Row 1 is written again with the sum; for example, a flat +20
					// plus a converted +15 shows "35".
					if (m_Equip_Info.GetData_AttackPercent() != 0)
					{
						int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), m_Equip_Info.GetData_AttackPercent());
						
						if (equipInfo != null)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
							nCalcValue -= nCalcInfoValue;
						}
                        
                        nCalcAttack += nCalcValue;
                        SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_AttackPercent() != 0)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
							// When only the worn item has a percent bonus, its converted value is
							// subtracted from whatever flat difference was already found, and row
							// 1 is overwritten.
							nCalcAttack -= nCalcInfoValue;
							SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
						}
					}

					// HP mirrors the attack logic: a flat difference first, then the percent bonus
					// converted against base HP and merged into row 0.
					int nCalcHP = 0;
					if (m_Equip_Info.GetData_HP() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_HP();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_HP();
						}
                        nCalcHP = nCalcValue;
                        SetEquipStat(0, nCalcValue, nCalcValue.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_HP() != 0)
						{
							int nCalcValue = equipInfo.GetData_HP() * -1;
                            nCalcHP = nCalcValue;
                            SetEquipStat(0, nCalcValue, nCalcValue.ToString());
						}
					}

					if (m_Equip_Info.GetData_HPPercent() != 0)
					{
						int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), m_Equip_Info.GetData_HPPercent());
						
						if (equipInfo != null)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
							nCalcValue -= nCalcInfoValue;
						}

                        nCalcHP += nCalcValue;
					    SetEquipStat(0, nCalcHP, nCalcHP.ToString());
				    }
					else if (equipInfo != null)
					{
					    if (equipInfo.GetData_HPPercent() != 0)
					    {
						    int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
						    nCalcHP -= nCalcInfoValue;
							SetEquipStat(0, nCalcHP, nCalcHP.ToString());
                        }
					}

					if (m_Equip_Info.GetData_MoveSpeed() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_MoveSpeed();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_MoveSpeed();
						}

                        // Move speed differences stay scaled by 1000 and are shown with one
                        // decimal; for example, 3000 - 1000 gives 2000, which prints "2.0%".
                        SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_MoveSpeed() != 0)
						{
							int nCalcValue = equipInfo.GetData_MoveSpeed() * -1;
                            SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}

					// Attack speed is computed reversed, as worn minus this item, and then printed
					// with the -0.001 factor. For example, worn 0 and this -2000 give 2000, an up
					// arrow labelled "-2.0%".
					if (m_Equip_Info.GetData_AttackSpeed() != 0)
					{
						int nCalcValue = 0;
                        if(equipInfo != null)
                        {
                            nCalcValue = equipInfo.GetData_AttackSpeed() - m_Equip_Info.GetData_AttackSpeed();
                        }
                        else
                        {
                            nCalcValue = 0 - m_Equip_Info.GetData_AttackSpeed();
                        }
                        SetEquipStat(4, nCalcValue, string.Format("{0:F1}%", nCalcValue * -0.001f));
                    }
					else if (equipInfo != null)
					{
						// When only the worn item has attack speed, the arrow value is the negated
						// worn value while the label uses the worn value times -0.001.
						if (equipInfo.GetData_AttackSpeed() != 0)
						{
                            int nCalcValue = equipInfo.GetData_AttackSpeed();
                            SetEquipStat(4, (-1 * nCalcValue), string.Format("{0:F1}%", nCalcValue * -0.001f));
                        }
					}
					
					if (m_Equip_Info.GetData_CriticalChance() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_CriticalChance();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_CriticalChance();
						}

                        SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_CriticalChance() != 0)
						{
							int nCalcValue = equipInfo.GetData_CriticalChance() * -1;
                            SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}
					
					// Critical values use GetData_CriticalMod(0), the same index used for the
					// status rows above.
					if (m_Equip_Info.GetData_CriticalMod(0) != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_CriticalMod(0);

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_CriticalMod(0);
						}
                        
                        SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_CriticalMod(0) != 0)
						{
							int nCalcValue = equipInfo.GetData_CriticalMod(0) * -1;
                            SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}
				}
			}
			else if (m_Equip_Info.GetData_Armor())
			{
				List<string> useHero = FocusHeroInfo.GetData_EnableArmor();
				if (m_Equip_Info.GeData_UseHero(useHero))
				{
					RecvEquipInfo equipInfo = FocusHeroInfo.GetEquip(1);
					
					int nCalcAttack = 0;
					if (m_Equip_Info.GetData_Attack() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_Attack();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_Attack();
						}
                        nCalcAttack = nCalcValue;

						SetEquipStat(1, nCalcValue, nCalcValue.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_Attack() != 0)
						{
							int nCalcValue = equipInfo.GetData_Attack() * -1;
                            nCalcAttack = nCalcValue;

							SetEquipStat(1, nCalcValue, nCalcValue.ToString());
						}
					}

					if (m_Equip_Info.GetData_AttackPercent() != 0)
					{
						int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), m_Equip_Info.GetData_AttackPercent());

						if (equipInfo != null)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
							nCalcValue -= nCalcInfoValue;
						}

                        nCalcAttack += nCalcValue;
						SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_AttackPercent() != 0)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
							nCalcAttack -= nCalcInfoValue;
							SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
						}
					}

					int nCalcHP = 0;
					if (m_Equip_Info.GetData_HP() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_HP();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_HP();
						}
                        nCalcHP = nCalcValue;

						SetEquipStat(0, nCalcValue, nCalcValue.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_HP() != 0)
						{
							int nCalcValue = equipInfo.GetData_HP() * -1;
                            nCalcHP = nCalcValue;

							SetEquipStat(0, nCalcValue, nCalcValue.ToString());
						}
					}

					if (m_Equip_Info.GetData_HPPercent() != 0)
					{
						int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), m_Equip_Info.GetData_HPPercent());

						if (equipInfo != null)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
							nCalcValue -= nCalcInfoValue;
						}

                        nCalcHP += nCalcValue;
						SetEquipStat(0, nCalcHP, nCalcHP.ToString());
					}
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_HPPercent() != 0)
						{
							int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
							nCalcHP -= nCalcInfoValue;
							SetEquipStat(0, nCalcHP, nCalcHP.ToString());
						}
					}

					if (m_Equip_Info.GetData_MoveSpeed() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_MoveSpeed();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_MoveSpeed();
						}
                        
                        SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_MoveSpeed() != 0)
						{
							int nCalcValue = equipInfo.GetData_MoveSpeed() * -1;
                            SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}

					if (m_Equip_Info.GetData_AttackSpeed() != 0)
					{
						int nCalcValue = 0;
                        if(equipInfo != null)
                        {
                            nCalcValue = equipInfo.GetData_AttackSpeed() - m_Equip_Info.GetData_AttackSpeed();
                        }
                        else
                        {
                            nCalcValue = 0 - m_Equip_Info.GetData_AttackSpeed();
                        }
                        
                        SetEquipStat(4, nCalcValue, string.Format("{0:F1}%", nCalcValue * -0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_AttackSpeed() != 0)
						{
                            int nCalcValue = equipInfo.GetData_AttackSpeed();
                            SetEquipStat(4, (-nCalcValue), string.Format("{0:F1}%", nCalcValue * -0.001f));
						}
					}

					if (m_Equip_Info.GetData_CriticalChance() != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_CriticalChance();

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_CriticalChance();
						}
                        
                        SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_CriticalChance() != 0)
						{
							int nCalcValue = equipInfo.GetData_CriticalChance() * -1;
                            SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}

					if (m_Equip_Info.GetData_CriticalMod(0) != 0)
					{
						int nCalcValue = m_Equip_Info.GetData_CriticalMod(0);

						if (equipInfo != null)
						{
							nCalcValue -= equipInfo.GetData_CriticalMod(0);
						}
                        
                        SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                    }
					else if (equipInfo != null)
					{
						if (equipInfo.GetData_CriticalMod(0) != 0)
						{
							int nCalcValue = equipInfo.GetData_CriticalMod(0) * -1;
                            SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
						}
					}
				}
			}
			else
			{
				// Accessories have no usability check here and compare against whichever slot
				// m_SelectAccessorySlot holds, 2 or 3, which OnButton_ChageAccssory can switch.
				RecvEquipInfo equipInfo = FocusHeroInfo.GetEquip(m_SelectAccessorySlot);

				int nCalcAttack = 0;
				if (m_Equip_Info.GetData_Attack() != 0)
				{
					int nCalcValue = m_Equip_Info.GetData_Attack();
					
					if (equipInfo != null)
					{
						nCalcValue -= equipInfo.GetData_Attack();
					}
                    nCalcAttack = nCalcValue;

					SetEquipStat(1, nCalcValue, nCalcValue.ToString());
				}
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_Attack() != 0)
					{
						int nCalcValue = equipInfo.GetData_Attack() * -1;
                        nCalcAttack = nCalcValue;

						SetEquipStat(1, nCalcValue, nCalcValue.ToString());
					}
				}

				if (m_Equip_Info.GetData_AttackPercent() != 0)
				{
					int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), m_Equip_Info.GetData_AttackPercent());
					
					if (equipInfo != null)
					{
						int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
						nCalcValue -= nCalcInfoValue;
					}

                    nCalcAttack += nCalcValue;

					SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
				}
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_AttackPercent() != 0)
					{
						int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_Attack(), equipInfo.GetData_AttackPercent());
						nCalcAttack -= nCalcInfoValue;
						SetEquipStat(1, nCalcAttack, nCalcAttack.ToString());
					}
				}

                int nCalcHP = 0;
				if (m_Equip_Info.GetData_HP() != 0)
				{
					int nCalcValue = m_Equip_Info.GetData_HP();
					
					if (equipInfo != null)
					{
						nCalcValue -= equipInfo.GetData_HP();
					}

                    nCalcHP = nCalcValue;

                    SetEquipStat(0, nCalcValue, nCalcValue.ToString());
				}
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_HP() != 0)
					{
						int nCalcValue = equipInfo.GetData_HP() * -1;

                        nCalcHP = nCalcValue;

                        SetEquipStat(0, nCalcValue, nCalcValue.ToString());
					}
				}

				if (m_Equip_Info.GetData_HPPercent() != 0)
				{
					int nCalcValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), m_Equip_Info.GetData_HPPercent());
					
					if (equipInfo != null)
					{
						int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
						nCalcValue -= nCalcInfoValue;
					}
                    
                    nCalcHP += nCalcValue;
                    SetEquipStat(0, nCalcHP, string.Format("{0}", nCalcHP.ToString()));
                }
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_HPPercent() != 0)
					{
						int nCalcInfoValue = GameWorldUtil.GetMultipleRatio(FocusHeroInfo.GetData_HP(), equipInfo.GetData_HPPercent());
						nCalcHP -= nCalcInfoValue;
						SetEquipStat(0, nCalcHP, string.Format("{0}", nCalcHP.ToString()));
					}
				}

				if (m_Equip_Info.GetData_MoveSpeed() != 0)
				{
					int nCalcValue = m_Equip_Info.GetData_MoveSpeed();
					
					if (equipInfo != null)
					{
						nCalcValue -= equipInfo.GetData_MoveSpeed();
					}
                    
                    SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                }
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_MoveSpeed() != 0)
					{
						int nCalcValue = equipInfo.GetData_MoveSpeed() * -1;
                        SetEquipStat(5, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
					}
				}

				if (m_Equip_Info.GetData_AttackSpeed() != 0)
				{
                    int nCalcValue = 0;
                    if(equipInfo != null)
                    {
                        nCalcValue = equipInfo.GetData_AttackSpeed() - m_Equip_Info.GetData_AttackSpeed();
                    }
                    else
                    {
                        nCalcValue = 0 - m_Equip_Info.GetData_AttackSpeed();
                    }
                    SetEquipStat(4, nCalcValue, string.Format("{0:F1}%", nCalcValue * -0.001f));
                }
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_AttackSpeed() != 0)
					{
						int nCalcValue = equipInfo.GetData_AttackSpeed();
                        SetEquipStat(4, (-nCalcValue), string.Format("{0:F1}%", nCalcValue * -0.001f));
                    }
				}

				if (m_Equip_Info.GetData_CriticalChance() != 0)
				{
					int nCalcValue = m_Equip_Info.GetData_CriticalChance();
					
					if (equipInfo != null)
					{
						nCalcValue -= equipInfo.GetData_CriticalChance();
					}
                    
                    SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                }
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_CriticalChance() != 0)
					{
						int nCalcValue = equipInfo.GetData_CriticalChance() * -1;
                        SetEquipStat(2, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
					}
				}

				if (m_Equip_Info.GetData_CriticalMod(0) != 0)
				{
					int nCalcValue = m_Equip_Info.GetData_CriticalMod(0);
					
					if (equipInfo != null)
					{
						nCalcValue -= equipInfo.GetData_CriticalMod(0);
					}
                    
                    SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
                }
				else if (equipInfo != null)
				{
					if (equipInfo.GetData_CriticalMod(0) != 0)
					{
						int nCalcValue = equipInfo.GetData_CriticalMod(0) * -1;
                        SetEquipStat(3, nCalcValue, string.Format("{0:F1}%", nCalcValue * 0.001f));
					}
				}
			}
		}
    }

    /// <summary>
    /// Writes one comparison row. A positive value gets the up arrow in green, a negative one the
    /// down arrow in red, and zero the same-icon in white. labelValue is shown as given, so its
    /// sign and format are the caller's choice.
    /// </summary>
    void SetEquipStat(int index, int value, string labelValue)
    { 
        m_Sprite_Equip[index].gameObject.SetActive(true);
        if (value > 0)
        {
            m_Sprite_Equip[index].spriteName = "Hero_Tip_Up";
            m_Label_Equip[index].color = new Color32(115, 215, 8, 255);
        }
        else if (value < 0)
        {
            m_Sprite_Equip[index].spriteName = "Hero_Tip_Down";
            m_Label_Equip[index].color = new Color32(249, 59, 59, 255);
        }
        else
        {
            m_Sprite_Equip[index].spriteName = "Hero_Tip_same";
            m_Label_Equip[index].color = new Color32(255, 255, 255, 255);
        }
        m_Label_Equip[index].text = labelValue;
    }

    /// <summary>
    /// Compares the item's base stat with the hero's equipped items and sets the arrow sprites. An
    /// empty slot counts as an upgrade; a higher stat on this item shows Up, a lower one Down, and
    /// an equal one same. The default equipIndex of -1 selects the two-slot accessory mode.
    /// </summary>
    void CheckEqupStat(RecvHeroInfo hInfo, int equipIndex = -1)
    {
        // Weapon and armor pass slot 0 or 1 and use only m_Sprite_Stat_2; m_Sprite_Stat_1 is
        // hidden.
        if(equipIndex != -1) //Weapon, Armor
        {
            m_Group_Stat.SetActive(true);
            m_Sprite_Stat_1.gameObject.SetActive(false);
            m_Sprite_Stat_2.gameObject.SetActive(true);

            if(hInfo.GetEquip(equipIndex) == null)
            {
                m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if(hInfo.GetEquip(equipIndex).GetData_EquipBaseStat() < m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
                }
                else if(hInfo.GetEquip(equipIndex).GetData_EquipBaseStat() > m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_same";
                }
            }
        }
        else //Accessory
        {
            // Accessories show both sprites: sprite 1 compares against GetEquip(2) and sprite 2
            // against GetEquip(3), regardless of m_SelectAccessorySlot.
            m_Group_Stat.SetActive(true);
            m_Sprite_Stat_1.gameObject.SetActive(true);
            m_Sprite_Stat_2.gameObject.SetActive(true);

            if (hInfo.GetEquip(2) == null)
            {
                m_Sprite_Stat_1.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if (hInfo.GetEquip(2).GetData_EquipBaseStat() < m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_Up";
                }
                else if (hInfo.GetEquip(2).GetData_EquipBaseStat() > m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_1.spriteName = "Hero_Tip_same";
                }
            }

            if (hInfo.GetEquip(3) == null)
            {
                m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
            }
            else
            {
                if (hInfo.GetEquip(3).GetData_EquipBaseStat() < m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Up";
                }
                else if (hInfo.GetEquip(3).GetData_EquipBaseStat() > m_Equip_Info.GetData_EquipBaseStat())
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_Down";
                }
                else
                {
                    m_Sprite_Stat_2.spriteName = "Hero_Tip_same";
                }
            }
        }
    }
    
    /// <summary>
    /// Minimal tooltip for a non-equipment item. It hides buttons, labels and experience, and shows
    /// only name and description; status row texts are cleared but their visibility is left as it
    /// was.
    /// </summary>
    public void SetData(RecvItemInfo info)
	{
		m_Group_Button.SetActive(false);
		m_Trans_Center.localPosition = new Vector3(0, -100, 0);

		m_Group_Label.SetActive(false);

        m_Label_Exp.gameObject.SetActive(false);

        for (int nStat = 0; nStat < m_Label_Status.Length; ++nStat)
        {
            m_Label_Status[nStat].text = string.Empty;
        }

        m_Label_Name.text = info.GetData_Name();
        m_Label_Info.text = info.GetData_Desc();
    }

	/// <summary>
	/// Opens the level-up panel for the stored item, unless battle matching is visible (message
	/// 20098) or the check on the item's equip hero code is set (toast 2427). Afterwards it resets
	/// and hides HeroManage and closes the tooltip.
	/// </summary>
	public void OnButton_Upgrade()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.OpenMessageBox(10000, 20098, true);
            return;
        }

        // m_Equip_Info is dereferenced here before the null check below, so this handler expects
        // SetData to have run.
        if (DataManager.Instance.m_RecvHeroData.CheckIsIng((int)m_Equip_Info.m_nEquipHeroCode) == true)
        {
			UI.OpenToastNotice(2427);
            return;
        }

		UI.SetVisiblePanel<UIPanel_HeroEquipLevelUP>(true);
		
		if (m_Equip_Info != null)
		{
			UI.GetPanel<UIPanel_HeroEquipLevelUP>((panel) => 
			{
				if (panel != null)
				{
		            // heroinfo stays null unless HeroManage is visible when this callback runs;
		            // this method hides that panel a few steps later.
		            RecvHeroInfo heroinfo = null;
		            if (UI.IsVisiblePanel<UIPanel_HeroManage>())
		            {
			            heroinfo = UI.GetPanel<UIPanel_HeroManage>().GetHeroInfo();
                    }
                    panel.SetEquip(m_Equip_Info, heroinfo);
				}
			});
		}
	    
        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
            UI.SetVisiblePanel<UIPanel_HeroManage>(false);
        }

		OnButtonClose();
	}

	/// <summary>
	/// Opens the enchant panel with the stored item and, when HeroManage is visible, the focused
	/// hero. If GetData_MaxEnchant equals m_nLevel, it shows message 20034 and stops without
	/// closing the tooltip.
	/// </summary>
	public void OnButton_Enchant()
	{
		if (m_Equip_Info != null)
		{
			if(m_Equip_Info.GetData_MaxEnchant().Equals(m_Equip_Info.m_nLevel))
			{
				UI.OpenMessageBox(10000, 20034, true);
				return;
			}

			UI.SetVisiblePanel<UIPanel_HeroEquipEnchant>(true, (uiPanel) =>
			{
				if (uiPanel != null)
				{
					RecvHeroInfo heroinfo = null;
					if (UI.IsVisiblePanel<UIPanel_HeroManage>())
					{
						heroinfo = UI.GetPanel<UIPanel_HeroManage>().GetHeroInfo();
					}

					uiPanel.SetEquip(m_Equip_Info, heroinfo);
				}
			});
		}

        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
        }

		OnButtonClose();
	}

	/// <summary>
	/// Hands the stored item to HeroManage's own OnButton_Devision, then resets HeroManage's equip
	/// preview and closes the tooltip.
	/// </summary>
	public void OnButton_Devision()
	{
		UI.GetPanel<UIPanel_HeroManage>((panel) =>
		{
			if (panel != null)
			{
				panel.OnButton_Devision(m_Equip_Info);
			}
		});

        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
        }

		OnButtonClose();
	}

	/// <summary>
	/// Equips the stored item on the focused hero after several guards, each of which stops with a
	/// notice: battle matching (20098), the hero's m_Is_eIng flag (toast 2429), GetEquipCheck on
	/// the item id (20054), and the item being worn by any hero (20055).
	/// </summary>
	public void OnButton_Equip()
	{
		SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);

        if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.OpenMessageBox(10000, 20098, true);
            return;
        }

		UI.GetPanel<UIPanel_HeroManage>((panel) =>
		{
			if (panel != null && m_Equip_Info != null)
			{
                RecvHeroInfo heroInfo = panel.GetHeroInfo();
                if(heroInfo != null)
                { 
                    if(heroInfo.m_Is_eIng)
                    {
                        UI.OpenToastNotice(2429);
                        return;
                    }
                    if (heroInfo.GetEquipCheck(m_Equip_Info.m_nEquipID))
                    {
                        UI.OpenMessageBox(10000, 20054, true);
                        return;
                    }

                    if (!m_Equip_Info.m_nEquipHeroCode.Equals(0))
                    {
                        UI.OpenMessageBox(10000, 20055, true);
                        return;
                    }

                    // An item with no bind hero in its data or instance, but with pickup binding,
                    // needs the player to confirm message 9910313 first. Nothing is sent until the
                    // callback receives true.
                    if (m_Equip_Info.GetData_BindHero_Code() == 0 && m_Equip_Info.m_nBindHeroCode == 0 && m_Equip_Info.GetData_BindPickUP() == 1)
                    {
                        UI.OpenMessageBox(10000, 9910313, false, true, (state) =>
                        {
                            if (state)
                            {
                                long nHeroId = heroInfo.m_nCode;
                                // The slot comes from the item data for weapons and armor;
                                // accessories choose their own slot below.
                                int nSlot = m_Equip_Info.GetData_Slot();

                                if (m_Equip_Info.GetData_Weapon())
                                {
                                    List<string> useHero = panel.GetHeroInfo().GetData_EnableWeapon();
                                    // An unusable weapon or armor shows message 20035 and sends
                                    // nothing, but execution still reaches the reset and close
                                    // after this chain.
                                    if (m_Equip_Info.GeData_UseHero(useHero))
                                    {
                                        WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, nSlot, m_Equip_Info.m_nEquipID);
                                        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                                        {
                                            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                                        }
                                        OnButtonClose();
                                    }
                                    else
                                    {
                                        UI.OpenMessageBox(10000, 20035, true);
                                    }
                                }
                                else if (m_Equip_Info.GetData_Armor())
                                {
                                    List<string> useHero = panel.GetHeroInfo().GetData_EnableArmor();
                                    if (m_Equip_Info.GeData_UseHero(useHero))
                                    {
                                        WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, nSlot, m_Equip_Info.m_nEquipID);
                                        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                                        {
                                            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                                        }
                                        OnButtonClose();
                                    }
                                    else
                                    {
                                        UI.OpenMessageBox(10000, 20035, true);
                                    }
                                }
                                else
                                {
                                    // Inside the confirmation, the accessory slot is chosen again
                                    // from the hero's slot codes, not from m_SelectAccessorySlot.
                                    // A filled slot 3 with an empty slot 4 sends to ACCESSORY_2,
                                    // and anything else sends to ACCESSORY1.
                                    long nAccessorySlotId_1 = panel.GetHeroInfo().GetItemEquipCode(3);
                                    long nAccessorySlotId_2 = panel.GetHeroInfo().GetItemEquipCode(4);

                                    if (!nAccessorySlotId_1.Equals(0) && nAccessorySlotId_2.Equals(0))
                                    {
                                        WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, (int)EquipReferences.ItemSlot.ACCESSORY_2, m_Equip_Info.m_nEquipID);
                                    }
                                    else
                                    {
                                        WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, (int)EquipReferences.ItemSlot.ACCESSORY1, m_Equip_Info.m_nEquipID);
                                    }
                                }

                                if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                                {
                                    UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                                }

                                OnButtonClose();
                            }
                        });
                    }
                    else
                    {
                        long nHeroId = heroInfo.m_nCode;
                        int nSlot = m_Equip_Info.GetData_Slot();
                        if (m_Equip_Info.GetData_Weapon())
                        {
                            List<string> useHero = panel.GetHeroInfo().GetData_EnableWeapon();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                bool bSend = true;
                                // During the tutorial step where GetNowTutoIndex is 103 with
                                // Expansion() true, the weapon packet is not sent, although the
                                // preview reset and close still run.
                                if (TutorialManager.Get() != null && TutorialManager.Get().Expansion() && TutorialManager.Get().GetNowTutoIndex() == 103)
                                {
                                    bSend = false;
                                }

                                if (bSend == true)
                                {
                                    WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, nSlot, m_Equip_Info.m_nEquipID);
                                }

                                if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                                {
                                    UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                                }

                                OnButtonClose();
                            }
                            else
                            {
                                UI.OpenMessageBox(10000, 20035, true);
                            }
                        }
                        else if (m_Equip_Info.GetData_Armor())
                        {
                            List<string> useHero = panel.GetHeroInfo().GetData_EnableArmor();
                            if (m_Equip_Info.GeData_UseHero(useHero))
                            {
                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, nSlot, m_Equip_Info.m_nEquipID);

                                if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                                {
                                    UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                                }
                                OnButtonClose();
                            }
                            else
                            {
                                // As with weapons, message 20035 is shown and the code below still
                                // resets the preview and closes the tooltip.
                                UI.OpenMessageBox(10000, 20035, true);
                            }
                        }
                        else
                        {
                            long nAccessorySlotId_1 = panel.GetHeroInfo().GetItemEquipCode(3);
                            long nAccessorySlotId_2 = panel.GetHeroInfo().GetItemEquipCode(4);

                            // The normal path honours the player's accessory choice: slot 3 maps
                            // to ACCESSORY_2, and slot 2 to ACCESSORY1.
                            if (m_SelectAccessorySlot == 3)
                            {
                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, (int)EquipReferences.ItemSlot.ACCESSORY_2, m_Equip_Info.m_nEquipID);
                            }
                            else
                            {
                                WebPacketManager.Instance.Send_Packet_Hero_SetEquip(nHeroId, (int)EquipReferences.ItemSlot.ACCESSORY1, m_Equip_Info.m_nEquipID);
                            }
                        }

                        // Reached after every branch of the chain above, so the tooltip closes
                        // even when only a usability message was shown.
                        if (UI.IsVisiblePanel<UIPanel_HeroManage>())
                        {
                            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
                        }

                        OnButtonClose();
                    }
                }
			}
		});
	}

	/// <summary>
	/// Sends an unequip request for the stored item from its recorded hero and slot. It does
	/// nothing when m_nEquipSlot is 0 and shows toast 2428 while CheckIsIng reports that hero.
	/// </summary>
	public void OnButton_Unequip()
	{
        if(UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.OpenMessageBox(10000, 20098, true);
            return;
        }

		UI.GetPanel<UIPanel_HeroManage>((panel)=>
		{
			// The callback's panel is used without a null check, and nothing happens unless
			// HeroManage is visible.
			if(panel.IsVisible())
			{
				if(!m_Equip_Info.m_nEquipSlot.Equals(0))
				{
                    if (DataManager.Instance.m_RecvHeroData.CheckIsIng((int)m_Equip_Info.m_nEquipHeroCode) == true)
                    {
                        UI.OpenToastNotice(2428);
                        return;
                    }

					WebPacketManager.Instance.Send_Packet_Hero_Unequip(m_Equip_Info.m_nEquipHeroCode, m_Equip_Info.m_nEquipSlot);
					panel.ReetEquipStat();

                    // The tooltip closes only for an item that was already worn; otherwise it
                    // stays open after the request.
                    if(m_SlotItem == true)
                    {
                        OnButtonClose();
                    }
                }
			}
		});
    }

    /// <summary>
    /// Switches the compared accessory slot between 2 and 3 and redraws. The redraw uses default
    /// arguments, so the buttons are shown, the unequip button is turned off, and m_SlotItem is
    /// recomputed from the focused hero.
    /// </summary>
    public void OnButton_ChageAccssory()
    {
        if (m_SelectAccessorySlot == 2)
        {
            m_SelectAccessorySlot = 3;
        }
        else
        {
            m_SelectAccessorySlot = 2;
        }

        SetData(m_Equip_Info);
    }

	/// <summary>
	/// Clears HeroManage's equip preview, when that panel is visible, before closing, so a stat
	/// preview started in SetData does not outlive the tooltip.
	/// </summary>
	public void OnButton_Close()
	{
        if(UI.IsVisiblePanel<UIPanel_HeroManage>())
        {
            UI.GetPanel<UIPanel_HeroManage>().ReetEquipStat();
        }
        OnButtonClose();
	}
	#endregion
}
