/*
 * Three slot components for item and hero-token displays. The hero-token slot stores a slot
 * number, item code and count, draws the hero portrait for its token, and opens the omnipotence
 * exchange panel when clicked. The item slot shows the owned count for an item code. The
 * upgrade-material slot switches between an item view and a unit-upgrade view and refreshes the
 * unit's remaining time about once a second. In each slot, an item code of 0 means empty.
 */
using UnityEngine;

#region HeroToken 소지

public class UISlotItem_HeroToken : MonoBehaviour
{
	public GameObject	m_Group_Token;
	public UISprite		m_Sprite_Hero;
	public UILabel		m_Label_Count;

	private int 		m_SlotNumber;
	private long		m_ItemCode;
	private int			m_ItemCount;

	/// <summary>
	/// Only this method sets the slot number that OnButton_Click passes on; it also clears the code
	/// and count and hides the token group.
	/// </summary>
	public void SetCreate( int slotNumber )
	{
		this.m_SlotNumber			= slotNumber;
		this.m_ItemCode				= 0;
		this.m_ItemCount			= 0;
		this.m_Group_Token.SetActive( false );
	}

	public void SetData( long itemCode, int count )
	{
		this.m_ItemCode				= itemCode;
		this.m_ItemCount			= count;
		if( itemCode.Equals(0) == true )
			this.m_Group_Token.SetActive( false );
		else
		{
			this.m_Group_Token.SetActive( true );

			// The token code is converted to a hero code; the hero table then gives a model code,
			// and the model table gives the name used in the sprite. If either lookup fails, the
			// sprite keeps its previous name, but the count label is still updated.
			long heroCode		= CommonDefine.UI.Item.ConvertTokenToHero( this.m_ItemCode.ToString() );
			heroInfo heroInfo	= null;
			if( TableManager.Get().m_HeroInfoTable.GetData( heroCode, out heroInfo ) == true )
			{
				modelInfo modelInfo = null;
				if( TableManager.Get().m_ModelInfoTable.GetData( heroInfo.modelCode, out modelInfo ) == true )
				{
					this.m_Sprite_Hero.spriteName = string.Format( "Square_{0}", modelInfo.modelCodeName );
				}
			}

			this.m_Label_Count.text	= string.Format( "X{0}", this.m_ItemCount );
		}
	}

	public int GetSlotNumber()
	{
		return this.m_SlotNumber;
	}

	public long GetItemCode()
	{
		return this.m_ItemCode;
	}

	public int GetItemCount()
	{
		return this.m_ItemCount;
	}

	/// <summary>
	/// Changes only the count and label, not the item code, so a slot whose code is 0 stays hidden
	/// even when its count changes.
	/// </summary>
	public void AddItemCount( int count )
	{
		this.m_ItemCount += count;
		this.m_Label_Count.text	= string.Format( "X{0}", this.m_ItemCount );
	}

	public void OnButton_Click()
	{
		if( this.m_ItemCode.Equals(0) == true )
			return;

		// The lambda reads m_SlotNumber when the panel callback runs, not when the button is
		// pressed.
		UI.SetVisiblePanel<UIPanel_HeroOmnipotence_Change>( true, (panel) =>
		{
			if( panel != null )
                panel.SetExchangeToken_Minus( m_SlotNumber );
		} );
	}
}
#endregion

#region Item 소지

public class UISlotItem_Item : MonoBehaviour
{
	public UISprite		m_Sprite_Item				= null;
	public UISprite		m_Sprite_Frame				= null;
	public UISprite		m_Sprite_ItemBG				= null;
	public UILabel		m_Label_ItemCount			= null;

	private int			m_nItem_Type				= 0;			// 저장하는 Item의 타입
	private long		m_nItem_Code				= 0L;			// 저장하는 Item의 코드

	public void SetData( int type, long itemCode )
	{
		this.m_nItem_Type		= type;
		this.m_nItem_Code 		= itemCode;

		// A code of 0 hides the whole slot object, not just a child group. If the item is missing
		// from the received item data, the label keeps its previous text.
		if( itemCode.Equals(0) == true )
			this.gameObject.SetActive( false );
		else
		{
			this.gameObject.SetActive( true );

			RecvItemInfo recvInfo = DataManager.Instance.m_RecvItemData.GetItemInfo( itemCode );
			if( recvInfo != null )
			{
				this.m_Label_ItemCount.text			= recvInfo.m_nCount.ToString();
			}
		}
	}

	public int GetItemType()
	{
		return this.m_nItem_Type;
	}

	public long GetitemCode()
	{
		return this.m_nItem_Code;
	}
}
#endregion

#region UnitUpgradeMaterial 유닛업그레이드 슬롯아이템
public class UISlotItem_UnitUpgradeMaterial : MonoBehaviour
{
	#region Group

