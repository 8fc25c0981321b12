/*
 * Shows a confirmation popup for buying one shop entry. OpenShopItem looks the code up in the
 * cash, diamond, honor and event shop tables, in that order, and builds a ShopItemInfo from the
 * first table that has it. Event shop entries then fill the package layout and the others fill the
 * single-item layout, each with an icon, description text, title and price. The caller's callback
 * is kept until OnButton_OK or OnButton_NO reports true or false and closes the panel. Each time
 * the panel is enabled, the scale-in tween on the background plays again.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class UIPanel_Message_Shop : UI_Panel
{

	public UITexture			m_Texture_Item_Icon;				// 아이템 아이콘
	public UITooltip_EquipIcon	m_Item_Info;						// 장비 정보
	public UITooltip_HeroIcon	m_Hero_Info;						// 호칭 정보
	public GameObject			m_Group_Item;						// 아이템 정보 그룹
	public GameObject			m_Group_Package;					// 패키지 정보 그룹
	public GameObject			m_Group_Money;						// 재화 정보 그룹
	public GameObject			m_Group_Equip;						// 장비 정보 그룹
	public UISprite				m_Sprite_PayIcon;					// 결제 아이콘
	public UILabel 				m_Label_Title_Item;					// 제목
	public UILabel 				m_Label_Name_Money;					// 그룹이름
	public UILabel 				m_Label_Name_Item;					// 아이템 이름
	public UILabel 				m_Label_Message_Item;				// 아이템 메세지
	public UILabel 				m_Label_Value_Item;					// 가격

	public UISprite				m_Sprite_PayIcon_Package;			// 패키지 버튼 아이콘
	public UITexture			m_Texture_Item_Package;				// 패키지 아이콘
	public UITooltip_EquipIcon	m_Item_Info_Package;				// 패키지 장비 정보
	public UITooltip_HeroIcon	m_Hero_Info_Package;				// 패키지 호칭 정보
	public UILabel				m_Label_Title_Package;				// 패키지 타이틀
	public UILabel				m_Label_Value_Package;				// 버튼 가격

	public GameObject			m_Group_Package_Info_1;				// 구매팩 정보 1
	public GameObject			m_Group_Package_Info_2;				// 구매팩 정보 2
	public GameObject			m_Group_Package_Info_3;				// 구매팩 정보 3
	public UILabel				m_Label_Package_Title_1;			// 구매팩 정보 1 제목
	public UILabel				m_Label_Package_Title_2;			// 구매팩 정보 2 제목
	public UILabel[]			m_Label_Package_1;					// 구매팩 정보 1
	public UILabel[]			m_Label_Package_2;					// 구매팩 정보 2
	public UILabel[]			m_Label_Package_3;					// 구매팩 정보 3
	/// <summary>
	/// Entry i is shown or hidden together with m_Label_Package_3[i], so it needs at least as many
	/// elements as that label array.
	/// </summary>
	public GameObject[]			m_Sprite_Package_3;					// 구매팩 정보 3
	public UIGrid				m_Grid_Package_3;					// 구매팩 정보 3
	/// <summary>
	/// Visible list-3 labels are reparented here, and unused ones are moved under
	/// m_Transform_Package_3_Temp.
	/// </summary>
	public Transform			m_Transform_Package_3;				// 구매팩 정보 3
	public Transform			m_Transform_Package_3_Temp;			// 구매팩 정보 3

	public TweenScale			m_TweenScale_BG;

	/// <summary>
	/// Set by OpenShopItem, then called at most once by OK or NO and cleared.
	/// </summary>
	UnityEngine.Events.UnityAction<bool> m_Callback = null;
	bool m_isInvalidateState = false;

	protected override void OnAwake()
	{
		// Registers the panel with UI once on awake and sets up its fade.
		UI.AddPanel(this);
		EnableFade( 0.2f, 0.0f );
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;

		// Refreshes only while visible; a hidden panel just keeps the flag set.
		if( IsVisible( ) == true )
		{
			RefreshSetting();
		}
	}

	void OnEnable()
	{
		// Clears the flag before invalidating, so each enabling starts from a fresh state, then
		// restarts the pop-in tween.
		m_isInvalidateState = false;

		Invalidate();

		StartAnimation();
	}

	
	public void StartAnimation()
	{
		m_TweenScale_BG.enabled = true;
		// Rewinds to the first frame before playing forward, so the tween runs in full every time,
		// even if an earlier run stopped midway.
		m_TweenScale_BG.ResetToBeginning();
		m_TweenScale_BG.Play(true);
	}


	void RefreshSetting()
	{
	}

	public void OpenShopItem(long shopCode, UnityEngine.Events.UnityAction<bool> callback = null)
	{
		// Stored before the lookup, so even an unknown code keeps the callback, and OK or NO still
		// report to it.
		m_Callback = callback;

		UIListItem_ShopCellData.ShopItemInfo info = null;
		bool isPackage = false;

		// A code found in an earlier table wins, and later tables are not read.
		cShopInfo cashShopinfo;
		if (TableManager.Get().m_CashShopInfoTable.GetData( shopCode, out cashShopinfo ))
		{
			info = new UIListItem_ShopCellData.ShopItemInfo(cashShopinfo);
		}

		if (info == null)
		{
			dShopInfo dShopinfo;
			if (TableManager.Get().m_DiamondShopInfoTable.GetData( shopCode, out dShopinfo ))
			{
				info = new UIListItem_ShopCellData.ShopItemInfo(dShopinfo);
			}
		}
		

		if (info == null)
		{
			hShopInfo hShopinfo;
			if (TableManager.Get().m_HonorShopInfoTable.GetData( shopCode, out hShopinfo ))
			{
				info = new UIListItem_ShopCellData.ShopItemInfo(hShopinfo);
			}
		}

		if (info == null)
		{
			sShopInfo sShopinfo;

			if (TableManager.Get().m_EventShopInfo.GetData( shopCode, out sShopinfo ))
			{
				// Only an event shop entry uses the package layout.
				isPackage = true;
				info = new UIListItem_ShopCellData.ShopItemInfo(sShopinfo);
			}
		}

		// If no table has the code, nothing else on the panel changes and it keeps whatever the
		// previous call showed.
		if (info != null)
		{
			// Localized shop text for the code; desc and desc2 feed the description labels and are
			// split on '^' in the package layout.
			LanguageString strData = LocalizationManager.Instance.GetTextAllValue(info.code, LanguageDefine.Type.Shop);

			if(isPackage == true)
			{
				System.Text.StringBuilder field_mesh = new System.Text.StringBuilder();

				// icon_type picks which of the texture, equip tooltip or hero tooltip shows. Any
				// other value leaves the groups as the previous call set them, but title and price
				// are still updated.
				if(info.icon_type.Equals("texture"))
				{
					m_Group_Item.SetActive(false);
					m_Group_Package.SetActive(true);

					// Uses common string 749 as a format, with info.limit as its argument.
					m_Label_Package_Title_2.text = string.Format(LocalizationManager.Instance.GetTextValue( 749, LanguageDefine.Type.Common, LanguageDefine.StringType.name ), info.limit);

					// dailyDue uses the two-list layout (groups 1 and 2); any other reset type
					// uses the single list in group 3.
					if(info.limitReset.Equals("dailyDue"))
					{
						m_Group_Package_Info_1.SetActive(true);
						m_Group_Package_Info_2.SetActive(true);
						m_Group_Package_Info_3.SetActive(false);

						string[] arrayData = strData.desc.Split('^');
						string[] arrayData2 = strData.desc2.Split('^');
						
						// Each label shows one '^'-separated part and surplus labels are hidden.
						// Parts beyond the label count are dropped. Example: desc "A^B" with four
						// labels shows A and B and hides labels 2 and 3.
						for(int i = 0; i < m_Label_Package_1.Length; i++)
						{
							if(i < arrayData.Length)
							{
								m_Label_Package_1[i].gameObject.SetActive(true);
								m_Label_Package_1[i].text = arrayData[i];
							}
							else
							{
								m_Label_Package_1[i].gameObject.SetActive(false);
							}
						}

						for(int i = 0; i < m_Label_Package_2.Length; i++)
						{
							if(i < arrayData2.Length)
							{
								m_Label_Package_2[i].gameObject.SetActive(true);
								m_Label_Package_2[i].text = arrayData2[i];
							}
							else
							{
								m_Label_Package_2[i].gameObject.SetActive(false);
							}
						}
					}
					else
					{
						m_Group_Package_Info_1.SetActive(false);
						m_Group_Package_Info_2.SetActive(false);
						m_Group_Package_Info_3.SetActive(true);

						string[] arrayData = strData.desc.Split('^');

						for(int i = 0; i < m_Label_Package_3.Length; i++)
						{
							if(i < arrayData.Length)
							{
								m_Label_Package_3[i].gameObject.SetActive(true);
								m_Label_Package_3[i].text = arrayData[i];

								// A part starting with '(' is shown without the sprite beside it;
								// every other part shows it.
								if(arrayData[i].Substring(0, 1) == "(")
								{
									m_Sprite_Package_3[i].SetActive(false);
								}
								else
								{
									m_Sprite_Package_3[i].SetActive(true);
								}


								// Shown labels go under m_Transform_Package_3 and hidden ones
								// under the temp transform, so only the used labels are children
								// of the listing transform.
								m_Label_Package_3[i].transform.parent = m_Transform_Package_3;
							}
							else
							{
								m_Label_Package_3[i].transform.parent = m_Transform_Package_3_Temp;
								m_Label_Package_3[i].gameObject.SetActive(false);
							}
						}
						// Enabled only after every label is reparented, so the grid works with the
						// final set of children.
						m_Grid_Package_3.enabled = true;
					}

					m_Texture_Item_Package.gameObject.SetActive(true);
					m_Item_Info_Package.gameObject.SetActive(false);
					m_Hero_Info_Package.gameObject.SetActive(false);

					
					field_mesh = new System.Text.StringBuilder();

					// Without asset bundles the icon is loaded from Resources under
					// Texture/Texture/; with bundles, icon_name alone is the key. Example:
					// icon_name X becomes "Texture/Texture/X" or just "X".
					if(ResourceManager.Get().m_UseAssetBundle == false)
					{
						field_mesh.Append("Texture/Texture/");
					}

					field_mesh.Append(info.icon_name);

					if(ResourceManager.Get().m_UseAssetBundle == true)
					{
						// Asynchronous: the texture is assigned in the callback, possibly after
						// this method returns, and MakePixelPerfect then sizes the widget to it.
						AssetBundleManager.LoadTexture(field_mesh.ToString(),
							delegate(Texture tex)
							{
								m_Texture_Item_Package.mainTexture = tex;
								m_Texture_Item_Package.MakePixelPerfect();
							}
						);	
					}
					else
					{
						// Loaded synchronously; the cast yields null when the asset is missing or
						// is not a texture.
						Texture texture = Resources.Load(field_mesh.ToString()) as Texture;
						
						m_Texture_Item_Package.mainTexture = texture;
						m_Texture_Item_Package.MakePixelPerfect();
					}
				}
				else if(info.icon_type.Equals("item"))
				{
					m_Group_Item.SetActive(false);
					m_Group_Package.SetActive(true);
					
					m_Texture_Item_Package.gameObject.SetActive(false);
					m_Item_Info_Package.gameObject.SetActive(true);
					m_Hero_Info_Package.gameObject.SetActive(false);

					m_Group_Package_Info_1.SetActive(true);
					m_Group_Package_Info_2.SetActive(true);
					m_Group_Package_Info_3.SetActive(false);

					string[] arrayData = strData.desc.Split('^');
					string[] arrayData2 = strData.desc2.Split('^');
					
					for(int i = 0; i < m_Label_Package_1.Length; i++)
					{
						if(i < arrayData.Length)
						{
							m_Label_Package_1[i].gameObject.SetActive(true);
							m_Label_Package_1[i].text = arrayData[i];
						}
						else
						{
							m_Label_Package_1[i].gameObject.SetActive(false);
						}
					}

					for(int i = 0; i < m_Label_Package_2.Length; i++)
					{
						if(i < arrayData2.Length)
						{
							m_Label_Package_2[i].gameObject.SetActive(true);
							m_Label_Package_2[i].text = arrayData2[i];
						}
						else
						{
							m_Label_Package_2[i].gameObject.SetActive(false);
						}
					}

					// The first reward entry picks the equipment shown. If that code is not in the
					// equip table, the tooltip is filled from 0 and icon_name instead.
					long rewardCode = info.reward[0].lValue;
					equipInfo equipdata;
					if (TableManager.Get().m_EquipInfoTable.GetData( rewardCode, out equipdata ))
					{
						m_Item_Info_Package.SetData(equipdata);
					}
					else
					{
						m_Item_Info_Package.SetData(0, info.icon_name);
					}
				}
				else if(info.icon_type.Equals("hero"))
				{
					m_Group_Item.SetActive(false);
					m_Group_Package.SetActive(true);
					
					m_Texture_Item_Package.gameObject.SetActive(false);
					m_Item_Info_Package.gameObject.SetActive(false);
					m_Hero_Info_Package.gameObject.SetActive(true);
						
					m_Group_Package_Info_1.SetActive(false);
					m_Group_Package_Info_2.SetActive(false);
					m_Group_Package_Info_3.SetActive(true);

					string[] arrayData = strData.desc.Split('^');

					for(int i = 0; i < m_Label_Package_3.Length; i++)
					{
						if(i < arrayData.Length)
						{
							m_Label_Package_3[i].gameObject.SetActive(true);
							m_Label_Package_3[i].text = arrayData[i];

							if(arrayData[i].Substring(0, 1) == "(")
							{
								m_Sprite_Package_3[i].SetActive(false);
							}
							else
							{
								m_Sprite_Package_3[i].SetActive(true);
							}

							m_Label_Package_3[i].transform.parent = m_Transform_Package_3;
						}
						else
						{
							m_Label_Package_3[i].transform.parent = m_Transform_Package_3_Temp;
							m_Label_Package_3[i].gameObject.SetActive(false);
						}
					}
					m_Grid_Package_3.enabled = true;

					// lValue is the hero code and nValue goes to the tooltip as the time. If the
					// hero is not found, the tooltip keeps its earlier data.
					long rewardCode = info.reward[0].lValue;
					int time = info.reward[0].nValue;
					heroInfo data;
					if (TableManager.Get().m_HeroInfoTable.GetData( rewardCode, out data ))
					{
						m_Hero_Info_Package.SetData(data, time);
					}
				}
				else if(info.icon_type.Equals("herotoken"))
				{
					m_Group_Item.SetActive(false);
					m_Group_Package.SetActive(true);
					
					m_Texture_Item_Package.gameObject.SetActive(false);
					m_Item_Info_Package.gameObject.SetActive(false);
					m_Hero_Info_Package.gameObject.SetActive(true);
						
					m_Group_Package_Info_1.SetActive(false);
					m_Group_Package_Info_2.SetActive(false);
					m_Group_Package_Info_3.SetActive(true);
					
					string[] arrayData = strData.desc.Split('^');
					
					for(int i = 0; i < m_Label_Package_3.Length; i++)
					{
						if(i < arrayData.Length)
						{
							m_Label_Package_3[i].gameObject.SetActive(true);
							m_Label_Package_3[i].text = arrayData[i];
							
							if(arrayData[i].Substring(0, 1) == "(")
							{
								m_Sprite_Package_3[i].SetActive(false);
							}
							else
							{
								m_Sprite_Package_3[i].SetActive(true);
							}
							
							m_Label_Package_3[i].transform.parent = m_Transform_Package_3;
						}
						else
						{
							m_Label_Package_3[i].transform.parent = m_Transform_Package_3_Temp;
							m_Label_Package_3[i].gameObject.SetActive(false);
						}
					}
					m_Grid_Package_3.enabled = true;
					
					long rewardCode = info.reward[0].lValue;
					int time = info.reward[0].nValue;

					// Token codes are turned into a hero code through their string form before the
					// hero lookup.
					long HeroCode = CommonDefine.UI.Item.ConvertTokenToHero(rewardCode.ToString());
					
					heroInfo data;
					if (TableManager.Get().m_HeroInfoTable.GetData( HeroCode, out data ))
					{
						m_Hero_Info_Package.SetData(data, time);
					}
				}

				m_Label_Title_Package.text = LocalizationManager.Instance.GetTextValue(info.code, LanguageDefine.Type.Shop, LanguageDefine.StringType.name);

				// pay_type chooses the price display; any other value leaves the previous price
				// text and icon state.
				if(info.pay_type.Equals("cash"))
				{
					// Cleared first, so a missing purchaser leaves an empty price rather than an
					// old one. Cash prices come from the store by gpID and show no currency icon.
					m_Label_Value_Package.text = string.Empty;

					if(InAppPurchaser.Get() != null)
					{
						m_Label_Value_Package.text = InAppPurchaser.Get().GetPriceString(info.gpID);
					}

					m_Sprite_PayIcon_Package.gameObject.SetActive(false);
				}
				else if(info.pay_type.Equals("diamond"))
				{
					m_Label_Value_Package.text = string.Format("{0}",info.price.ToString());

					m_Sprite_PayIcon_Package.gameObject.SetActive(true);
					m_Sprite_PayIcon_Package.spriteName = "Lobby_top_cash_diamond";
				}
				else if(info.pay_type.Equals("honor"))
				{
					m_Label_Value_Package.text = string.Format("{0}",info.price);

					m_Sprite_PayIcon_Package.gameObject.SetActive(true);
					m_Sprite_PayIcon_Package.spriteName = "Shop_Honor";
				}
			}
			else
			{
				System.Text.StringBuilder field_mesh = new System.Text.StringBuilder();

				// In the single-item layout, texture icons use the money group with desc as the
				// name. The other icon types use the equip group, with desc2 as the name and desc
				// as the message.
				if(info.icon_type.Equals("texture"))
				{
					m_Group_Item.SetActive(true);
					m_Group_Package.SetActive(false);
					m_Group_Money.SetActive(true);
					m_Group_Equip.SetActive(false);

					m_Label_Name_Money.text = strData.desc;

					field_mesh = new System.Text.StringBuilder();

					if(ResourceManager.Get().m_UseAssetBundle == false)
					{
						field_mesh.Append("Texture/Texture/");
					}

					field_mesh.Append(info.icon_name);

					if(ResourceManager.Get().m_UseAssetBundle == true)
					{
						AssetBundleManager.LoadTexture(field_mesh.ToString(),
							delegate(Texture tex)
							{
								m_Texture_Item_Icon.mainTexture = tex;
								m_Texture_Item_Icon.MakePixelPerfect();
							}
						);	
					}
					else
					{
						Texture texture = Resources.Load(field_mesh.ToString()) as Texture;
						
						m_Texture_Item_Icon.mainTexture = texture;
						m_Texture_Item_Icon.MakePixelPerfect();
					}
				}
				else if(info.icon_type.Equals("item"))
				{
					m_Group_Item.SetActive(true);
					m_Group_Package.SetActive(false);
					m_Group_Money.SetActive(false);
					m_Group_Equip.SetActive(true);

					m_Item_Info.gameObject.SetActive(true);
					m_Hero_Info.gameObject.SetActive(false);

					m_Label_Name_Item.text = strData.desc2;
					m_Label_Message_Item.text = strData.desc;

					long rewardCode = info.reward[0].lValue;
					equipInfo data;
					if (TableManager.Get().m_EquipInfoTable.GetData( rewardCode, out data ))
					{
						m_Item_Info.SetData(data);
					}
					else
					{
						m_Item_Info.SetData(0, info.icon_name);
					}
				}
				else if(info.icon_type.Equals("hero"))
				{
					m_Group_Item.SetActive(true);
					m_Group_Package.SetActive(false);
					m_Group_Money.SetActive(false);
					m_Group_Equip.SetActive(true);

					m_Item_Info.gameObject.SetActive(false);
					m_Hero_Info.gameObject.SetActive(true);

					m_Label_Name_Item.text = strData.desc2;
					m_Label_Message_Item.text = strData.desc;

					long rewardCode = info.reward[0].lValue;
					int time = info.reward[0].nValue;
					heroInfo data;
					if (TableManager.Get().m_HeroInfoTable.GetData( rewardCode, out data ))
					{
						m_Hero_Info.SetData(data, time);
					}
				}
				else if(info.icon_type.Equals("herotoken"))
				{
					m_Group_Item.SetActive(true);
					m_Group_Package.SetActive(false);
					m_Group_Money.SetActive(false);
					m_Group_Equip.SetActive(true);
					
					m_Item_Info.gameObject.SetActive(false);
					m_Hero_Info.gameObject.SetActive(true);
					
					m_Label_Name_Item.text = strData.desc2;
					m_Label_Message_Item.text = strData.desc;
					
					long rewardCode = info.reward[0].lValue;
					int time = info.reward[0].nValue;

					long HeroCode = CommonDefine.UI.Item.ConvertTokenToHero(rewardCode.ToString());
					
					heroInfo data;
					if (TableManager.Get().m_HeroInfoTable.GetData( HeroCode, out data ))
					{
						m_Hero_Info.SetData(data, time);
					}
				}

				m_Label_Title_Item.text = LocalizationManager.Instance.GetTextValue(info.code, LanguageDefine.Type.Shop, LanguageDefine.StringType.name);

				if(info.pay_type.Equals("cash"))
				{
					m_Label_Value_Item.text = string.Empty;

					if(InAppPurchaser.Get() != null)
					{
						m_Label_Value_Item.text = InAppPurchaser.Get().GetPriceString(info.gpID);
					}

					// The price label sits at x 0 when no icon shows and moves to x 15 beside the
					// diamond or honor icon; the package layout never moves its label.
					m_Label_Value_Item.transform.localPosition = new Vector3(0, 0, 0);
					m_Sprite_PayIcon.gameObject.SetActive(false);
				}
				else if(info.pay_type.Equals("diamond"))
				{
					m_Label_Value_Item.transform.localPosition = new Vector3(15, 0, 0);
					m_Label_Value_Item.text = string.Format("{0}",info.price.ToString());

					m_Sprite_PayIcon.gameObject.SetActive(true);
					m_Sprite_PayIcon.spriteName = "Lobby_top_cash_diamond";
				}
				else if(info.pay_type.Equals("honor"))
				{
					m_Label_Value_Item.transform.localPosition = new Vector3(15, 0, 0);
					m_Label_Value_Item.text = string.Format("{0}",info.price);

					m_Sprite_PayIcon.gameObject.SetActive(true);
					m_Sprite_PayIcon.spriteName = "Shop_Honor";
				}
			}
		}
	}

	public void OnButton_OK()
	{
		// The callback is cleared after one call, so a repeated click cannot report twice; the
		// panel closes whether or not a callback was set.
		if (m_Callback != null)
		{
			m_Callback(true);
			m_Callback = null;
		}
		OnButtonClose();
	}
	
	public void OnButton_NO()
	{
		// Reports false for a decline, with the same one-shot clearing and closing as OnButton_OK.
		if (m_Callback != null)
		{
			m_Callback(false);
			m_Callback = null;
		}
		OnButtonClose();
	}

}
