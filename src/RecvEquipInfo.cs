/*
 * Wraps one equipment item: instance values such as ID, code, level, experience and base stat come
 * from a server record, another instance, enemy data or plain arguments, while the static item row
 * is looked up in the equipment table by code and held in m_TableData. Every constructor and
 * RefreshData load that row first and then derive m_Max_Level and, for owned items,
 * m_EquipBaseStat from the row's grade and the level. Most getters read the row and fall back to
 * 0, false, an empty string or null when the code had no row, and the level-scaled getters add a
 * per-level bonus from GameWorldUtil to the row value.
 */
using System.Collections.Generic;

public class RecvEquipInfo
{
	/// <summary>
	/// Row for m_nCode; it stays null when the code has no row, and the guarded getters then return
	/// their fallback values.
	/// </summary>
	public equipInfo m_TableData;
	public long m_nEquipID {get; private set;}
    public long m_nCode {get; private set;}
	public int m_nLevel {get; private set;}
	public int m_nExp {get; private set;}
	public int m_nBaseStat {get; private set;}
	/// <summary>
	/// Hero wearing the item, paired with m_nEquipSlot; every constructor clears both to 0 and only
	/// SetEquipHeroCode sets them.
	/// </summary>
	public long m_nEquipHeroCode {get; private set;}
	public int m_nEquipSlot {get; private set;}

	/// <summary>
	/// Only SetData_IsFirst writes this flag.
	/// </summary>
	public bool m_Is_FirstGet {get; private set;}
	/// <summary>
	/// Every constructor sets this false; RefreshData sets it true.
	/// </summary>
	public bool m_Is_New {get; private set;}
	public bool m_Is_Use {get; private set;}
	public int m_nBindHeroCode {get; private set;}
	/// <summary>
	/// Filled only when m_nBaseStat is positive; otherwise it keeps 0, or its earlier value when
	/// RefreshData runs.
	/// </summary>
	public int m_Max_Level {get; private set;}
	
	/// <summary>
	/// Grade-based figure that grows 20% per level; the code-only, enemy and three-long
	/// constructors leave it at 0.
	/// </summary>
	public float m_EquipBaseStat{get; private set;}
	//레벨당 %	
	
	public bool m_IsMine= true;

	public RecvEquipInfo()
	{

	}

