/*
 * Binds up to three hero icon children, found as Button_Hero_Frame_1 to Button_Hero_Frame_3, to
 * the player's heroes in list order.
 */
using UnityEngine;

public class UIHeroIconMainManager : MonoBehaviour
{
    private UIHeroIconMain[] m_objChild = new UIHeroIconMain[3];
    private int nSlotNum = 3;

    void Awake ()
    {
        for( int i = 0; i < nSlotNum; ++i )
        {
            m_objChild[i] = UnityUtil.FindChildComponent<UIHeroIconMain>( gameObject, "Button_Hero_Frame_" + ( i + 1 ) );
        }
    }

    public void Init( HeroManageSystem heroManager )
    {
        for( int i = 0; i < nSlotNum; ++i )
        {
            // Slots past the hero count are hidden; for example, two heroes hide slot 3. Heroes
            // past the third get no slot, and Init never reactivates a hidden slot.
            if( i < heroManager.listPlayerHeroInfo.Count )
            {
                m_objChild[i].SetData( heroManager.listPlayerHeroInfo[i] );
            }
            else
            {
                m_objChild[i].gameObject.SetActive( false );
            }
        }
    }
}
