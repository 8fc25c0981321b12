/*
 * Runs the in-game hint system as a lazily created singleton. init builds a list of hint entries,
 * depending on tutorial progress, and splits them into timed and untimed lists that share the same
 * instances. UpdateTime advances running timers and samples the user's hero every pTimeValue
 * units. Game code reports events through CheckValue, StartTime and EndTime. A hint that fires
 * posts a popup, may pause the world, and copies its touch-block flags. SetEvent later closes the
 * hint by its text code, which resumes the world and clears every touch block.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameGuide
{
	/// <summary>
	/// Condition a hint watches. CheckValue switches on it for untimed entries, and UpdateTime
	/// treats HERO_DONT_USE_SKILL on its own.
	/// </summary>
	public enum CheckType
	{
		NONE = 0,
		FULL_MANA,					// Time
		HERO_HP_PER_DOWN,			// Value
		HERO_DONT_MOVE,				// Time
		HERO_DONT_USE_SKILL,		// Time
		PLAY_TIME,					// Value
		HERO_DIE,					// Value
		TOWER_DIE,					// Value
		SUDDEN_DEATH,
		CREATE_HERO,
		CHANGE_POS,					// Value
		HIT_HERO,					// Value
		HIT_TOWER,					// Value
    }

	/// <summary>
	/// Side a hint applies to, relative to the local user. CheckPlayerType resolves it, and NONE
	/// matches either side.
	/// </summary>
	public enum PlayerType
	{
		NONE = 0,
		ENEMY,
		PLAYER,
	}

	/// <summary>
	/// One hint: its trigger, popup text code and duration, play limit, and the tutorial
	/// backgrounds and touch blocks it sets. init builds each one with the chained setters, which
	/// all return the same instance.
	/// </summary>
	private class CheckData
	{
		public CheckType type;
		public PlayerType playerType;
		public int id;
		public bool isnotify;
		public bool isdone;

		public bool checkTime;
		/// <summary>
		/// dTime is the target duration. sTime collects deltaTime in UpdateTime while checkTime is
		/// true, and the hint fires once sTime reaches dTime.
		/// </summary>
		public long dTime;
		public long sTime;

		public int dValue;
		public int sValue;

		/// <summary>
		/// Both PlayNotification and play() increment this, so showing and then closing a hint
		/// counts twice.
		/// </summary>
		public int sPlayCount;

		public bool skillTouchBlock;
		public bool landTouchBlock;
		public bool swapTouchBlock;
		public bool UnitTouchBlock;

		public bool skillbg;
		public bool unitbg;
		public bool herobg;
		public bool swapbg;
		public bool landbg;

		public int textCode;
		/// <summary>
		/// -1 means no limit, so the entry is never marked done and can fire again. Otherwise
		/// isdone is set once sPlayCount reaches this value.
		/// </summary>
		public int dPlayCount = -1;
		/// <summary>
		/// -1 makes PlayNotification pause the world until play() closes this same hint.
		/// </summary>
		public long textTime = -1;

		public CheckData CheckType(CheckType _type)
		{
			this.type = _type;
			return this;
		}

		public CheckData CheckTime(long _time)
		{
			this.dTime = _time;
			return this;
		}

		public CheckData CheckPlayerType(PlayerType _type)
		{
			this.playerType = _type;
			return this;
		}

		public CheckData CheckValue(int _value)
		{
			this.dValue = _value;
			return this;
		}

		public CheckData CheckPlayCount(int _playCount)
		{
			this.dPlayCount = _playCount;
			return this;
		}

		public CheckData SetTextCode(int _code)
		{
			this.textCode = _code;
			return this;
		}

		public CheckData SetTextTime(long _time)
		{
			this.textTime = _time;
			return this;
		}

		public CheckData SetBlockSkillTouch(bool how)
		{
			this.skillTouchBlock = how;
			return this;
		}

		public CheckData SetBlockLandTouch(bool how)
		{
			this.landTouchBlock = how;
			return this;
		}

		public CheckData SetBlockSwapTouch(bool how)
		{
			this.swapTouchBlock = how;
			return this;
		}

		public CheckData SetBlockUnitTouch(bool how)
		{
			this.UnitTouchBlock = how;
			return this;
		}

		public CheckData SetSkillBg(bool how)
		{
			this.skillbg = how;
			return this;
		}

		public CheckData SetUnitBg(bool how)
		{
			this.unitbg = how;
			return this;
		}

		public CheckData SetHeroBg(bool how)
		{
			this.herobg = how;
			return this;
		}

		public CheckData SetSwapBg(bool how)
		{
			this.swapbg = how;
			return this;
		}

		public CheckData SetLandBg(bool how)
		{
			this.landbg = how;
			return this;
		}

		/// <summary>
		/// Shows the hint unless it is done, sets isnotify (which SetEvent checks for one code),
		/// counts the play, and sets each tutorial background from its flag.
		/// </summary>
		public void PlayNotification()
		{
			if (isdone) return;
			GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)3, new NotiData(textCode, textTime)); // (textCode, textTime)
			isnotify = true;

			// lockCode records which hint paused the world, so play() resumes only for that hint
			// and not for another one closed in between.
			if (textTime == -1)
			{
				GameWorld.Get().PauseWorld();
                InGameGuide.Get().lockCode = textCode;
			}

			if (dPlayCount != -1)
			{
				sPlayCount += 1;
				if (sPlayCount >= dPlayCount)
				{
					isdone = true;
				}
			}

			if (skillbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSkillBg(true);
			}
			else
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSkillBg(false);
			}

			if (unitbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleUnitBg(true);
			}
			else
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleUnitBg(false);
			}

			// Unlike the other backgrounds, the hero background is only turned on here and is
			// never hidden when herobg is false.
			if (herobg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleHeroBg(true);
			}

			if (swapbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSwapBg(true);
			}
			else
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSwapBg(false);
			}

			if (landbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleLandBg(true);
			}
			else
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleLandBg(false);
			}
		}

		/// <summary>
		/// Closes the hint's popup, resumes the world if this hint paused it, counts the play,
		/// stops its timer, and hides only the backgrounds this hint turned on.
		/// </summary>
		public void play()
		{
			GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)2, textCode);

			if (textTime == -1 && InGameGuide.Get().lockCode == textCode)
			{
				GameWorld.Get().ResumeWorld();
			}

			if (dPlayCount != -1)
			{
				sPlayCount += 1;
				if (sPlayCount >= dPlayCount)
				{
					isdone = true;
				}
			}

			// Clearing checkTime stops UpdateTime from firing this entry again until StartTime
			// restarts it.
			checkTime = false;

			if (skillbg)
			{

				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSkillBg(false);
			}

			if (unitbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleUnitBg(false);
			}

			if (herobg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleHeroBg(false);
			}

			if (swapbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleSwapBg(false);
			}

			if (landbg)
			{
				if (TutorialUi.Get() != null) TutorialUi.Get().SetVisibleLandBg(false);
			}
		}
	}

    /// <summary>
    /// m_CheckList is the master list that GetData searches. The other two lists hold the same
    /// objects, split by whether dTime is positive.
    /// </summary>
    private List<CheckData> m_CheckList = new List<CheckData>();
    private List<CheckData> m_CheckTimeList = new List<CheckData>();
    private List<CheckData> m_CheckNoneTimeList = new List<CheckData>();

    private static InGameGuide m_Instance = null;

	private bool skillTouch;
	private bool landTouch;
	private bool swapTouch;
	private bool unitTouch;

	/// <summary>
	/// Countdown to the next hero sample. It starts at 0, so the first UpdateTime call samples at
	/// once.
	/// </summary>
	private float pTime;
	private bool OnHero;

	/// <summary>
	/// Hero state at the previous sample, used to notice when the hero leaves DEPLOY.
	/// </summary>
	private Entity.STATE oldstate;

    public static InGameGuide Get()
    {
        if (m_Instance == null)
        {
            m_Instance = new InGameGuide();
        }

        return m_Instance;
    }

	/// <summary>
	/// Sample interval. With deltaTime 100, pTime goes 330, 230, 130, 30, -70, so the sample runs
	/// on every fourth call.
	/// </summary>
	private float pTimeValue = 330f;
	private int lastCode;
	/// <summary>
	/// textCode of the hint that last paused the world.
	/// </summary>
	private int lockCode;

    /// <summary>
    /// Advances timed hints and samples the user's hero. Timed entries count only while checkTime
    /// is true.
    /// </summary>
    public void UpdateTime(int deltaTime)
    {
        for (int i = 0; i < m_CheckTimeList.Count; i++)
        {
			if (m_CheckTimeList[i].isdone == false && m_CheckTimeList[i].checkTime == true)
			{
				// This timer runs only while the user has a hero and restarts from 0 while there
				// is none.
				if(m_CheckTimeList[i].type == CheckType.HERO_DONT_USE_SKILL)
				{
					if(GameWorld.Get().GetCurrentHeroByPlayerType(GameWorld.Get().eUserPlayerType) != null)
                		m_CheckTimeList[i].sTime += deltaTime;
					else
						m_CheckTimeList[i].sTime = 0;
				}
				else
					m_CheckTimeList[i].sTime += deltaTime;
                // sTime is not reset on firing, so the entry fires on every call until play()
                // clears checkTime or it is done. For example, with dTime 7000 and deltaTime 33 it
                // first fires on call 213 (7029).
                if (m_CheckTimeList[i].sTime >= m_CheckTimeList[i].dTime)
                {
					if(m_CheckTimeList[i].type == CheckType.HERO_DONT_USE_SKILL)
					{
						var hero = GameWorld.Get().GetCurrentHeroByPlayerType(GameWorld.Get().eUserPlayerType);
						if(GameWorld.Get().GetCurrentHeroByPlayerType(GameWorld.Get().eUserPlayerType) != null)
                     	   CheckPlay(m_CheckTimeList[i]);
					}
					else
						CheckPlay(m_CheckTimeList[i]);
                }
            }
        }

		pTime -= deltaTime;

		if(pTime <= 0)
		{
			var hero = GameWorld.Get().GetCurrentHeroByPlayerType(GameWorld.Get().eUserPlayerType);
			if(hero != null)
			{
				long cur_hp = hero.nCurHP;
				long max_hp = hero.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);

				// The ratio goes to CheckValue, which compares it against dValue times 1000.
				int per = GameWorldUtil.GetDivideRatio(cur_hp, max_hp);
				CheckValue(CheckType.HERO_HP_PER_DOWN, per, GameWorld.Get().eUserPlayerType);

				// Leaving DEPLOY starts the idle-move and idle-skill timers. StartTime ignores
				// timers that are already running.
				if(oldstate == Entity.STATE.DEPLOY && hero.GetCurrentState() != Entity.STATE.DEPLOY)
				{
					StartTime(CheckType.HERO_DONT_MOVE, GameWorld.Get().eUserPlayerType);
                    StartTime(CheckType.HERO_DONT_USE_SKILL, GameWorld.Get().eUserPlayerType);
				}

				oldstate = hero.GetCurrentState();
				OnHero = true;
			}
			else
			{
				oldstate = Entity.STATE.NONE;
				OnHero = false;
			}
			pTime = pTimeValue;
		}
		// While a hero is present and the guide is in use, the hint for code 9990413 (the
		// CREATE_HERO entry) is closed on every call.
		if(OnHero && InGameGuide.Get().Use())
		{
			InGameGuide.Get().SetEvent(9990413);
		}
    }

    /// <summary>
    /// Rebuilds the hint lists and throws away all progress, timers and done flags.
    /// </summary>
    public void init()
    {
        m_CheckList.Clear();
        m_CheckTimeList.Clear();
        m_CheckNoneTimeList.Clear();

		// Before tutorial step 8 of a running tutorial, only the mana hint is registered.
		if (TutorialManager.Get() != null && TutorialManager.Get().GetNowTutoIndex() < 8 && TutorialManager.Get().isPlay())
		{
			m_CheckList.Add(new CheckData().CheckType(CheckType.FULL_MANA).CheckTime(5000).CheckPlayerType(PlayerType.PLAYER).SetTextCode(9990401).SetTextTime(5).SetUnitBg(true));
		}
		else
		{
			 m_CheckList.Add(new CheckData().CheckType(CheckType.FULL_MANA).CheckTime(5000).CheckPlayerType(PlayerType.PLAYER).SetTextCode(9990401).SetTextTime(5).SetUnitBg(true));
            m_CheckList.Add(new CheckData().CheckType(CheckType.HERO_HP_PER_DOWN).CheckValue(30).CheckPlayerType(PlayerType.PLAYER).CheckPlayCount(1).SetTextCode(9990402).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.HERO_DONT_MOVE).CheckTime(7000).CheckPlayCount(1).SetTextCode(9990403).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.HERO_DONT_USE_SKILL).CheckTime(1000).CheckPlayCount(1).SetTextCode(9990404).SetTextTime(5).SetSkillBg(true));
            m_CheckList.Add(new CheckData().CheckType(CheckType.PLAY_TIME).CheckTime(30000).CheckPlayCount(1).SetTextCode(9990405).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.HERO_DIE).CheckValue(2).CheckPlayerType(PlayerType.PLAYER).CheckPlayCount(1).SetTextCode(9990406).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.HERO_DIE).CheckValue(2).CheckPlayerType(PlayerType.ENEMY).CheckPlayCount(1).SetTextCode(9990407).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.PLAY_TIME).CheckTime(150000).CheckPlayCount(1).SetTextCode(9990408).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.TOWER_DIE).CheckValue(1).CheckPlayerType(PlayerType.ENEMY).CheckPlayCount(1).SetTextCode(9990409).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.TOWER_DIE).CheckValue(1).CheckPlayerType(PlayerType.PLAYER).CheckPlayCount(1).SetTextCode(9990410).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.SUDDEN_DEATH).CheckValue(1).CheckPlayCount(1).SetTextCode(9990412).SetTextTime(5));
            m_CheckList.Add(new CheckData().CheckType(CheckType.CREATE_HERO).SetTextCode(9990413).SetTextTime(5).SetHeroBg(true));
            m_CheckList.Add(new CheckData().CheckType(CheckType.CHANGE_POS).CheckValue(1).CheckPlayCount(1).SetTextCode(9990414).SetTextTime(5).SetSwapBg(true));
        }

        // Entries with a positive dTime are driven by UpdateTime. All others are checked by
        // CheckValue.
        for (int i = 0; i < m_CheckList.Count; i++)
        {
            if (m_CheckList[i].dTime > 0)
            {
                m_CheckTimeList.Add(m_CheckList[i]);
            }
            else
            {
                m_CheckNoneTimeList.Add(m_CheckList[i]);
            }
        }
    }

	/// <summary>
	/// Empties all lists, so later events, timers and SetEvent lookups find nothing.
	/// </summary>
	public void EndGuide()
	{
		m_CheckList.Clear();
        m_CheckTimeList.Clear();
        m_CheckNoneTimeList.Clear();
	}

    /// <summary>
    /// Starts timers that match the type and side, are not done and are not running. Calling it
    /// twice does not reset a running timer.
    /// </summary>
    public void StartTime(CheckType type, ZALRANEXPlayerType ePlayerType)
    {
        for (int i = 0; i < m_CheckTimeList.Count; i++)
        {
            if (type == m_CheckTimeList[i].type && CheckPlayerType(m_CheckTimeList[i], ePlayerType) && m_CheckTimeList[i].isdone == false && m_CheckTimeList[i].checkTime == false)
            {
                m_CheckTimeList[i].checkTime = true;
                m_CheckTimeList[i].sTime = 0;
            }
        }
    }

    /// <summary>
    /// Stops and zeroes matching running timers, so a later StartTime counts from 0.
    /// </summary>
    public void EndTime(CheckType type, ZALRANEXPlayerType ePlayerType)
    {
        for (int i = 0; i < m_CheckTimeList.Count; i++)
        {
            if (type == m_CheckTimeList[i].type && CheckPlayerType(m_CheckTimeList[i], ePlayerType) && m_CheckTimeList[i].isdone == false && m_CheckTimeList[i].checkTime == true)
            {
                m_CheckTimeList[i].checkTime = false;
                m_CheckTimeList[i].sTime = 0;
            }
        }
    }

	private void SetTouchValue(CheckData temp)
	{
		SetSkillTouch(temp.skillTouchBlock);
		SetLandTouch(temp.landTouchBlock);
		SetSwapTouch(temp.swapTouchBlock);
		SetUnitTouch(temp.UnitTouchBlock);
	}

	/// <summary>
	/// Fires a hint and copies its touch-block flags. The flags stay in place until SetEvent clears
	/// them.
	/// </summary>
	private void CheckPlay(CheckData temp)
	{
		temp.PlayNotification();
		lastCode = temp.textCode;
		SetTouchValue(temp);
	}

	/// <summary>
	/// Tests every untimed, not-done entry of the given type against the value and side. Several
	/// entries can fire from one call.
	/// </summary>
	public void CheckValue(CheckType type, int value, ZALRANEXPlayerType ePlayerType)
	{
		for (int i = 0; i < m_CheckNoneTimeList.Count; i++)
		{
			if (m_CheckNoneTimeList[i].type == type && m_CheckNoneTimeList[i].isdone == false)
			{
				switch(m_CheckNoneTimeList[i].type)
				{
					case CheckType.HERO_HP_PER_DOWN:
					// Fires when the value is at or below the threshold, so with dValue 30 any
					// value up to 30000 fires. Player side is not checked here.
					if (value <= m_CheckNoneTimeList[i].dValue * 1000)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.HERO_DIE:
					if(CheckPlayerType(m_CheckNoneTimeList[i], ePlayerType) && value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.TOWER_DIE:
					if(CheckPlayerType(m_CheckNoneTimeList[i], ePlayerType) && value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.SUDDEN_DEATH:
					if(value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.CREATE_HERO:
						// Fires on any value and any side.
						CheckPlay(m_CheckNoneTimeList[i]);
					break;
					case CheckType.CHANGE_POS:
					if(value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.HIT_HERO:
					if(CheckPlayerType(m_CheckNoneTimeList[i], ePlayerType) && value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
					case CheckType.HIT_TOWER:
					if(CheckPlayerType(m_CheckNoneTimeList[i], ePlayerType) && value == m_CheckNoneTimeList[i].dValue)
					{
						CheckPlay(m_CheckNoneTimeList[i]);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// PLAYER matches when the given side equals the local user's side, ENEMY when it differs, and
	/// NONE always matches.
	/// </summary>
	private bool CheckPlayerType(CheckData data, ZALRANEXPlayerType ePlayerType)
	{
		ZALRANEXPlayerType ePlayerType2 = GameWorld.Get().eUserPlayerType;

		bool ret = false;
		if (data.playerType == PlayerType.NONE)
		{
			ret = true;
		}
		else if (data.playerType == PlayerType.PLAYER)
		{
			if (ePlayerType == ePlayerType2) ret = true;
		}
		else
        {
            if (ePlayerType != ePlayerType2) ret = true;
		}

		return ret;
	}

	private void SetSkillTouch(bool how)
	{
		skillTouch = how;
	}

	/// <summary>
	/// Touch-block flags read by input code. Each is set by the last fired hint and cleared when
	/// SetEvent closes a hint.
	/// </summary>
	public bool GetSkillTouch()
	{
		return skillTouch;
	}

	private void SetLandTouch(bool how)
	{
		landTouch = how;
	}

	public bool GetLandTouch()
	{
		return landTouch;
	}

	private void SetSwapTouch(bool how)
	{
		swapTouch =how;
	}

	public bool GetSwapTouch()
	{
		return swapTouch;
	}

	private void SetUnitTouch(bool how)
	{
		unitTouch = how;
	}

	public bool GetUnitTouch()
	{
		return unitTouch;
	}

	/// <summary>
	/// Returns the first entry with the text code, or null if there is none (for example after
	/// EndGuide).
	/// </summary>
	private CheckData GetData(int TextCode)
	{
		for(int i = 0; i < m_CheckList.Count; ++i)
		{
			if(m_CheckList[i].textCode == TextCode)
				return m_CheckList[i];
		}
		return null;
	}

	private void SetAllTouch(bool how)
	{
		SetSkillTouch(how);
		SetLandTouch(how);
		SetSwapTouch(how);
		SetUnitTouch(how);
	}

	/// <summary>
	/// Closes a hint by text code and clears all touch blocks. Codes not listed are ignored, and -1
	/// posts a separate popup message.
	/// </summary>
	public void SetEvent(int code)
	{		
		switch(code)
		{
			case -1:
					GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_POP_MESSAGE, (int)4, 1234);
				break;
			case 9990401:
	 	   {
		   		var temp = GetData(code);
				if(temp != null)
				{
					temp.play();
					SetAllTouch(false);
				}
		    }
		    	break;
			case 9990403:
			// Closes only while a hero was present at the last sample.
			if(OnHero)
			{
		    	var temp = GetData(code);
				if(temp != null)
				{
					temp.play();
					SetAllTouch(false);
				}
			}
				break;
			case 9990404:
			{
		    	var temp = GetData(code);
				// Closes only if the hint was shown at least once.
				if(temp != null && temp.isnotify)
				{
					temp.play();
					SetAllTouch(false);
				}
			}
				break;
			case 9990408:
			{
		    	var temp = GetData(code);
				// Closes only once the entry has reached its play limit.
				if(temp != null && temp.isdone)
				{
					temp.play();
					SetAllTouch(false);
				}
			}
				break;
			case 9990413:
			{
		    	var temp = GetData(code);
				if(temp != null)
				{
					temp.play();
					SetAllTouch(false);
				}
			}
				break;
			case 9990414:
			{
		    	var temp = GetData(code);
				if(temp != null && temp.isdone)
				{
					temp.play();
					SetAllTouch(false);
				}
			}
				break;
		}

	}

	/// <summary>
	/// Decides whether the guide is active. With checkTuto true, a running tutorial turns it off.
	/// Otherwise it is on at tutorial step 8 or below, or in one of three listed AI matches. Note
	/// that this uses &lt;= 8 while init uses &lt; 8.
	/// </summary>
	public bool Use(bool checkTuto = false)
	{
		if(checkTuto && TutorialManager.Get() != null && TutorialManager.Get().isPlay())
		{
			return false;
		}
		if(TutorialManager.Get() != null && TutorialManager.Get().GetNowTutoIndex() <= 8 && TutorialManager.Get().isPlay())
		{
			return true;
		}

		if (GlobalUserData.Get().dAI)
		{
			if(GlobalUserData.Get().aiCode == 9990091 || GlobalUserData.Get().aiCode == 9990092 || GlobalUserData.Get().aiCode == 9990093)
			{
				return true;
			}
		}
		return false;
	}
}