	/// <summary>
	/// Builds an unowned item from a code alone: the base stat is fixed at 100, so m_Max_Level is
	/// always filled, and level and experience start at zero.
	/// </summary>
	public RecvEquipInfo(long equipCode)
	{
		m_nEquipID = 0;
		m_nCode = equipCode;
		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);
		m_nLevel = 0;
		m_nExp = 0;
		m_nBaseStat = 100;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = 0;

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}
	
		m_IsMine = false;
	}

	public RecvEquipInfo(EquipInfo info)
	{
		m_nEquipID = info.q;
		m_nCode = info.c;
		m_nLevel = info.a;
		m_nExp = info.e;
		m_nBaseStat = info.b;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = info.bd;
		// The row must be loaded before GetData_MaxLevel and GetData_Grade run, since both return
		// 0 while m_TableData is null.
		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}
		// The grade picks the base: grade 1 gives 2.0, grade 2 gives 3.0, grade 3 gives 3.6 and
		// grade 4 gives 4.0; any other grade, including 0 from a missing row, leaves 0, so the
		// product is 0 too.
		float baseStat = 0f;
		if (GetData_Grade() == 1)
		{
			baseStat += 2.0f;
		}
		else if(GetData_Grade() == 2)
		{
			baseStat += 3.0f;
			
		}
		else if(GetData_Grade() == 3)
		{
			baseStat += 3.6f;
		}
		
		else if(GetData_Grade() == 4)
		{
			baseStat += 4f;
		}
		// Each level adds 20% of the grade base; grade 3 at level 5 gives 3.6 * (1 + 5 * 0.2) =
		// 7.2.
		m_EquipBaseStat = baseStat * (1 + (m_nLevel * 0.2f));


		m_IsMine = true;
	}

	/// <summary>
	/// Copies the stored values of another instance and re-reads the table row; hero assignment,
	/// slot and the use and new flags are reset rather than copied.
	/// </summary>
	public RecvEquipInfo(RecvEquipInfo info)
	{
		m_nEquipID = info.m_nEquipID;
		m_nCode = info.m_nCode;
		m_nLevel = info.m_nLevel;
		m_nExp = info.m_nExp;
		m_nBaseStat = info.m_nBaseStat;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = info.m_nBindHeroCode;
		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}

		float baseStat = 0f;
		if (GetData_Grade() == 1)
		{
			baseStat += 2.0f;
		}
		else if(GetData_Grade() == 2)
		{
			baseStat += 3.0f;
			
		}
		else if(GetData_Grade() == 3)
		{
			baseStat += 3.6f;
		}
		
		else if(GetData_Grade() == 4)
		{
			baseStat += 4f;
		}
		m_EquipBaseStat = baseStat * (1 + (m_nLevel * 0.2f));
		m_IsMine = true;
	}

	/// <summary>
	/// Same copy, but the level is capped at staU before the derived stat is computed, so the stat
	/// follows the capped level.
	/// </summary>
	public RecvEquipInfo(RecvEquipInfo info,int staU)
	{
		m_nEquipID = info.m_nEquipID;
		m_nCode = info.m_nCode;
		m_nLevel = info.m_nLevel;
		
		// A level 12 source with staU 10 gets level 10, and at grade 2 the stat is 3.0 * (1 + 10 *
		// 0.2) = 9.0.
		if(m_nLevel > staU) m_nLevel = staU;
		m_nExp = info.m_nExp;
		m_nBaseStat = info.m_nBaseStat;

		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = info.m_nBindHeroCode;
		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}

		float baseStat = 0f;
		if (GetData_Grade() == 1)
		{
			baseStat += 2.0f;
		}
		else if(GetData_Grade() == 2)
		{
			baseStat += 3.0f;
			
		}
		else if(GetData_Grade() == 3)
		{
			baseStat += 3.6f;
		}
		
		else if(GetData_Grade() == 4)
		{
			baseStat += 4f;
		}
		m_EquipBaseStat = baseStat * (1 + (m_nLevel * 0.2f));
		m_IsMine = true;
	}

	/// <summary>
	/// Enemy equipment brings only code, level and base stat; ID, experience and m_EquipBaseStat
	/// stay 0.
	/// </summary>
	public RecvEquipInfo(EnemyEquipInfo info)
	{
		m_nEquipID = 0;
		m_nCode = info.c;
		m_nLevel = info.a;
		m_nExp = 0;
		m_nBaseStat = info.b;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = 0;

		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}
		m_EquipBaseStat = 0;	
		m_IsMine = false;
	}


	/// <summary>
	/// Builds an owned item from plain values; the grade for m_EquipBaseStat comes from the table
	/// row, and hero code and equip slot start at 0 until SetEquipHeroCode.
	/// </summary>
	public RecvEquipInfo(int equipID, int code, int slot, int grade, int baseStat, int level, int exp)
	{
		m_nEquipID = equipID;
		m_nCode = code;
		m_nLevel = level;
		m_nExp = exp;
		m_nBaseStat = baseStat;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = 0;

		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}

		float baseStat2 = 0f;
		if (GetData_Grade() == 1)
		{
			baseStat2 += 2.0f;
		}
		else if(GetData_Grade() == 2)
		{
			baseStat2 += 3.0f;
			
		}
		else if(GetData_Grade() == 3)
		{
			baseStat2 += 3.6f;
		}
		
		else if(GetData_Grade() == 4)
		{
			baseStat2 += 4f;
		}
		m_EquipBaseStat = baseStat2 * (1 + (m_nLevel * 0.2f));
		
		m_IsMine = true;
	}

	/// <summary>
	/// Builds an unowned item with ID -1; add is narrowed to int and used as the level, and
	/// baseStat is narrowed to int.
	/// </summary>
	public RecvEquipInfo(long code, long baseStat, long add)
	{
		m_nEquipID = -1;
		m_nCode = code;
		m_nLevel = (int)add;
		m_nExp = 0;
		m_nBaseStat = (int)baseStat;
		m_nEquipHeroCode = 0;
		m_nEquipSlot = 0;
		m_Is_Use = false;
		m_Is_New = false;
		m_nBindHeroCode = 0;

		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}
		
		m_EquipBaseStat = 0;	
		m_IsMine = false;
	}

	public void SetEquipHeroCode(long heroCode, int slot)
	{
		m_nEquipHeroCode = heroCode;
		m_nEquipSlot = slot;
	}

	/// <summary>
	/// Updates the server-held values in place and marks the item new; hero assignment, slot, use
	/// flag and bind hero code are kept, and m_EquipBaseStat is rebuilt with the same grade rule as
	/// the constructors.
	/// </summary>
	public void RefreshData(EquipInfo info)
	{
		m_nEquipID = info.q;
		m_nCode = info.c;
		m_nLevel = info.a;
		m_nExp = info.e;
		m_nBaseStat = info.b;
		m_Is_New = true;
		
		TableManager.Get().m_EquipInfoTable.GetData(m_nCode, out m_TableData);

		if (m_nBaseStat > 0)
		{
			m_Max_Level = GetData_MaxLevel();
		}

		float baseStat2 = 0f;
		if (GetData_Grade() == 1)
		{
			baseStat2 += 2.0f;
		}
		else if(GetData_Grade() == 2)
		{
			baseStat2 += 3.0f;
			
		}
		else if(GetData_Grade() == 3)
		{
			baseStat2 += 3.6f;
		}
		
		else if(GetData_Grade() == 4)
		{
			baseStat2 += 4f;
		}
		m_EquipBaseStat = baseStat2 * (1 + (m_nLevel * 0.2f));
	}
	public float GetData_EquipBaseStat()
	{
		return m_EquipBaseStat;
	}

	public void SetData_IsUse(bool state)
	{
		m_Is_Use = state;
	}

	public void SetData_IsNew(bool state)
	{
		m_Is_New = state;	
	}
	
	public void SetData_IsFirst()
	{
		// The shared equipment data decides from the code whether this item counts as newly
		// obtained.
		m_Is_FirstGet = DataManager.Instance.m_RecvEquipData.CheckNewItem(m_nCode);	
	}
	
	public string GetData_Name()
	{
		// The name is looked up in localization by the item code, not read from the row; the row
		// check only gates the lookup.
		if (m_TableData != null)
		{
			string data =
				LocalizationManager.Instance.GetTextValue(m_nCode, LanguageDefine.Type.Item,
														LanguageDefine.StringType.name);
			return data;
		}

		return string.Empty;
	}

	public string GetData_Desc()
	{
		if (m_TableData != null)
		{
			LanguageString data =
				LocalizationManager.Instance.GetTextAllValue(m_nCode, LanguageDefine.Type.Item);
			return data.desc;
		}
		
		return string.Empty;
	}

	//사용영웅 코드
	public long GetData_BindHero_Code()
	{
		if (m_TableData != null)
		{
			return m_TableData.bindHero;
		}

		return 0;
	}
	public long GetData_BindPickUP()
	{
		if (m_TableData != null)
		{
			return m_TableData.bindPickup;
		}
		return 0;
	}
	//사용 영웅명
	public string GetData_BindHeroCode_Name()
	{
		
		// This uses the bind hero code stored on the instance and has no row check, while
		// GetData_BindHero_Name uses the row's bindHero; both format desc2, a space, then name.
		LanguageString data = LocalizationManager.Instance.GetTextAllValue(m_nBindHeroCode, LanguageDefine.Type.Hero);
		
		return string.Format("{0} {1}", data.desc2, data.name);
	}

	//사용 영웅 명
	public string GetData_BindHero_Name()
	{
		if (m_TableData != null)
		{
			LanguageString data = LocalizationManager.Instance.GetTextAllValue(m_TableData.bindHero,
																			LanguageDefine.Type.Hero);
			return string.Format("{0} {1}", data.desc2, data.name);																
		}
		return string.Empty;
	}
	//슬롯 정보
	public int GetData_Slot()
	{
		if (m_TableData != null)
		{
			return m_TableData.slot;
		}

		return 0;
	}
	//판매가
	public long GetData_SellPrice()
	{
		if (m_TableData != null)
		{
			return m_TableData.sellGold;
		}

		return 0;
	}
	//가루재료가격
	public long GetData_MaterialExp()
	{
		if (m_TableData != null)
		{
			return m_TableData.exp;
		}
		return 0;
	}
	//최대 경험치
	public long GetData_MaxExp(int level)
	{
		// The experience table is keyed one above the given level, so level 3 reads the row keyed
		// 4; the row's expTable string picks the column, and an unmatched name or a missing level
		// row gives 0.
		level++;
		equipExpInfo data = null;
		TableManager.Get().m_EquipExpInfoTable.GetData(level, out data);
		if (data != null)
		{
			if (m_TableData.expTable.Equals("eTable1"))
			{
				return data.eTable1;
			}
			else if(m_TableData.expTable.Equals("eTable2"))
			{
				return data.eTable2;
			}
			else if(m_TableData.expTable.Equals("eTable3"))
			{
				return data.eTable3;
			}
			else if(m_TableData.expTable.Equals("eTable4"))
			{
				return data.eTable4;
			}
			
			return 0;
		}

		return 0;
	}
	
	/******************************/
	/*** 재련시 변동 없는 옵션  ***/
	/******************************/
	//원 공격력	
	public int GetData_OriginalAttack()
	{
		// The Original getters return raw row values with no level bonus.
		if (m_TableData != null)
		{
			return m_TableData.atk;
		}
		return 0;
	}
	//원 공격력 퍼센트	
	public int GetData_OriginalAttackPercent()
	{
		if (m_TableData != null)
		{
			return m_TableData.atkPercent;
		}
		return 0;
	}	
		//원 방어력
	public int GetData_OriginalDefense()
	{
		if (m_TableData != null)
		{
			return m_TableData.def;
		}
		return 0;
	}
	//원 HP
	public int GetData_OriginalHP()
	{
		if (m_TableData != null)
		{
			return m_TableData.hp;
		}
		return 0;
	}
	//원 HP 퍼센트	
	public int GetData_OriginalHPPercent()
	{
		if (m_TableData != null)
		{
			return m_TableData.hpPercent;
		}
		return 0;
	}
	//원  이속
	public int GetData_OriginalMoveSpeed()
	{
		if (m_TableData != null)
		{
			return m_TableData.moveSpd;
		}
		return 0;
	}
	//원  공속
	public int GetData_OriginalAttackSpeed()
	{
		if (m_TableData != null)
		{
			return m_TableData.atkSpd;
		}
		return 0;
	}
	//원 크리 확률
	public int GetData_OriginalCriticalChance()
	{
		if (m_TableData != null)
		{
			return m_TableData.critChance;
		}
		return 0;
	}
	//원 크리티컬 데미지 퍼센트
	public int GetData_OriginalCriticalMod()
	{
		if (m_TableData != null)
		{
			return m_TableData.critMod;
		}
		return 0;
	}
	//패시브 특성
	public long[] GetData_PassiveSkill()
	{
		if (m_TableData != null)
		{
			// ToArray builds a new array on each call, so callers can change it without touching
			// the row.
			return m_TableData.passiveSkill.ToArray();
		}
		return null;
	}

	/**************************/
	/***  레벨 마다 변동
	 ***  재련시 변경  ***/
	/**************************/
	/*** 레벨 체크 ***/
	//공격력
	public int GetData_Attack()
	{
		if (m_TableData != null)
		{
			// Level-scaled stats add GameWorldUtil.GetEquipItemLevelStatus(base, level) to the
			// row's base value, using the current m_nLevel.
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.atk, m_nLevel);
			return m_TableData.atk + levelAdd;
		}
		return 0;
	}
	//공격력 퍼센트
	public int GetData_AttackPercent()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.atkPercent, m_nLevel);
			return m_TableData.atkPercent + levelAdd;
		}
		return 0;
	}	

	//공격력 퍼센트
	public int GetData_AttackPercent_Attack()
	{
		int data = 0;
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.atk, m_nLevel);
			return m_TableData.atk + levelAdd;
		}
		return 0;
	}	
	//방어력
	public int GetData_Defense()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.def, m_nLevel);
			return m_TableData.def + levelAdd;
		}
		return 0;
	}
	//HP 퍼센트
	public int GetData_HPPercent()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.hpPercent, m_nLevel);
			return m_TableData.hpPercent + levelAdd;
		}
		return 0;
	}
	//HP
	public int GetData_HP()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.hp, m_nLevel);
			return m_TableData.hp + levelAdd;
		}
		return 0;
	}
	//이동속도
	public int GetData_MoveSpeed()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.moveSpd, m_nLevel);
			return m_TableData.moveSpd + levelAdd;
		}
		return 0;
	}
	//공격속도	
	public int GetData_AttackSpeed()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.atkSpd, m_nLevel);
			return m_TableData.atkSpd + levelAdd;
		}
		return 0;
	}
	//스킬 시전 후 기본 공격까지 딜레이
	public int GetData_AttackDelay()
	{
		if( m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.atkDelay, m_nLevel);
			return m_TableData.atkDelay + levelAdd;
		}	

		return 0;
	}
	//연속 공격 확률
	public int GetData_MultiAtkChance()
	{
		if( m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.multiAtkChance, m_nLevel);
			return m_TableData.multiAtkChance + levelAdd;
		}

		return 0;
	}
	//연속 공격 간격
	public int GetData_MultiAtkDelay()
	{
		if( m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.multiAtkDelay, m_nLevel);
			return m_TableData.multiAtkDelay + levelAdd;
		}

		return 0;
	}	
	//크리티컬 확률
	public int GetData_CriticalChance()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.critChance, m_nLevel);
			return m_TableData.critChance + levelAdd;
		}
		return 0;
	}
	//크리티컬 데미지 퍼센트
	public int GetData_CriticalMod(int level = 0)
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.critMod, m_nLevel);
			return m_TableData.critMod + levelAdd;
		}
		return 0;
	}
	//회피확률
	public int GetData_DodgeChance()
	{
		if (m_TableData != null)
		{
			int levelAdd = GameWorldUtil.GetEquipItemLevelStatus(m_TableData.dodgeChance, m_nLevel);
			return m_TableData.dodgeChance + levelAdd;
		}
		return 0;
	}		
	//소환 대기시간
	public int GetData_DeployTime()
	{
		// Deploy time and the range values below come straight from the row with no level bonus.
		if (m_TableData != null)
		{
			return m_TableData.deployTime;
		}
		return 0;
	}
	//최소 공격 사거리
	public int GetData_MinAtkRange()
	{
		if (m_TableData != null)
		{
			return m_TableData.minAtkRange;
		}
		return 0;
	}
	//최대 공격 사거리
	public int GetData_MaxAtkRange()
	{
		if (m_TableData != null)
		{
			return m_TableData.maxAtkRange;
		}
		return 0;
	}
	//최소인식 사거리
	public int GetData_MinRaceRange()
	{
		if (m_TableData != null)
		{
			return m_TableData.minRecRange;
		}
		return 0;
	}
	//최대인식 사거리
	public int GetData_MaxRaceRange()
	{
		if (m_TableData != null)
		{
			return m_TableData.maxRecRange;
		}
		return 0;
	}
	//최대 레벨
	public int GetData_MaxLevel()
	{
		if (m_TableData != null)
		{
			// Defaults of 100000 and 10000 apply when the common table has no entry for key 1 or
			// key 2.
			long levelup = 100000;
			long levelup2 = 10000;
			equipCommonInfo levelUpData = null;
			TableManager.Get().m_EquipCommonInfoTable.GetData(1, out levelUpData);
			if (levelUpData != null)
			{
				levelup = levelUpData.param;
			}

			equipCommonInfo levelUpData2 = null;
			TableManager.Get().m_EquipCommonInfoTable.GetData(2, out levelUpData2);
			if (levelUpData2 != null)
			{
				levelup2 = levelUpData2.param;
			}

			long nowLmitLevel = (levelup + 100000 - m_nBaseStat)/(m_nBaseStat * levelup2 / 100000);

			// The method returns 10 whenever the row exists and 0 otherwise.
			return 10;
		}
		return 0;
	}
	//등급
	public int GetData_Grade()
	{
		if (m_TableData != null)
		{
			return m_TableData.grade;
		}
		return 0;
	}
	//최대 재련도
	public int GetData_MaxEnchant()
	{
		if (m_TableData != null)
		{
			// Fixed at 20 whenever the row exists.
			return 20;
		}
		return 0;
	}
	//레벨에 따른 재련 비용
	public long GetData_EnchantCost(int enchant)
	{
		if (m_TableData != null)
		{
			return 0;
		}
		return 0;
	}

	//appenEquip에 포함되는지 여부
	public bool GeData_UseHero(List<string> enableEquip)
	{
		// True when the row's equipType equals any entry of enableEquip; an empty list or a
		// missing row gives false.
		bool state = false;
		if (m_TableData != null)
		{
			for (int i = 0; i < enableEquip.Count; i++)
			{
				if (m_TableData.equipType.Equals(enableEquip[i]))
				{
					state = true;
					break;
				}
			}
		}
		return state;		
	}

	//슬롯 종류
	public bool GetData_Weapon()
	{
		if (m_TableData != null)
		{
			// Each slot check compares the row's slot number with one EquipSlotType value:
			// GetData_Accessory tests Spec and GetData_Enchant tests Mine.
			if (m_TableData.slot.Equals((int)GameDefine.Status.EquipSlotType.Weapon))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	public bool GetData_Armor()
	{
		if (m_TableData != null)
		{
			if (m_TableData.slot.Equals((int)GameDefine.Status.EquipSlotType.Armor))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	public bool GetData_Accessory()
	{
		if (m_TableData != null)
		{
			if (m_TableData.slot.Equals((int)GameDefine.Status.EquipSlotType.Spec))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}

	public bool GetData_Enchant()
	{
		if (m_TableData != null)
		{
			if (m_TableData.slot.Equals((int)GameDefine.Status.EquipSlotType.Mine))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}

	public arrlongint GetData_Material_Item()
	{
		// Returns a new wrapper holding an empty list on every call and never reads the row.
		arrlongint info = new arrlongint();
		if (info.arrInfo == null)
		{
			info.arrInfo = new List<longint>();
		}
		return info;
	}

	public string GetData_Icon()
	{
		if (m_TableData != null)
		{
			return m_TableData.icon;
		}
		return string.Empty;
	}

	public string GetData_EquipType()
	{
		if (m_TableData != null)
		{
			return m_TableData.equipType;
		}
		return string.Empty;
	}

	public long GetData_SellGold()
	{
		if (m_TableData != null)
		{
			return m_TableData.sellGold;
		}
		return 0;
	}
	public long GetData_SellElixir()
	{
		if (m_TableData != null)
		{
			return m_TableData.sellElixir;
		}
		return 0;
	}

	/// <summary>
	/// Changes only the level: m_EquipBaseStat and m_Max_Level are not rebuilt, while the
	/// level-scaled getters and GetEquipPower use the new level.
	/// </summary>
	public void SetLevel(int level)
	{
		m_nLevel = level;
	}
	
	/// <summary>
	/// Per-grade coefficients indexed by grade - 1, covering grades 1 to 4.
	/// </summary>
	static float[] coeffs = new float[] { 0.18f * 1.0f, 0.25f * 1.0f, 0.3f * 1.0f, 0.35f * 1.0f };
	public float GetEquipPower()
	{
		int grade = GetData_Grade();
		// Grades outside 1 to 4, including 0 from a missing row, give 0.
		if (grade < 1 || grade > coeffs.Length)
		{
			return 0f;
		}
		// Grade 2 at level 3 gives 0.25 * (1 + 0.2 * 3) = 0.4.
		return (coeffs[grade - 1] * (1.0f + 0.2f * m_nLevel));
	}
}
