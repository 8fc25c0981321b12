/*
 * Data for reward slots: RewardItemInfo holds a reward's type, code, piece count and completion
 * flag, with piece defaulting to 0 and complete to false. The cell data pairs it with a row index
 * for UIListItem_RewardItem.
 */
using System;
using UnityEngine;

public class RewardItemInfo
{
    public int          rewardType;
    public long         code;
    public int          piece;
    public bool         complete;

    public RewardItemInfo(int itemRewardType, long itemCode, int itemPiece = 0, bool rewardComplete = false)
    {
        rewardType = itemRewardType;
        code = itemCode;
        piece = itemPiece;
        complete = rewardComplete;
    }
}

public class UIListItem_RewardItemCellData : IReuseCellData
{
    public int                      m_Index;
    public RewardItemInfo           m_RewardItem_Info;

    public UIListItem_RewardItemCellData(int index, RewardItemInfo info)
    {
        m_Index = index;
        m_RewardItem_Info = info;
    }

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
}
