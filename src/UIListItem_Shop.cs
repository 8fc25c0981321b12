/*
 * Renders one row of a reusable shop scroll list and drives its purchase flow. UpdateData takes a
 * UIListItem_ShopCellData and first hides the badges and limit widgets. It then fills them from
 * the row's shop data and the player's records in DataManager, choosing the icon widget by
 * icon_type and the price display by pay_type. OnButton_Buy reads the same stored cell data to
 * send a tap to a free gacha request, a saved-receipt restore, or a confirmation panel; that panel
 * ends in a server buy packet or a store purchase whose result comes back through
 * PurchaseCallBackResult. For free gacha rows, Update calls CheckFreeGacha about once a second so
 * the counter and timer labels stay current.
 */
using UnityEngine;
using UnityEngine.Events;

using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Cell view reused by the scroll list: the same instance is filled again for different rows.
/// UpdateData therefore hides every optional widget before deciding what to show.
/// </summary>
public class UIListItem_Shop : UIReuseScrollViewCell
{
    /// <summary>
    /// Root of the cell's visuals; UpdateData switches it on once it has valid data to show.
    /// </summary>
    public GameObject m_Group;

    public UITexture m_Texture_Item_Icon;
    public UITooltip_EquipIcon m_Item_Info;
    public UITooltip_HeroIcon m_Hero_Info;
    public UISprite m_Sprite_PayIcon;
    public UISprite m_Sprite_Buttton;
    public UILabel m_Label_Name;
    public UILabel m_Label_Value;
    public UILabel m_Label_Item;
    public UILabel m_Label_Limit;
    /// <summary>
    /// Secondary text under the limit label. It is cleared at the start of every UpdateData so text
    /// from a row shown earlier does not linger.
    /// </summary>
    public UILabel m_Label_Limit_Info;

    /// <summary>
    /// Shows purchase progress as two numbers through localized format 746, or the free gacha
    /// remaining count through format 813.
    /// </summary>
    public UILabel m_Label_BuyLimit;

    public GameObject m_Object_Special;
    public GameObject m_Object_New;
    public GameObject m_Obejct_Double;

    public GameObject m_Object_Sale;
    public GameObject m_Object_Sale2;
    public UILabel m_Label_Sale2;

    public GameObject m_Group_Weapon;
    /// <summary>
    /// Slots are filled in order by effect values in the 602001 to 602013 range; any slots left
    /// over are hidden after the effect loop.
    /// </summary>
    public UISprite[] m_Sprite_Weapon;

    /// <summary>
    /// Row data from the last UpdateData. OnButton_Buy, PurchaseCallBackResult and Update all read
    /// it, so they rely on UpdateData having run first.
    /// </summary>
    private UIListItem_ShopCellData m_CellData = null;

    /// <summary>
    /// Fills the cell in fixed stages: reset, then badges and limits (or free gacha state), reward
    /// text, icon, name and price. It returns without changes when the data is not a
    /// UIListItem_ShopCellData, leaving whatever the cell showed before.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        UIListItem_ShopCellData kItemData = CellData as UIListItem_ShopCellData;
        if (kItemData == null)
        {
            return;
        }

        m_Group.SetActive(true);

        m_CellData = kItemData;
        m_Label_Limit_Info.text = string.Empty;

        m_Label_Limit.transform.parent.gameObject.SetActive(false);
        m_Label_BuyLimit.gameObject.SetActive(false);

        // Badges start off and are turned on only by matching shopEffect entries below.
        m_Object_Special.SetActive(false);
        m_Object_New.SetActive(false);
        m_Obejct_Double.SetActive(false);

