/*
 * Shows fixed gacha prices and the player's cash, and asks for confirmation on each draw button.
 * On confirmation it opens the result panel with a locally built list of skill-stone items.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShop_Gacha : MonoBehaviour
{
	public UILabel		m_Label_GachaOne			= null;
	public UILabel		m_Label_GachaTen			= null;
	public UILabel		m_Label_Mileage				= null;
	public UILabel		m_Label_Mileage_Extinction	= null;
	public UILabel		m_Label_Withdrawal			= null;



	public void SetData()
	{
		// The prices are fixed strings, and the mileage label shows the cash amount.
		m_Label_GachaOne.text	= "60";
		m_Label_GachaTen.text	= "600";

		m_Label_Mileage.text	= string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
	}
	public void OnButton_GachaOne()
    {
		// The callback checks state, so the result panel opens only when the message box is
		// confirmed.
		UI.OpenMessageBox("뽑기", "1회 뽑기를 하시겠습니까?", false, true, false, delegate(bool state)
		{
			if (!state) return;
			UI.OpenIndicator();
           
			GachaOne_Start();
		});
	}

    public void OnButton_GachaTen()
    {
        // Works like the single draw: nothing happens unless the message box returns true, after
        // which the indicator opens and the ten-item result is built.
        UI.OpenMessageBox("뽑기", "10회 뽑기를 하시겠습니까?", false, true, false, delegate (bool state)
        {
            if (!state) return;
            UI.OpenIndicator();

            GachaTen_Start();
        });
    }

    // 1회 뽑기
    private void GachaOne_Start()
    {
        UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
        {
            if (panel != null)
            {
                // One item, with c set to 1 and t set to the skill-stone type, is passed to the
                // result panel once the panel is visible.
                List<ItemInfo> iteminfoList = new List<ItemInfo>();
                ItemInfo item;

                item = new ItemInfo();
                item.c = 1;
                item.t = (int)CommonDefine.UI.ItemType.SkillStone;
                iteminfoList.Add(item);

                panel.SetData(iteminfoList);
            }
        });
    }

    // 10회 뽑기
    private void GachaTen_Start()
    {
        UI.SetVisiblePanel<UIPanel_Gacha_Result>(true, (panel) =>
        {
            if (panel != null)
            {
                List<ItemInfo> iteminfoList = new List<ItemInfo>();
                // Ten identical items are built, each one a separate ItemInfo instance.
                for (int i = 0; i < 10; i++)
                {
                    ItemInfo item;

                    item = new ItemInfo();
                    item.c = 1;
                    item.t = (int)CommonDefine.UI.ItemType.SkillStone;
                    iteminfoList.Add(item);
                }
                panel.SetData(iteminfoList);
            }
        });
    }

    public void OnButton_Withdrawal_DetailView()
	{
		UI.OpenMessageBox(10000, "청약 철회", true);
	}
}
