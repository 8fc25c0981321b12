/*
 * Drives one hero skill button. Each frame it mirrors the bound ActiveSkillSlot's state in gauge
 * sprites, a use ring and a cool-time label, and it turns press, drag and release input into world
 * and entity notifications. SetSkillData binds the slot and calls SetSkillUX, which picks the
 * input mode from the skill's target type. A press runs OnPressSkillIcon, whose result decides
 * whether dragging is allowed. Touch skills and short presses fire on release through
 * OnReleaseSkillIcon, while pad modes aim by dragging and fire from OnDragEnd. Awake caches the
 * sprites that SetSkillData and Update write to.
 */
using UnityEngine;

public class UISkillIcon : MonoBehaviour {

    /// <summary>
    /// Input mode of this button; it is TOUCH, the zero value, until SetSkillUX assigns it from the
    /// current skill's target type.
    /// </summary>
    UISkillIcon.TYPE    eType;                                  //! UI Skill ї╣ует eType
    
    // Direction Skill ┤вю╚Х» ┴ц░Феу ╝Х╗УИИ ся▒Ї поґЛ
    public GameObject   objDirectionBG              = null;     //! ╝Х╗У ╚ь░А┴ц
    /// <summary>
    /// Used by the pad modes: the background is shown during a drag, and OnDrag turns the arrow to
    /// the drag direction.
    /// </summary>
    public GameObject   objDirectionArrow           = null;     //! ╝Х╗У ╚ь░А┴ц Ёу
    
    // UI │╗╝╝ь ╦ц┴ї│╗┐Ь
    public UISprite     spriteSkillUseWayIcon       = null;     //! UI Skill Use Way Icon 
    /// <summary>
    /// Optional; when it is set, Awake looks up its Label_Time child, and Update shows it only
    /// while the slot is cooling down.
    /// </summary>
    public GameObject   m_objCoolTime               = null;

    /// <summary>
    /// Both tweens come from the same Sprite_Click_Effect child, and PlayBtnEffect replays them
    /// only when both were found.
    /// </summary>
    TweenScale          m_tweenScaleClick           = null;
    TweenAlpha          m_tweenAlphaClick           = null;

    ActiveSkillSlot     m_ActiveSkillInfo           = null;     //! Skill Slot Җ└ Skill Data
    UISprite            m_skillGauge                = null;     //! Skill Gauge Sprite
    UISprite            m_skillGaugeIcon            = null;     //! Skill Gauge Icon Sprite
    UISprite            m_skillGaugeIconBg          = null;     //! Skill Gauge BG Sprite
    GameObject          m_skillUseRing              = null;     //! Sprite_Rink_Skill

    TweenPosition       m_ButtonEffectTween         = null;     //! Button_Effect Tween
    /// <summary>
    /// A non-zero value marks a passive icon; with no active slot bound, press and release only
    /// post an info label for this code.
    /// </summary>
    long                m_passiveCode               = 0;        //! Passive Skill Code

    UILabel             m_labelCoolTime             = null;

    SSGPlayerType       m_ePlayerType;

    /// <summary>
    /// Last seen slot skill index; Update reruns SetSkillUX when the slot switches to a different
    /// skill.
    /// </summary>
    int                 nPreSkillIndex              = 0;

    /// <summary>
    /// Result of OnPressSkillIcon for the current press; the drag handlers do nothing while it is
    /// false.
    /// </summary>
    bool                bCanDrag                    = false;
    /// <summary>
    /// Seconds a press must last to count as a drag rather than a tap. It is 0.3 until Start
    /// replaces it from the common info table, whose param is in milliseconds, so 500 would give
    /// 0.5.
    /// </summary>
    float               m_fDragTime                 = 0.3f;
    float               m_fPressTime                = 0.0f;
    /// <summary>
    /// Pointer position in screen pixels; OnDragStart resets it to the mouse position and every
    /// drag delta advances it.
    /// </summary>
    Vector2             m_posDrag                   = Vector2.zero;
    Vector2             m_posInit                   = Vector2.zero;

    /// <summary>
    /// Aim point from the last OnDrag in the pad modes; OnDragEnd fires at it only while bDragHit
    /// is true.
    /// </summary>
    Vector3             posDragHit;                             //! Skill Use ~g╛юИИ ┴ц░Феуё╝ Ёу
    bool                bDragHit                    = false;

