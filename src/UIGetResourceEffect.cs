/*
 * Animates a set of resource icons that fly from a start anchor toward an end anchor and fade out
 * one after another. OnEnable hides every icon. SetEffect then picks the coin or elixir sprite and
 * restarts one position tween and one alpha tween for each icon, staggered by index. The icon,
 * position-tween and alpha-tween arrays are matched by index, so both tween arrays must be at
 * least as long as the icon array.
 */
using UnityEngine;

// 획득한 재화 표시 이펙트

public class UIGetResourceEffect : MonoBehaviour
{
	public Transform m_Transform_Start_Target;
	public Transform m_Transform_End_Target;
	public UISprite[] m_ResourceIcon;
	public TweenPosition[] m_TweenPos_Icon;
	public TweenAlpha[] m_TweenApha_Icon;

	// 보내줄 위치 (여기서 각 아이콘 연출처리로 넘어갈때 위치를 세팅해줌)
	public Vector3 m_Start_Pos_Gold = Vector3.zero;
	/// <summary>
	/// Of the gold fields only the z values are read; gold x and y come from the anchor transforms
	/// plus fixed offsets.
	/// </summary>
	public Vector3 m_End_Pos_Gold = Vector3.zero;
	public Vector3 m_Start_Pos_Elixir = Vector3.zero;
	public Vector3 m_End_Pos_Elixir = Vector3.zero;

	public void OnEnable()
	{
		// 모든 이펙트 투명처리
		for( int i = 0 ;  i < this.m_ResourceIcon.Length ; ++i )
		{
			this.m_ResourceIcon[i].alpha = 0f;
		}
	}

	/// <summary>
	/// Type 1 selects gold and any other value selects elixir. Position tweens start i*0.1s apart
	/// and alpha tweens i*0.2s apart, so icon 2 starts moving at 0.2s and fades from 1 to 0 between
	/// 0.4s and 0.5s.
	/// </summary>
	public void SetEffect( int type )
	{
		if( type == 1 ) // 골드
		{
			for( int i = 0 ; i < this.m_ResourceIcon.Length ; ++i )
			{
				this.m_ResourceIcon[i].spriteName = "Lobby_top_cahs_coin";
				this.m_ResourceIcon[i].width = 80;
				this.m_ResourceIcon[i].height = 80;
				this.m_TweenPos_Icon[i].enabled = true;
				this.m_TweenPos_Icon[i].delay = i * 0.1f;
				this.m_TweenPos_Icon[i].from = new Vector3( this.m_Transform_Start_Target.localPosition.x - 60f, this.m_Transform_Start_Target.localPosition.y - 146, this.m_Start_Pos_Gold.z );
				this.m_TweenPos_Icon[i].to = new Vector3( this.m_Transform_End_Target.localPosition.x - 607f , this.m_Transform_End_Target.localPosition.y - 28, this.m_End_Pos_Gold.z );
				this.m_TweenPos_Icon[i].duration = 0.3f;
				this.m_TweenPos_Icon[i].ResetToBeginning();
				this.m_TweenPos_Icon[i].Play(true);

				this.m_TweenApha_Icon[i].enabled = true;
				this.m_TweenApha_Icon[i].delay = i * 0.2f;
				this.m_TweenApha_Icon[i].from = 1f;
				this.m_TweenApha_Icon[i].to = 0f;
				this.m_TweenApha_Icon[i].duration = 0.1f;
				this.m_TweenApha_Icon[i].ResetToBeginning();
				this.m_TweenApha_Icon[i].Play(true);
			}
		}
		else // 엘릭서
		{
			for( int i = 0 ; i < this.m_ResourceIcon.Length ; ++i )
			{
				this.m_ResourceIcon[i].spriteName = "Lobby_top_cash_Elixir";
				this.m_ResourceIcon[i].width = 80;
				this.m_ResourceIcon[i].height = 80;
				this.m_TweenPos_Icon[i].enabled = true;
				this.m_TweenPos_Icon[i].delay = i * 0.1f;
				// Unlike the gold branch, only the anchors' x is used here; y and z come from the
				// elixir fields.
				this.m_TweenPos_Icon[i].from = new Vector3( this.m_Transform_Start_Target.localPosition.x, this.m_Start_Pos_Elixir.y, this.m_Start_Pos_Elixir.z ) ;
				this.m_TweenPos_Icon[i].to = new Vector3( this.m_Transform_End_Target.localPosition.x, this.m_End_Pos_Elixir.y, this.m_End_Pos_Elixir.z ) ;
				this.m_TweenPos_Icon[i].duration = 0.3f;
				this.m_TweenPos_Icon[i].ResetToBeginning();
				this.m_TweenPos_Icon[i].Play(true);

				this.m_TweenApha_Icon[i].enabled = true;
				this.m_TweenApha_Icon[i].delay = i * 0.2f;
				this.m_TweenApha_Icon[i].from = 1f;
				this.m_TweenApha_Icon[i].to = 0f;
				this.m_TweenApha_Icon[i].duration = 0.1f;
				this.m_TweenApha_Icon[i].ResetToBeginning();
				this.m_TweenApha_Icon[i].Play(true);
			}
		}
	}
}
