/*
 * Holds the data behind one cell of a reusable shop list: a position index plus a ShopItemInfo
 * record. ShopItemInfo is filled once in a constructor. It is either copied field by field from
 * one of four shop info types or built as a blank entry for a given payment type. Only the
 * sShopInfo source marks the item as an event item and carries its dailyDue. The other three
 * copies set those to false and 0.
 */
using System.Collections.Generic;

public class UIListItem_ShopCellData : IReuseCellData
{
    public int m_Index;

    public ShopItemInfo m_Data;

    public UIListItem_ShopCellData(int index, ShopItemInfo data)
    {
        m_Index = index;
        m_Data = data;
    }

    /// <summary>
    /// Exposes m_Index for IReuseCellData. The setter lets the cell's position be reassigned
    /// without rebuilding the item data it holds.
    /// </summary>
    public int Index
    {
        get
        {
            return m_Index;
        }
        set
        {
            m_Index = value;
        }
    }


    public class ShopItemInfo
    {
        /// <summary>
        /// Copies every field straight from a cShopInfo. The display name comes from info.dd, and
        /// the item is marked as not an event item with dailyDue fixed at 0, whatever the source
        /// holds.
        /// </summary>
        public ShopItemInfo(cShopInfo info)
        {
            code = info.code;
            iosID = info.iosProductID;
            gpID = info.gpProductID;
            name = info.dd;
            pay_type = info.paymentType;
            price = info.price;
            reward = info.reward;
            durStart = info.durStart;
            durEnd = info.durEnd;
            limit = info.limit;
            limitReset = info.limitReset;
            condition = info.condition;
            showCondition = info.showCondition;
            icon_type = info.iconType;
            icon_name = info.icon;
            is_EventItem = false;
            dailyDue = 0;
            this.shopEffect = info.shopEffect;
        }

        /// <summary>
        /// Performs the same field copy as the cShopInfo constructor, from an hShopInfo, again with
        /// is_EventItem false and dailyDue 0.
        /// </summary>
        public ShopItemInfo(hShopInfo info)
        {
            code = info.code;
            iosID = info.iosProductID;
            gpID = info.gpProductID;
            name = info.dd;
            pay_type = info.paymentType;
            price = info.price;
            reward = info.reward;
            durStart = info.durStart;
            durEnd = info.durEnd;
            limit = info.limit;
            limitReset = info.limitReset;
            condition = info.condition;
            showCondition = info.showCondition;
            icon_type = info.iconType;
            icon_name = info.icon;
            is_EventItem = false;
            dailyDue = 0;
            this.shopEffect = info.shopEffect;
        }

        /// <summary>
        /// Performs the same field copy from a dShopInfo, also with is_EventItem false and dailyDue
        /// 0.
        /// </summary>
        public ShopItemInfo(dShopInfo info)
        {
            code = info.code;
            iosID = info.iosProductID;
            gpID = info.gpProductID;
            name = info.dd;
            pay_type = info.paymentType;
            price = info.price;
            reward = info.reward;
            durStart = info.durStart;
            durEnd = info.durEnd;
            limit = info.limit;
            limitReset = info.limitReset;
            condition = info.condition;
            showCondition = info.showCondition;
            icon_type = info.iconType;
            icon_name = info.icon;
            is_EventItem = false;
            dailyDue = 0;
            this.shopEffect = info.shopEffect;
        }


        /// <summary>
        /// Differs from the other three copies in two ways: it keeps dailyDue from the source and
        /// sets is_EventItem to true.
        /// </summary>
        public ShopItemInfo(sShopInfo info)
        {
            code = info.code;
            iosID = info.iosProductID;
            gpID = info.gpProductID;
            name = info.dd;
            pay_type = info.paymentType;
            price = info.price;
            reward = info.reward;
            durStart = info.durStart;
            durEnd = info.durEnd;
            limit = info.limit;
            limitReset = info.limitReset;
            condition = info.condition;
            showCondition = info.showCondition;
            icon_type = info.iconType;
            icon_name = info.icon;
            is_EventItem = true;
            dailyDue = info.dailyDue;
            this.shopEffect = info.shopEffect;
        }

        /// <summary>
        /// Builds an entry with no source record. Only the payment type comes from the caller; the
        /// code is fixed at 600001, all strings are empty, and price and limit are zero.
        /// </summary>
        public ShopItemInfo(string pay_Type)
        {
            code = 600001;
            iosID = string.Empty;
            gpID = string.Empty;
            name = string.Empty;
            pay_type = pay_Type;
            price = 0;
            // The lists are created empty rather than left null, so code reading reward, condition
            // or shopEffect can loop over them without a null check.
            reward = new List<longint>();
            durStart = string.Empty;
            durEnd = string.Empty;
            limit = 0;
            limitReset = string.Empty;
            condition = new List<long>();
            // Unlike the zeroed fields, showCondition is true and is_EventItem is true for this
            // blank entry.
            showCondition = true;
            icon_type = string.Empty;
            icon_name = string.Empty;
            is_EventItem = true;
            dailyDue = 0;
            this.shopEffect = new List<longint>();

        }

        /// <summary>
        /// Setters are private, and each of the five constructors assigns all eighteen properties,
        /// so none is left at its default.
        /// </summary>
        public long code { get; private set; }
        public string iosID { get; private set; }
        public string gpID { get; private set; }
        public string name { get; private set; }
        public string pay_type { get; private set; }
        public long price { get; private set; }
        public List<longint> reward { get; private set; }
        public string durStart { get; private set; }
        public string durEnd { get; private set; }
        public int limit { get; private set; }
        public string limitReset { get; private set; }
        public List<long> condition { get; private set; }
        public bool showCondition { get; private set; }
        public string icon_type { get; private set; }
        public string icon_name { get; private set; }
        public bool is_EventItem { get; private set; }
        public int dailyDue { get; private set; }
        public List<longint> shopEffect { get; private set; }
    }

}
