/*
 * Shows one selectable guild mark in a reusable list. UpdateData shows the selection board from
 * the cell data and names the sprite by the two-digit code, so code 3 gives "Guild_mark_03".
 * Pressing the row passes that code to the user info panel's Select_GuildMark.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIListItem_GuildMark : UIReuseScrollViewCell
{
	public UISprite m_Sprite_Icon; // 길드 아이콘
	public GameObject m_Group_Select; // 선택 보드

	private UIListItem_GuildMarkCellData m_Item;

	public override void UpdateData( IReuseCellData CellData )
	{
		m_Item = CellData as UIListItem_GuildMarkCellData;
		if( m_Item == null )
			return;

		m_Group_Select.SetActive( m_Item.m_Select );
		string iconSpriteName = string.Format( "Guild_mark_{0}", m_Item.code.ToString( "00" ) );
		m_Sprite_Icon.spriteName = iconSpriteName;
	}

	// 선택
	public void OnButton_Select()
	{
		UI.GetPanel<UIPanel_UserInfoWorld>( ( panel ) => {
			// m_Item stays null if the last cell data was of another type, and then a press does
			// nothing.
			if ( panel != null && m_Item != null )
			{
				panel.Select_GuildMark(m_Item.code);
			}
		} );
	}
}

public class UIListItem_GuildMarkCellData : IReuseCellData
{
	public int m_Index;
	public bool m_Select;
	public int code = 1;

	public UIListItem_GuildMarkCellData( int index, int code, bool select)
	{
		m_Index = index;
		this.code = code;
		m_Select = select;
	}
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
}