        m_Object_Sale.SetActive(false);
        m_Object_Sale2.SetActive(false);
        m_Group_Weapon.SetActive(false);
        // Free gacha rows skip the effect and limit logic entirely. They still pass through the
        // reward text, icon and name sections below. The price section has no FreeGacha case, so
        // m_Label_Value keeps what CheckFreeGacha wrote.
        if (m_CellData.m_Data.pay_type.Equals("FreeGacha"))
        {
            string _path = "Shop_Box_Free";
            // With asset bundles the texture arrives through a callback and is applied later.
            // Without them it is loaded from Resources under the Texture/Texture/ folder and
            // applied right away.
            if (ResourceManager.Get().m_UseAssetBundle)
            {
                AssetBundleManager.LoadTexture(_path, (tex) =>
                {
                    m_Texture_Item_Icon.mainTexture = tex;
                    m_Texture_Item_Icon.MakePixelPerfect();
                });
            }
            else
            {
                Texture _tex = Resources.Load("Texture/Texture/" + _path) as Texture;
                m_Texture_Item_Icon.mainTexture = _tex;
                m_Texture_Item_Icon.MakePixelPerfect();
            }
            // The pay icon is moved and hidden because a free row shows no currency.
            m_Sprite_PayIcon.transform.localPosition = new Vector3(-100f, 0f, 0f);
            m_Sprite_PayIcon.gameObject.SetActive(false);

            m_Label_BuyLimit.gameObject.SetActive(true);

            m_Texture_Item_Icon.gameObject.SetActive(true);
            m_Item_Info.gameObject.SetActive(false);
            m_Hero_Info.gameObject.SetActive(false);

            // Fills the remaining-count and timer labels; Update repeats this every second.
            CheckFreeGacha();
        }
        else
        {
            // Counts the weapon slots used so far, so each matching effect takes the next free
            // sprite in m_Sprite_Weapon.
            int _weaponCount = 0;

            if (kItemData.m_Data.shopEffect.Count > 0)
            {
                for (int i = 0; i < kItemData.m_Data.shopEffect.Count; i++)
                {
                    // Each effect value switches on one badge. For 601000 the badge shows only
                    // while CheckLimitShop with a limit of 1 returns false for this row's code.
                    // 601006 also writes the effect's nValue as a percentage, so an nValue of 30
                    // reads 30%.
                    if (kItemData.m_Data.shopEffect[i].lValue == 601000L)
                    {
                        if (!DataManager.Instance.m_RecvUserData.CheckLimitShop(kItemData.m_Data.code, 1))
                        {
                            m_Object_New.SetActive(true);
                        }
                    }
                    else if (kItemData.m_Data.shopEffect[i].lValue == 601001L)
                    {
                        m_Object_Sale.SetActive(true);
                    }
                    else if (kItemData.m_Data.shopEffect[i].lValue == 601002L)
                    {
                        m_Object_Special.SetActive(true);
                    }
                    else if (kItemData.m_Data.shopEffect[i].lValue == 601003L)
                    {
                        m_Obejct_Double.SetActive(true);
                    }
                    else if (kItemData.m_Data.shopEffect[i].lValue == 601006L)
                    {
                        m_Object_Sale2.SetActive(true);
                        m_Label_Sale2.text = string.Format("{0}%", kItemData.m_Data.shopEffect[i].nValue);
                    }
                    else if (kItemData.m_Data.shopEffect[i].lValue >= 602001L && kItemData.m_Data.shopEffect[i].lValue <= 602013L)
                    {
                        // Values in the 602001 to 602013 range turn on the weapon group and take
                        // their sprite name from the shop effect table. A value missing from that
                        // table, or one arriving after all sprites are used, is skipped, though
                        // the group stays on.
                        m_Group_Weapon.SetActive(true);

                        shopEffect _effect = null;
                        if (TableManager.Get().m_ShopEffectTable.GetData(kItemData.m_Data.shopEffect[i].lValue, out _effect))
                        {
                            if (m_Sprite_Weapon.Length > _weaponCount)
                            {
                                m_Sprite_Weapon[_weaponCount].spriteName = _effect.icon;
                                m_Sprite_Weapon[_weaponCount].gameObject.SetActive(true);
                                ++_weaponCount;
                            }
                        }
                    }
                }
            }

            // Hides the slots that were not filled this time, including ones a previous row had
            // turned on.
            for (int i = _weaponCount; i < m_Sprite_Weapon.Length; i++)
            {
                m_Sprite_Weapon[i].gameObject.SetActive(false);
            }

            // 제한 / 구매한 횟수
            if (kItemData.m_Data.condition.Count <= 0)
            {
                // Without conditions the limit group stays hidden. The buy-limit label stays off
                // from the reset above, and no limit or daily text is computed.
                m_Label_Limit.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                // A limit of zero or less means no purchase counter is shown.
                if (kItemData.m_Data.limit <= 0)
                {
                    m_Label_BuyLimit.gameObject.SetActive(false);
                }
                else
                {
                    m_Label_BuyLimit.gameObject.SetActive(true);
                    // Purchase counts are summed along a chain of honor shop rows linked by buy
                    // conditions. A row counts as part of the chain only when it gives the same
                    // first reward item in the same amount.
                    Dictionary<long, hShopInfo> _table = TableManager.Get().m_HonorShopInfoTable.dataMap;
                    Dictionary<long, shopConditionInfo> _condiTable = TableManager.Get().m_ShopConditionInfoTable.dataMap;

                    // _prev collects rows reached backward from this one and _concurrent rows
                    // reached forward; _back is the work queue for each breadth-first walk.
                    List<hShopInfo> _prev = new List<hShopInfo>();
                    List<hShopInfo> _back = new List<hShopInfo>();
                    List<hShopInfo> _concurrent = new List<hShopInfo>();

                    hShopInfo _current;
                    if (_table.TryGetValue(kItemData.m_Data.code, out _current))
                    {
                        _back.Add(_current);
                        // Walks backward: each condition of type buy names an earlier row through
                        // parameter1. An earlier row with a matching first reward is recorded and
                        // queued, so its own conditions are followed too. Every row reached is
                        // indexed at reward[0], so each needs at least one reward.
                        while (_back.Count > 0)
                        {
                            hShopInfo now = _back[0];
                            for (int i = 0; i < now.condition.Count; i++)
                            {
                                shopConditionInfo _info;
                                hShopInfo _data;
                                if (_condiTable.TryGetValue(now.condition[i], out _info))
                                {
                                   
                                    if (_info.type.Equals("buy") && _table.TryGetValue(_info.parameter1, out _data))
                                    {
                                        if (_data.reward[0].lValue == now.reward[0].lValue)
                                        {
                                            if (_data.reward[0].nValue == now.reward[0].nValue)
                                            {
                                                _prev.Add(_data);
                                                _back.Add(_data);
                                            }
                                        }
                                    }
                                }                           
                            }
                            // Removing the head after its conditions are scanned makes the list
                            // work as a first-in, first-out queue.
                            _back.RemoveAt(0);
                        }

                        // Fresh queue for the forward walk from the same starting row.
                        _back = new List<hShopInfo>();
                        _back.Add(_current);
                        while (_back.Count > 0)
                        {
                            hShopInfo now = _back[0];

                            // Walks forward: any condition whose parameter1 equals the current
                            // row's code points to a later row. That row is found by scanning
                            // every honor row whose condition list holds the condition's key.
                            // Unlike the backward walk, the condition type is not checked here.
                            foreach (KeyValuePair<long, shopConditionInfo> kv in _condiTable)
                            {
                                if (kv.Value.parameter1 == now.code)
                                {
                                    hShopInfo _data;
                                    foreach (KeyValuePair<long, hShopInfo> kv1 in _table)
                                    {
                                        if (kv1.Value.condition.Contains(kv.Key))
                                        {
                                            if (_table.TryGetValue(kv1.Key, out _data))
                                            {
                                                if (_data.reward[0].lValue == now.reward[0].lValue)
                                                {
                                                    if (_data.reward[0].nValue == now.reward[0].nValue)
                                                    {
                                                        _concurrent.Add(_data);
                                                        _back.Add(_data);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            _back.RemoveAt(0);
                        }

                        // _a counts every earlier row at its full limit, plus what
                        // CheckLimitItemCount reports for this row. _b adds the earlier limits,
                        // this row's limit and each later row's limit. Example: one earlier row
                        // with limit 3, this row with limit 5 and 2 reported, and one later row
                        // with limit 4 give _a = 3 + 2 = 5 and _b = 3 + 5 + 4 = 12.
                        int _a = 0;
                        int _b = 0;
                        for (int i = 0; i < _prev.Count; i++)
                        {
                            _a += _prev[i].limit;
                            _b += _prev[i].limit;
                        }
                        _a += DataManager.Instance.m_RecvUserData.CheckLimitItemCount(kItemData.m_Data.code);
                        _b += kItemData.m_Data.limit;
                        for (int i = 0; i < _concurrent.Count; i++)
                        {
                            _b += _concurrent[i].limit;
                        }
                        m_Label_BuyLimit.text = string.Format(LocalizationManager.Instance.GetTextValue(746), _a, _b);// 구매횟수 표기 (현재값/구입가능값)
                    }
                    else
                    {
                        // Rows outside the honor table show this row's own count against its own
                        // limit, with no chain.
                        m_Label_BuyLimit.text = string.Format(LocalizationManager.Instance.GetTextValue(746), DataManager.Instance.m_RecvUserData.CheckLimitItemCount(kItemData.m_Data.code), kItemData.m_Data.limit);
                    }
                }

                // A dailyDue of zero uses the overall limit and unlock conditions; any other value
                // switches to the daily count below.
                if (kItemData.m_Data.dailyDue == 0)
                {
                    // When CheckLimitShop reports the limit as reached, the group shows message
                    // 744. Honor rows, and rows with a season reset, also get message 761 under
                    // it.
                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(kItemData.m_Data.code, kItemData.m_Data.limit))
                    {
                        m_Label_Limit.transform.parent.gameObject.SetActive(true);
                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(744));
                        if (m_CellData.m_Data.pay_type.Equals("honor") || m_CellData.m_Data.limitReset.Equals("season"))
                        {
                            m_Label_Limit_Info.text = LocalizationManager.Instance.GetTextValue(761);//자정에 상점이 갱신됩니다.
                        }
                    }
                    else if (!kItemData.m_Data.condition[0].Equals(0L))
                    {
                        // Otherwise a nonzero first condition decides the lock text. Reading
                        // condition[0] is in range because this branch runs only when the
                        // condition list is not empty.
                        shopConditionInfo _info = null;
                        if (TableManager.Get().m_ShopConditionInfoTable.GetData(kItemData.m_Data.condition[0], out _info))
                        {
                            // The group is shown first and hidden again by the branches below once
                            // their condition is met. A condition type other than PVPRankOver or
                            // buy leaves it shown with the label text unchanged.
                            m_Label_Limit.transform.parent.gameObject.SetActive(true);

                            if (_info.type.Equals("PVPRankOver"))
                            {
                                // The lock lifts when the player's grade reaches parameter1.
                                // Otherwise message 742 is filled with the text at id 2000 +
                                // parameter1, so a parameter1 of 5 reads text 2005.
                                if (DataManager.Instance.m_RecvUserData.m_nGrade >= _info.parameter1)
                                {
                                    m_Label_Limit.transform.parent.gameObject.SetActive(false);
                                }
                                else
                                {
                                    m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(742), LocalizationManager.Instance.GetTextValue(2000 + _info.parameter1));
                                }
                            }
                            else if (_info.type.Equals("buy"))
                            {
                                if(kItemData.m_Data.condition[0] == 680002)
                                {
                                    Debug.Log("dd");
                                }
                                cShopInfo _cInfo = null;
                                dShopInfo _dInfo = null;
                                hShopInfo _hInfo = null;
                                sShopInfo _sInfo = null;

                                // The required row is looked up in the cash, diamond, honor and
                                // event shop tables in that order, and the first match is used.
                                // When that row's limit is reached, the lock group hides;
                                // otherwise message 743 is filled from the row's dd field. If no
                                // table has the code, the group stays shown.
                                if (TableManager.Get().m_CashShopInfoTable.GetData(_info.parameter1, out _cInfo))
                                {
                                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(_cInfo.code, _cInfo.limit))
                                    {
                                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(743), _cInfo.dd);
                                    }
                                }
                                else if (TableManager.Get().m_DiamondShopInfoTable.GetData(_info.parameter1, out _dInfo))
                                {
                                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(_dInfo.code, _dInfo.limit))
                                    {
                                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(743), _dInfo.dd);
                                    }
                                }
                                else if (TableManager.Get().m_HonorShopInfoTable.GetData(_info.parameter1, out _hInfo))
                                {
                                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(_hInfo.code, _hInfo.limit))
                                    {
                                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(743), _hInfo.dd);
                                    }
                                }
                                else if (TableManager.Get().m_EventShopInfo.GetData(_info.parameter1, out _sInfo))
                                {
                                    if (DataManager.Instance.m_RecvUserData.CheckLimitShop(_sInfo.code, _sInfo.limit))
                                    {
                                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(743), _sInfo.dd);
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                    }

                }
                else
                {
                    // Rows with dailyDue use the day's purchase count. Zero hides the group;
                    // anything else shows the count through format 9920033, with the shop text's
                    // desc2 as the extra line.
                    int _num = DataManager.Instance.m_RecvUserData.CheckDailyItemCount(kItemData.m_Data.code);
                    if(_num == 0)
                    {
                        m_Label_Limit.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_Label_Limit.transform.parent.gameObject.SetActive(true);
                        m_Label_Limit.text = string.Format(LocalizationManager.Instance.GetTextValue(9920033), _num);

                        LanguageString _data = LocalizationManager.Instance.GetTextAllValue(kItemData.m_Data.code, LanguageDefine.Type.Shop);
                        m_Label_Limit_Info.text = _data.desc2;
                    }

                }

            }
        }

        // Builds one line per reward using format 739 with the localized item name and amount.
        // Lines are joined with newlines, with none after the last, so three rewards give three
        // lines and two line breaks. Rows with a hero icon replace each line with the hero's desc2
        // and name.
        StringBuilder _buf_result_item = new StringBuilder();
        for (int i = 0; i < kItemData.m_Data.reward.Count; i++)
        {
            if (i + 1 < kItemData.m_Data.reward.Count)
            {
                string _value = string.Format("{0}\n", string.Format(LocalizationManager.Instance.GetTextValue(739), LocalizationManager.Instance.GetTextValue(kItemData.m_Data.reward[i].lValue, LanguageDefine.Type.Item), kItemData.m_Data.reward[i].nValue));
                if (kItemData.m_Data.icon_type.Equals("hero"))
                {
                    LanguageString _data = LocalizationManager.Instance.GetTextAllValue(kItemData.m_Data.reward[i].lValue, LanguageDefine.Type.Hero);
                    _value = string.Format("{0} {1}\n", _data.desc2, _data.name);
                }
                _buf_result_item.Append(_value);
            }
            else
            {
                string _value = string.Format("{0}", string.Format(LocalizationManager.Instance.GetTextValue(739), LocalizationManager.Instance.GetTextValue(kItemData.m_Data.reward[i].lValue, LanguageDefine.Type.Item), kItemData.m_Data.reward[i].nValue));
                if (kItemData.m_Data.icon_type.Equals("hero"))
                {
                    LanguageString _data = LocalizationManager.Instance.GetTextAllValue(kItemData.m_Data.reward[i].lValue, LanguageDefine.Type.Hero);
                    _value = string.Format("{0} {1}", _data.desc2, _data.name);
                }
                _buf_result_item.Append(_value);
            }
        }
        m_Label_Item.text = _buf_result_item.ToString();

        // Turned on here for every row; the cash and honor price branches below may hide it again.
        m_Label_Item.gameObject.SetActive(true);

        // 아이템 아이콘
        if (m_CellData.m_Data.icon_type.Equals("texture"))
        {
            // Only the widget matching icon_type stays active. For texture icons the Resources
            // folder prefix is added only when asset bundles are off; bundle loads get the bare
            // icon_name. On a free gacha row this can replace the box texture set earlier.
            m_Texture_Item_Icon.gameObject.SetActive(true);
            m_Item_Info.gameObject.SetActive(false);
            m_Hero_Info.gameObject.SetActive(false);

            _buf_result_item = new StringBuilder();
            if (!ResourceManager.Get().m_UseAssetBundle)
            {
                _buf_result_item.Append("Texture/Texture/");
            }
            _buf_result_item.Append(m_CellData.m_Data.icon_name);
            if (ResourceManager.Get().m_UseAssetBundle)
            {
                AssetBundleManager.LoadTexture(_buf_result_item.ToString(), (tex) =>
                {
                    m_Texture_Item_Icon.mainTexture = tex;
                    m_Texture_Item_Icon.MakePixelPerfect();
                });
            }
            else
            {
                Texture _tex = Resources.Load(_buf_result_item.ToString()) as Texture;
                m_Texture_Item_Icon.mainTexture = _tex;
                m_Texture_Item_Icon.MakePixelPerfect();
            }
        }
        else if (m_CellData.m_Data.icon_type.Equals("item"))
        {
            m_Texture_Item_Icon.gameObject.SetActive(false);
            m_Item_Info.gameObject.SetActive(true);
            m_Hero_Info.gameObject.SetActive(false);

            // The first reward's item id picks the equip table entry. When none exists, the
            // tooltip gets id 0 and icon_name instead.
            long _id = m_CellData.m_Data.reward[0].lValue;
            equipInfo _iconTable = null;
            if (TableManager.Get().m_EquipInfoTable.GetData(_id, out _iconTable))
            {
                m_Item_Info.SetData(_iconTable);
            }
            else
            {
                m_Item_Info.SetData(0, m_CellData.m_Data.icon_name);
            }
        }
        else if (m_CellData.m_Data.icon_type.Equals("hero")) // 영웅 보유 현황을 알기 쉽게 표시
        {
            m_Texture_Item_Icon.gameObject.SetActive(false);
            m_Item_Info.gameObject.SetActive(false);
            m_Hero_Info.gameObject.SetActive(true);

            // The first reward gives the hero id and the count shown on the hero tooltip. A hero
            // missing from the table leaves the tooltip with its previous data.
            long _id = m_CellData.m_Data.reward[0].lValue;
            int _count = m_CellData.m_Data.reward[0].nValue;
            heroInfo _heroInfo = null;
            if (TableManager.Get().m_HeroInfoTable.GetData(_id, out _heroInfo))
            {
                m_Hero_Info.SetData(_heroInfo, _count);
            }
        }
        else if (m_CellData.m_Data.icon_type.Equals("herotoken"))
        {
            m_Texture_Item_Icon.gameObject.SetActive(false);
            m_Item_Info.gameObject.SetActive(false);
            m_Hero_Info.gameObject.SetActive(true);

            long _id = m_CellData.m_Data.reward[0].lValue;
            int _count = m_CellData.m_Data.reward[0].nValue;
            // Token rewards are mapped to a hero id through ConvertTokenToHero, which takes the id
            // as a string, before the same hero lookup.
            long _heroID = CommonDefine.UI.Item.ConvertTokenToHero(_id.ToString());
            heroInfo _heroInfo = null;
            if (TableManager.Get().m_HeroInfoTable.GetData(_heroID, out _heroInfo))
            {
                m_Hero_Info.SetData(_heroInfo, _count);
            }
        }
        

        // 이름
        m_Label_Name.text = LocalizationManager.Instance.GetTextValue(m_CellData.m_Data.code, LanguageDefine.Type.Shop, LanguageDefine.StringType.name);


        // Cash rows show the store's localized price string and hide the currency icon. The price
        // stays empty when no InAppPurchaser exists, and event cash items also hide the reward
        // text.
        if (m_CellData.m_Data.pay_type.Equals("cash"))
        {
            if (m_CellData.m_Data.is_EventItem)
            {
                m_Label_Item.gameObject.SetActive(false);
            }
            m_Label_Value.text = string.Empty;

            if(InAppPurchaser.Get() != null)
            {
                m_Label_Value.text = InAppPurchaser.Get().GetPriceString(m_CellData.m_Data.gpID);
            }


            m_Sprite_PayIcon.transform.localPosition = new Vector3(-100f, 0f, 0f);
            m_Sprite_PayIcon.gameObject.SetActive(false);
        }
        else if (m_CellData.m_Data.pay_type.Equals("diamond"))
        {
            // Diamond and honor rows show the numeric price beside their currency sprite, with the
            // icon moved to x = -86 next to the label.
            m_Label_Value.text = string.Format("{0}", m_CellData.m_Data.price.ToString());

            m_Sprite_PayIcon.gameObject.SetActive(true);
            m_Sprite_PayIcon.spriteName = "Lobby_top_cash_diamond";
            m_Sprite_PayIcon.transform.localPosition = new Vector3(-86f, 0f, 0f);
        }
        else if (m_CellData.m_Data.pay_type.Equals("honor"))
        {
            // Honor rows hide the reward text.
            m_Label_Item.gameObject.SetActive(false);

            m_Label_Value.text = string.Format("{0}", m_CellData.m_Data.price);

            m_Sprite_PayIcon.gameObject.SetActive(true);
            m_Sprite_PayIcon.spriteName = "Shop_Honor";
            m_Sprite_PayIcon.transform.localPosition = new Vector3(-86f, 0f, 0f);
        }
    }

