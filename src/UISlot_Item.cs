/*
 * Creates one item slot from a prefab and shows an item's name plus a fixed need count against the
 * owned count. SetSlotItem must run before Refresh_ItemInfo, which otherwise does nothing.
 */
using UnityEngine;

public class UISlot_Item : MonoBehaviour 
{
	public GameObject m_Prefab_Item;
	private UISlotItem_Item m_SlotItem_Item = null;	

	//각 정보 표시
	public UILabel m_Label_ItemName;
	public UILabel m_Label_ItemCount;

	//아이템 셋팅
	public void SetSlotItem()
	{
		if( m_SlotItem_Item == null ) {
			GameObject obj = Instantiate(m_Prefab_Item, transform) as GameObject;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0, 0, 0);
			m_SlotItem_Item = obj.GetComponent<UISlotItem_Item>();
		}
	}

	//아이템 셋팅
	public void Refresh_ItemInfo(int itemType, longint itemCode)
	{
		if( m_SlotItem_Item != null )
		{
			m_SlotItem_Item.SetData(itemType, itemCode.lValue);

			// Both labels fall back to empty text when the code is zero or DataManager has no
			// entry for it.
			RecvItemInfo info = DataManager.Instance.m_RecvItemData.GetItemInfo(itemCode.lValue);
			
			if(m_Label_ItemName != null ) {
				if(itemCode.Equals(0))
				{
					m_Label_ItemName.text = string.Empty;
				}
				else if(info == null)
				{
					m_Label_ItemName.text = string.Empty;
				}
				else
				{
					m_Label_ItemName.text = info.m_nCode.ToString();
				}
			}

			if(m_Label_ItemCount != null ) {
				if(itemCode.Equals(0))
				{
					m_Label_ItemCount.text = string.Empty;
				}
				else if(info == null)
				{
					m_Label_ItemCount.text = string.Empty;
				}
				else
				{
					// The need count is fixed at 10. With 7 owned the label reads 10 / 7 after the
					// tag prefix, and with 12 owned it reads 10 / 12 without the prefix.
					int needCount = 10;
					if(needCount > info.m_nCount) {
						m_Label_ItemCount.text = string.Format("[DE0101FF]{0} / {1}", needCount, info.m_nCount);
					}
					else {
						m_Label_ItemCount.text = string.Format("{0} / {1}", needCount, info.m_nCount);
					}
				}
			}
		}
	}
	
	//아이템 정보
	public long GetItemCode()
	{
		// Returns 0 until SetSlotItem has created the item.
		if( m_SlotItem_Item == null )
		{
			return 0;
		}
		
		return m_SlotItem_Item.GetitemCode();
	}
}
