/*
 * Drives one reward cell in a reusable scroll list. One of four SetData overloads fills the cell
 * for an item, hero, unit code or equipment, shows the matching icon group, and may pick an effect
 * tier in m_EffectResultType. The cell starts hidden. ViewItem, SetGacha_One or SetGacha_Ten then
 * start a pair of coroutines: one reveals the cell with scale and alpha tweens and a sound, and
 * one, after a delay, shows a tier effect or asks UI_CharacterManager to open one. SetView and
 * StopCoroutine put the cell back to its hidden, untweened state, and a long press on equipment
 * opens its tooltip.
 */
using System.Collections;
using UnityEngine;

public class UIListItem_Item : UIReuseScrollViewCell
{
    public GameObject m_Group;
    public GameObject m_Group_Hero;
    public GameObject m_Group_Unit;
    public GameObject m_Group_Equip;
    public GameObject m_Group_Item;
    public GameObject m_Object_IsNew;
    public UILabel m_Label_ItemName;
    public UILabel m_Label_ItemCount;

    public UISprite m_Sprite_HeroIcon;
    public UISprite m_Sprite_HeroBG;
    public UISprite m_Sprite_HeroFrame;

    public UISprite m_Sprite_Unit;
    public UISprite m_Sprite_UnitType;
    public UILabel m_Label_Cost;

    /// <summary>
    /// At most one of m_HeroInfo, m_UnitInfo, m_ItemInfo and m_EquipInfo is set at a time, because
    /// each SetData overload clears the other three. WatingItem picks its sound by which one is
    /// non-null.
    /// </summary>
    private RecvHeroInfo m_HeroInfo;
    private RecvUnitInfo m_UnitInfo;
    private RecvItemInfo m_ItemInfo;

    public UISprite m_Sprite_ItemIcon;
    public GameObject m_Object_ItemFrame;
    public GameObject m_Object_ItemBG;

    public UISprite m_Sprite_EquipIcon;
    public UISprite m_Sprite_EquipBG;
    public UISprite m_Sprite_EquipFrame;

    public GameObject m_Group_Item_Get_Effect;
    public GameObject m_Group_Item_One_Normal_Effect;
    public GameObject m_Group_Item_One_Hero_Effect;
    public GameObject m_Group_Item_One_Legend_Effect;
    public GameObject m_Button_ItemInfo;

    private RecvEquipInfo m_EquipInfo;

    public TweenScale m_Tween_Scale;
    public TweenAlpha m_Tween_Alpha_Item;
    public TweenAlpha m_Tween_Alpha_BG;
    public TweenAlpha m_Tween_Alpha_Name;
    public Transform m_Transform_Name;
    public BoxCollider m_BoxColloder_EquipInfo;

    private int m_ItemIndex;
    private int m_ItemCount;
    /// <summary>
    /// Effect tier is -1 until SetData(ItemInfo) or SetData(EquipInfo) sets it to 0, 1 or 2.
    /// GetItemResultEffect shows the normal object for 0, the hero object for 1 and the legend
    /// object for anything else, and both effect coroutines pass the value on to
    /// UI_CharacterManager.
    /// </summary>
    public int m_EffectResultType = -1;
    /// <summary>
    /// These hold the most recently started coroutine pair so StopCoroutine() can stop them.
    /// ViewItem overwrites both, so once WaitingGacha has called it they refer to the reveal pair,
    /// not the pair that started first.
    /// </summary>
    private IEnumerator m_GetItemResultEffect_Coroutine;
    private IEnumerator m_WatingItem_Coroutine;

    /// <summary>
    /// Only the index is taken from the cell data, and the item payload is not read here, so the
    /// visible content must come from a SetData call. SetView then hides the cell and rewinds its
    /// tweens, so a recycled cell does not keep an earlier row's animation or effects.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_ItemCellData Data = CellData as UIListItem_ItemCellData;
        if (Data == null)
        {
            return;
        }