    enum TYPE
    {
        TOUCH = 0,
        DRAG_DROP,
        PAD,
        PAD_DIRECTION
    }

    void Awake()
    {
		m_skillGauge       = UnityUtil.FindChildComponent<UISprite>(gameObject, "Sprite_Hero_Gauge");
		m_skillUseRing     = UnityUtil.FindChildGameObject(gameObject, "Sprite_Rink_Skill");
		m_tweenScaleClick  = UnityUtil.FindChildComponent<TweenScale>(gameObject, "Sprite_Click_Effect");
		m_tweenAlphaClick  = UnityUtil.FindChildComponent<TweenAlpha>(gameObject, "Sprite_Click_Effect");

        GameObject objMask = UnityUtil.FindChildGameObject(gameObject, "Mask");

        m_ButtonEffectTween = UnityUtil.FindChildComponent<TweenPosition>(objMask, "Sprite_Button_Effect");

        m_skillGaugeIcon   = UnityUtil.FindChildComponent<UISprite>(objMask, "Sprite_Hero_Character");
		m_skillGaugeIconBg = UnityUtil.FindChildComponent<UISprite>(objMask, "Sprite_Hero_CharacterBG");
        
        // Both gauges fill in the inverted direction.
        m_skillGaugeIcon.invert = true;
        m_skillGauge.invert     = true;

        if (m_objCoolTime != null)
        {
            m_labelCoolTime = UnityUtil.FindChildComponent<UILabel>(m_objCoolTime, "Label_Time");
        }

        // The direction background stays hidden until a pad-mode drag starts.
        if (objDirectionBG != null)
            objDirectionBG.SetActive(false);
    }

	// Use this for initialization
	void Start ()
    {
        commonInfo commonInfo;
        if (TableManager.Get().m_CommonInfoTable.GetData(58, out commonInfo))
        {
            m_fDragTime = commonInfo.param / 1000.0f;
        }
    }

    void OnEnable()
    {
        PlayBtnEffect();
    }

    /// <summary>
    /// Play Skill Button Effect Ґ÷╝╝├╝
    /// </summary>
    public void PlayBtnEffect()
    {
        // The tween's object is re-enabled and restarted from its beginning, so the effect plays
        // in full even if it was cut off part way.
        if (m_ButtonEffectTween != null)
        {
            m_ButtonEffectTween.gameObject.SetActive(true);
            m_ButtonEffectTween.ResetToBeginning();
            m_ButtonEffectTween.PlayForward();
        }

        if (m_tweenScaleClick && m_tweenAlphaClick)
        {
            m_tweenAlphaClick.ResetToBeginning();
            m_tweenAlphaClick.PlayForward();

            m_tweenScaleClick.ResetToBeginning();
            m_tweenScaleClick.PlayForward();
        }
    }

