/*
 * Drives the 3D character presentation behind the NGUI screens: lobby hero models for a deck, a
 * single inventory or supply model, the gacha and ticket opening objects, and the selection and
 * highlight effects. One instance registers itself in Instance on Awake and clears it on
 * OnDestroy, and Awake also opens the lobby background and picks the first panel to show. Models
 * arrive through ResourceManager.LoadPrefabFromCache_Hero callbacks. Until a callback parents the
 * model to its slot, resets its transform, sets its layer and records it in m_Lobby_SelectHero or
 * m_Inven_SelectHero, a loading group is shown. The click handlers and SetHeroAnimation then act
 * on those recorded models, and CloseGacha turns off every gacha object that the Open methods
 * switch on.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// A MonoBehaviour whose public fields are scene objects assigned in the inspector. Almost every
/// method dereferences them without a null check, so each field a method uses must be assigned
/// before that method runs.
/// </summary>
public class UI_CharacterManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can reach the manager only while it is
    /// alive in the scene.
    /// </summary>
    public static UI_CharacterManager Instance = null;

    /// <summary>
    /// Root of the character display. OpenLobbyBG, SetLobbyHero and OpenInventoryHero switch it on,
    /// and CloseLobbyHero switches it off.
    /// </summary>
    public GameObject m_UI = null;

    /// <summary>
    /// Shown only when OpenInventoryHero finishes loading a hero; a unit model hides it.
    /// </summary>
    public GameObject m_Group_Line = null;

    // 메인 화면 용
    public GameObject m_Lobby_GroupModel = null;
    /// <summary>
    /// Holds the model loaded for each lobby slot and is filled only by the SetLobbyHero callback.
    /// The initializer has three elements, so the language requires Define.LOBBY_HERO_SLOT_MAX to
    /// be 3. OpenLobby does not clear these entries when a slot is emptied.
    /// </summary>
    private GameObject[] m_Lobby_SelectHero = new GameObject[Define.LOBBY_HERO_SLOT_MAX] { null, null, null };
    /// <summary>
    /// One parent transform per lobby slot, indexed like m_Lobby_SelectHero. SetLobbyHero also
    /// rotates the parent of the slot at the given index.
    /// </summary>
    public Transform[] m_Lobby_HeroSlot = null;

    /// <summary>
    /// Parent group of the inventory model. It is switched on when a model finishes loading and off
    /// in CloseInventoryHero.
    /// </summary>
    public GameObject m_Inven_GroupModel = null;
    /// <summary>
    /// Parent of the inventory or supply model. Its own parent gets the fixed rotation each time a
    /// model is loaded.
    /// </summary>
    public Transform m_Inven_HeroSlot = null;
    /// <summary>
    /// The currently shown inventory model. It is reset to null as soon as a new OpenInventoryHero
    /// call starts, and set again only in the load callback, so it stays null while loading.
    /// </summary>
    private GameObject m_Inven_SelectHero = null;

    // Background
    public GameObject m_Background_Lobby = null;
    /// <summary>
    /// Inventory backdrop. OpenInventoryHero switches it on, and SetLobbyHero and
    /// CloseInventoryHero switch it off.
    /// </summary>
    public GameObject m_Background_Inven = null;
    /// <summary>
    /// Hero and unit backdrops are mutually exclusive. OpenInventoryHero shows at most one of them,
    /// and only in inventory mode outside the character select panel.
    /// </summary>
    public GameObject m_Background_Hero = null;
    public GameObject m_Background_Unit = null;
    /// <summary>
    /// Follows the backEffect argument of OpenInventoryHero.
    /// </summary>
    public GameObject m_Effect_Inven = null;

    /// <summary>
    /// Its texture is loaded once and reused. Both loaders skip the load when mainTexture is
    /// already set.
    /// </summary>
    public UITexture m_Texture_Lobby_BG = null;

    /// <summary>
    /// The four inventory textures are each loaded only while their mainTexture is still null.
    /// </summary>
    public UITexture m_Texture_Inven_Footing = null;
    public UITexture m_Texture_Inven_FootingEffect = null;
    public UITexture m_Texture_Inven_CharShadow = null;
    public UITexture m_Texture_Inven_CharEffect = null;


    /// <summary>
    /// Shown while the inventory model loads and hidden by the load callback.
    /// </summary>
    public GameObject m_Group_Inven_Loading = null;
    /// <summary>
    /// One loading group per lobby slot, indexed like m_Lobby_HeroSlot. It needs at least
    /// Define.LOBBY_HERO_SLOT_MAX entries.
    /// </summary>
    public GameObject[] m_Group_Lobby_Loading = null;



    /// <summary>
    /// OpenInventoryHero moves these two transforms to the positions below. The model transform
    /// uses world-style units and the UI transform uses NGUI pixel-style units.
    /// </summary>
    public Transform m_Transform_Inven_ModelHero = null;
    public Transform m_Transform_Inven_UIHero = null;
    public Transform m_Transform_Inven_Slot = null;

    /// <summary>
    /// Default inventory hero placement. On iPad, OpenInventoryHero replaces these with fixed
    /// values, for example (-1.6, 0.2, 0) for the model.
    /// </summary>
    public Vector3 m_Inven_Hero_UIPos = new Vector3(-320.0f, -225.0f, 0.0f);
    public Vector3 m_Inven_Hero_ModelPos = new Vector3(-2.0f, 0.0f, 0.0f);
    /// <summary>
    /// Unit placement sits closer to the center than the hero placement: -1.2 against -2.0 on x for
    /// the model.
    /// </summary>
    public Vector3 m_Inven_Unit_UIPos = new Vector3(-220.0f, -225.0f, 0.0f);
    public Vector3 m_Inven_Unit_ModelPos = new Vector3(-1.2f, 0.0f, 0.0f);

    /// <summary>
    /// Used when OpenInventoryHero is called with inven false, which does not apply the iPad
    /// override.
    /// </summary>
    public Vector3 m_Supply_Hero_UIPos = new Vector3(0.0f, -225.0f, 0.0f);
    public Vector3 m_Supply_Hero_ModelPos = new Vector3(0.5f, -0.3f, 0.0f);

    // 가 챠 ,결과
    public GameObject m_Object_Gacha_Free = null;
    /// <summary>
    /// Exactly one of the three tier objects per currency is meant to be on at a time. OpenGachaOne
    /// and OpenGachaTen pick it by type 0, 1 or 2.
    /// </summary>
    public GameObject m_Object_Gold_Gacha_Normal = null;
    public GameObject m_Object_Gold_Gacha_Hero = null;
    public GameObject m_Object_Gold_Gacha_Legend = null;

    public GameObject m_Object_Cash_Gacha_Normal = null;
    public GameObject m_Object_Cash_Gacha_Hero = null;
    public GameObject m_Object_Cash_Gacha_Legend = null;


    /// <summary>
    /// Turned on by OpenGachaTenResult after the ten-pull delay and off by CloseGacha.
    /// </summary>
    public GameObject m_Object_Gacha_Ten_Effect = null;

    /// <summary>
    /// Single-pull result objects per tier, each with a line and a background child object.
    /// OpenGachaOne_ItemEffect drives them.
    /// </summary>
    public GameObject m_Obejct_Result_Effect_Normal = null;
    public GameObject m_Obejct_Result_Effect_Normal_Line = null;
    public GameObject m_Obejct_Result_Effect_Normal_BG = null;

    public GameObject m_Obejct_Result_Effect_Hero = null;
    public GameObject m_Obejct_Result_Effect_Hero_Line = null;
    public GameObject m_Obejct_Result_Effect_Hero_BG = null;

    public GameObject m_Obejct_Result_Effect_Legend = null;
    public GameObject m_Obejct_Result_Effect_Legend_Line = null;
    public GameObject m_Obejct_Result_Effect_Legend_BG = null;
    /// <summary>
    /// Only the legend tier has an extra animation object, and it follows the same heroEffect flag
    /// as the legend background.
    /// </summary>
    public GameObject m_Obejct_Result_Effect_Legend_Animation = null;

    /// <summary>
    /// Ten arrays, one per result position of a ten-pull. Position index 0 maps to _1 and index 9
    /// to _10. Within an array, the element index is the result type. CloseGacha reads every
    /// array's Length, so none may be null.
    /// </summary>
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_1 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_2 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_3 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_4 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_5 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_6 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_7 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_8 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_9 = null;
    public GameObject[] m_Object_Gacha_Ten_ItemEffect_10 = null;

    /// <summary>
    /// The item and hero highlights are mutually exclusive: OnEffect_Item hides the hero one and
    /// OnEffect_Hero hides the item one.
    /// </summary>
    public GameObject m_Object_Item_Effect = null;
    public GameObject m_Object_Hero_Effect = null;
    public GameObject m_Object_UIManager_Effect = null;

    /// <summary>
    /// Shared by all selection effect methods. They restart it by switching it off and on.
    /// </summary>
    public GameObject m_Object_Select_Charater = null;

    public GameObject m_Object_Ticket_Normal = null;
    public GameObject m_Object_Ticket_Rare = null;

    /// <summary>
    /// The renderers whose material the ticket open methods replace.
    /// </summary>
    public SkinnedMeshRenderer m_Ticket_Renderer_Normal = null;
    public SkinnedMeshRenderer m_Ticket_Renderer_Rare = null;

    /// <summary>
    /// Indexed by casting ETicketNormalType values, so it needs an entry for every value the ticket
    /// methods use.
    /// </summary>
    public Material[] m_Material_Ticket = null;

    /// <summary>
    /// SetLobbyHero turns each lobby model toward this camera's horizontal position.
    /// </summary>
    public GameObject m_Object_Lobby_Camera = null;

    /// <summary>
    /// Set to the deck's hero count in OpenLobby. m_LoadingLobbyHeroCount counts load callbacks
    /// that have finished since the last OpenLobby.
    /// </summary>
    private int m_LobbyHeroCount = 0;
    private int m_LoadingLobbyHeroCount = 0;

    /// <summary>
    /// Model code name per lobby slot. An empty string marks a slot with no shown hero.
    /// </summary>
    private string[] m_Lobby_Model_Name = new string[Define.LOBBY_HERO_SLOT_MAX];
    /// <summary>
    /// The last requested inventory model. It is written before the asynchronous load starts, so
    /// the load callback reads the newest request.
    /// </summary>
    private string m_Inven_Model_Name = string.Empty;

    /// <summary>
    /// Model scale in thousandths: 1000 means 1.0. For example, a modelScale of 1250 becomes 1.25
    /// in the inventory load callback.
    /// </summary>
    private long m_modelScale = 1000;



    // Use this for initialization
    void Awake()
    {
        // Assigned before anything else so code reached from the panels opened below can already
        // use Instance.
        Instance = this;

        // Starts every lobby slot as empty so GetLobbyModeName returns an empty string until a
        // hero is shown.
        for (int i = 0; i < m_Lobby_Model_Name.Length; ++i)
        {
            m_Lobby_Model_Name[i] = string.Empty;
        }
        m_Inven_Model_Name = string.Empty;

        // 로비 배경 출력안할시 뺼 
        OpenLobbyBG();

        // The AI battle flag wins over the replay flag when both are set. Each flag is cleared
        // once used, so the special panel opens only on the first load after it is set; otherwise
        // the main UI panel opens.
        if (GlobalUserData.Get().aiBattle)
        {
            UI.SetVisiblePanel<UIPanel_Aibattle>(true);
            WebPacketManager.Instance.Send_Packet_AiBattle();
            GlobalUserData.Get().aiBattle = false;
        }
        else if (GlobalUserData.Get().bReplayEnd)
        {
            UI.SetVisiblePanel<UIPanel_PVPBattleLobby>(true);
            GlobalUserData.Get().bReplayEnd = false;
        }
        else
        {
            UI.SetVisiblePanel<UIPanel_MainUI>(true);
        }
    }

    // Use this for destroy
    void OnDestroy()
    {
        // Stops static callers from reaching a destroyed manager.
        Instance = null;
    }

    /// <summary>
    /// Index must be 0 to Define.LOBBY_HERO_SLOT_MAX - 1. The result is empty for a slot that is
    /// hidden or not yet filled.
    /// </summary>
    public string GetLobbyModeName(int index)
    {
        return m_Lobby_Model_Name[index];
    }

    /// <summary>
    /// Holds the name from the last OpenInventoryHero call, even while its model is still loading.
    /// </summary>
    public string GetInvenModelName()
    {
        return m_Inven_Model_Name;
    }



    /// <summary>
    /// Closes everything first, so the free gacha object is the only gacha object left on.
    /// </summary>
    public void OpenGachaFree()
    {
        CloseGacha();
        m_Object_Gacha_Free.SetActive(true);
    }

    /// <summary>
    /// CloseGacha has already turned off every tier object, so type 0, 1 or 2 ends with exactly one
    /// tier of the chosen currency on. Any other type leaves all of them hidden. For example, type
    /// 1 with cash false shows only m_Object_Gold_Gacha_Hero.
    /// </summary>
    public void OpenGachaOne(int type, bool cash)
    {

        CloseGacha();
        if (type == 0)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(true);
                m_Object_Cash_Gacha_Hero.SetActive(false);
                m_Object_Cash_Gacha_Legend.SetActive(false);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(true);
                m_Object_Gold_Gacha_Hero.SetActive(false);
                m_Object_Gold_Gacha_Legend.SetActive(false);
            }
        }
        else if (type == 1)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(false);
                m_Object_Cash_Gacha_Hero.SetActive(true);
                m_Object_Cash_Gacha_Legend.SetActive(false);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(false);
                m_Object_Gold_Gacha_Hero.SetActive(true);
                m_Object_Gold_Gacha_Legend.SetActive(false);
            }
        }
        else if (type == 2)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(false);
                m_Object_Cash_Gacha_Hero.SetActive(false);
                m_Object_Cash_Gacha_Legend.SetActive(true);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(false);
                m_Object_Gold_Gacha_Hero.SetActive(false);
                m_Object_Gold_Gacha_Legend.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Chooses the tier object the same way OpenGachaOne does, then schedules the ten-pull result.
    /// </summary>
    public void OpenGachaTen(int type, bool cash)
    {
        CloseGacha();


        if (type == 0)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(true);
                m_Object_Cash_Gacha_Hero.SetActive(false);
                m_Object_Cash_Gacha_Legend.SetActive(false);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(true);
                m_Object_Gold_Gacha_Hero.SetActive(false);
                m_Object_Gold_Gacha_Legend.SetActive(false);
            }
        }
        else if (type == 1)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(false);
                m_Object_Cash_Gacha_Hero.SetActive(true);
                m_Object_Cash_Gacha_Legend.SetActive(false);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(false);
                m_Object_Gold_Gacha_Hero.SetActive(true);
                m_Object_Gold_Gacha_Legend.SetActive(false);
            }
        }
        else if (type == 2)
        {
            if (cash)
            {
                m_Object_Cash_Gacha_Normal.SetActive(false);
                m_Object_Cash_Gacha_Hero.SetActive(false);
                m_Object_Cash_Gacha_Legend.SetActive(true);
            }
            else
            {
                m_Object_Gold_Gacha_Normal.SetActive(false);
                m_Object_Gold_Gacha_Hero.SetActive(false);
                m_Object_Gold_Gacha_Legend.SetActive(true);
            }
        }

        // Invoke finds the method by its name string after 4.5 seconds, so renaming
        // OpenGachaTenResult requires changing this string too.
        Invoke("OpenGachaTenResult", 4.5f);
    }

    /// <summary>
    /// Switches on the same ten-pull effect that OpenGachaTenResult shows, without the sound or
    /// result reset.
    /// </summary>
    void DelayGachaTenEffect()
    {
        m_Object_Gacha_Ten_Effect.SetActive(true);
    }

    /// <summary>
    /// Turns off only the three single-pull tier objects. Their line and background child objects
    /// keep their state.
    /// </summary>
    public void CloseGachaOneResult()
    {
        if (m_Obejct_Result_Effect_Normal.activeSelf)
            m_Obejct_Result_Effect_Normal.SetActive(false);
        if (m_Obejct_Result_Effect_Hero.activeSelf)
            m_Obejct_Result_Effect_Hero.SetActive(false);
        if (m_Obejct_Result_Effect_Legend.activeSelf)
            m_Obejct_Result_Effect_Legend.SetActive(false);
    }


    /// <summary>
    /// Plays the result sound with no delay, clears any single-pull tier object, then shows the
    /// ten-pull effect.
    /// </summary>
    public void OpenGachaTenResult()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.Sound_Common_UI_gacha10_result1, 0.0f);

        m_Obejct_Result_Effect_Normal.SetActive(false);
        m_Obejct_Result_Effect_Hero.SetActive(false);
        m_Obejct_Result_Effect_Legend.SetActive(false);

        m_Object_Gacha_Ten_Effect.SetActive(true);
    }

    /// <summary>
    /// index selects one of the ten per-position arrays (0 to 9) and type selects the element to
    /// turn on; every other element in that array is turned off. For example, index 2 with type 1
    /// turns on m_Object_Gacha_Ten_ItemEffect_3[1] only. A type outside the array leaves that whole
    /// array off, and an index outside 0 to 9 changes nothing.
    /// </summary>
    public void OpenGachaTen_ItemEffect(int index, int type)
    {
        if (index == 0)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_1.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_1[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_1[i].SetActive(false);
                }
            }
        }
        else if (index == 1)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_2.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_2[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_2[i].SetActive(false);
                }
            }
        }
        else if (index == 2)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_3.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_3[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_3[i].SetActive(false);
                }
            }
        }
        else if (index == 3)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_4.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_4[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_4[i].SetActive(false);
                }
            }
        }
        else if (index == 4)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_5.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_5[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_5[i].SetActive(false);
                }
            }
        }
        else if (index == 5)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_6.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_6[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_6[i].SetActive(false);
                }
            }
        }
        else if (index == 6)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_7.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_7[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_7[i].SetActive(false);
                }
            }
        }
        else if (index == 7)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_8.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_8[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_8[i].SetActive(false);
                }
            }
        }
        else if (index == 8)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_9.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_9[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_9[i].SetActive(false);
                }
            }
        }
        else if (index == 9)
        {
            for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_10.Length; i++)
            {
                if (i == type)
                {
                    m_Object_Gacha_Ten_ItemEffect_10[i].SetActive(true);
                }
                else
                {
                    m_Object_Gacha_Ten_ItemEffect_10[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the tier object for type 0, 1 or 2 and hides the other two. Only that tier's line
    /// follows lineEffect, and the other lines are forced off. Only that tier's background follows
    /// heroEffect; the other tiers' backgrounds keep their previous state. Any other type changes
    /// nothing.
    /// </summary>
    public void OpenGachaOne_ItemEffect(int type, bool lineEffect, bool heroEffect)
    {
        if (type == 0)
        {
            m_Obejct_Result_Effect_Normal.SetActive(true);
            m_Obejct_Result_Effect_Hero.SetActive(false);
            m_Obejct_Result_Effect_Legend.SetActive(false);

            m_Obejct_Result_Effect_Normal_Line.SetActive(lineEffect);
            m_Obejct_Result_Effect_Hero_Line.SetActive(false);
            m_Obejct_Result_Effect_Legend_Line.SetActive(false);

            m_Obejct_Result_Effect_Normal_BG.SetActive(heroEffect);
        }
        else if (type == 1)
        {
            m_Obejct_Result_Effect_Normal.SetActive(false);
            m_Obejct_Result_Effect_Hero.SetActive(true);
            m_Obejct_Result_Effect_Legend.SetActive(false);

            m_Obejct_Result_Effect_Normal_Line.SetActive(false);
            m_Obejct_Result_Effect_Hero_Line.SetActive(lineEffect);
            m_Obejct_Result_Effect_Legend_Line.SetActive(false);

            m_Obejct_Result_Effect_Hero_BG.SetActive(heroEffect);
        }
        else if (type == 2)
        {
            m_Obejct_Result_Effect_Normal.SetActive(false);
            m_Obejct_Result_Effect_Hero.SetActive(false);
            m_Obejct_Result_Effect_Legend.SetActive(true);

            m_Obejct_Result_Effect_Normal_Line.SetActive(false);
            m_Obejct_Result_Effect_Hero_Line.SetActive(false);
            m_Obejct_Result_Effect_Legend_Line.SetActive(lineEffect);

            m_Obejct_Result_Effect_Legend_BG.SetActive(heroEffect);
            m_Obejct_Result_Effect_Legend_Animation.SetActive(heroEffect);
        }
    }

    /// <summary>
    /// Closes all gacha objects, shows the normal ticket and maps the texture name to a material
    /// slot. A name not in the list falls back to PackageTable_2_1.
    /// </summary>
    public void OpenTicketNormal(string textrueName)
    {
        CloseGacha();
        m_Object_Ticket_Normal.SetActive(true);

        if (textrueName == "Ticket_texture_2_1")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_1];
        }
        else if (textrueName == "Ticket_texture_2_2")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_2];
        }
        else if (textrueName == "Ticket_texture_2_3")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_3];
        }
        else if (textrueName == "Ticket_texture_3_1")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_3_1];
        }
        else if (textrueName == "Ticket_texture_3_2")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_3_2];
        }
        else if (textrueName == "Ticket_texture_4")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_4];
        }
        else if (textrueName == "Ticket_texture_5_1")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_5_1];
        }
        else if (textrueName == "Ticket_texture_5_2")
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_5_2];
        }
        else
        {
            m_Ticket_Renderer_Normal.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_1];
        }
    }


    /// <summary>
    /// Uses the same name-to-material mapping as OpenTicketNormal but has no fallback branch. An
    /// unknown name leaves the rare renderer's previous material in place.
    /// </summary>
    public void OpenTicketRare(string textrueName)
    {
        CloseGacha();
        m_Object_Ticket_Rare.SetActive(true);

        if (textrueName == "Ticket_texture_2_1")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_1];
        }
        else if (textrueName == "Ticket_texture_2_2")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_2];
        }
        else if (textrueName == "Ticket_texture_2_3")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_2_3];
        }
        else if (textrueName == "Ticket_texture_3_1")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_3_1];
        }
        else if (textrueName == "Ticket_texture_3_2")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_3_2];
        }
        else if (textrueName == "Ticket_texture_4")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_4];
        }
        else if (textrueName == "Ticket_texture_5_1")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_5_1];
        }
        else if (textrueName == "Ticket_texture_5_2")
        {
            m_Ticket_Renderer_Rare.material = m_Material_Ticket[(int)ETicketNormalType.PackageTable_5_2];
        }
    }



    /// <summary>
    /// Resets every object the gacha and ticket methods can switch on, so each Open method can
    /// start from a blank state. It dereferences all ten ten-pull arrays, so they must be assigned.
    /// </summary>
    public void CloseGacha()
    {
        m_Object_Gacha_Free.SetActive(false);

        m_Object_Gold_Gacha_Normal.SetActive(false);
        m_Object_Gold_Gacha_Hero.SetActive(false);
        m_Object_Gold_Gacha_Legend.SetActive(false);

        m_Object_Cash_Gacha_Normal.SetActive(false);
        m_Object_Cash_Gacha_Hero.SetActive(false);
        m_Object_Cash_Gacha_Legend.SetActive(false);

        m_Object_Ticket_Normal.SetActive(false);
        m_Object_Ticket_Rare.SetActive(false);

        m_Object_Gacha_Ten_Effect.SetActive(false);

        m_Obejct_Result_Effect_Normal.SetActive(false);
        m_Obejct_Result_Effect_Hero.SetActive(false);
        m_Obejct_Result_Effect_Legend.SetActive(false);

        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_1.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_1[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_2.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_2[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_3.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_3[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_4.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_4[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_5.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_5[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_6.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_6[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_7.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_7[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_8.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_8[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_9.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_9[i].SetActive(false);
        }
        for (int i = 0; i < m_Object_Gacha_Ten_ItemEffect_10.Length; i++)
        {
            m_Object_Gacha_Ten_ItemEffect_10[i].SetActive(false);
        }
    }

    /// <summary>
    /// A gacha item sits at the origin. Any other item is raised 0.2 on y. The hero highlight is
    /// hidden either way.
    /// </summary>
    public void OnEffect_Item(bool gacha)
    {
        if (gacha)
        {
            m_Object_Item_Effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else
        {
            m_Object_Item_Effect.transform.localPosition = new Vector3(0.0f, 0.2f, 0.0f);
        }

        m_Object_Item_Effect.SetActive(true);
        m_Object_Hero_Effect.SetActive(false);
    }

    /// <summary>
    /// Switching an already active object off before on makes its enable-time components run again,
    /// so repeated selections replay the effect instead of being ignored.
    /// </summary>
    public void OnEffect_Select()
    {

        if (m_Object_Select_Charater.activeSelf)
            m_Object_Select_Charater.SetActive(false);

        m_Object_Select_Charater.SetActive(true);
    }

    /// <summary>
    /// Same restart as OnEffect_Select. OpenInventoryHero calls it for units.
    /// </summary>
    public void OnEffect_SelectUnit()
    {
        if (m_Object_Select_Charater.activeSelf)
            m_Object_Select_Charater.SetActive(false);

        m_Object_Select_Charater.SetActive(true);
    }

    /// <summary>
    /// Same restart. OpenInventoryHero calls it for heroes in inventory mode.
    /// </summary>
    public void OnEffect_SelectCharacter()
    {
        if (m_Object_Select_Charater.activeSelf)
            m_Object_Select_Charater.SetActive(false);

        m_Object_Select_Charater.SetActive(true);
    }

    public void OffEffect_SelectCharacter()
    {
        m_Object_Select_Charater.SetActive(false);
    }

    /// <summary>
    /// Leaves only the hero highlight on among the three shared effect objects.
    /// </summary>
    public void OnEffect_Hero()
    {
        m_Object_Item_Effect.SetActive(false);
        m_Object_Hero_Effect.SetActive(true);
        m_Object_UIManager_Effect.SetActive(false);
    }

    /// <summary>
    /// Turns off all three shared effect objects. The selection effect is not touched.
    /// </summary>
    public void CloseEffect()
    {
        m_Object_Item_Effect.SetActive(false);
        m_Object_Hero_Effect.SetActive(false);
        m_Object_UIManager_Effect.SetActive(false);
    }

    public void OnEffect_UIManager()
    {
        m_Object_UIManager_Effect.SetActive(true);
    }

    public void OffEffect_UIManager()
    {
        m_Object_UIManager_Effect.SetActive(false);
    }

    /// <summary>
    /// Shows the heroes of the given deck in the lobby slots. m_Group_Lobby_Loading and
    /// m_Lobby_HeroSlot need at least LOBBY_HERO_SLOT_MAX entries.
    /// </summary>
    public void OpenLobby(int deckID)
    {
        RecvDeckInfo deckInfo = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(deckID);

        m_LobbyHeroCount = 0;
        m_LoadingLobbyHeroCount = 0;

        // Called with an empty name before the slots are filled.
        ResourceManager.Get().AllOffCharacter(string.Empty);

        OffEffect_UIManager();


        for (int i = 0; i < Define.LOBBY_HERO_SLOT_MAX; ++i)
        {
            // The loading group is shown first and then hidden by whichever branch below decides
            // the slot's state.
            m_Group_Lobby_Loading[i].SetActive(true);

            if (deckInfo == null)
            {
                m_Group_Lobby_Loading[i].SetActive(false);
                m_Lobby_HeroSlot[i].gameObject.SetActive(false);
                m_Lobby_Model_Name[i] = string.Empty;
                continue;
            }

            // Assigned again on every iteration. It always ends as the deck's total hero count,
            // not the number of slots filled.
            m_LobbyHeroCount = deckInfo.m_ListHeroTableID.Count;

            if (deckInfo.m_ListHeroTableID.Count > i)
            {
                RecvHeroInfo heroInfo = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(deckInfo.m_ListHeroTableID[i]);
                // The slot and its name are recorded only while the main UI panel is visible. The
                // model is still loaded when the panel is not visible.
                UI.GetPanel<UIPanel_MainUI>((panel) =>
                {
                    if (panel != null)
                    {
                        if (heroInfo != null)
                        {
                            string table_modelCodeName = heroInfo.GetData_ModelCodeName();
                            if (panel.IsVisible()) {
                              m_Lobby_HeroSlot[i].gameObject.SetActive(true);
                              m_Lobby_Model_Name[i] = table_modelCodeName;
                            }

                            // Hides models left in this slot by earlier calls before the new one
                            // is parented there.
                            for (int j = 0; j < m_Lobby_HeroSlot[i].childCount; j++)
                            {
                                m_Lobby_HeroSlot[i].GetChild(j).gameObject.SetActive(false);
                            }
                            
                            // The slot transform and index passed here must match, because the
                            // load callback uses idx for the parent rotation and for the slot's
                            // entry in m_Lobby_SelectHero and the loading groups.
                            SetLobbyHero(table_modelCodeName, m_Lobby_HeroSlot[i], i);
                            m_Group_Lobby_Loading[i].SetActive(false);

		                    // The panel gets the enchant value as text together with the full
		                    // name. Empty strings clear the label for hidden slots.
		                    panel.SetLobbyHeroName(i, heroInfo.GetData_Enchant().ToString(), heroInfo.GetData_FullName());
                        }
                        else
                        {
                            m_Group_Lobby_Loading[i].SetActive(false);
                            m_Lobby_HeroSlot[i].gameObject.SetActive(false);
                            m_Lobby_Model_Name[i] = string.Empty;

			                panel.SetLobbyHeroName(i, string.Empty, string.Empty);
                        }
                    }
                });
            }
            else
            {
                // Slots past the deck's hero count are hidden immediately and their label is
                // cleared.
                m_Group_Lobby_Loading[i].SetActive(false);
                m_Lobby_HeroSlot[i].gameObject.SetActive(false);
                m_Lobby_Model_Name[i] = string.Empty;

                UI.GetPanel<UIPanel_MainUI>((panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetLobbyHeroName(i, string.Empty, string.Empty);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Shows the UI root and lobby backdrop. The background texture is loaded only if it is not
    /// already set: from an asset bundle through a callback, or otherwise synchronously from
    /// Resources under the Texture/Texture/ folder.
    /// </summary>
    public void OpenLobbyBG()
    {
        m_UI.SetActive(true);

        m_Background_Lobby.SetActive(true);
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            if (m_Texture_Lobby_BG.mainTexture == null)
            {
                string path = "bg_1";
                AssetBundleManager.LoadTexture(path, (tex) => { m_Texture_Lobby_BG.mainTexture = tex; });
            }
        }
        else
        {
            if (m_Texture_Lobby_BG.mainTexture == null)
            {
                string path = "Texture/Texture/" + "bg_1";
                Texture tex = Resources.Load(path) as Texture;
                m_Texture_Lobby_BG.mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// Switches from the inventory backdrop to the lobby one, ensures the lobby texture exactly as
    /// OpenLobbyBG does, hides any inventory model, then loads the hero prefab named by path
    /// asynchronously.
    /// </summary>
    public void SetLobbyHero(string path, Transform slot, int idx)
    {
        m_UI.SetActive(true);

        m_Background_Lobby.SetActive(true);
        m_Background_Inven.SetActive(false);

        if (ResourceManager.Get().m_UseAssetBundle)
        {
            if (m_Texture_Lobby_BG.mainTexture == null)
            {
                string background_path = "bg_1";
                AssetBundleManager.LoadTexture(background_path, (tex) => { m_Texture_Lobby_BG.mainTexture = tex; });
            }
        }
        else
        {
            if (m_Texture_Lobby_BG.mainTexture == null)
            {
                string background_path = "Texture/Texture/" + "bg_1";
                Texture tex = Resources.Load(background_path) as Texture;
                m_Texture_Lobby_BG.mainTexture = tex;
            }
        }


        // Clears the inventory slot so an inventory model does not remain visible behind the
        // lobby.
        for (int i = 0; i < m_Transform_Inven_Slot.childCount; i++)
        {
            m_Transform_Inven_Slot.GetChild(i).gameObject.SetActive(false);
        }


      ResourceManager.Get().LoadPrefabFromCache_Hero("character/", path, (asset) =>
        {
            // The model is shown first and hidden again if the hero or unit management panel is
            // visible at load time. Those checks run only if GetPanel invokes the callback.
            asset.SetActive(true);

            UI.GetPanel<UIPanel_HeroManage>((panel) =>
            {
                if (panel != null && panel.IsVisible())
                {
                    asset.SetActive(false);
                }
            });
            UI.GetPanel<UIPanel_UnitManage>((panel) =>
            {
                if (panel != null && panel.IsVisible())
                {
                    asset.SetActive(false);
                }
            });


            m_Lobby_HeroSlot[idx].parent.transform.localRotation = new Quaternion(0.0f, -180.0f, 0.0f, 0.0f);


            // Resets position, rotation and scale after reparenting, so the prefab's saved
            // transform has no effect on placement.
            asset.transform.parent = slot;
            asset.transform.localPosition = Vector3.zero;
            asset.transform.localRotation = new Quaternion(0.0f, 0, 0.0f, 0.0f);
            asset.transform.localScale = Vector3.one;

            NGUITools.SetChildLayer(asset.transform, LayerMask.NameToLayer("UI_Defalut"));

            // Uses this object's height in place of the camera's, so LookAt turns the model toward
            // the camera without tilting it, as long as the slot is at that height.
            Vector3 v = this.m_Object_Lobby_Camera.transform.position;
            v.y = this.transform.position.y;

            asset.transform.LookAt(v);

            m_Lobby_GroupModel.SetActive(true);
            m_UI.SetActive(true);
            // Recording the model here is what lets OnClick_LobbySlot_1 through 3 animate it.
            // Until this runs, the slot's entry is null or holds an older model.
            m_Lobby_SelectHero[idx] = asset;

            m_Group_Lobby_Loading[idx].SetActive(false);

            // One increment per completed load. OpenLobby resets this counter to zero.
            m_LoadingLobbyHeroCount++;
        });

    }

    /// <summary>
    /// Hides the lobby models and the UI root, stops effects only when the effect system exists,
    /// and hides the main UI panel.
    /// </summary>
    public void CloseLobbyHero()
    {
        m_Lobby_GroupModel.SetActive(false);

        m_UI.SetActive(false);

        if (GameEffectSystem.Get() != null)
        {

            GameEffectSystem.Get().StopAllEffect();
        }

        UI.SetVisiblePanel<UIPanel_MainUI>(false);
    }

  /// <summary>
  /// Shows one model in the inventory view (inven true) or the supply view (inven false). hero
  /// chooses hero or unit placement, modelScale is in thousandths, and backEffect drives the
  /// backdrop effect. The previous model is hidden and the loading group shown until the prefab
  /// callback finishes.
  /// </summary>
  public void OpenInventoryHero(String modelName, int modelScale, Boolean hero, Boolean inven = true, Boolean backEffect = false)
  {
    OffEffect_SelectCharacter();

    if (m_Inven_SelectHero != null)
            m_Inven_SelectHero.SetActive(false);
        if (m_Group_Inven_Loading != null)
            m_Group_Inven_Loading.gameObject.SetActive(true);

        // Cleared so SetHeroAnimation and OnClick_Slot do nothing while the new model loads.
        m_Inven_SelectHero = null;

        if (inven)
        {
            OnEffect_UIManager();

            if (hero)
            {
                m_Transform_Inven_ModelHero.localPosition = m_Inven_Hero_ModelPos;
                m_Transform_Inven_UIHero.localPosition = m_Inven_Hero_UIPos;
            }
            else
            {
                m_Transform_Inven_ModelHero.localPosition = m_Inven_Unit_ModelPos;
                m_Transform_Inven_UIHero.localPosition = m_Inven_Unit_UIPos;
            }

            // On iPad, these fixed positions and a unit scale replace the values set just above.
            // Supply mode never reaches this check.
            if (UnityUtil.GetDisplayType() == DisplayType.IPAD)
            {
                if (hero)
                {
                    m_Transform_Inven_ModelHero.localScale = Vector3.one;
                    m_Transform_Inven_ModelHero.localPosition = new Vector3(-1.6f, 0.2f, 0.0f);
                    m_Transform_Inven_UIHero.localPosition = new Vector3(-268.0f, -195.0f, 0.0f);
                }
                else
                {
                    m_Transform_Inven_ModelHero.localScale = Vector3.one;
                    m_Transform_Inven_ModelHero.localPosition = new Vector3(-1.2f, 0.12f, 0.0f);
                    m_Transform_Inven_UIHero.localPosition = new Vector3(-220.0f, -195.0f, 0.0f);
                }
            }
        }
        else
        {
            m_Transform_Inven_ModelHero.localPosition = m_Supply_Hero_ModelPos;
            m_Transform_Inven_UIHero.localPosition = m_Supply_Hero_UIPos;
        }

        m_UI.SetActive(true);
        m_Background_Lobby.SetActive(false);
        m_Background_Inven.SetActive(true);

        // unitSelect can only become true if GetPanel invokes its callback before returning.
        // Otherwise, the check below always sees false.
        bool unitSelect = false;
        UI.GetPanel<UIPanel_CharacterSelect>((panel) => {
            if (panel != null && panel.IsVisible()) {
                unitSelect = true;
            }
        });


        m_Texture_Inven_Footing.gameObject.SetActive(true);
        m_Background_Hero.SetActive(false);
        m_Background_Unit.SetActive(false);
        // The hero or unit backdrop replaces the footing only in inventory mode outside the
        // character select panel. In every other case the footing stays visible and both backdrops
        // stay off.
        if (!unitSelect && inven)
        {
            if (hero)
            {
                m_Background_Hero.SetActive(true);
                m_Texture_Inven_Footing.gameObject.SetActive(false);
            }
            else
            {
                m_Background_Unit.SetActive(true);
                m_Texture_Inven_Footing.gameObject.SetActive(false);
            }
        }


    // Hides earlier inventory models right away, before the new one arrives.
    for (int i = 0; i < m_Transform_Inven_Slot.childCount; i++) {
      m_Transform_Inven_Slot.GetChild(i).gameObject.SetActive(false);
    }


        // Each of the four textures is loaded only when still missing, through the same asset
        // bundle or Resources split used for the lobby background.
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            if (m_Texture_Inven_Footing.mainTexture == null)
            {
                string path = "Footing";
                AssetBundleManager.LoadTexture(path, (tex) => { m_Texture_Inven_Footing.mainTexture = tex; });
            }

            if (m_Texture_Inven_FootingEffect.mainTexture == null)
            {
                string path = "Footing_Effect";
                AssetBundleManager.LoadTexture(path, (tex) => { m_Texture_Inven_FootingEffect.mainTexture = tex; });
            }

            if (m_Texture_Inven_CharShadow.mainTexture == null)
            {
                string path = "Char_Shadow";
                AssetBundleManager.LoadTexture(path, (tex) => { m_Texture_Inven_CharShadow.mainTexture = tex; });
            }

            if (m_Texture_Inven_CharEffect.mainTexture == null)
            {
                string path = "Result_Eff_1";
                AssetBundleManager.LoadTexture(path, (tex) => { m_Texture_Inven_CharEffect.mainTexture = tex; });
            }
        }
        else
        {
            if (m_Texture_Inven_Footing.mainTexture == null)
            {
                string path = "Texture/Texture/" + "Footing";
                Texture tex = Resources.Load(path.ToString()) as Texture;
                m_Texture_Inven_Footing.mainTexture = tex;
            }

            if (m_Texture_Inven_FootingEffect.mainTexture == null)
            {
                string path = "Texture/Texture/" + "Footing_Effect";
                Texture tex = Resources.Load(path.ToString()) as Texture;
                m_Texture_Inven_FootingEffect.mainTexture = tex;
            }

            if (m_Texture_Inven_CharShadow.mainTexture == null)
            {
                string path = "Texture/Texture/" + "Char_Shadow";
                Texture tex = Resources.Load(path.ToString()) as Texture;
                m_Texture_Inven_CharShadow.mainTexture = tex;
            }

            if (m_Texture_Inven_CharEffect.mainTexture == null)
            {
                string path = "Texture/Texture/" + "Result_Eff_1";
                Texture tex = Resources.Load(path.ToString()) as Texture;
                m_Texture_Inven_CharEffect.mainTexture = tex;
            }
        }

        m_Effect_Inven.SetActive(backEffect);

        m_Inven_Model_Name = modelName;

        // Supply mode and a zero scale both fall back to 1000, which becomes 1.0. For example,
        // inven true with modelScale 800 gives 0.8.
        if (!inven || modelScale == 0)
        {
            m_modelScale = 1000;
        }
        else
        {
            m_modelScale = modelScale;
        }

      ResourceManager.Get().LoadPrefabFromCache_Hero("character/", modelName, (asset) =>
        {
            // Uses the field, not modelName, so if several loads overlap, each callback passes the
            // latest requested name.
            ResourceManager.Get().AllOffCharacter(m_Inven_Model_Name);

            m_Inven_HeroSlot.parent.transform.localRotation = new Quaternion(0.0f, -180.0f, 0.0f, 0.0f);

            asset.transform.parent = m_Inven_HeroSlot;
            asset.transform.localPosition = Vector3.zero;
            asset.transform.localRotation = new Quaternion(0.0f, 0, 0.0f, 0.0f);

            // Converts thousandths to a factor. m_modelScale is read when the callback runs, so a
            // later call can change the scale applied to an earlier load.
            float newscale = m_modelScale / 1000.0f;
            asset.transform.localScale = new Vector3(newscale, newscale, newscale);

            NGUITools.SetChildLayer(asset.transform, LayerMask.NameToLayer("UI_Character"));
            // The optional per-model yaw is applied after the transform reset, so it rotates from
            // the zeroed local rotation.
            var unitController = asset.GetComponent<UnitController>();
            if (unitController != null) {
              asset.transform.Rotate(0, unitController.fHeroInfoRotate, 0);
            }

            m_Inven_SelectHero = asset;

            m_Inven_GroupModel.SetActive(true);

            m_Group_Inven_Loading.SetActive(false);
            if (hero)
            {
                m_Group_Line.SetActive(true);
            }
            else
            {
                m_Group_Line.SetActive(false);
            }


            // Supply mode calls GetComponent without a null check, so models shown there must
            // carry a UnitController. Heroes play the win animation and units play idle 2.
            if (!inven)
            {
                if (hero) {
                    m_Inven_SelectHero.GetComponent<UnitController>().PlayLobbyWin();
                }
                else {
                    m_Inven_SelectHero.GetComponent<UnitController>().PlayLobbyIdle2();
                }
            }

            // Restarts the shared selection effect once the model is in place: the character
            // variant for heroes, the unit variant for units, and the plain variant for supply.
            if (inven)
            {
                if (hero)
                {
                    OnEffect_SelectCharacter();
                }
                else
                {
                    OnEffect_SelectUnit();
                }
            }
            else
            {
                OnEffect_Select();
            }
        });
    }

  /// <summary>
  /// Hides the model, both inventory backdrops and the model group. Effects are stopped only when
  /// the effect system exists. m_Inven_SelectHero keeps its reference.
  /// </summary>
  public void CloseInventoryHero() {
    if (m_Inven_SelectHero != null)
      m_Inven_SelectHero.SetActive(false);
    
    m_Background_Inven.SetActive(false);
    m_Inven_GroupModel.SetActive(false);
    m_Background_Hero.SetActive(false);
    m_Background_Unit.SetActive(false);
    if (GameEffectSystem.Get() != null) {

      GameEffectSystem.Get().StopAllEffect();
    }
  }

  /// <summary>
  /// Plays idle 2 on the inventory model when one has loaded and has a UnitController; otherwise it
  /// does nothing.
  /// </summary>
  public void SetHeroAnimation(string ani)
  {
    if (m_Inven_SelectHero != null && m_Inven_SelectHero.GetComponent<UnitController>() != null)
    {
      m_Inven_SelectHero.GetComponent<UnitController>().PlayLobbyIdle2();
    }
  }
  

  /// <summary>
  /// Slot buttons 1 to 3 map to indexes 0 to 2. Each does nothing until that slot's load callback
  /// has stored a model with a UnitController.
  /// </summary>
  public void OnClick_LobbySlot_1()
    {
        if (m_Lobby_SelectHero[0] != null && m_Lobby_SelectHero[0].GetComponent<UnitController>() != null)
        {
            m_Lobby_SelectHero[0].GetComponent<UnitController>().PlayLobbyIdle2();
        }
    }

    public void OnClick_LobbySlot_2()
    {
        if (m_Lobby_SelectHero[1] != null && m_Lobby_SelectHero[1].GetComponent<UnitController>() != null)
        {
            m_Lobby_SelectHero[1].GetComponent<UnitController>().PlayLobbyIdle2();
        }
    }

    public void OnClick_LobbySlot_3()
    {
        if (m_Lobby_SelectHero[2] != null && m_Lobby_SelectHero[2].GetComponent<UnitController>() != null)
        {
            m_Lobby_SelectHero[2].GetComponent<UnitController>().PlayLobbyIdle2();
        }
    }
    // btn_inven_slot
    public void OnClick_Slot()
    {
        // Calls ResetLastAnimation before PlayLobbyIdle2, unlike the lobby slot handlers, which
        // only play the animation.
        if (m_Inven_SelectHero != null && m_Inven_SelectHero.GetComponent<UnitController>() != null)
        {
            m_Inven_SelectHero.GetComponent<UnitController>().ResetLastAnimation();
            m_Inven_SelectHero.GetComponent<UnitController>().PlayLobbyIdle2();
        }
    }
}
