/*
 * Fills a hero tooltip from either a hero code with an equipment list or a hero record, and
 * handles the tooltip's buttons. Both SetData overloads reset the scroll position, select the
 * first tab, and write stats, texts and icons into whichever NGUI widgets are assigned, skipping
 * any that are left empty. The record overload also stores its record in m_HeroInfo, which the
 * tab, arrow, make and management handlers read later. The code overload clears m_HeroInfo, so the
 * tab handlers use m_HeroCode instead and the arrow and make handlers do nothing. The management
 * handlers close the current screens and open hero management aimed at the stored record.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITooltip_HeroInfo : MonoBehaviour {

    /// <summary>
    /// Scrolled panel that ResetPos returns to its origin; when it is unassigned, ResetPos does
    /// nothing.
    /// </summary>
    public UIPanel m_ScrollView;
    /// <summary>
    /// Tab highlight objects: index 0 is turned on for the normal view and index 1 for the detail
    /// view, and every other index is turned off at the same time.
    /// </summary>
    public GameObject[] m_Button_Tab;
    public UITooltip_HeroIcon m_HeroIcon;
    /// <summary>
    /// One marker per enchant level. With enchant level N, the first N entries are shown and the
    /// rest are hidden; for example, level 2 shows entries 0 and 1.
    /// </summary>
    public GameObject[] m_Object_Enchant;
    /// <summary>
    /// Hidden at the start of the record overload and turned on only when the owned tokens reach
    /// the amount needed to make or to enchant. It is forced off again for tutorial indices 103
    /// through 134.
    /// </summary>
    public GameObject m_Object_Notice;

    /// <summary>
    /// Shown instead of m_Group_Hero when the player's hero data has no hero with the record's
    /// PrtCode. Only the record overload toggles this pair; the code overload leaves both as they
    /// were.
    /// </summary>
    public GameObject m_Group_NoHero;
    public GameObject m_Group_Hero;

    /// <summary>
    /// Make-progress widgets for a hero the player does not own. The label shows owned/needed
    /// tokens, the sprite fill is owned divided by needed, and the disable overlay stays active
    /// until enough tokens are owned.
    /// </summary>
    public UILabel m_Label_NeedGetHeroToken;
    public UISprite m_Sprite_NeedGetHeroToken;
    public GameObject m_Button_NeedGetHeroToken_Disable;

    /// <summary>
    /// Enchant button and the object that replaces it once the enchant level reaches the maximum;
    /// for an owned hero, exactly one of the two is active.
    /// </summary>
    public GameObject m_Button_Enchant;
    public GameObject m_Button_Enchant_Max;

    public UILabel m_Label_Name;
    public UILabel m_Label_Tribe;
    public UILabel m_Label_Type;
    public UISprite m_Sprite_Tribe_Icon;
    public UISprite m_Sprite_Type_Icon;


    public UILabel m_Label_Attack;
    public UILabel m_Label_Defence;
    public UILabel m_Label_HP;
    public UILabel m_Label_DeployTime;
    public UILabel m_Label_MoveSpeed;
    public UILabel m_Label_AttackSpeed;
    public UILabel m_Label_CritChance;
    public UILabel m_Label_CritMod;
    public UILabel m_Label_AttakRange;

    /// <summary>
    /// Equipment bonus labels. Each shows a leading plus sign when its bonus is positive and is set
    /// to an empty string otherwise.
    /// </summary>
    public UILabel m_Label_Attack_Add;
    public UILabel m_Label_Defence_Add;
    public UILabel m_Label_HP_Add;
    public UILabel m_Label_DeployTime_Add;
    public UILabel m_Label_CritChance_Add;
    public UILabel m_Label_CritMod_Add;

    public UILabel m_Label_Feature;  //특징
    public UILabel m_Label_Story;  //스토리

    /// <summary>
    /// Anchor for the story block. SetData moves it down 30 units for each backslash-separated
    /// segment of the feature text, so a longer feature text pushes the story further down.
    /// </summary>
    public Transform m_Pos_Story;

    public GameObject m_Group_NormalInfo;
    public GameObject m_Group_DetailInfo;
    /// <summary>
    /// Detail widget. It is refreshed with the record, or with m_HeroCode when there is no record,
    /// whenever a tab button opens a view.
    /// </summary>
    public UITooltip_DetailInfo m_DetailInfo;

    /// <summary>
    /// Equipment slot icons, filled in equipment-list order alongside the m_Object_New entries of
    /// the same index.
    /// </summary>
    public UITooltip_HeroItemIcon[] m_HeroItemIcon;

    public GameObject[] m_Object_New;

    /// <summary>
    /// Icons for the item types the hero can equip. Weapon and armor are hidden when the hero's
    /// list for that type is empty and otherwise take the sprite for the list's first key; ring and
    /// accessory are always shown.
    /// </summary>
    public UISprite m_EnableEquip_Weapon;
    public UISprite m_EnableEquip_Armor;
    public UISprite m_EnableEquip_Ring;
    public UISprite m_EnableEquip_Acce;

    public GameObject m_Object_Management;
    /// <summary>
    /// Prev/next arrow group, active only when the record overload is called with viewArrowButton
    /// set to true.
    /// </summary>
    public GameObject m_Group_ArrowButton;

    /// <summary>
    /// Shows owned versus needed enchant tokens, or a fixed text entry when the hero is at the
    /// maximum enchant level.
    /// </summary>
    public UILabel m_Label_NeedToken;
    public UILabel m_Label_OwnEssence;

    /// <summary>
    /// Second set of tribe and type widgets, filled with the same values as the first set.
    /// </summary>
    public UILabel m_Label_Tribe2;
    public UILabel m_Label_Type2;
    public UISprite m_Sprite_Tribe_Icon2;
    public UISprite m_Sprite_Type_Icon2;

    /// <summary>
    /// Record from the last call to the record overload, or null after the code overload. When it
    /// is null, the arrow and make handlers return without acting, and the management handlers pass
    /// null to SetTargetHero.
    /// </summary>
    private RecvHeroInfo m_HeroInfo;
    /// <summary>
    /// Code of the hero on display. Both overloads set it, and the tab handlers use it when no
    /// record is held.
    /// </summary>
    private long m_HeroCode = 0;

    /// <summary>
    /// Picks which of two story-anchor layouts SetData uses; this class reads it but never writes
    /// it.
    /// </summary>
    public bool m_IsHeroManage = false;

    /// <summary>
    /// Returns the scroll view to its origin. Both overloads call it before filling, so a new hero
    /// opens at the start instead of where the previous one was scrolled.
    /// </summary>
    public void ResetPos()
    {
        if(m_ScrollView == null)
        {
            return;
        }

        SpringPanel springPanel = m_ScrollView.GetComponent<SpringPanel>();
        if(springPanel != null)
        {
            // Zeroing the spring strength keeps a running SpringPanel from moving the panel toward
            // its old target while the position is being reset.
            springPanel.strength = 0f;
        }
        // An NGUI scroll view moves by shifting both the transform position and the clip offset.
        // Both are reset together so the clipped region stays in step with the content.
        m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);

        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }

    /// <summary>
    /// Fills the view from a hero code and an equipment list without an owned hero record;
    /// m_HeroInfo is cleared, so the tab buttons fall back to the code and no previous record is
    /// used by the other buttons.
    /// </summary>
    public void SetData(long heroCode, List<long> eqList)
    {
        m_HeroCode = heroCode;
        m_HeroInfo = null;

        // Always opens on the normal view with tab 0 highlighted, whatever view was left open
        // before.
        ResetPos();
        if(m_Group_NormalInfo != null)
        {
            m_Group_NormalInfo.SetActive(true);
        }
        if(m_Group_DetailInfo != null)
        {
            m_Group_DetailInfo.SetActive(false);
        }

        for(int i=0; i<m_Button_Tab.Length; ++i)
        {
            if(i.Equals(0))
            {
                m_Button_Tab[i].SetActive(true);
            }
            else
            {
                m_Button_Tab[i].SetActive(false);
            }
        }

        // Temporary record built from the code and the equipment list. It is used only within this
        // call and is never stored, so no button handler can reach it.
        RecvHeroInfo info = new RecvHeroInfo(heroCode, eqList);

        // Only slot indices below m_Object_New's length are filled; further equipment entries get
        // no icon.
        for (int i = 0; i < info.GetListEquip().Count; ++i)
        {
            if (m_Object_New.Length > i)
            {
                bool isEnought = m_HeroItemIcon[i].SetData(info.GetEquip(i));
                m_Object_New[i].SetActive(false);
            }
        }

        // Example: with enchant level 3 and five markers, indices 0 to 2 pass the test and indices
        // 3 and 4 are hidden. Level 0 hides them all.
        for (int i = 0; i < m_Object_Enchant.Length; ++i)
        {
            if (info.GetData_Enchant() > i)
            {
                m_Object_Enchant[i].SetActive(true);
            }
            else
            {
                m_Object_Enchant[i].SetActive(false);
            }
        }

        if(m_HeroIcon != null)
        {
            m_HeroIcon.SetData(info, false);
        }

        // The equipment totals are added to a base of 100000 before being passed as the second
        // argument to GetMultipleRatio. With no speed equipment the argument is exactly 100000; an
        // equipment total of 5000 gives 105000.
        int moveSpeed = 100000 + info.GetEquipTotal_MoveSpeed();
        int atkSpeed = 100000 + info.GetEquipTotal_AtkSpeed();
        int final_MoveSpeed = GameWorldUtil.GetMultipleRatio(info.GetData_MoveSpeed(), moveSpeed);
        int final_AtkSpeed = GameWorldUtil.GetMultipleRatio(info.GetData_AttackSpeed(), atkSpeed);
        int criChance = info.GetData_CritialChance();
        int criAddChance = info.GetEquipTotal_CriChance();
        int criMod = info.GetData_CritialMod();
        int criAddMod = info.GetEquipTotal_CriMod();

        if (m_Label_Name != null)
        {
            m_Label_Name.text = info.GetData_FullName();
        }
        if (m_Label_Attack != null)
        {
            m_Label_Attack.text = string.Format("{0}", info.GetData_Attack());
        }
        if (m_Label_Attack_Add != null)
        {
            // Flat and percent attack totals are summed into one displayed number. For example, 20
            // and 5 show as "+25", and a sum of zero or less clears the label.
            if(info.GetEquipTotal_Attack() + info.GetEquipTotal_AttackPercent() <= 0)
            {
                m_Label_Attack_Add.text = string.Empty;
            }
            else
            {
                m_Label_Attack_Add.text = string.Format("+{0}", (info.GetEquipTotal_Attack() + info.GetEquipTotal_AttackPercent()));
            }
        }
        if (m_Label_Defence != null)
        {
            m_Label_Defence.text = string.Format("{0}", info.GetData_Defence());
        }
        if (m_Label_Defence_Add != null)
        {
            if (info.GetEquipTotal_Defence() <= 0)
            {
                m_Label_Defence_Add.text = string.Empty;
            }
            else
            {
                m_Label_Defence_Add.text = string.Format("+{0}", info.GetEquipTotal_Defence());
            }
        }
        if (m_Label_HP != null)
        {
            m_Label_HP.text = string.Format("{0}", info.GetData_HP());
        }
        if (m_Label_HP_Add != null)
        {
            if (info.GetEquipTotal_HP() + info.GetEquipTotal_HPPercent() <= 0)
            {
                m_Label_HP_Add.text = string.Empty;
            }
            else
            {
                m_Label_HP_Add.text = string.Format("+{0}", (info.GetEquipTotal_HP() + info.GetEquipTotal_HPPercent()));
            }
        }
        if (m_Label_DeployTime != null)
        {
            m_Label_DeployTime.text = string.Format("{0}", info.GetData_DeployTime());
        }
        if (m_Label_DeployTime_Add != null)
        {
            if (info.GetEquipTotal_DeployTime() <= 0)
            {
                m_Label_DeployTime_Add.text = string.Empty;
            }
            else
            {
                m_Label_DeployTime_Add.text = string.Format("+{0}", info.GetEquipTotal_DeployTime());
            }
        }
        if (m_Label_MoveSpeed != null)
        {
            // The combined speeds are shown as names from CommonDefine, not as numbers.
            m_Label_MoveSpeed.text = CommonDefine.UI.GetMoveSpeedName(final_MoveSpeed);
        }
        if (m_Label_AttackSpeed != null)
        {
            m_Label_AttackSpeed.text = CommonDefine.UI.GetAttackSpeedName(final_AtkSpeed);
        }
        if (m_Label_CritChance != null)
        {
            // The stored integer is multiplied by 0.001 and then formatted to one decimal, so
            // 15000 shows as "15.0%" and 2500 as "2.5%".
            m_Label_CritChance.text = string.Format("{0:F1}%", ((float)criChance * 0.001f), 1);
        }
        if (m_Label_CritChance_Add != null)
        {
            // The bonus line appears only for a positive total; zero or negative totals leave it
            // empty.
            if ((float)criAddChance > 0f)
            {
                m_Label_CritChance_Add.text = string.Format("+{0:F1}%", ((float)criAddChance * 0.001f), 1);
            }
            else
            {
                m_Label_CritChance_Add.text = string.Empty;
            }
        }
        if (m_Label_CritMod != null)
        {
            m_Label_CritMod.text = string.Format("{0:F1}%", ((float)criMod * 0.001f), 1);
        }
        if (m_Label_CritMod_Add != null)
        {
            if ((float)criAddMod > 0f)
            {
                m_Label_CritMod_Add.text = string.Format("+{0:F1}%", ((float)criAddMod * 0.001f), 1);
            }
            else
            {
                m_Label_CritMod_Add.text = string.Empty;
            }
        }
        if(m_Label_AttakRange != null)
        {
            m_Label_AttakRange.text = CommonDefine.UI.GetAttackRangeName(info.GetData_MaxAttackRange());
        }
        // Localized hero text looked up by the hero code: desc3 fills the feature label and desc
        // fills the story label.
        LanguageString cTextInfo = LocalizationManager.Instance.GetTextAllValue(info.m_nCode, LanguageDefine.Type.Hero);
        if (m_Label_Feature != null)
        {
            // Each backslash in the feature text adds one segment, and the story anchor drops 30
            // units per segment. For example, two backslashes give three segments, which puts the
            // anchor at y -487 in the manage layout and at y -740 in the other. A text with no
            // backslash still counts as one segment.
            string[] strSplit = cTextInfo.desc3.Split('\\');
            if(m_IsHeroManage)
            {
                m_Pos_Story.localPosition = new Vector3(4f, -397f - (strSplit.Length * 30), 0f);
            }
            else
            {
                m_Pos_Story.localPosition = new Vector3(-80f, -650f - (strSplit.Length * 30), 0f);
            }
            m_Label_Feature.text = cTextInfo.desc3;
        }
        if (m_Label_Story != null)
        {
            m_Label_Story.text = cTextInfo.desc;
        }
        if (m_Label_Tribe != null)
        {
            m_Label_Tribe.text = CommonDefine.UI.Hero.GetRacial_Name(info.GetData_Race());
        }
        if (m_Label_Type != null)
        {
            m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(info.GetData_Type());
        }
        if(m_Sprite_Type_Icon != null)
        {
            m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(info.GetData_Type());
        }
        if(m_Sprite_Tribe_Icon != null)
        {
            m_Sprite_Tribe_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(info.GetData_Race());
        }

        if (m_Label_Tribe2 != null)
        {
            m_Label_Tribe2.text = CommonDefine.UI.Hero.GetRacial_Name(info.GetData_Race());
        }
        if (m_Label_Type2 != null)
        {
            m_Label_Type2.text = CommonDefine.UI.Hero.GetJobClass_Name(info.GetData_Type());
        }
        if (m_Sprite_Type_Icon2 != null)
        {
            m_Sprite_Type_Icon2.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(info.GetData_Type());
        }
        if (m_Sprite_Tribe_Icon2 != null)
        {
            m_Sprite_Tribe_Icon2.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(info.GetData_Race());
        }

        // Each icon is hidden first, so it stays hidden when the hero's list for that type is
        // empty; otherwise only the first key in the list picks the sprite.
        if(m_EnableEquip_Weapon != null)
        {
            m_EnableEquip_Weapon.gameObject.SetActive(false);
            List<string> listWeaponKey = info.GetData_EnableWeapon();
            if (listWeaponKey.Count > 0)
            {
                m_EnableEquip_Weapon.gameObject.SetActive(true);
                m_EnableEquip_Weapon.spriteName = CommonDefine.Equip.GetItemType_SpriteName(listWeaponKey[0]);
            }
        }
        if(m_EnableEquip_Armor != null)
        {
            m_EnableEquip_Armor.gameObject.SetActive(false);
            List<string> listArmorKey = info.GetData_EnableArmor();
            if (listArmorKey.Count > 0)
            {
                m_EnableEquip_Armor.gameObject.SetActive(true);
                m_EnableEquip_Armor.spriteName = CommonDefine.Equip.GetItemType_SpriteName(listArmorKey[0]);
            }
        }
        // Ring and accessory icons have no per-hero list check and are always shown.
        if(m_EnableEquip_Ring != null)
        {
            m_EnableEquip_Ring.gameObject.SetActive(true);
        }
        if(m_EnableEquip_Acce != null)
        {
            m_EnableEquip_Acce.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the view from a hero record and stores it for the button handlers. The use flag is
    /// passed on to the hero icon, and viewArrowButton controls the prev/next arrows. A null record
    /// returns before any field or widget changes, so the previous hero stays on display.
    /// </summary>
    public void SetData(RecvHeroInfo heroInfo, bool use = false, bool viewArrowButton = false)
    {
        if (heroInfo == null)
        {
            return;
        }

        m_HeroCode = heroInfo.m_nCode;

        // While m_Is_eIng is set, the enchant button is grayed and loses its press feedback:
        // UIButtonMotion is destroyed and UIButtonScale is disabled.
        if (heroInfo.m_Is_eIng)
        {
            if (m_Button_Enchant != null)
            {
                m_Button_Enchant.GetComponent<UISprite>().GrayScale(true);
                Destroy(m_Button_Enchant.GetComponent<UIButtonMotion>());
                m_Button_Enchant.GetComponent<UIButtonScale>().enabled = false;
            }
        }
        else
        {
            if (m_Button_Enchant != null)
            {
                m_Button_Enchant.GetComponent<UISprite>().GrayScale(false);
                // The motion component is added back only when it is missing, so repeated calls
                // for heroes without m_Is_eIng do not stack duplicate components.
                if (m_Button_Enchant.GetComponent<UIButtonMotion>() == null)
                {
                    m_Button_Enchant.AddComponent<UIButtonMotion>();
                }
                m_Button_Enchant.GetComponent<UIButtonScale>().enabled = true;
            }
        }

        // Cleared first so a notice shown for the previous hero does not carry over; the branches
        // below turn it back on when their token check passes.
        if(m_Object_Notice != null)
        {
            m_Object_Notice.SetActive(false);
        }

        // A hero counts as owned when the player's hero data holds an entry for this record's
        // PrtCode. Ownership decides which group is shown and which token amount is compared.
        if (DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo_PrtCode(heroInfo.GetData_PrtCode()) == null)
        {
            if(m_Group_NoHero != null)
            {
                m_Group_NoHero.SetActive(true);
            }
            if(m_Group_Hero != null)
            {
                m_Group_Hero.SetActive(false);
            }

            // Progress toward making the hero is measured against the make amount. Having no token
            // item at all is shown as zero owned.
            RecvItemInfo tokenItemInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(heroInfo.GetData_TokenCode());
            if (tokenItemInfo == null)
            {
                if(m_Label_NeedGetHeroToken != null)
                {
                    m_Label_NeedGetHeroToken.text = string.Format("0/{0}", heroInfo.GetData_MakeTokenAmount());
                }
                if(m_Sprite_NeedGetHeroToken != null)
                {
                    m_Sprite_NeedGetHeroToken.fillAmount = 0.0f;
                }
                if(m_Button_NeedGetHeroToken_Disable != null)
                {
                    m_Button_NeedGetHeroToken_Disable.SetActive(true);
                }
            }
            else
            {
                if(m_Label_NeedGetHeroToken != null)
                {
                    m_Label_NeedGetHeroToken.text = string.Format("{0}/{1}", tokenItemInfo.m_nCount, heroInfo.GetData_MakeTokenAmount());
                }

                // Owning the make amount or more fills the bar completely, hides the disable
                // overlay and shows the notice.
                if(tokenItemInfo.m_nCount >= heroInfo.GetData_MakeTokenAmount())
                {
                    if(m_Sprite_NeedGetHeroToken != null)
                    {
                        m_Sprite_NeedGetHeroToken.fillAmount = 1.0f;
                    }
                    if(m_Button_NeedGetHeroToken_Disable != null)
                    {
                        m_Button_NeedGetHeroToken_Disable.SetActive(false);
                    }
                    if (m_Object_Notice != null)
                    {
                        m_Object_Notice.SetActive(true);
                    }
                }
                else
                {
                    // The fill is the owned share of the make amount; for example, 30 of 50 tokens
                    // gives 0.6.
                    float calValue = (float)tokenItemInfo.m_nCount / (float)heroInfo.GetData_MakeTokenAmount();
                    if(m_Sprite_NeedGetHeroToken != null)
                    {
                        m_Sprite_NeedGetHeroToken.fillAmount = calValue;
                    }
                    if(m_Button_NeedGetHeroToken_Disable != null)
                    {
                        m_Button_NeedGetHeroToken_Disable.SetActive(true);
                    }
                }
            }
        }
        else
        {
            if(m_Group_NoHero != null)
            {
                m_Group_NoHero.SetActive(false);
            }
            if(m_Group_Hero != null)
            {
                m_Group_Hero.SetActive(true);
            }

            // At or above the maximum enchant level, the max object replaces the enchant button
            // and the token check below is skipped, so no notice appears.
            if (heroInfo.GetData_Enchant() >= CommonDefine.Hero.MaxEnchantLevel())
            {
                if(m_Button_Enchant != null)
                {
                    m_Button_Enchant.SetActive(false);
                }
                if(m_Button_Enchant_Max != null)
                {
                    m_Button_Enchant_Max.SetActive(true);
                }
            }
            else
            {
                if(m_Button_Enchant != null)
                {
                    m_Button_Enchant.SetActive(true);
                }
                if(m_Button_Enchant_Max != null)
                {
                    m_Button_Enchant_Max.SetActive(false);
                }

                // The notice here compares owned tokens against the enchant amount, which is a
                // different figure from the make amount checked for heroes the player does not
                // own.
                RecvItemInfo tokenItemInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(heroInfo.GetData_TokenCode());
                if (tokenItemInfo != null && tokenItemInfo.m_nCount >= heroInfo.GetData_TokenAmount())
                {
                    if (m_Object_Notice != null)
                    {
                        m_Object_Notice.SetActive(true);
                    }
                }
            }
        }

        // The position reset and the stored record come after the ownership checks. Everything
        // below reads the same object, through either heroInfo or m_HeroInfo.
        ResetPos();
        m_HeroInfo = heroInfo;

        if (m_Group_ArrowButton != null)
        {
            m_Group_ArrowButton.SetActive(viewArrowButton);
        }

        if(m_Group_NormalInfo != null)
        {
            m_Group_NormalInfo.SetActive(true);
        }
        if(m_Group_DetailInfo != null)
        {
            m_Group_DetailInfo.SetActive(false);
        }

        for (int i = 0; i < m_Button_Tab.Length; ++i)
        {
            if (i.Equals(0))
            {
                m_Button_Tab[i].SetActive(true);
            }
            else
            {
                m_Button_Tab[i].SetActive(false);
            }
        }

        // Equipment slots are filled the same way as in the code overload, but from the stored
        // record.
        for (int i = 0; i < m_HeroInfo.GetListEquip().Count; ++i)
        {
            if (m_Object_New.Length > i)
            {
                bool isEnought = m_HeroItemIcon[i].SetData(m_HeroInfo.GetEquip(i));
                m_Object_New[i].SetActive(false);
            }
        }

        for (int i = 0; i < m_Object_Enchant.Length; ++i)
        {
            if (m_HeroInfo.GetData_Enchant() > i)
            {
                m_Object_Enchant[i].SetActive(true);
            }
            else
            {
                m_Object_Enchant[i].SetActive(false);
            }
        }

        // Unlike the code overload, which always passes false, this passes the caller's use flag
        // to the hero icon.
        if(m_HeroIcon != null)
        {
            m_HeroIcon.SetData(m_HeroInfo, use);
        }

        // Same speed and crit computation as the code overload: equipment totals are added to
        // 100000 before GetMultipleRatio is called.
        int moveSpeed = 100000 + m_HeroInfo.GetEquipTotal_MoveSpeed();
        int atkSpeed = 100000 + m_HeroInfo.GetEquipTotal_AtkSpeed();
        int final_MoveSpeed = GameWorldUtil.GetMultipleRatio(m_HeroInfo.GetData_MoveSpeed(), moveSpeed);
        int final_AtkSpeed = GameWorldUtil.GetMultipleRatio(m_HeroInfo.GetData_AttackSpeed(), atkSpeed);
        int criChance = m_HeroInfo.GetData_CritialChance();
        int criAddChance = m_HeroInfo.GetEquipTotal_CriChance();
        int criMod = m_HeroInfo.GetData_CritialMod();
        int criAddMod = m_HeroInfo.GetEquipTotal_CriMod();

        if (m_Label_Name != null)
        {
            m_Label_Name.text = heroInfo.GetData_FullName();
        }
        if (m_Label_Attack != null)
        {
            m_Label_Attack.text = string.Format("{0}", heroInfo.GetData_Attack());
        }
        if (m_Label_Attack_Add != null)
        {
            if(heroInfo.GetEquipTotal_Attack() + heroInfo.GetEquipTotal_AttackPercent() <= 0)
            {
                m_Label_Attack_Add.text = string.Empty;
            }
            else
            {
                m_Label_Attack_Add.text = string.Format("+{0}", (heroInfo.GetEquipTotal_Attack() + heroInfo.GetEquipTotal_AttackPercent()));
            }
        }
        if (m_Label_Defence != null)
        {
            m_Label_Defence.text = string.Format("{0}", heroInfo.GetData_Defence());
        }
        if (m_Label_Defence_Add != null)
        {
            if (heroInfo.GetEquipTotal_Defence() <= 0)
            {
                m_Label_Defence_Add.text = string.Empty;
            }
            else
            {
                m_Label_Defence_Add.text = string.Format("+{0}", heroInfo.GetEquipTotal_Defence());
            }
        }
        if (m_Label_HP != null)
        {
            m_Label_HP.text = string.Format("{0}", heroInfo.GetData_HP());
        }
        if (m_Label_HP_Add != null)
        {
            if (heroInfo.GetEquipTotal_HP() + heroInfo.GetEquipTotal_HPPercent() <= 0)
            {
                m_Label_HP_Add.text = string.Empty;
            }
            else
            {
                m_Label_HP_Add.text = string.Format("+{0}", (heroInfo.GetEquipTotal_HP() + heroInfo.GetEquipTotal_HPPercent()));
            }
        }
        if (m_Label_DeployTime != null)
        {
            m_Label_DeployTime.text = string.Format("{0}", heroInfo.GetData_DeployTime());
        }
        if (m_Label_DeployTime_Add != null)
        {
            if (heroInfo.GetEquipTotal_DeployTime() <= 0)
            {
                m_Label_DeployTime_Add.text = string.Empty;
            }
            else
            {
                m_Label_DeployTime_Add.text = string.Format("+{0}", heroInfo.GetEquipTotal_DeployTime());
            }
        }
        if (m_Label_MoveSpeed != null)
        {
            m_Label_MoveSpeed.text = CommonDefine.UI.GetMoveSpeedName(final_MoveSpeed);
        }
        if (m_Label_AttackSpeed != null)
        {
            m_Label_AttackSpeed.text = CommonDefine.UI.GetAttackSpeedName(final_AtkSpeed);
        }
        if (m_Label_CritChance != null)
        {
            m_Label_CritChance.text = string.Format("{0:F1}%", ((float)criChance * 0.001f), 1);
        }
        if (m_Label_CritChance_Add != null)
        {
            if ((float)criAddChance > 0f)
            {
                m_Label_CritChance_Add.text = string.Format("+{0:F1}%", ((float)criAddChance * 0.001f), 1);
            }
            else
            {
                m_Label_CritChance_Add.text = string.Empty;
            }
        }
        if (m_Label_CritMod != null)
        {
            m_Label_CritMod.text = string.Format("{0:F1}%", ((float)criMod * 0.001f), 1);
        }
        if (m_Label_CritMod_Add != null)
        {
            if ((float)criAddMod > 0f)
            {
                m_Label_CritMod_Add.text = string.Format("+{0:F1}%", ((float)criAddMod * 0.001f), 1);
            }
            else
            {
                m_Label_CritMod_Add.text = string.Empty;
            }
        }
        if(m_Label_AttakRange != null)
        {
            m_Label_AttakRange.text = CommonDefine.UI.GetAttackRangeName(heroInfo.GetData_MaxAttackRange());
        }

        // Text is looked up by the stored record's code. The feature and story layout that follows
        // matches the code overload step for step.
        LanguageString cTextInfo = LocalizationManager.Instance.GetTextAllValue(m_HeroInfo.m_nCode, LanguageDefine.Type.Hero);
        if (m_Label_Feature != null)
        {
            string[] strSplit = cTextInfo.desc3.Split('\\');
            if(m_IsHeroManage)
            {
                m_Pos_Story.localPosition = new Vector3(4f, -397f - (strSplit.Length * 30), 0f);
            }
            else
            {
                m_Pos_Story.localPosition = new Vector3(-80f, -650f - (strSplit.Length * 30), 0f);
            }
            m_Label_Feature.text = cTextInfo.desc3;
        }
        if (m_Label_Story != null)
        {
            m_Label_Story.text = cTextInfo.desc;
        }
        if (m_Label_Tribe != null)
        {
            m_Label_Tribe.text = CommonDefine.UI.Hero.GetRacial_Name(heroInfo.GetData_Race());
        }
        if (m_Label_Type != null)
        {
            m_Label_Type.text = CommonDefine.UI.Hero.GetJobClass_Name(heroInfo.GetData_Type());
        }
        if(m_Sprite_Type_Icon != null)
        {
            m_Sprite_Type_Icon.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_HeroInfo.GetData_Type());
        }
        if(m_Sprite_Tribe_Icon != null)
        {
            m_Sprite_Tribe_Icon.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_HeroInfo.GetData_Race());
        }

        if (m_Label_Tribe2 != null)
        {
            m_Label_Tribe2.text = CommonDefine.UI.Hero.GetRacial_Name(heroInfo.GetData_Race());
        }
        if (m_Label_Type2 != null)
        {
            m_Label_Type2.text = CommonDefine.UI.Hero.GetJobClass_Name(heroInfo.GetData_Type());
        }
        if (m_Sprite_Type_Icon2 != null)
        {
            m_Sprite_Type_Icon2.spriteName = CommonDefine.UI.Hero.GetJobClass_Icon(m_HeroInfo.GetData_Type());
        }
        if (m_Sprite_Tribe_Icon2 != null)
        {
            m_Sprite_Tribe_Icon2.spriteName = CommonDefine.UI.Hero.GetRacial_Icon(m_HeroInfo.GetData_Race());
        }

        if(m_EnableEquip_Weapon != null)
        {
            m_EnableEquip_Weapon.gameObject.SetActive(false);
            List<string> listWeaponKey = heroInfo.GetData_EnableWeapon();
            if (listWeaponKey.Count > 0)
            {
                m_EnableEquip_Weapon.gameObject.SetActive(true);
                m_EnableEquip_Weapon.spriteName = CommonDefine.Equip.GetItemType_SpriteName(listWeaponKey[0]);
            }
        }
        if(m_EnableEquip_Armor != null)
        {
            m_EnableEquip_Armor.gameObject.SetActive(false);
            List<string> listArmorKey = heroInfo.GetData_EnableArmor();
            if (listArmorKey.Count > 0)
            {
                m_EnableEquip_Armor.gameObject.SetActive(true);
                m_EnableEquip_Armor.spriteName = CommonDefine.Equip.GetItemType_SpriteName(listArmorKey[0]);
            }
        }
        if(m_EnableEquip_Ring != null)
        {
            m_EnableEquip_Ring.gameObject.SetActive(true);
        }
        if(m_EnableEquip_Acce != null)
        {
            m_EnableEquip_Acce.gameObject.SetActive(true);
        }

        // At exactly the maximum enchant level, the label shows common text entry 20060; otherwise
        // it reports owned versus needed enchant tokens.
        if (m_Label_NeedToken != null)
        {
            if(heroInfo.GetData_Enchant().Equals(CommonDefine.Hero.MaxEnchantLevel()))
            {
                m_Label_NeedToken.text = LocalizationManager.Instance.GetTextValue(20060, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
            else
            {
                // When there is no token item or too few tokens, the owned count is wrapped in an
                // NGUI color tag closed by [-] so it stands out; with enough tokens it is printed
                // plain. For example, 12 owned of 20 needed shows a colored 12 followed by / 20.
                RecvItemInfo tokenItemInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(heroInfo.GetData_TokenCode());
                if (tokenItemInfo == null)
                {
                    m_Label_NeedToken.text = string.Format("{0} : [DE0000FF]{1}[-] / {2}"
                    , LocalizationManager.Instance.GetTextValue(20108, LanguageDefine.Type.Common, LanguageDefine.StringType.name)
                    , (0)
                    , heroInfo.GetData_TokenAmount());
                }
                else
                {
                    if (heroInfo.GetData_TokenAmount() <= tokenItemInfo.m_nCount)
                    {
                        m_Label_NeedToken.text = string.Format("{0} : {1} / {2}"
                        , LocalizationManager.Instance.GetTextValue(20108, LanguageDefine.Type.Common, LanguageDefine.StringType.name)
                        , tokenItemInfo.m_nCount
                        , heroInfo.GetData_TokenAmount());
                    }
                    else
                    {
                        m_Label_NeedToken.text = string.Format("{0} : [DE0000FF]{1}[-] / {2}"
                        , LocalizationManager.Instance.GetTextValue(20108, LanguageDefine.Type.Common, LanguageDefine.StringType.name)
                        , tokenItemInfo.m_nCount
                        , heroInfo.GetData_TokenAmount());
                    }
                }
            }
        }
        if (m_Label_OwnEssence != null)
        {
            // The owned essence comes from the user data, not from the hero record, so it is the
            // same for every hero shown.
            m_Label_OwnEssence.text = string.Format("{0} : {1}", LocalizationManager.Instance.GetTextValue(105, LanguageDefine.Type.Item, LanguageDefine.StringType.name), DataManager.Instance.m_RecvUserData.m_Essence);
        }

        // This runs last, so during tutorial indices 103 to 134 inclusive the notice is forced off
        // whatever the earlier token checks decided.
        if (TutorialManager.Get() != null)
        {
            if (TutorialManager.Get().GetNowTutoIndex() >= 103 && TutorialManager.Get().GetNowTutoIndex() <= 134)
            {
                m_Object_Notice.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens hero management for the stored record. The route depends on which panel is visible,
    /// checked in this order: PVP matching, deck mode, AI deck mode, explore. If none of these
    /// panels is visible, only the touch sound plays.
    /// </summary>
    public void OnButton_Management()
    {
        Debug.Log("onbutton_management");
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            Debug.Log("????");
            // The covering panels are closed before hero management opens. SetTargetHero runs in
            // the open callback, once the panel instance is available.
            UI.SetVisiblePanel<UIPanel_Tooltip>(false);
            UI.SetVisiblePanel<UIPanel_DeckMode>(false);
            UI_CharacterManager.Instance.CloseLobbyHero();
            UI.SetVisiblePanel<UIPanel_MainUI>(false);

            UI.SetVisiblePanel<UIPanel_HeroManage>(true, (UIPanel_HeroManage uiPanel) =>
            {
                if(uiPanel != null)
                {
                    uiPanel.SetTargetHero(m_HeroInfo);
                }
            });
        }
        else
        {
            // From deck mode, this branch only asks the panel to save and does not open hero
            // management itself.
            if (UI.IsVisiblePanel<UIPanel_DeckMode>())
            {
                UI.GetPanel<UIPanel_DeckMode>((UIPanel_DeckMode panel) =>
                {
                    if (panel != null)
                    {
                        panel.OnButton_Save();
                    }
                });
            }
            else if (UI.IsVisiblePanel<UIPanel_DeckMode_AI>())
            {
                UI.GetPanel<UIPanel_DeckMode_AI>((UIPanel_DeckMode_AI panel) =>
                {
                    if (panel != null)
                    {
                        // The deck is saved before the panels holding it are hidden. Each source
                        // then passes its own SetFrom value to hero management: 2 here, 3 from
                        // explore and 1 from RecvSaveDeck.
                        panel.SaveCurDeck();

                        UI.SetVisiblePanel<UIPanel_Tooltip>(false);
                        UI.SetVisiblePanel<UIPanel_DeckMode_AI>(false);
                        UI.SetVisiblePanel<UIPanel_Aibattle>(false);
                        UI_CharacterManager.Instance.CloseLobbyHero();
                        UI.SetVisiblePanel<UIPanel_MainUI>(false);

                        UI.SetVisiblePanel<UIPanel_HeroManage>(true, (UIPanel_HeroManage uiPanel) =>
                        {
                            if(uiPanel != null)
                            {
                                uiPanel.SetFrom(2);
                                uiPanel.SetTargetHero(m_HeroInfo);
                            }
                        });
                    }
                });
            }
            else if(UI.IsVisiblePanel<UIPanel_Explore>())
            {
                UI.GetPanel<UIPanel_Explore>((UIPanel_Explore panel) =>
                {
                    if (panel != null)
                    {
                        panel.SaveCurDeck();

                        UI.SetVisiblePanel<UIPanel_Tooltip>(false);
                        UI.SetVisiblePanel<UIPanel_Explore>(false);
                        UI.SetVisiblePanel<UIPanel_PVEWorldMap>(false);
                        UI_CharacterManager.Instance.CloseLobbyHero();
                        UI.SetVisiblePanel<UIPanel_MainUI>(false);

                        UI.SetVisiblePanel<UIPanel_HeroManage>(true, (UIPanel_HeroManage uiPanel) =>
                        {
                            if(uiPanel != null)
                            {
                                uiPanel.SetFrom(3);
                                uiPanel.SetTargetHero(m_HeroInfo);
                            }
                        });
                    }
                });
            }
        }
    }

    /// <summary>
    /// Performs the deck-mode move to hero management. It closes the tooltip, deck mode, the lobby
    /// hero and the main UI, then opens hero management with reload set, SetFrom(1) and the stored
    /// record as target.
    /// </summary>
    public void RecvSaveDeck()
    {
        UI.SetVisiblePanel<UIPanel_Tooltip>(false);
        UI.SetVisiblePanel<UIPanel_DeckMode>(false);
        UI_CharacterManager.Instance.CloseLobbyHero();
        UI.SetVisiblePanel<UIPanel_MainUI>(false);

        UI.SetVisiblePanel<UIPanel_HeroManage>(true, (UIPanel_HeroManage uiPanel) =>
        {
            if(uiPanel != null)
            {
                uiPanel.SetReload(true);
                uiPanel.SetFrom(1);
                uiPanel.SetTargetHero(m_HeroInfo);
            }
        });
    }

    /// <summary>
    /// Toggles the normal view. If the normal group is already active, both views close, so a
    /// second press collapses the body. Otherwise tab 0 is highlighted, the normal group is shown,
    /// and the detail widget is refreshed from the record or, without one, from m_HeroCode.
    /// </summary>
    public void OnButton_NormalInfo()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if(m_Group_NormalInfo.activeSelf)
        {
            m_Group_NormalInfo.SetActive(false);
            m_Group_DetailInfo.SetActive(false);
        }
        else
        {
            for (int i = 0; i < m_Button_Tab.Length; ++i)
            {
                if (i.Equals(0))
                {
                    m_Button_Tab[i].SetActive(true);
                }
                else
                {
                    m_Button_Tab[i].SetActive(false);
                }
            }
            m_Group_NormalInfo.SetActive(true);
            m_Group_DetailInfo.SetActive(false);

            if (m_HeroInfo != null)
            {
                m_DetailInfo.SetData(m_HeroInfo);
            }
            else
            {
                m_DetailInfo.SetData(m_HeroCode);
            }
        }
    }

    /// <summary>
    /// Mirror of OnButton_NormalInfo for the detail view and tab 1. The detail widget is refreshed
    /// before it is seen, so it never shows a previous hero.
    /// </summary>
    public void OnButton_DetailInfo()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_Group_DetailInfo.activeSelf)
        {
            m_Group_NormalInfo.SetActive(false);
            m_Group_DetailInfo.SetActive(false);
        }
        else
        {
            for (int i = 0; i < m_Button_Tab.Length; ++i)
            {
                if (i.Equals(1))
                {
                    m_Button_Tab[i].SetActive(true);
                }
                else
                {
                    m_Button_Tab[i].SetActive(false);
                }
            }
            m_Group_NormalInfo.SetActive(false);
            m_Group_DetailInfo.SetActive(true);

            if (m_HeroInfo != null)
            {
                m_DetailInfo.SetData(m_HeroInfo);
            }
            else
            {
                m_DetailInfo.SetData(m_HeroCode);
            }
        }
    }

    /// <summary>
    /// Shows the hero that the hero data's previous lookup returns for the current code; nothing
    /// happens without a stored record or when the lookup returns null. The tooltip panel is
    /// reshown with use and arrows on, and both deck panels, when present, switch to the same hero
    /// code so they stay in step with the tooltip.
    /// </summary>
    public void OnButton_PrevHero()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_HeroInfo != null)
        {
            RecvHeroInfo recvHeroInfo = DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfo_Prev(m_HeroInfo.m_nCode);
            if(recvHeroInfo != null)
            {
                UI.SetVisiblePanel<UIPanel_Tooltip>(true, (UIPanel_Tooltip uiPanel) => {
                    if(uiPanel != null)
                    {
                        uiPanel.SetHeroInfo(recvHeroInfo, true, true);
                    }
                });
                UI.GetPanel<UIPanel_DeckMode>((UIPanel_DeckMode panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Hero(false, recvHeroInfo.m_nCode);
                    }
                });
                UI.GetPanel<UIPanel_DeckMode_AI>((UIPanel_DeckMode_AI panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Hero(false, recvHeroInfo.m_nCode);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Same as OnButton_PrevHero, but uses the next lookup in the hero data's list.
    /// </summary>
    public void OnButton_NextHero()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_HeroInfo != null)
        {
            RecvHeroInfo recvHeroInfo = DataManager.Instance.m_RecvHeroData.GetListRecvHeroInfo_Next(m_HeroInfo.m_nCode);
            if(recvHeroInfo != null)
            {
                UI.SetVisiblePanel<UIPanel_Tooltip>(true, (UIPanel_Tooltip uiPanel) => {
                    if(uiPanel != null)
                    {
                        uiPanel.SetHeroInfo(recvHeroInfo, true, true);
                    }
                });
                UI.GetPanel<UIPanel_DeckMode>((UIPanel_DeckMode panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Hero(false, recvHeroInfo.m_nCode);
                    }
                });
                UI.GetPanel<UIPanel_DeckMode_AI>((UIPanel_DeckMode_AI panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_Hero(false, recvHeroInfo.m_nCode);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Makes the stored hero from tokens. Nothing happens without a stored record or without a
    /// token item, and when too few tokens are owned a message box opens and the method stops
    /// before anything else changes.
    /// </summary>
    public void OnButton_HeroMake()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Touch);
        if (m_HeroInfo != null)
        {
            long itemCode = m_HeroInfo.GetData_TokenCode();
            int itemAmount = m_HeroInfo.GetData_MakeTokenAmount();
            RecvItemInfo itemInfo = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(itemCode);
            if(itemInfo == null)
            {
                return;
            }
            if (itemAmount > itemInfo.m_nCount)
            {
                UI.OpenMessageBox(10000, 315, true, false, null);

                return;
            }
            // While a tutorial is playing, the make is done locally instead of being sent. The
            // item data is given an entry built from the tutorial token constant with its other
            // field zeroed, item 6010200 is removed, a hero record for TutorialManager.hero2 is
            // added and shown in the gacha result panel, and two tutorial units are added.
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
            {
                ItemInfo info = new ItemInfo();
                info.c = TutorialManager.hero2_token;
                info.t = 0;
                List<ItemInfo> lisitem = new List<ItemInfo>();
                lisitem.Add(info);
                DataManager.Instance.m_RecvItemData.SetData(lisitem, false, false);
                UI.SetVisiblePanel<UIPanel_HeroManage>(false);
                DataManager.Instance.m_RecvItemData.RemoveItem(6010200);

                HeroInfo hero = new HeroInfo();
                hero.c = TutorialManager.hero2;
                DataManager.Instance.m_RecvHeroData.SetData(hero);


                UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (UIPanel_Gacha_Result panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData_HeroMake(hero);
                    }
                });

                DataManager.Instance.m_RecvUnitData.SetData(TutorialManager.unit4, true);
                DataManager.Instance.m_RecvUnitData.SetData(TutorialManager.unit3, true);
            }
            else
            {
                // Outside the tutorial, the request sends the token code and the make amount. No
                // local data is changed here.
                WebPacketManager.Instance.Send_Packet_Hero_Make(itemCode, itemAmount);
            }
        }
    }

    /// <summary>
    /// Hides only this component's own GameObject; other panels are not touched.
    /// </summary>
    public void OnButton_Close()
    {
        SoundManager.Get().PlayEffect(ZALRANEXEffectType.UI_Cancel);
        gameObject.SetActive(false);
    }
}