    public void Update()
    {
        if (m_ActiveSkillInfo != null)
        {
            // Skill UX 
            if (nPreSkillIndex != m_ActiveSkillInfo.nCurSkillIndex)
            {
                SetSkillUX();
            }
            // The index is stored after the comparison, so SetSkillUX runs once per change.
            nPreSkillIndex = m_ActiveSkillInfo.nCurSkillIndex;

            // Slot State 
            switch(m_ActiveSkillInfo.eState)
            {
                // ┐в╜┐е╔і╔╦ц, Состо
            case ActiveSkillSlot.SKILL_SLOT_STATE.STANDBY:
                {
                    m_skillUseRing.gameObject.SetActive(false);
                    // Ready: both fills are full and the ring is hidden.
                    m_skillGauge.fillAmount = 1.0f;
                    m_skillGaugeIcon.fillAmount = m_skillGauge.fillAmount;

                    // Set Cool Time
                    if(m_objCoolTime != null)
                    {
						m_objCoolTime.SetActive(false);
                    }
                }
                break;

                // ┐в╜┐е╔і╔╦ц, (╜║│н ╜├░ё ╔┴╩╔) Cool Time Д н╙┐е
            case ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME:
                {
                    m_skillUseRing.gameObject.SetActive(false);
                    // Cooling down, the gauge refills as time passes: with 3000 ms left of 10000
                    // it reads 1 - 0.3 = 0.7, and the icon copies that value.
                    m_skillGauge.fillAmount = 1.0f - ((float)m_ActiveSkillInfo.nRemainCoolTime / (float)m_ActiveSkillInfo.nTotalTime);
                    m_skillGaugeIcon.fillAmount = m_skillGauge.fillAmount;

                    // Set Cool Time
                    if(m_objCoolTime != null)
                    {
						m_objCoolTime.SetActive(true);
						// Integer seconds plus one: 2500 ms shows 3, 999 shows 1, and exactly 3000
						// shows 4.
						m_labelCoolTime.text = ((m_ActiveSkillInfo.nRemainCoolTime / 1000) + 1).ToString();
                    }
                }
                break;

               // ┐в╜┐е╔і╔╦ц, Шф╢╫/FTG
            case ActiveSkillSlot.SKILL_SLOT_STATE.USE_TIME:
                {
                    m_skillUseRing.gameObject.SetActive(true);
                    // In use, the gauge drains with the remaining use time while the icon stays
                    // full and the ring is shown.
                    m_skillGauge.fillAmount = (float)m_ActiveSkillInfo.nRemainUseTime / (float)m_ActiveSkillInfo.nTotalTime;
                    m_skillGaugeIcon.fillAmount = 1.0f;

                    // Set Cool Time
                    if(m_objCoolTime != null)
                    {
                        m_objCoolTime.SetActive(false);
                    }
                }
                break;

                // йфие лъ, Шф╢╫/FTG
            case ActiveSkillSlot.SKILL_SLOT_STATE.TOGGLE:
                {
                    // Toggled, only the ring is shown; the fills keep whatever they were last set
                    // to.
                    m_skillUseRing.gameObject.SetActive(true);

                    // Set Cool Time
                    if(m_objCoolTime != null)
                    {
                        m_objCoolTime.SetActive(false);
                    }
                }
                break;
            }

            // act. icon
            // true : ╚╛ех╚т (Cost), Беющ╚╛ех╚т, 1н╤ ╚ьох╚х (true) ╚ф ╜║│н ╜├░ё ╔┴╩╔ 
            // false: Slot State, Beющ 
            if ((m_ActiveSkillInfo.ettCaster != null 
                && (m_ActiveSkillInfo.ettCaster.CheckActionable(m_ActiveSkillInfo.m_useableInMez) == false ||
                (m_ActiveSkillInfo.m_useableInMez == false && m_ActiveSkillInfo.ettCaster.CheckMezUseSkill() == false))) ||
                (m_ActiveSkillInfo.GetSkillActivation() == false && m_ActiveSkillInfo.eState == ActiveSkillSlot.SKILL_SLOT_STATE.STANDBY))
            {
                // This override runs when the caster cannot act, when m_useableInMez is false and
                // CheckMezUseSkill fails, or when a ready skill is not active; the ring stays on
                // for toggled skills. The same test, plus COOL_TIME, makes a press fail in
                // OnPressSkillIcon.
                if(m_ActiveSkillInfo.eState != ActiveSkillSlot.SKILL_SLOT_STATE.TOGGLE)
                    m_skillUseRing.gameObject.SetActive(false);
                m_skillGaugeIcon.fillAmount = 0.0f;
            }

			// ╜║┼╤╜║┼═ё ╜┬ео юДё╦едь
            if( null != TutorialManager.Get() )
            {
                // This runs after the override above, so it wins. During a tutorial, or when
                // Expansion is true, a skill block empties the icon and hides the ring; otherwise
                // a ready skill shows a full icon even if the override emptied it.
                if( true == TutorialManager.Get().isPlay() || true == TutorialManager.Get().Expansion() )
                {
                    if( null != TutorialUi.Get() && TutorialUi.Get().m_blockHeroSkill )
                    {
                        m_skillUseRing.gameObject.SetActive( false );
                        m_skillGaugeIcon.fillAmount = 0.0f;
                    }
                    else if(m_ActiveSkillInfo.eState == ActiveSkillSlot.SKILL_SLOT_STATE.STANDBY)
                    {
                        m_skillGaugeIcon.fillAmount = 1.0f;
                    }
                }
            }
		}
    }

