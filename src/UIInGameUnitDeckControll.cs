/*
 * Builds the in-game unit deck as cards. Awake loads the card prefab, through an asset-bundle
 * callback or synchronously from Resources, and counts the load in bResourceLoaded. Update waits
 * for that load and for SetDeckSystem and SetManaSystem to have been called, then runs InitData
 * once. InitData creates one card per unit, sorts the cards by cost, reorders them as children to
 * match and lays out the grid. SetTweenPos then animates the cards up from y -148.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInGameUnitDeckControll : MonoBehaviour
{
    
	GameObject  objScrollParent;
    GameObject prefabCard;
    
    GameManaSystem m_ManaSystem     = null;

	/// <summary>
	/// Counts completed prefab loads; the cards are built only when this is exactly 1.
	/// </summary>
	int bResourceLoaded = 0;
	bool bLoaded = false;

	InGameDeckData m_DeckData = null;

	public UIGrid gridUnitCard; 
	public UIGrid gridUnitCardBG; 


	private List<UIDeckCardDrag> m_ListDeckCard = new List<UIDeckCardDrag>();

    void Awake()
    {
		GameObject Group_Unit_Scroll = UnityUtil.FindChildGameObject( this.gameObject, "Group_Unit_Scroll" );
		objScrollParent	= UnityUtil.FindChildGameObject( Group_Unit_Scroll, "Parent_Scroll_UnitList" );

        if( ResourceManager.Get().m_UseAssetBundle )
		{
			string strPath = "UI/";
			string filename = "UI_InGame_Card_Unit";
			AssetBundleManager.LoadGameObject( strPath, filename, ( GameObject asset ) => 
				{
					prefabCard = asset;
					bResourceLoaded++;
				} );
		}
		else
		{
			prefabCard = Resources.Load( "UI/UI_InGame_Card_Unit" ) as GameObject;
			bResourceLoaded++;
		}
    }

    // Use this for initialization
    void Start()
    {
		// Wide displays shift the deck 25 units left and narrow both grids' cells to 110.
		if (UnityUtil.GetDisplayType() == UnityUtil.DISPLAY_TYPE.WIDE_DISPLAY)
		{
			if (gridUnitCard != null && gridUnitCardBG != null)
			{
				Vector3 pos = this.transform.localPosition;
				pos.x -= 25;
				this.transform.localPosition = pos;

				gridUnitCard.cellWidth = 110;
				gridUnitCardBG.cellWidth = 110;

				gridUnitCard.Reposition();
				gridUnitCardBG.Reposition();
			}
		}			
    }

    void Update()
    {
		// Runs at most once; bLoaded blocks any rebuild after the first.
		if( bLoaded == false && bResourceLoaded == 1 )
		{
			if (m_DeckData != null && m_ManaSystem != null)
			{
				InitData(m_DeckData);
				bLoaded = true;
			}
		}
    }

	public void InitData(InGameDeckData data)
	{
		for( int i = 0; i < data.m_listUnit.Count; ++i )
		{
			GameObject card = GameObject.Instantiate( prefabCard, objScrollParent.transform, false ) as GameObject;
			card.name += i;
			UIDeckCardDrag temp = card.GetComponent( typeof( UIDeckCardDrag ) ) as UIDeckCardDrag;
			temp.SetData( data.m_listUnit[i], m_ManaSystem );
			m_ListDeckCard.Add( temp );
		}

		// List.Sort is not stable, so cards with equal cost may end up in any order.
		m_ListDeckCard.Sort( this.SortDeckCard );

		this.Sort();
	}

	/// <summary>
	/// Orders cards by ascending nCost.
	/// </summary>
	private int SortDeckCard(UIDeckCardDrag card1, UIDeckCardDrag card2)
	{	
		
		if(card1.nCost == card2.nCost)
		{
			return 0;
		}
		else if(card1.nCost > card2.nCost)
		{
			return 1;
		}
		else
		{
			return -1;		
		}
	}






	private TweenPosition	tp;
	public	void SetTweenPos()
	{
		for( int i = 0; i < m_ListDeckCard.Count; ++i )
		{
			tp = m_ListDeckCard[i].gameObject.GetComponent<TweenPosition>( );
			
			if( tp != null )
			{
				tp.to.x = m_ListDeckCard[i].gameObject.transform.localPosition.x;
				// Cards after index 7 (the ninth onward) get to.y -148, the same as from.y, so
				// only the first eight rise into place.
				if(i > 7)
				{
					tp.to.y = -148;
				}
				else
				{

					tp.to.y = m_ListDeckCard[i].gameObject.transform.localPosition.y;
				}
					
				tp.to.z = m_ListDeckCard[i].gameObject.transform.localPosition.z;

				tp.from.x = m_ListDeckCard[i].gameObject.transform.localPosition.x;
				tp.from.y = -148;
				tp.from.z = m_ListDeckCard[i].gameObject.transform.localPosition.z;
				// Each card starts 0.05 s after the one before: card 0 at 0.5 s, card 3 at 0.65 s.
				tp.delay = 0.5f + ( 0.05f * i );
				tp.duration = 0.5f;

				tp.ResetToBeginning();
				tp.PlayForward();
			}
		}							
		
	}

	public	void	Sort( )
	{
		// sort by siblingIndex
		for( int i = 0; i < m_ListDeckCard.Count; ++i )
		{
			// Sets each card's sibling index to its sorted position, so a grid that lays out by
			// child order shows the cards by cost.
			m_ListDeckCard[i].gameObject.transform.SetSiblingIndex( i );
		}

		( objScrollParent.GetComponent ( typeof ( UIGrid ) ) as UIGrid ).Reposition();
	}

	/// <summary>
	/// Only stores the data; the cards are built later in Update.
	/// </summary>
	public	void	SetDeckSystem( InGameDeckData data )
    {
		m_DeckData = data;
	}

    public void SetManaSystem( GameManaSystem manaSystem )
    {
        m_ManaSystem    = manaSystem;
    }
}