    /// <summary>
    /// Handles the buy button. A tap while the PVP matching panel is visible only shows message
    /// 20098. Otherwise free gacha rows request a gacha directly, and other rows go through a
    /// confirmation panel.
    /// </summary>
    public void OnButton_Buy()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        if (UI.IsVisiblePanel<UIPanel_PVPBattleMatching>())
        {
            UI.OpenMessageBox(EMessageBoxType.Common, 20098, true, false);
            return;
        }
        if (m_CellData.m_Data.pay_type.Equals("FreeGacha"))
        {
            // A free gacha is sent only when CheckFreeGachaTime passes and the player's free count
            // is below the gacha row's maxCount. If gacha row 9350004 is missing from the table,
            // nothing happens.
            if (DataManager.Instance.m_RecvUserData.CheckFreeGachaTime())
            {
                gachaInfo _info = null;
                if (TableManager.Get().m_GachaInfoTable.GetData(9350004L, out _info))
                {
                    if (DataManager.Instance.m_RecvUserData.m_nFreeGachaCount >= _info.maxCount)
                    {
                        UI.OpenToastNotice(20089);
                    }
                    else
                    {
                        WebPacketManager.Instance.Send_Packet_Gacha(9350004L, null);
                    }
                }
            }
            else
            {
                UI.OpenToastNotice(20088);
            }
        }
        else
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(m_Label_Name.text);
            sb.Append(LocalizationManager.Instance.GetTextValue(20068));