	public GameObject m_Group_Item;
	public GameObject m_Group_Unit;

	#endregion

	#region Item

	/// <summary>
	/// 아이템 데이터가 존재할 때 활성화
	/// </summary>
	public GameObject m_Object_Item;

	/// <summary>
	/// 아이템 데이터가 없을 때 활성화
	/// </summary>
	public GameObject m_Object_Item_Empty;

	/// <summary>
	/// 아이템 아이콘
	/// </summary>
	public UISprite m_Sprite_ItemIcon;

	/// <summary>
	/// 아이템 프레임
	/// </summary>
	public UISprite m_Sprite_ItemFrame;

	/// <summary>
	/// 아이템 배경
	/// </summary>
	public UISprite m_Sprite_ItemBG;

	/// <summary>
	/// 아이템 수량
	/// </summary>
	public UILabel m_Label_ItemPiece;

	#endregion

	#region Unit

	/// <summary>
	/// 유닛 업그레이드 데이터가 존재할 때 활성화
	/// </summary>
	public GameObject m_Object_Unit;

	/// <summary>
	/// 유닛 업그레이드 데이터가 없을 때 활성화
	/// </summary>
	public GameObject m_Object_Unit_Empty;

	/// <summary>
	/// 유닛 셀 프레임
	/// </summary>
	public UISprite m_Sprite_UnitFrame;

	/// <summary>
	/// 유닛 셀 이미지
	/// </summary>
	public UISprite m_Sprite_UnitIcon;

	/// <summary>
	/// 유닛 셀 배경
	/// </summary>
	public UISprite m_Sprite_UnitBG;

	/// <summary>
	/// 남은 시간 텍스트
	/// </summary>
	public UILabel m_Label_UnitTime;

	#endregion

	#region Unit 업그레이드 데이터

	/// <summary>
	/// 유닛 업그레이드 데이터
	/// </summary>
	private RecvUpgradeUnitInfo m_UpgradeUnit = null;

	#endregion

	#region Unity Event

	private float currTime;
	private void Update()
	{
		// currTime keeps counting across SetData calls and is reset to 0 instead of being reduced
		// by 1, so a tick at 1.02s discards the extra 0.02s.
		if (m_UpgradeUnit != null && m_UpgradeUnit.m_nTime >= 0D)
		{
			currTime += Time.deltaTime;

			//1초마다 시간을 재설정
			if (currTime >= 1.0f)
			{
				currTime = 0.0f;
				m_Label_UnitTime.text = m_UpgradeUnit.GetTime();
			}
		}
	}

	#endregion

	#region Unit 업그레이드 아이템 데이터 설정

	/// <summary>
	/// Item Data
	/// </summary>
	public void SetData_Item( long itemCode, int itmeCount )
	{
		//아이템
		m_UpgradeUnit = null;
		// m_UpgradeUnit was cleared just above, which stops Update from rewriting the time label
		// while the item view is shown.
		m_Group_Item.SetActive(true);
		m_Group_Unit.SetActive(false);

		if (itemCode.Equals(0))
		{
			m_Object_Item.SetActive(false);
			m_Object_Item_Empty.SetActive(false);
		}
		else
		{
			m_Object_Item.SetActive(true);
			m_Object_Item_Empty.SetActive(false);
		}
	}
	#endregion

	#region Unit 업그레이드 유닛 데이터 설정

	/// <summary>
	/// Unit Upgrade Data
	/// </summary>
	public void SetData_Unit(RecvUpgradeUnitInfo unitUpgradeInfo)
	{
		//유닛
		m_UpgradeUnit = unitUpgradeInfo;
		m_Group_Unit.SetActive(true);
		m_Group_Item.SetActive(false);

		if (m_UpgradeUnit != null)
		{
			// The upgrade entry's code is looked up in the received unit data. When the lookup
			// fails, or the entry is null, both unit objects are hidden, yet for a non-null entry
			// the timer in Update still runs.
			RecvUnitInfo recvUnitInfo = DataManager.Instance.m_RecvUnitData.GetRecvUnitInfo(m_UpgradeUnit.m_nCode);
			if (recvUnitInfo != null)
			{
				m_Object_Unit.SetActive(true);
				m_Object_Unit_Empty.SetActive(false);

				m_Sprite_UnitIcon.spriteName = recvUnitInfo.GetData_ModelCodeName();
				m_Label_UnitTime.text = m_UpgradeUnit.GetTime();
			}
			else
			{
				m_Object_Unit.SetActive(false);
				m_Object_Unit_Empty.SetActive(false);
			}
		}
		else
		{
			m_Object_Unit.SetActive(false);
			m_Object_Unit_Empty.SetActive(false);
		}
	}

	#endregion

}
#endregion