        m_ItemIndex = Data.m_Index;
        SetView();
    }

    /// <summary>
    /// This parameterless method sits beside MonoBehaviour.StopCoroutine(IEnumerator), which it
    /// calls for each stored coroutine that exists. It then hides and rewinds the cell through
    /// SetView.
    /// </summary>
    public void StopCoroutine()
    {
        if (m_GetItemResultEffect_Coroutine != null)
        {
            StopCoroutine(m_GetItemResultEffect_Coroutine);
        }

        if (m_WatingItem_Coroutine != null)
        {
            StopCoroutine(m_WatingItem_Coroutine);
        }

        SetView();
    }

    /// <summary>
    /// Starts the effect and reveal coroutines together. Gacha uses short delays, with the effect
    /// at 0.25 s and the reveal at once, and always shows the name whatever viewName is. Otherwise
    /// the reveal comes at 0.5 s and the effect at 0.75 s, and viewName is honoured.
    /// </summary>
    public void ViewItem(bool effectSound, bool viewName, bool gacha, int itemCount, int ticketType)
    {
        // The cell is hidden first so it is not seen before WatingItem shows it after its delay.
        m_Group.SetActive(false);

        if (gacha)
        {
            m_GetItemResultEffect_Coroutine = GetItemResultEffect(0.25f, gacha, itemCount);
            m_WatingItem_Coroutine = WatingItem(effectSound, true, 0.0f, gacha, itemCount, ticketType);
            StartCoroutine(m_GetItemResultEffect_Coroutine);
            StartCoroutine(m_WatingItem_Coroutine);
        }
        else
        {
            m_GetItemResultEffect_Coroutine = GetItemResultEffect(0.75f, gacha, itemCount);
            m_WatingItem_Coroutine = WatingItem(effectSound, viewName, 0.5f, gacha, itemCount, ticketType);
            StartCoroutine(m_GetItemResultEffect_Coroutine);
            StartCoroutine(m_WatingItem_Coroutine);
        }
    }

    /// <summary>
    /// This is the count set by the last SetData: always 1 for hero, unit code and equipment, and
    /// the item's count for tokens and plain items.
    /// </summary>
    public int GetItemCount()
    {
        return m_ItemCount;
    }

    /// <summary>
    /// After delayTime this shows the group, sets the name label's visibility and chooses tween
    /// sizes from gacha and itemCount. It then starts the scale and alpha tweens and plays a sound.
    /// </summary>
    private IEnumerator WatingItem(bool effectSound, bool viewName, float delayTime, bool gacha, int itemCount, int ticket)
    {
        yield return new WaitForSeconds(delayTime);
        m_Group.SetActive(true);
        m_Label_ItemName.gameObject.SetActive(viewName);

        float delayNameAlpha = 1.0f;
        // Gacha: a single result (itemCount 1 or less) is drawn larger, 2.5 shrinking to 1.5, and
        // its name fades in after 1 s. Multi results go from 2 to 1 with a 0.5 s name delay.
        if (gacha)
        {
            if (itemCount <= 1)
            {
                m_Tween_Scale.from = new Vector3(2.5f, 2.5f, 2.5f);
                m_Tween_Scale.to = new Vector3(1.5f, 1.5f, 1.5f);

                m_Transform_Name.localScale = new Vector3(0.6621171f, 0.6621171f, 0.6621171f);
                m_Transform_Name.localPosition = new Vector3(0.0f, -90.0f, 0.0f);

                delayNameAlpha = 1.0f;
            }
            else
            {
                m_Tween_Scale.from = new Vector3(2.0f, 2.0f, 2.0f);
                m_Tween_Scale.to = new Vector3(1.0f, 1.0f, 1.0f);

                m_Transform_Name.localScale = new Vector3(0.6621171f, 0.6621171f, 0.6621171f);
                m_Transform_Name.localPosition = new Vector3(0.0f, -90.0f, 0.0f);     

                delayNameAlpha = 0.5f;
            }
        }
        else
        {
            delayNameAlpha = 0.5f;

            // Non-gacha rows of up to five items use the larger scale and the smaller name at -90.
            // More than five use scale 2 to 1 and a full-size name placed lower, at -110.
            if (itemCount <= 5)
            {
                m_Tween_Scale.from = new Vector3(2.5f, 2.5f, 2.5f);
                m_Tween_Scale.to = new Vector3(1.5f, 1.5f, 1.5f);                

                m_Transform_Name.localScale = new Vector3(0.6621171f, 0.6621171f, 0.6621171f);
                m_Transform_Name.localPosition = new Vector3(0.0f, -90.0f, 0.0f);

                // For equipment only, the tap collider's width follows the layout: 300 for a
                // single item, 165 for two to five, and 200 (below) for six or more.
                if (m_EquipInfo != null)
                {
                    if (itemCount <= 1)
                        m_BoxColloder_EquipInfo.size = new Vector3(300.0f, 230.0f, 0.0f);
                    else
                        m_BoxColloder_EquipInfo.size = new Vector3(165.0f, 230.0f, 0.0f);
                }
            }
            else
            {
                m_Tween_Scale.from = new Vector3(2.0f, 2.0f, 2.0f);
                m_Tween_Scale.to = new Vector3(1.0f, 1.0f, 1.0f);

                m_Transform_Name.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_Transform_Name.localPosition = new Vector3(0.0f, -110.0f, 0.0f);       

                if (m_EquipInfo != null)
                {
                    m_BoxColloder_EquipInfo.size = new Vector3(200.0f, 230.0f, 0.0f);
                }
            }
        }

        m_Tween_Scale.duration = 0.5f;
        m_Tween_Scale.enabled = true;
        // ResetToBeginning after setting from and to restarts each tween from its new start value.
        // The item fades in over 1 s, while the name first waits delayNameAlpha.
        m_Tween_Scale.ResetToBeginning();

        m_Tween_Alpha_Item.from = 0.0f;
        m_Tween_Alpha_Item.to = 1.0f;
        m_Tween_Alpha_Item.duration = 1.0f;
        m_Tween_Alpha_Item.enabled = true;
        m_Tween_Alpha_Item.ResetToBeginning();

        m_Tween_Alpha_Name.delay = delayNameAlpha;
        m_Tween_Alpha_Name.from = 0.0f;
        m_Tween_Alpha_Name.to = 1.0f;
        m_Tween_Alpha_Name.duration = 1.0f;
        m_Tween_Alpha_Name.enabled = true;
        m_Tween_Alpha_Name.ResetToBeginning();

        // Sound plays only when effectSound is set. Ticket 0 picks by content: the token sound for
        // hero or unit, the legend sound for grade-4 equipment, and the normal sound otherwise.
        // Tickets 1 and 2 play their own sounds, other ticket values play nothing, and
        // WaitingGacha always passes 0.
        if (effectSound)
        {
            if (ticket == 0)
            {
                if (m_HeroInfo != null)
                {
                    SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Token, false);
                }
                else if (m_UnitInfo != null)
                {
                    SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Token, false);
                }
                else if (m_ItemInfo != null)
                {
                    SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Normal, false);
                }
                else if (m_EquipInfo != null)
                {
                    if (m_EquipInfo.GetData_Grade().Equals(4))
                    {
                        SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Legend, false);
                    }
                    else
                    {
                        SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Normal, false);
                    }
                }
                else
                {
                    SoundManager.Get().PlayEffect(SSGEffectType.UI_GetItem_Normal, false);
                }
            }
            else if (ticket == 1)
            {
                SoundManager.Get().PlayEffect(SSGEffectType.Sound_Common_UI_ticket1_2, false);
            }
            else if (ticket == 2)
            {
                SoundManager.Get().PlayEffect(SSGEffectType.Sound_Common_UI_ticket2_2, false);
            }
        }
    }

    /// <summary>
    /// Every tween is rewound and disabled so none animates, and the content group and all four
    /// effect objects are hidden. Content set by SetData stays in place, ready for the next reveal.
    /// </summary>
    public void SetView()
    {
        m_Tween_Scale.ResetToBeginning();
        m_Tween_Scale.enabled = false;

        m_Tween_Alpha_Item.ResetToBeginning();
        m_Tween_Alpha_Item.enabled = false;

        m_Tween_Alpha_BG.ResetToBeginning();
        m_Tween_Alpha_BG.enabled = false;

        m_Tween_Alpha_Name.ResetToBeginning();
        m_Tween_Alpha_Name.enabled = false;

        m_Group.SetActive(false);

        m_Group_Item_Get_Effect.SetActive(false);
        m_Group_Item_One_Normal_Effect.SetActive(false);
        m_Group_Item_One_Hero_Effect.SetActive(false);
        m_Group_Item_One_Legend_Effect.SetActive(false);
    }

    /// <summary>
    /// Single-pull reveal. In every tier, skip makes the effect fire at 0.25 s and the reveal start
    /// at once. Otherwise the effect fires at 1.15 s and the reveal at 0.9 s, except paid tier 2,
    /// which uses 3.35 s and 3.1 s. Each reveal calls ViewItem, whose own effect coroutine fires
    /// 0.25 s later, so the timings meet: 0.9 + 0.25 = 1.15.
    /// </summary>
    public void SetGacha_One(bool effectSound, bool viewName, bool skip, bool freeGacha, int index)
    {
        m_ItemIndex = index;

        if (m_EffectResultType == 0)
        {
            if (skip == true)
            {
                m_GetItemResultEffect_Coroutine = GetItemEffect(0.25f, true);
                m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.0f, 1);
                StartCoroutine(m_GetItemResultEffect_Coroutine);
                StartCoroutine(m_WatingItem_Coroutine);
            }
            else
            {
                if (freeGacha == true)
                {
                    m_GetItemResultEffect_Coroutine = GetItemEffect(1.15f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.9f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
                else
                {
                    m_GetItemResultEffect_Coroutine = GetItemEffect(1.15f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.9f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
            }
        }
        else if (m_EffectResultType == 1)
        {
            if (skip == true)
            {
                m_GetItemResultEffect_Coroutine = GetItemEffect(0.25f, true);
                m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.0f, 1);
                StartCoroutine(m_GetItemResultEffect_Coroutine);
                StartCoroutine(m_WatingItem_Coroutine);
            }
            else
            {
                if (freeGacha == true)
                {
                    m_GetItemResultEffect_Coroutine = GetItemEffect(1.15f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.9f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
                else
                {
                    m_GetItemResultEffect_Coroutine = GetItemEffect(1.15f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.9f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
            }
        }
        else if (m_EffectResultType == 2)
        {
            if (skip == true)
            {
                m_GetItemResultEffect_Coroutine = GetItemEffect(0.25f, true);
                m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.0f, 1);
                StartCoroutine(m_GetItemResultEffect_Coroutine);
                StartCoroutine(m_WatingItem_Coroutine);
            }
            else
            {
                if (freeGacha == true)
                {
                    m_GetItemResultEffect_Coroutine = GetItemEffect(1.15f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 0.9f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
                else
                {
                    // Worked: 3.1 + 0.25 = 3.35, so this GetItemEffect and the effect that
                    // ViewItem starts fire at the same moment.
                    m_GetItemResultEffect_Coroutine = GetItemEffect(3.35f, true);
                    m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 3.1f, 1);
                    StartCoroutine(m_GetItemResultEffect_Coroutine);
                    StartCoroutine(m_WatingItem_Coroutine);
                }
            }
        }
    }

    /// <summary>
    /// Ten-pull reveal. The effect coroutine waits 1.45 s and, with itemCount 10 and gacha set,
    /// asks UI_CharacterManager for the ten-pull effect at m_ItemIndex. The reveal at 1.2 s calls
    /// ViewItem, whose effect also fires at 1.2 + 0.25 = 1.45 s.
    /// </summary>
    public void SetGacha_Ten(bool effectSound, bool viewName, bool skip, int index)
    {
        m_ItemIndex = index;
        
        m_GetItemResultEffect_Coroutine = GetItemResultEffect(1.45f, true, 10);
        m_WatingItem_Coroutine = WaitingGacha(effectSound, viewName, 1.2f, 10);
        StartCoroutine(m_GetItemResultEffect_Coroutine);
        StartCoroutine(m_WatingItem_Coroutine);
    }

    /// <summary>
    /// After the wait, and only when oneGacha is set, this asks UI_CharacterManager for the
    /// one-pull effect, passing the current tier and whether the hero group is showing. With
    /// oneGacha false it only waits.
    /// </summary>
    private IEnumerator GetItemEffect(float delayTime, bool oneGacha = false)
    {
        yield return new WaitForSeconds(delayTime);
        if (oneGacha)
        {
            UI_CharacterManager.Instance.OpenGachaOne_ItemEffect(m_EffectResultType, true, m_Group_Hero.activeSelf);
        }
    }

    /// <summary>
    /// Non-gacha rows turn on the get effect right away, before the delay. After the delay a count
    /// of 1 or less hands off to the one-pull effect whatever gacha is. Larger gacha counts hide
    /// all three tier objects and hand off to the ten-pull effect. Larger non-gacha counts show the
    /// tier's own object.
    /// </summary>
    private IEnumerator GetItemResultEffect(float delayTime, bool gacha, int itemCount)
    {
        if (gacha == false)
        {
            m_Group_Item_Get_Effect.SetActive(true);
        }

        yield return new WaitForSeconds(delayTime);

        if (m_EffectResultType.Equals(0))
        {
            if (itemCount <= 1)
            {
                UI_CharacterManager.Instance.OpenGachaOne_ItemEffect(m_EffectResultType, true, m_Group_Hero.activeSelf);
            }
            else if (gacha)
            {
                m_Group_Item_One_Normal_Effect.SetActive(false);
                m_Group_Item_One_Hero_Effect.SetActive(false);
                m_Group_Item_One_Legend_Effect.SetActive(false);

                UI_CharacterManager.Instance.OpenGachaTen_ItemEffect(m_ItemIndex, m_EffectResultType);
            }
            else
            {
                m_Group_Item_One_Normal_Effect.SetActive(true);
                m_Group_Item_One_Hero_Effect.SetActive(false);
                m_Group_Item_One_Legend_Effect.SetActive(false);
            }
        }
        else if (m_EffectResultType.Equals(1))
        {
            if (itemCount <= 1)
            {
                UI_CharacterManager.Instance.OpenGachaOne_ItemEffect(m_EffectResultType, true, m_Group_Hero.activeSelf);
            }
            else if (gacha)
            {
                m_Group_Item_One_Normal_Effect.SetActive(false);
                m_Group_Item_One_Hero_Effect.SetActive(false);
                m_Group_Item_One_Legend_Effect.SetActive(false);

                UI_CharacterManager.Instance.OpenGachaTen_ItemEffect(m_ItemIndex, m_EffectResultType);
            }
            else
            {
                m_Group_Item_One_Normal_Effect.SetActive(false);
                m_Group_Item_One_Hero_Effect.SetActive(true);
                m_Group_Item_One_Legend_Effect.SetActive(false);
            }
        }
        else
        {
            if (itemCount <= 1)
            {
                UI_CharacterManager.Instance.OpenGachaOne_ItemEffect(m_EffectResultType, true, m_Group_Hero.activeSelf);
            }
            else if (gacha)
            {
                m_Group_Item_One_Normal_Effect.SetActive(false);
                m_Group_Item_One_Hero_Effect.SetActive(false);
                m_Group_Item_One_Legend_Effect.SetActive(false);

                UI_CharacterManager.Instance.OpenGachaTen_ItemEffect(m_ItemIndex, m_EffectResultType);
            }
            else
            {
                m_Group_Item_One_Normal_Effect.SetActive(false);
                m_Group_Item_One_Hero_Effect.SetActive(false);
                m_Group_Item_One_Legend_Effect.SetActive(true);
            }
        }
    }

    /// <summary>
    /// After delayTime this reveals the cell through ViewItem as gacha with ticket 0. ViewItem
    /// replaces both stored coroutine references with its own pair.
    /// </summary>
    private IEnumerator WaitingGacha(bool effectSound, bool viewName, float delayTime, int itemCount)
    {
        yield return new WaitForSeconds(delayTime);
        ViewItem(effectSound, viewName, true, itemCount, 0);
    }

    /// <summary>
    /// Builds the view from a received item. The wrapper is always created, so the block below
    /// always runs, and the info button ends hidden because m_EquipInfo is cleared first.
    /// </summary>
    public void SetData(ItemInfo info)
    {
        m_Object_IsNew.SetActive(false);

        m_HeroInfo = null;
        m_UnitInfo = null;
        m_EquipInfo = null;
        m_ItemInfo = new RecvItemInfo(info);

        if (m_ItemInfo != null)
        {
            m_Object_ItemBG.SetActive(true);
            m_Object_ItemFrame.SetActive(true);

            m_Object_IsNew.SetActive(m_ItemInfo.m_IsNew);

            // Hero tokens reuse the hero group, with an icon named "Square_" followed by the
            // token's hero icon.
            if (m_ItemInfo.GetItemType_HeroToken())
            {
                m_Group_Hero.SetActive(true);
                m_Group_Unit.SetActive(false);
                m_Group_Equip.SetActive(false);
                m_Group_Item.SetActive(false);

                m_Sprite_HeroIcon.spriteName = "Square_" + m_ItemInfo.GetHeroToken_HeroIcon();
                m_Label_ItemName.text = m_ItemInfo.GetData_Name();
                m_Label_ItemCount.text = string.Format("x{0}", m_ItemInfo.m_nCount);
                m_ItemCount = m_ItemInfo.m_nCount;
            }
            else if (m_ItemInfo.GetUnit_Icon() != string.Empty)
            {
                m_Group_Hero.SetActive(false);
                m_Group_Unit.SetActive(true);
                m_Group_Equip.SetActive(false);
                m_Group_Item.SetActive(false);

                m_Sprite_Unit.spriteName = m_ItemInfo.GetUnit_Icon();
                m_Sprite_UnitType.spriteName = CommonDefine.UI.Hero.GetJobClass_SpriteName(m_ItemInfo.GetUnit_Type(), false);
                m_Label_Cost.text = m_ItemInfo.GetUnit_Cost().ToString();
                m_Label_ItemName.text = m_ItemInfo.GetData_UnitName();
            }
            else
            {
                m_Group_Hero.SetActive(false);
                m_Group_Unit.SetActive(false);
                m_Group_Equip.SetActive(false);
                m_Group_Item.SetActive(true);

                string Icon_Sprite = CommonDefine.UI.GetMailItemIconName(info.c);
                m_Sprite_ItemIcon.spriteName = Icon_Sprite;

                // Item code 105 shows its icon without the background and frame.
                if (info.c == 105)
                {
                    m_Object_ItemBG.SetActive(false);
                    m_Object_ItemFrame.SetActive(false);
                }

                // Common text 739 is used as a format string and filled with the item's localized
                // name and info.t.
                m_Label_ItemName.text = string.Format(
                    LocalizationManager.Instance.GetTextValue(739, LanguageDefine.Type.Common, LanguageDefine.StringType.name),
                    LocalizationManager.Instance.GetTextValue(info.c, LanguageDefine.Type.Item, LanguageDefine.StringType.name),
                    info.t);

                m_Label_ItemCount.text = string.Format("x{0}", m_ItemInfo.m_nCount);
                m_ItemCount = m_ItemInfo.m_nCount;
            }

            // The listed codes always get tier 0. Other items are tiered by count: 1 gives 0, 5
            // gives 1, and any other count, such as 3 or 10, gives 2.
            m_EffectResultType = -1;
            if (m_ItemInfo.m_nCode == 101L ||
                m_ItemInfo.m_nCode == 103L ||
                m_ItemInfo.m_nCode == 104L ||
                m_ItemInfo.m_nCode == 105L ||
                m_ItemInfo.m_nCode == 201L ||
                m_ItemInfo.m_nCode == 202L ||
                m_ItemInfo.m_nCode == 203L)
            {
                m_EffectResultType = 0;
            }
            else
            {
                if (m_ItemInfo.m_nCount == 1)
                {
                    m_EffectResultType = 0;
                }
                else if (m_ItemInfo.m_nCount == 5)
                {
                    m_EffectResultType = 1;
                }
                else
                {
                    m_EffectResultType = 2;
                }
            }

            // Content stays hidden until ViewItem or a gacha call reveals it.
            m_Group.SetActive(false);
        }

        if (m_EquipInfo != null)
        {
            if (m_EquipInfo.m_nCode == 541001L)
            {
                m_Button_ItemInfo.SetActive(false);
            }
            else
            {
                m_Button_ItemInfo.SetActive(true);
            }
        }
        else
        {
            m_Button_ItemInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a hero as a single entry. m_EffectResultType is not changed here, so the tier from an
    /// earlier SetData carries over into the effect choice.
    /// </summary>
    public void SetData(HeroInfo info)
    {
        m_Object_IsNew.SetActive(false);

        m_UnitInfo = null;
        m_ItemInfo = null;
        m_EquipInfo = null;
        m_HeroInfo = new RecvHeroInfo(info);

        m_Sprite_HeroIcon.spriteName = string.Format("Square_{0}", m_HeroInfo.GetData_ModelCodeName());
        m_Label_ItemName.text = m_HeroInfo.GetData_FullName();
        m_Label_ItemCount.text = "x1";
        m_ItemCount = 1;

        m_Group_Hero.SetActive(true);
        m_Group_Unit.SetActive(false);
        m_Group_Equip.SetActive(false);
        m_Group_Item.SetActive(false);

        m_Group.SetActive(false);

        m_Object_IsNew.SetActive(m_HeroInfo.m_Is_New);

        // m_EquipInfo was cleared above, so this check falls through and hides the info button.
        if (m_EquipInfo != null)
        {
            if (m_EquipInfo.m_nCode == 541001L)
            {
                m_Button_ItemInfo.SetActive(false);
            }
            else
            {
                m_Button_ItemInfo.SetActive(true);
            }
        }
        else
        {
            m_Button_ItemInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a unit by code, built as RecvUnitInfo(code, 5), inside the hero group with its model
    /// icon. The new marker and m_EffectResultType are not touched, so both keep their earlier
    /// values.
    /// </summary>
    public void SetData(int code)
    {
        m_HeroInfo = null;
        m_ItemInfo = null;
        m_EquipInfo = null;
        m_UnitInfo = new RecvUnitInfo(code, 5);

        m_Sprite_HeroIcon.spriteName = string.Format("Square_{0}", m_UnitInfo.GetData_ModelCodeName());
        m_Label_ItemName.text = m_UnitInfo.GetData_Name();
        m_Label_ItemCount.text = "x1";
        m_ItemCount = 1;

        m_Group_Hero.SetActive(true);
        m_Group_Unit.SetActive(false);
        m_Group_Equip.SetActive(false);
        m_Group_Item.SetActive(false);

        m_Group.SetActive(false);

        if (m_EquipInfo != null)
        {
            if (m_EquipInfo.m_nCode == 541001L)
            {
                m_Button_ItemInfo.SetActive(false);
            }
            else
            {
                m_Button_ItemInfo.SetActive(true);
            }
        }
        else
        {
            m_Button_ItemInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Prefers the equipment record DataManager already holds for info.q, so the first-get flag and
    /// grade come from that record. A new RecvEquipInfo is built only when none is found.
    /// </summary>
    public void SetData(EquipInfo info)
    {
        m_HeroInfo = null;
        m_UnitInfo = null;
        m_ItemInfo = null;
        m_EquipInfo = DataManager.Instance.m_RecvEquipData.GetRecvEquipInfo_EquipID(info.q);

        if (m_EquipInfo == null)
        {
            m_EquipInfo = new RecvEquipInfo(info);
        }

        m_Object_IsNew.SetActive(m_EquipInfo.m_Is_FirstGet);

        m_Sprite_EquipFrame.spriteName = string.Format("Weapone_Frame_{0}", m_EquipInfo.GetData_Grade());
        m_Sprite_EquipBG.spriteName = string.Format("Item_Bg_{0}", m_EquipInfo.GetData_Grade());
        m_Sprite_EquipIcon.spriteName = m_EquipInfo.GetData_Icon();

        m_Label_ItemName.text = m_EquipInfo.GetData_Name();
        m_Label_ItemCount.text = "x1";
        m_ItemCount = 1;

        m_Group_Hero.SetActive(false);
        m_Group_Unit.SetActive(false);
        m_Group_Equip.SetActive(true);
        m_Group_Item.SetActive(false);

        m_Group.SetActive(false);

        // Tier by grade: 4 or more gives 2, 3 gives 1, and lower gives 0. For example, grade 3
        // fails the first test and passes the second, so the tier is 1.
        m_EffectResultType = -1;
        if (m_EquipInfo.GetData_Grade() >= 4)
        {
            m_EffectResultType = 2;
        }
        else if (m_EquipInfo.GetData_Grade() >= 3)
        {
            m_EffectResultType = 1;
        }
        else
        {
            m_EffectResultType = 0;
        }

        // m_EquipInfo is non-null here, so the button shows for every equipment code except
        // 541001.
        if (m_EquipInfo != null)
        {
            if (m_EquipInfo.m_nCode == 541001L)
            {
                m_Button_ItemInfo.SetActive(false);
            }
            else
            {
                m_Button_ItemInfo.SetActive(true);
            }
        }
        else
        {
            m_Button_ItemInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Both the info button and the long press come through here, and only equipment opens a
    /// tooltip. Other content types do nothing.
    /// </summary>
    public void OnButton_Info()
    {
        if (m_EquipInfo != null)
            OnEquipInfo();
    }

    /// <summary>
    /// The touch sound plays before the null check, so it sounds even when no tooltip opens. The
    /// panel is filled in the callback passed to UI.SetVisiblePanel.
    /// </summary>
    private void OnHeroInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (m_HeroInfo == null)
        {
            return;
        }

        UI.SetVisiblePanel<UIPanel_Tooltip>(true, delegate (UIPanel_Tooltip uiPanel)
        {
            if (uiPanel != null)
            {
                uiPanel.SetHeroInfo(m_HeroInfo, false, false);
            }
        });
    }

    private void OnUnitInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (m_UnitInfo == null)
        {
            return;
        }

        UI.SetVisiblePanel<UIPanel_Tooltip>(true, delegate (UIPanel_Tooltip uiPanel)
        {
            if (uiPanel != null)
            {
                uiPanel.SetUnitInfo(m_UnitInfo, false, true);
            }
        });
    }

    private void OnEquipInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (m_EquipInfo == null)
        {
            return;
        }

        UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
        {
            if (uiPanel != null)
            {
                uiPanel.SetData(m_EquipInfo, true, false, false);
            }
        });
    }

    /// <summary>
    /// Same pattern as the other tooltip openers, but it passes the item wrapper to the item
    /// tooltip panel.
    /// </summary>
    private void OnItemInfo()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (m_ItemInfo == null)
        {
            return;
        }

        UI.SetVisiblePanel<UIPanel_Tooltip_Item>(true, delegate (UIPanel_Tooltip_Item uiPanel)
        {
            if (uiPanel != null)
            {
                uiPanel.SetData(m_ItemInfo);
            }
        });
    }

    /// <summary>
    /// Long-press state: timer counts seconds since the last press while isPressed holds.
    /// </summary>
    private bool isPressed = false;
    private float timer = 0.0f;
    public void OnButton_Press()
    {
        isPressed = true;
        timer = 0.0f;
    }

    public void OnButton_Release()
    {
        isPressed = false;
    }

    /// <summary>
    /// While the button is held, each frame's time is added. Once the total passes
    /// CommonDefine.UI.Button_Press_Time, isPressed is cleared before OnButton_Info runs, so the
    /// tooltip opens once per press. Releasing sooner cancels it.
    /// </summary>
    private void Update()
    {
        if (isPressed)
        {
            timer += Time.deltaTime;

            if (timer > CommonDefine.UI.Button_Press_Time)
            {
                isPressed = false;
                OnButton_Info();
            }
        }
    }
}

/// <summary>
/// Row payload for the reusable list. UpdateData reads only m_Index, and Index exposes that same
/// field.
/// </summary>
public class UIListItem_ItemCellData : IReuseCellData
{
    public int m_Index;
    public RecvItemInfo m_ItemInfo;

    public UIListItem_ItemCellData(int index, RecvItemInfo data)
    {
        m_Index = index;
        m_ItemInfo = data;
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}