            // A stored receipt takes priority over a new purchase: the message box restores it
            // from the save file whatever the box returns, and no shop panel opens.
            if(InAppPurchaser.Get() != null && InAppPurchaser.Get().CheckSaveReceipt())
            {
                UI.OpenMessageBox(EMessageBoxType.Common, 21200, true, true, (state) =>
                {
                    InAppPurchaser.Get().RestorePurchaseSaveFile();
                });
            }
            else
            {
                // The panel callback can receive null. The purchase runs only after OpenShopItem
                // reports a confirmed state.
                UI.SetVisiblePanel<UIPanel_Message_Shop>(true, (panel) =>
                {
                    if (panel != null)
                    {
                        panel.OpenShopItem(m_CellData.m_Data.code, (state) =>
                        {
                            if (state)
                            {
                                int _type = 0;
                                List<Fee> _fees = new List<Fee>();
                                long _id = m_CellData.m_Data.code;
                                // Cash purchases go to the store with the row's code and gpID. The
                                // indicator opened here is closed in PurchaseCallBackResult.
                                if (m_CellData.m_Data.pay_type.Equals("cash"))
                                {
                                    _type = 0;
                                    if (InAppPurchaser.Get() != null)
                                    {
                                        UI.OpenIndicator();
                                        InAppPurchaser.Get().BuyProductIDCall(m_CellData.m_Data.code, m_CellData.m_Data.gpID, PurchaseCallBackResult);
                                    }
                                }
                                else if (m_CellData.m_Data.pay_type.Equals("diamond"))
                                {
                                    // With too little m_nCash the player gets message 738 and no
                                    // packet is sent. On a yes answer, the shop panel opens at its
                                    // diamond section.
                                    if (DataManager.Instance.m_RecvUserData.m_nCash < m_CellData.m_Data.price)
                                    {
                                        UI.OpenMessageBox(EMessageBoxType.Common, 738, false, true, (result) =>
                                        {
                                            if (result)
                                            {
                                                UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                                {
                                                    if (shop != null)
                                                    {
                                                        shop.OpenDiamondShop();
                                                    }
                                                });
                                            }
                                        });
                                        return;
                                    }
                                    else
                                    {
                                        // Diamond buys send type 1 with fee kind 103, and honor
                                        // buys send type 2 with fee kind 104. The price is cast to
                                        // int for the fee.
                                        _type = 1;
                                        _fees.Add(Fee.Create(103, (int)m_CellData.m_Data.price));
                                        WebPacketManager.Instance.Send_Packet_Shop_Buy(_type, _id, _fees);
                                    }
                                }
                                else if (m_CellData.m_Data.pay_type.Equals("honor"))
                                {
                                    // Honor buys need m_nHonor to be at least the price; otherwise
                                    // toast 741 shows and no packet is sent.
                                    if (DataManager.Instance.m_RecvUserData.m_nHonor < m_CellData.m_Data.price)
                                    {
                                        UI.OpenToastNotice(741);
                                        return;
                                    }
                                    _type = 2;
                                    _fees.Add(Fee.Create(104, (int)m_CellData.m_Data.price));
                                    WebPacketManager.Instance.Send_Packet_Shop_Buy(_type, _id, _fees);
                                }
                            }
                        });
                    }
                });
            }
        }
    }

    /// <summary>
    /// Store result handler passed to BuyProductIDCall. how reports success, and receipt is JSON
    /// whose Payload goes to the server with code and pid.
    /// </summary>
    public void PurchaseCallBackResult(bool how, string receipt, string pid, long code)
    {
        // Closes the indicator opened before BuyProductIDCall, on success and failure alike.
        UI.CloseIndicator();
        if (how)
        {
            if(AdJustManager.Get() != null)
            {
                AdJustManager.Get().CheckPurchase(code);
            }
            List<Fee> _fees = new List<Fee>();
            // A null or empty receipt goes to the else branch. That branch sends the cell's own
            // code and gpID with the payload "none", not the callback's code and pid.
            if(receipt != null && receipt.Length > 0)// 보안데이터 서버로 보냄
            {
                InAppPurchaser.ReceiptSave _temp = new InAppPurchaser.ReceiptSave();

                // The payload is sent first, then kept in a ReceiptSave that MakeReceipt stores
                // only when CheckPidAndCode accepts the code and pid pair.
                InAppPurchaser.ReceiptData _data = JsonUtility.FromJson<InAppPurchaser.ReceiptData>(receipt);
                WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(code, pid, _data.Payload);

                Debug.Log("[shop] code:" + code);
                Debug.Log("[shop] pid:" + pid);
                Debug.Log("[shop] payload length:" + (_data.Payload != null ? _data.Payload.Length : 0));
                _temp.code = code;
                _temp.id = pid;
                _temp.Receipt = _data.Payload;
            
                if(InAppPurchaser.Get() != null && InAppPurchaser.Get().CheckPidAndCode(code, pid))
                {
                    InAppPurchaser.Get().MakeReceipt(_temp);
                }
            }
            else// 영수증이 없으면
            {
                WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(m_CellData.m_Data.code, m_CellData.m_Data.gpID, "none");
            }
        }
        else
        {
            // A failed purchase shows error message 19997 and sends nothing.
            UI.OpenMessageBox(EMessageBoxType.Error, 19997, true);
        }
    }

    /// <summary>
    /// Updates the free gacha labels from gacha row 9350004. Remaining is maxCount minus
    /// m_nFreeGachaCount, so maxCount 3 with 1 used shows 2 and 3 through format 813. At or past
    /// the cap it shows 0 and a dashed timer. Otherwise the value label shows message 812 when
    /// CheckFreeGachaTime passes, or the countdown text from GetFreeGacha_String.
    /// </summary>
    void CheckFreeGacha()
    {
        gachaInfo _info = null;
        if (TableManager.Get().m_GachaInfoTable.GetData(9350004L, out _info))
        {
            if (DataManager.Instance.m_RecvUserData.m_nFreeGachaCount >= _info.maxCount)
            {
                m_Label_BuyLimit.text = string.Format(LocalizationManager.Instance.GetTextValue(813), 0, _info.maxCount);
                m_Label_Value.text = "--:--:--";
            }
            else
            {
                m_Label_BuyLimit.text = string.Format(LocalizationManager.Instance.GetTextValue(813), _info.maxCount - DataManager.Instance.m_RecvUserData.m_nFreeGachaCount, _info.maxCount);

                if (DataManager.Instance.m_RecvUserData.CheckFreeGachaTime())
                {
                    m_Label_Value.text = LocalizationManager.Instance.GetTextValue(812);
                }
                else
                {
                    m_Label_Value.text = DataManager.Instance.m_RecvUserData.GetFreeGacha_String();
                }
            }
        }
    }


    /// <summary>
    /// Seconds since the last free gacha refresh. It is reset to zero rather than reduced by one,
    /// so any time past one second is dropped.
    /// </summary>
    float currTime = 0f;

    /// <summary>
    /// Runs each frame but refreshes only free gacha rows, about once a second, so the countdown
    /// advances without a new UpdateData.
    /// </summary>
    void Update()
    {
        if (m_CellData.m_Data.pay_type.Equals("FreeGacha"))
        {
            currTime += Time.deltaTime;
            if (currTime >= 1f)
            {
                CheckFreeGacha();
                currTime = 0f;
            }
        }
    }
}
