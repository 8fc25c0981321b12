/*
 * Shows one hero-token item in a reusable scroll-list cell used by the hero enchant panel and the
 * omnipotent-piece exchange panel. UpdateData stores the cell data, and SetData shows either an
 * empty state, the essence group for item code 105, or a token portrait found through the hero and
 * model tables. SetData also marks tokens that do not belong to the hero selected in the enchant
 * panel. SetData(string) instead shows the cell as a single material item and sets a flag that
 * makes UseToken pull the token back from the enchant slot instead of pushing it in. The exchange
 * handlers act only while the exchange panel is visible, and they check the held count minus the
 * tokens already in use.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Linq.Expressions;
using Debug = UnityEngine.Debug;

//--------------------------------------------------------------------
// 메인 스트립트
//--------------------------------------------------------------------
public class UIListItem_HeroToken : UIReuseScrollViewCell
{
    /// <summary>
    /// SetData shows m_Group_Essence for item code 105 and m_Group_Token for other tokens with a
    /// count above zero.
    /// </summary>
    public GameObject m_Group_Token;
    public GameObject m_Group_Essence;
    public UISprite m_Sprite_Hero;
    public UILabel m_Label_Count;
    public GameObject m_Object_None;
    public UILabel m_Label_EssenceCount;

    /// <summary>
    /// Last cell data received. It is null after data of another type, and then every handler
    /// returns without acting.
    /// </summary>
    private UIListItem_HeroTokenCellData m_Item;
    /// <summary>
    /// Hero selected in the enchant panel, fetched again each time SetData handles an ordinary
    /// token.
    /// </summary>
    private RecvHeroInfo m_HeroData;
    /// <summary>
    /// Set by SetData(string) to mark the cell as a material item. SetData() clears it only in the
    /// ordinary-token branch.
    /// </summary>
    private bool m_MaterialItem;

    //--------------------------------------------------------------------
    // 데이터 갱신
    public override void UpdateData(IReuseCellData CellData)
    {
        // Assigned before the type check, so data of another type clears the stored item instead
        // of keeping the old one.
        m_Item = CellData as UIListItem_HeroTokenCellData;
        if (m_Item == null)
        {
            return;
        }

        SetData();
    }

    private void SetData()
    {
        if (m_Item == null)
        {
            return;
        }

        // With no token, the None mark is shown, the portrait is hidden and the count reads X0.
        if (m_Item.m_HeroToken == null)
        {
            m_Object_None.SetActive(true);
            m_Sprite_Hero.gameObject.SetActive(false);
            m_Label_Count.text = "X0";
        }
        else
        {
            // Code 105 is handled as the essence item. Only its count label is updated; the
            // portrait and None mark are left as they were.
            if (m_Item.m_HeroToken.m_nCode.Equals(105L)) // 만능 조각이라면
            {
                m_Group_Token.SetActive(false);
                m_Group_Essence.SetActive(true);
                m_Label_EssenceCount.text = string.Format("X{0}", m_Item.m_HeroToken.m_nCount);
            }
            else
            {
                m_Sprite_Hero.gameObject.SetActive(true);
                m_Group_Essence.SetActive(false);
                // With a count of zero or less, m_Group_Token keeps whatever state it had.
                if (m_Item.m_HeroToken.m_nCount > 0)
                {
                    m_Group_Token.SetActive(true);
                }

                m_MaterialItem = false;
                m_Label_Count.text = string.Format("X{0}", m_Item.m_HeroToken.m_nCount);

                // The token code goes through its string form to get a hero code. The portrait
                // changes only when both the hero and model lookups succeed; otherwise the earlier
                // sprite stays.
                long heroCode = CommonDefine.UI.Item.ConvertTokenToHero(m_Item.m_HeroToken.m_nCode.ToString());

                heroInfo hero;
                if (TableManager.Get().m_HeroInfoTable.GetData(heroCode, out hero) == true)
                {
                    modelInfo model;
                    if (TableManager.Get().m_ModelInfoTable.GetData(hero.modelCode, out model) == true)
                    {
                        m_Sprite_Hero.spriteName = string.Format("Square_{0}", model.modelCodeName);
                    }
                }

                // The None mark is shown when the selected hero's token code differs from this
                // token and hidden when they match.
                UI.GetPanel<UIPanel_HeroEnchant>(
                    (UIPanel_HeroEnchant panel) =>
                    {
                        if (panel != null)
                        {
                            // 자신의 용이랑 토큰의 용이랑 다르면 비활성화
                            m_HeroData = panel.GetSelectHero();

                            if (m_HeroData.GetData_TokenCode().Equals(m_Item.m_HeroToken.m_nCode))
                            {
                                m_Object_None.SetActive(false);
                            }
                            else
                            {
                                m_Object_None.SetActive(true);
                            }
                        }
                    }
                    );
            }
        }
    }

    /// <summary>
    /// Copies the sprite's rectangle out of its atlas into a new RGBA32 texture. GetPixel needs the
    /// atlas texture to be readable. With noneAlpha, fully transparent pixels become opaque white.
    /// </summary>
    public Texture2D UISpriteToTexture(UISprite targetSpr, bool noneAlpha = false)
    {
        int width = targetSpr.GetAtlasSprite().width;
        int height = targetSpr.GetAtlasSprite().height;
        int posX = targetSpr.GetAtlasSprite().x;
        int posY = targetSpr.GetAtlasSprite().y;

        Texture2D newTex = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Texture2D oldTex = (Texture2D)targetSpr.atlas.texture;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // The source row is flipped because the sprite's y is measured from the top while
                // texture pixels count from the bottom. For example, with an atlas height of 1024,
                // sprite y of 100 and height of 64, rows are read starting at 1024 - (64 + 100) =
                // 860.
                Color col = oldTex.GetPixel(x + posX, y + (targetSpr.atlas.texture.height - (height + posY)));
                if (noneAlpha == true && col.a == 0f)
                {
                    col.r = col.g = col.b = col.a = 1;
                }
                newTex.SetPixel(x, y, col);
            }
        }
        newTex.EncodeToPNG();
        newTex.Apply();
        return newTex;
    }

    /// <summary>
    /// Shows the cell as one material item with a fixed count of X1. This turns on m_MaterialItem,
    /// which UseToken checks, and activates the object.
    /// </summary>
    public void SetData(string modelCodeName)
    {
        m_MaterialItem = true;
        m_Group_Token.SetActive(true);
        m_Label_Count.text = "X1";

        m_Sprite_Hero.spriteName = string.Format("Square_{0}", modelCodeName);
        m_Object_None.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the stored count minus the count given, without changing the stored count. For
    /// example, 10 held with 3 given shows X7.
    /// </summary>
    public void RefreshItemCount(int count)
    {
        if (m_Item == null)
        {
            return;
        }

        if (m_Item.m_HeroToken == null)
        {
            return;
        }

        m_Label_Count.text = string.Format("X{0}", m_Item.m_HeroToken.m_nCount - count);
    }

    /// <summary>
    /// A material item is pulled back from the enchant slot, and its cell is hidden. Otherwise the
    /// token must match the selected hero and have some left after the tokens already in use before
    /// it is pushed into the slot.
    /// </summary>
    void UseToken()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        UI.GetPanel<UIPanel_HeroEnchant>(
                (UIPanel_HeroEnchant panel) =>
                {
                    if (panel != null)
                    {
                        if (m_MaterialItem == true)
                        {
                            panel.SlotPullHeroToken();
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            if (m_Item == null)
                            {
                                return;
                            }

                            if (m_Item.m_HeroToken == null)
                            {
                                return;
                            }

                            if (panel.GetSelectHero().GetData_TokenCode().Equals(m_Item.m_HeroToken.m_nCode) == false)
                            {
                                UI.OpenMessageBox(10000, 20081, true);
                                return;
                            }

                            int useCount = panel.GetUseTokenCount();

                            // Remaining tokens are the held count minus the panel's in-use count.
                            // For example, 5 held with 5 in use leaves 0, which is refused.
                            if ((m_Item.m_HeroToken.m_nCount - useCount) <= 0)
                            {
                                UI.OpenMessageBox(10000, 330, true);
                                return;
                            }

                            // 조각 슬롯에 넣기
                            useCount = panel.SlotPushHeroToken(this);
                            // A positive result is taken as the in-use count and subtracted from
                            // the held count for the label. A result of -2 and any other
                            // non-positive result each show a different message.
                            if (useCount > 0)
                            {
                                m_Label_Count.text = string.Format("X{0}", m_Item.m_HeroToken.m_nCount - useCount);
                            }
                            else if (useCount.Equals(-2))
                            {
                                UI.OpenMessageBox(10000, 331, true);
                            }
                            else
                            {
                                UI.OpenMessageBox(10000, 332, true);
                            }
                        }
                    }
                }
                );
    }

    /// <summary>
    /// Needs a count above zero, and at least TokenToEssence tokens left after m_UseTokenCount. For
    /// example, with a requirement of 10, a count of 25 and 20 in use, only 5 remain and the
    /// exchange is refused.
    /// </summary>
    void ExchangeToken()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

        if (m_Item == null)
        {
            return;
        }
        if (m_Item.m_HeroToken == null)
        {
            return;
        }

        if (m_Item.m_HeroToken.m_nCount <= 0)
        {
            UI.OpenMessageBox(10000, 333, true);
            return;
        }

        if (m_Item.m_HeroToken.m_nCount - m_Item.m_UseTokenCount < CommonDefine.Hero.TokenToEssence())
        {
            UI.OpenMessageBox(10000, string.Format("변환할 영웅 토큰이 부족합니다.\n\n만능 조각 변환은 일반 영웅 토큰 {0}개가 필요합니다",
                                                   CommonDefine.Hero.TokenToEssence()), true, false, false, null);
            return;
        }

        UI.SetVisiblePanel<UIPanel_HeroOmnipotence_Change>(true,
                (UIPanel_HeroOmnipotence_Change panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetExchangeToken_Plus(m_Item.m_HeroToken);
                    }
                }
                );
    }

    /// <summary>
    /// Acts only while the exchange panel is visible; otherwise a tap does nothing, not even the
    /// sound.
    /// </summary>
    public void OnButton_Select()
    {
        // 만능 조각 교환 창에 있을 경우
        if (UI.IsVisiblePanel<UIPanel_HeroOmnipotence_Change>())
        {
            ExchangeToken();
        }
    }

    public void OnButton_EssenceExchange()
    {
        // 만능 조각 교환 창에 있을 경우
        if (UI.IsVisiblePanel<UIPanel_HeroOmnipotence_Change>())
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);

            // Unlike ExchangeToken, this path needs only one token left after m_UseTokenCount
            // before it opens the message popup.
            if (m_Item == null || m_Item.m_HeroToken == null)
            {
                return;
            }

            // 변환할 수 있는 토큰이 있는지 유무 체크
            if (m_Item.m_HeroToken.m_nCount - m_Item.m_UseTokenCount <= 0)
            {
                // 변환할 토큰이 없습니다
                UI.OpenMessageBox(10000, 333, true);
                return;
            }

            UI.SetVisiblePanel<UIPanel_HeroEnchant_Message>(true,
                                              (UIPanel_HeroEnchant_Message panel) =>
                                              {
                                                  if (panel != null)
                                                  {
                                                      panel.SetData(m_Item.m_HeroToken);
                                                  }
                                              }
                                              );
        }
    }

    /// <summary>
    /// Unlike the other handlers, this does not check which panel is visible. It plays the sound
    /// and then asks the enchant panel to use essence.
    /// </summary>
    public void OnButton_SelectEssence()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch);
        UI.GetPanel<UIPanel_HeroEnchant>(
                (UIPanel_HeroEnchant panel) =>
                {
                    if (panel != null)
                    {
                        panel.UseEnssence();
                    }
                }
        );
    }
}
//--------------------------------------------------------------------
// 스크롤 뷰 정보
//--------------------------------------------------------------------
public class UIListItem_HeroTokenCellData : IReuseCellData
{
    public int m_Index;
    public RecvItemInfo m_HeroToken;
    /// <summary>
    /// Tokens already in use, subtracted from the held count in both exchange checks; 0 unless
    /// given to the constructor.
    /// </summary>
    public int m_UseTokenCount;

    public UIListItem_HeroTokenCellData(int index, RecvItemInfo token, int useCount = 0)
    {
        this.m_Index = index;
        this.m_HeroToken = token;
        this.m_UseTokenCount = useCount;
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