    /// <summary>
    /// Skill UI UX Гу╣п ╝│┴ц
    /// </summary>
    public void SetSkillUX()
    {
        if(m_ActiveSkillInfo == null)
            return;

        // The mode is read from the current skill on each call. point and pointArea become PAD,
        // direction becomes PAD_DIRECTION, and every other target type becomes TOUCH, each with
        // its own small icon sprite.
        SkillInfo data = m_ActiveSkillInfo.GetCurrentSkillData();

        switch(data.eActiveTargetType)
        {
            // H_Skill_D, H_Skill_D_2 Pad
        case SkillInfo.ActiveTargetType.point:
        case SkillInfo.ActiveTargetType.pointArea:
            {
                // Set Skill Use Type [ PAD ]
                eType = TYPE.PAD;

                // Set Skill Use Type Icon
                if (spriteSkillUseWayIcon != null)
                {
					spriteSkillUseWayIcon.spriteName = "Skill_Icon_Small_2";
                }
            }
            break;

            // H_Skill_E Pad
        case SkillInfo.ActiveTargetType.direction:
            {
                // Set Skill Use Type [ PAD_DIRECTION ]
                eType = TYPE.PAD_DIRECTION;

                // Set Skill Use Type Icon
                if (spriteSkillUseWayIcon != null)
                {
                    spriteSkillUseWayIcon.spriteName = "Skill_Icon_Small_1"; ;
                }
            }
            break;

            // H_Skill_A, H_Skill_B, H_Skill_C
        default:
            {
                // Set Skill Use Type [ TOUCH ]
                eType = TYPE.TOUCH;

                // Set Skill Use Type Icon
                if (spriteSkillUseWayIcon != null)
                {
                    spriteSkillUseWayIcon.spriteName = "Skill_Icon_Small_3";
                }
            }
            break;
        }
    }


    /// <summary>
    /// Skill Icon Ев╞Ф°Ї ╝│┴ц
    /// </summary>
    /// <param name="skillInfo">Skill Data</param>
    public void SetSkillData(ActiveSkillSlot skillInfo, SSGPlayerType eType, long passiveCode = 0)
    {
        // The eType parameter is the player type and hides the input-mode field of the same name
        // here; only SetSkillUX sets that field.
        m_ePlayerType = eType;

        // A null slot keeps any slot bound earlier; with none bound, SetSkillUX returns at once
        // and eType keeps its value.
        if (skillInfo != null)
        {
            m_ActiveSkillInfo = skillInfo;
            m_skillGaugeIconBg.spriteName = m_ActiveSkillInfo.GetCurrentSkillData().strIconName;
            m_skillGaugeIcon.spriteName = m_ActiveSkillInfo.GetCurrentSkillData().strIconName;
        }
        SetSkillUX();

        if (passiveCode != 0)
        {
            m_passiveCode = passiveCode;
            // global:: is needed because the skillInfo parameter hides the table row type of the
            // same name. Only the foreground icon takes the passive skill's icon; the background
            // keeps the active skill's icon.
            global::skillInfo passiveData = new global::skillInfo();
            TableManager.Get().m_SkillInfoTable.GetData(m_passiveCode, out passiveData);
            if (passiveData != null)
            {
                m_skillGaugeIcon.spriteName = passiveData.icon;
            }
        }
    }

    /// <summary>
    /// Skill Icon Press
    /// </summary>
    public bool OnPressSkillIcon()
    {
        // Returns false only when the in-game guide blocks skill touch or the bound skill cannot
        // be used, which includes cooling down; passive-only icons return true.
        bool bResult = true;
        // With the guide active, a press it blocks is dropped before anything else runs; otherwise
        // two guide events are posted first.
        if (InGameGuide.Get().Use())
        {
            if (InGameGuide.Get().GetSkillTouch()) { return false; }

            InGameGuide.Get().SetEvent(9990408);
            InGameGuide.Get().SetEvent(9990404);
        }

        if (m_ActiveSkillInfo == null && m_passiveCode != 0)
        {
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                    new UIInGameSkillInfoLabel.SkillInfoMsgData(m_passiveCode, m_ePlayerType, true));
        }

        // The range indicator turns on for every press of an active skill, even one that fails
        // below; OnPress turns it off on release.
        if (m_ActiveSkillInfo != null)
        {
            Entity userhero = GameWorld.Get().GetGameManager().GetUserCurrentHero();
            if (userhero != null)
                userhero.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_ON, m_ActiveSkillInfo.GetCurrentSkillData().nMaxRange);
        }

        if (m_ActiveSkillInfo != null)
        {
			// Skill use fail
            if ((m_ActiveSkillInfo.ettCaster != null 
				&& (m_ActiveSkillInfo.ettCaster.CheckActionable(m_ActiveSkillInfo.m_useableInMez) == false
                || (m_ActiveSkillInfo.m_useableInMez == false && m_ActiveSkillInfo.ettCaster.CheckMezUseSkill() == false)))
                || (m_ActiveSkillInfo.GetSkillActivation() == false && m_ActiveSkillInfo.eState == ActiveSkillSlot.SKILL_SLOT_STATE.STANDBY)
				|| m_ActiveSkillInfo.eState == ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME
               )
            {
                // Both outcomes post the info label for the current skill; the last argument is
                // true on failure and false on success.
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                        new UIInGameSkillInfoLabel.SkillInfoMsgData(m_ActiveSkillInfo.GetCurrentSkillData().lCode, m_ePlayerType, true));
                bResult = false;
            }
            else
            {
				// Skill use success
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                        new UIInGameSkillInfoLabel.SkillInfoMsgData(m_ActiveSkillInfo.GetCurrentSkillData().lCode, m_ePlayerType, false));
            }
        }

        return bResult;
    }

    /// <summary>
    /// Skill Icon Release
    /// </summary>
    /// <param name="bCheckCancel">Skill UI ╢ы └╠ы└╠│┌ ┴ц╝Ф/ ┼ы╝╝╖╣└╠│т/Подр ┴цАЁ ┼е╝║╚жИ╔ ╝Х╗У Т╪╪З</param>
    public void OnReleaseSkillIcon(bool bCheckCancel = false)
    {
        if (InGameGuide.Get().Use())
        {
            if (InGameGuide.Get().GetSkillTouch()) { return; }
        }

        // [ └╛╗Ш ╚╕╣э ]
        if (m_ActiveSkillInfo == null && m_passiveCode != 0)
        {
            // A passive icon only posts its label on release and never reaches the skill button
            // event.
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                    new UIInGameSkillInfoLabel.SkillInfoMsgData(m_passiveCode, m_ePlayerType, false));
            return;
        }

        // With the cancel check, the skill fires only if a raycast from the UI camera against the
        // UI layer still hits this button's collider; any other hit, or no hit, cancels.
        if (bCheckCancel)
        {
            // UI └╠ы└╠│┌ ┴ц╝Ф
            bool bCheckInsideUI = true;

            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction * 1000f, Color.yellow);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("UI")))
            {
                if (hit.collider.transform == transform)
                {
                    bCheckInsideUI = false;
                }
            }

            // Tutorial
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
            {
                // During tutorial step index 17 the position test is ignored, and the release
                // always counts as inside.
                if (TutorialManager.Get().GetNowTutoIndex() == 17)
                    bCheckInsideUI = false;
            }
            
            // Skill use fail
            if (m_ActiveSkillInfo != null && m_ActiveSkillInfo.GetSkillActivation() == false)
            {
                // This check comes after the tutorial rule, so an inactive skill cancels even
                // then.
                bCheckInsideUI = true;
            }

            if (bCheckInsideUI)
            {
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_SKILL_CANCEL);
                Debug.Log("Cancel!!!");
                return;
            }
        }

        // [ Skill Icon Release: Skill UI cool time Д\ ╩ё, ╝Х╗У И┐┤с, мё┼╤╜║╟т ]
        if (m_ActiveSkillInfo != null && m_ActiveSkillInfo.eState == ActiveSkillSlot.SKILL_SLOT_STATE.COOL_TIME )
        { 
            // A cooling skill only shows its label and does not fire.
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_SKILLINFO_LABEL,
                    new UIInGameSkillInfoLabel.SkillInfoMsgData(m_ActiveSkillInfo.GetCurrentSkillData().lCode, m_ePlayerType, true));
            return;
        }

        // Skill Index
        int nIdx = -1;
        // The slot index comes from the object name and matches the names UISkillIconManager looks
        // up: Button_Hero_Skill_1 to _3 give 0 to 2, and any other name gives -1. The index is
        // posted with UI_INPUT_SKILL_BTN after the button effect replays.
        if (string.Equals(gameObject.name, "Button_Hero_Skill_1"))
        {
            nIdx = 0;
        }
        else if (string.Equals(gameObject.name, "Button_Hero_Skill_2"))
        {
            nIdx = 1;
        }
        else if (string.Equals(gameObject.name, "Button_Hero_Skill_3"))
        {
            nIdx = 2;
        }

        // Play Btn Effect
        PlayBtnEffect();

        // Press ═╗хт ч╤ ╟щ╣фе╬Ь
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_SKILL_BTN, nIdx);
        Debug.Log("release");
    }
	
    public void OnPress(bool IsDown)
    {
        if( null != TutorialManager.Get() )
        {
            if( true == TutorialManager.Get().isPlay() || true == TutorialManager.Get().Expansion() )
            {
                // A blocked hero skill during the tutorial drops both press and release, so
                // neither the range effect nor any release logic runs.
                if( null != TutorialUi.Get() && TutorialUi.Get().m_blockHeroSkill )
                {
                    return;
                }
            }                
        }

        if (IsDown == true)
        {

            Debug.Log("OnPress");
            // The press result and press time set here gate the drag handlers and the tap test on
            // release.
            bCanDrag = OnPressSkillIcon();
            m_fPressTime = Time.time;
        }
        else
        {
            Debug.Log("OnPress Release");

            // With no current hero the release does nothing, and any range or area effect stays
            // on.
            Entity hero = GameWorld.Get().GetGameManager().GetUserCurrentHero();
            if (hero == null)
                return;

            // ╝Х╗У юДж╚к▓ ╬Х▒Ў рОеищЛ
            hero.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_OFF);
            hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF);
            
			// ╝Х╗УИИ ся▒Ї поґЛ ╝╖╝ь
            if (eType == TYPE.TOUCH)
                OnReleaseSkillIcon(true);
            else
            {
                // Touch skills always fire on release; pad modes fire here only on a tap shorter
                // than m_fDragTime, for example a 0.2 s press against the default 0.3 s. OnDragEnd
                // returns early on such taps, so a tap fires once.
                if (Time.time - m_fPressTime < m_fDragTime)
                    OnReleaseSkillIcon(true);
            }
        }
    }

    public void OnClick()
    {
        Debug.Log("OnClick");
    }

    /// <summary>
    /// Drag Start = Skill Area ╟Ё╝╝ [ ╜ыLoL ╝╖╝ь ╪║ю╦еь = Press -> Drag Start -> Drag and Drop ]
    /// </summary>
    void OnDragStart()
    {
        if (eType == TYPE.TOUCH)
            return;

        if (!bCanDrag)
            return;

        // Any pending skill input is reset before this drag starts aiming.
        GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_RESET_SKILL_INPUT);

        // Press Type ┴ц╝ч
        m_posInit = UICamera.mainCamera.WorldToScreenPoint(transform.position);
        // The drag origin is the button's centre in screen pixels, raised 15 pixels; pad aim is
        // measured from this point.
        m_posInit.y += 15.0f;    
        m_posDrag = Input.mousePosition;

        // DRAG_DROP shows the hero's range effect; the pad modes show the direction background
        // instead.
        if (eType == TYPE.DRAG_DROP)
        {
            Entity hero = GameWorld.Get().GetGameManager().GetUserCurrentHero();
            if (hero != null)
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_RANGE_EFFECT_ON, m_ActiveSkillInfo.GetCurrentSkillData().nMaxRange);
        }
        else if (eType == TYPE.PAD_DIRECTION || eType == TYPE.PAD)
        { 
            ShowDirectionBG();
        }
    }

    /// <summary>
    /// Drag, Skill Area ╚лех╚т Т╪╪З
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag(Vector2 delta)
    {
        // Update Mouse Pos
        m_posDrag += delta;

        // m_posDrag is updated before the early returns so that it always follows the pointer.
        if (eType == TYPE.TOUCH)
            return;

        if (!bCanDrag)
            return;

        Entity hero = GameWorld.Get().GetGameManager().GetUserCurrentHero();
        if (hero == null)
            return;

        if (eType == TYPE.DRAG_DROP)
        {
            TouchData touchData = InGameInputManager.CreateTouchData(m_posDrag);
            int maxDistance = m_ActiveSkillInfo.GetCurrentSkillData().nMaxRange;
            int nEffectRadius = m_ActiveSkillInfo.GetCurrentSkillData().nEffectRadius;

            GameWorldPosition targetPos;
            // The target comes from what the pointer hits: the map point, the touched unit's
            // position, or the nearest walkable point for an outside hit, and otherwise the fixed
            // point (1000, 1000).
            if (touchData.bTouchMap)
                targetPos = touchData.posHit;
            else if (touchData.bTouchUnit)
                targetPos = touchData.ettTouchedUnit.Position;
            else if (touchData.bTouchOutSide)
                targetPos = GameWorld.Get().GetNearestWalkablePosition(touchData.posHit, hero.Position, GameWorldMap.PATH_TYPE.FIXED);
            else
                targetPos = new GameWorldPosition(1000.0f, 1000.0f);

            // nMark is how far the target lies beyond max range. A negative value shows the area
            // at the target. A positive overshoot whose GetDivideRatio against maxDistance is
            // below GameManager.nSkillRangeBuffer shows it at a point moved toward the target
            // using maxDistance - 100. Anything else, including exactly 0, turns the effect off.
            int nMark = GameWorldPosition.Distance(targetPos, hero.Position) - maxDistance;
            if (nMark < 0)
            {
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_ON, nEffectRadius, targetPos.vec3Position);          // ╫╖Ё╝(╚лех╚т)╡Х║І └╠Ї╣й ╝╖╝ь ╚ф╟с
            }
            else if (nMark > 0 && GameWorldUtil.GetDivideRatio(nMark, maxDistance) < GameManager.nSkillRangeBuffer)
            {
                GameWorldPosition pos = GameWorldPosition.MoveToward(hero.Position, targetPos, maxDistance - 100, 1000);
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_ON, nEffectRadius, pos.vec3Position);              // [ 100V ┬К ]
            }
            else
            {
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF);
            }
        }
        else if (eType == TYPE.PAD_DIRECTION || eType == TYPE.PAD)
        {
            // Image Size, Mouse Drag Distance
            float fSizeMeter = m_skillGaugeIcon.localSize.y / 2.0f / UIRoot.GetPixelSizeAdjustment(this.gameObject);
            // One drag unit is half the icon's height in adjusted pixels. The factor of 100 makes
            // the vector long, so MoveTowards below normally stops at its step length rather than
            // at the vector's end.
            Vector2 vecDif = (m_posDrag - m_posInit) * 100.0f;

            // Set BG Arrow Rotation
            float fAngle = Vector2.Angle(Vector2.up, vecDif);
            // Vector2.Angle is unsigned (0 to 180), so drags to the left are made negative; a drag
            // straight right gives 90, and the arrow turns -90 about z.
            if (vecDif.x < 0)
                fAngle *= -1;
            objDirectionArrow.transform.eulerAngles = new Vector3(0, 0, -fAngle);

            // Player2 mirrors only the world aim; the arrow was already set from the unmirrored
            // screen drag.
            if (GameWorld.Get().eUserPlayerType == SSGPlayerType.Player2)
            { 
                vecDif = -vecDif;                
            }


            // Set Skill Effect
            float fDistance = Vector2.Distance(m_posDrag, m_posInit);
            // This is the drag length in icon half-heights. With a 100-pixel-tall icon and no
            // pixel adjustment a unit is 50, so a 25-pixel drag gives 0.5 and a 200-pixel drag
            // gives 4.
            float fDistanceMeter = fDistance / fSizeMeter;

            // ╫ы╥╧Скё╕о╠ё╔э Away Д\ Р╔´с х╪ т╙, Ы╠ун╔т х╪ Р╔´с f
            if( fDistanceMeter > 3.0f )
            {
                // Past 3 units the aim is cancelled: no area effect is shown and OnDragEnd will
                // not fire.
                bDragHit = false;
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF);
                Debug.Log("Drag");
                return;
            }
            bDragHit = true;

            int maxDistance = m_ActiveSkillInfo.GetCurrentSkillData().nMaxRange;
            int nEffectRadius = m_ActiveSkillInfo.GetCurrentSkillData().nEffectRadius;

            // PAD aims at a fraction of max range up to full range, while PAD_DIRECTION always
            // reaches full range. With maxDistance 5000 the step is 5 world units at full range
            // and 2.5 at 0.5.
            if (fDistanceMeter > 1.0f || eType == TYPE.PAD_DIRECTION)
                fDistanceMeter = 1.0f;
            // maxDistance/1000 uses float division, so ranges below 1000 and fractional parts are
            // kept.
            posDragHit = Vector3.MoveTowards(hero.Position.vecPosition, hero.Position.vecPosition + vecDif, (maxDistance / 1000.0f) * fDistanceMeter * 1.0f);
            // ╬╗, Skill Effect Ct  ж╦Ф (Height Д√│Ў)
            posDragHit.z = posDragHit.y;
            // The Vector2 drag was added as x and y, so its y is moved into z and the height is
            // zeroed to give a ground point.
            posDragHit.y = 0.0f;

            GameWorldPosition targetPos = new GameWorldPosition(posDragHit);    // xz-axis

            float fCurDistance = maxDistance * fDistanceMeter;
            int nMark = (int)fCurDistance - maxDistance;

            // Direction skills get the directional area effect and PAD skills the plain area
            // effect, both at the aim point.
            if (nMark <= 0)
            {
                if (eType == TYPE.PAD_DIRECTION)
                {
                    hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_DIRECTION_EFFECT_ON, nEffectRadius, targetPos.vec3Position);         // ╫╖Ё╝(╚лех╚т)╡Х║І └╠Ї╣й ╝╖╝ь ╚ф╟с
                }
                else if (eType == TYPE.PAD)
                {
                    hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_ON, nEffectRadius, targetPos.vec3Position);                  // ╫╖Ё╝(╚лех╚т)╡Х║І └╠Ї╣й ╝╖╝ь ╚ф╟с
                }
                
            }
            else if (nMark > 0 && GameWorldUtil.GetDivideRatio(nMark, maxDistance) < GameManager.nSkillRangeBuffer)
            {
                GameWorldPosition pos = GameWorldPosition.MoveToward(hero.Position, targetPos, maxDistance - 100, 1000);     // [ 100V ┬К ]

                if (eType == TYPE.PAD_DIRECTION)
                {
                    hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_DIRECTION_EFFECT_ON, nEffectRadius, pos.vec3Position);
                }
                else if (eType == TYPE.PAD)
                {
                    hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_ON, nEffectRadius, pos.vec3Position);
                }
            }
            else
            {
                hero.PostNotification(Entity.ENTITY_EVENT.SKILL_AREA_EFFECT_OFF);
            }
        }
        Debug.Log("Drag");
    }

    /// <summary>
    /// Drag Release = Skill Hit Position Т╪╪З
    /// </summary>
    void OnDragEnd()
    {
        if (eType == TYPE.TOUCH)
            return;

        if (!bCanDrag)
            return;

        // Drag Up Release ╝Х╗УИИ свйц▒Феу ╢ы └╠┼Х bool И·╩к ╟щ╝║ши
        if (Time.time - m_fPressTime < m_fDragTime)
        {
            // On a tap the release in OnPress has already fired the skill, so only the background
            // is hidden.
            HideDirectionBG();
            return;
        }

        if (eType == TYPE.DRAG_DROP)
        {
            // DRAG_DROP fires without the cancel check and then sends the touch at the dropped
            // position to the game world.
            TouchData touchData = InGameInputManager.CreateTouchData(m_posDrag);
            OnReleaseSkillIcon();
            GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, touchData);
        }
        else if (eType == TYPE.PAD || eType == TYPE.PAD_DIRECTION)
        {
            HideDirectionBG();
                
            if (bDragHit == true)
            { 
                // The world aim point is turned back into a screen point with Camera.main and sent
                // as an ordinary touch, after the button release event.
                TouchData touchData = InGameInputManager.CreateTouchData(Camera.main.WorldToScreenPoint(posDragHit));
                OnReleaseSkillIcon();
                GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, touchData);
            }
        }
    }

    /// <summary>
    /// Direction Skill БцъМмт на Show(▓╝╜║┼═▒т═п/ └╘╚╛аО)
    /// </summary>
    void ShowDirectionBG()
    {
        objDirectionBG.SetActive(true);
        
        // Play Tweener
        UITweener[] tweens = objDirectionBG.GetComponents<UITweener>();

        // Forward
        foreach (var item in tweens)
        {
            // Every tweener on the background restarts from its beginning each time the background
            // is shown.
            item.ResetToBeginning();
            item.PlayForward();
        }
    }

    /// <summary>
    /// Direction Skill БцъМмт на Hide(▓╝╜║┼═▒т═п/ └╘╚╛аО)
    /// </summary>
    void HideDirectionBG()
    {
        objDirectionBG.SetActive(false);
    }
}
