/*
 * Provides static lookup helpers for the game client: fixed code constants, sound, sprite and icon
 * names chosen by type, localized labels, and tunable numbers read from data tables behind
 * TableManager.Get(). Table-backed getters call GetData with a fixed integer key and return the
 * row's param, and fall back to a hard-coded number when the row is missing, so changing a key
 * here changes which table row drives the game. Most of these getters dereference the table
 * without a null check, so they need the tables loaded first; the login-time sound path and a few
 * guarded getters do not. Text comes from LocalizationManager.Instance by numeric Common text
 * codes. Apart from public static fields and the private icon lists, no state is kept between
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CommonDefine
{
	/// <summary>
	/// These are static fields, not const, so they cannot be used as switch case labels and any
	/// code can reassign them at runtime.
	/// </summary>
	public struct MissionType
	{
		public static int None = 0;
		public static int Day = 1;
		public static int Season = 2;
		public static int Achievement = 3;
	}

	/// <summary>
	/// Declared as const, unlike MissionType, so they can appear in switch labels; the spacing
	/// between values leaves room for more login kinds in each group.
	/// </summary>
	public struct LoginType
	{
		public const int Guest = 1;
		public const int Facebook = 10;
		public const int Google = 20;
		public const int GameCenter = 30;
	}

	public struct Login
	{
		public const int PACKET_ID_NEW = 0;
	}

	/// <summary>
	/// Coroutine, so it does nothing unless run with StartCoroutine. It instantiates obj under
	/// trans, yields null to wait one frame, then hands the new instance to callback. A null
	/// callback throws only after the object already exists, so that instance stays in the scene.
	/// </summary>
	public static IEnumerator CreateObject(GameObject obj, Transform trans, UnityAction<GameObject> callback)
	{
		GameObject hero = GameObject.Instantiate(obj, trans);
		yield return null;

		callback(hero);
	}

	public class VolumeInfo
	{
		/// <summary>
		/// Scans volume rows by key 1 up to the map's Count and returns the first row whose
		/// soundName matches, scaled from a percentage: param 80 gives 0.8f. When the table or map
		/// is missing, or no row matches, originalVolume comes back unchanged. Only keys 1 to Count
		/// are probed, so the rows must be keyed in that contiguous range to be found.
		/// </summary>
		public static float GetSoundVolume(string soundName, float originalVolume)
		{
			float soundVolume = originalVolume;

			volumeInfo volInfo = null;
			// Each level is checked in turn, so this can run before tables are loaded and simply
			// returns the caller's volume.
			if (null != TableManager.Get() && null != TableManager.Get().m_VolumeInfoTable && null != TableManager.Get().m_VolumeInfoTable.dataMap)
			{
				for (int i = 0; i < TableManager.Get().m_VolumeInfoTable.dataMap.Count; i++)
				{
					if (TableManager.Get().m_VolumeInfoTable.GetData(i + 1, out volInfo) == true)
					{
						if (volInfo.soundName.Equals(soundName) == true)
						{
							// The first match wins and the loop stops, so a later row with the
							// same soundName is ignored.
							soundVolume = volInfo.param * 0.01f;
							break;
						}
					}
				}
			}

			return soundVolume;
		}
	}

	/// <summary>
	/// Maps each BGM type to the name of its sound resource; an unmatched type returns
	/// string.Empty. Some types share a resource: TimeLimit and PVP_BGM_2 both give the PvP2 name,
	/// and World_Map and Sound_Common_BGM_PvE_worldmap1 both give the worldmap1 name. Add new types
	/// here and in GetBGMType together, or the two will disagree.
	/// </summary>
	public static string GetBGMFileName(SSGBGMType BGMType)
	{
		if (BGMType.Equals(SSGBGMType.Login))
		{
			return "Sound_Common_BGM_title1";
		}
		else if (BGMType.Equals(SSGBGMType.Lobby))
		{
			return "Sound_Common_BGM_main1";
		}
		else if (BGMType.Equals(SSGBGMType.Loading))
		{
			return "12HolyLandofGod";
		}
		else if (BGMType.Equals(SSGBGMType.Stage_Start))
		{
			return "Dungeon_Start";
		}
		else if (BGMType.Equals(SSGBGMType.Stage_Success))
		{
			return "Dungeon_Success";
		}
		else if (BGMType.Equals(SSGBGMType.Statge_Fail))
		{
			return "Dungeon_Fail";
		}
		else if (BGMType.Equals(SSGBGMType.Stage_Success))
		{
			return "Dungeon_Fail";
		}
		else if (BGMType.Equals(SSGBGMType.PVP_BGM_1))
		{
			return "Sound_Common_BGM_PvP1";
		}
		else if (BGMType.Equals(SSGBGMType.PVP_BGM_2))
		{
			return "Sound_Common_BGM_PvP2";
		}
		else if (BGMType.Equals(SSGBGMType.PVE_BGM_1))
		{
			return "Sound_Common_BGM_PvE_map1";
		}
		else if (BGMType.Equals(SSGBGMType.PVE_BGM_2))
		{
			return "Sound_Common_BGM_PvE_map2";
		}
		else if (BGMType.Equals(SSGBGMType.PVE_BGM_BOSS))
		{
			return "Sound_Common_BGM_PvE_boss";
		}
		else if (BGMType.Equals(SSGBGMType.World_Map))
		{
			return "Sound_Common_BGM_PvE_worldmap1";
		}
		else if (BGMType.Equals(SSGBGMType.TimeLimit))
		{
			return "Sound_Common_BGM_PvP2";
		}
		else if (BGMType.Equals(SSGBGMType.Sound_Common_BGM_PvE_worldmap1))
		{
			return "Sound_Common_BGM_PvE_worldmap1";
		}

		return string.Empty;
	}

	/// <summary>
	/// Reverse of GetBGMFileName, checking names in order so a shared name maps to the first type
	/// listed for it. The round trip is therefore not always the identity: TimeLimit gives the PvP2
	/// name, which comes back as PVP_BGM_2. Unknown names return None, and a null fileName throws
	/// because Equals is called on it.
	/// </summary>
	public static SSGBGMType GetBGMType(string fileName)
	{
		if (fileName.Equals("Sound_Common_BGM_title1"))
		{
			return SSGBGMType.Login;
		}
		else if (fileName.Equals("Sound_Common_BGM_main1"))
		{
			return SSGBGMType.Lobby;
		}
		else if (fileName.Equals("12HolyLandofGod"))
		{
			return SSGBGMType.Loading;
		}
		else if (fileName.Equals("Dungeon_Start"))
		{
			return SSGBGMType.Stage_Start;
		}
		else if (fileName.Equals("Dungeon_Success"))
		{
			return SSGBGMType.Stage_Success;
		}
		else if (fileName.Equals("Dungeon_Fail"))
		{
			return SSGBGMType.Statge_Fail;
		}
		else if (fileName.Equals("Dungeon_Fail"))
		{
			return SSGBGMType.Stage_Success;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvP1"))
		{
			return SSGBGMType.PVP_BGM_1;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvP2"))
		{
			return SSGBGMType.PVP_BGM_2;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvE_map1"))
		{
			return SSGBGMType.PVE_BGM_1;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvE_map2"))
		{
			return SSGBGMType.PVE_BGM_2;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvE_boss"))
		{
			return SSGBGMType.PVE_BGM_BOSS;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvE_worldmap1"))
		{
			return SSGBGMType.World_Map;
		}
		else if (fileName.Equals("Sound_Common_BGM_PvE_worldmap1"))
		{
			return SSGBGMType.Sound_Common_BGM_PvE_worldmap1;
		}

		return SSGBGMType.None;
	}

	/// <summary>
	/// With login true, no table is read, so this works before tables load; only UI_Touch has a
	/// name there and every other type yields string.Empty. With login false, the enum's integer
	/// value is the key into the UI sound table, and the row's soundName is returned, or
	/// string.Empty when there is no row. On that path TableManager.Get() itself is not
	/// null-checked.
	/// </summary>
	public static string GetEffectFileName(ZALRANEXEffectType EffectType, bool login)
	{
		if (login == true)
		{
			if (EffectType.Equals(ZALRANEXEffectType.UI_Touch))
			{
				return "Sound_Common_UI_choice2";
			}
		}
		else
		{
			if (null != TableManager.Get().m_UISoundRscInfoTable)
			{
				UISoundRscInfo soundRscInfo;
				if (TableManager.Get().m_UISoundRscInfoTable.GetData((int)EffectType, out soundRscInfo))
				{
					return soundRscInfo.soundName;
				}
			}
		}

		return string.Empty;
	}

	public class CommonInfo
	{
		/// <summary>
		/// Reads common info key 1 and casts its param to int, giving 20 when the row is missing.
		/// </summary>
		public static int GetMaxPlayerLevel()
		{
			// 20
			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(1, out info))
			{
				return (int)info.param;
			}
			return 20;
		}

		/// <summary>
		/// This and the next two getters return fixed numbers and read no table, so changing them
		/// means editing the code, not the data.
		/// </summary>
		public static int GetDeckHeroSlotCount()
		{
			// 3
			return 3;
		}

		public static int GetUpgradeUnitMaxLevel()
		{
			// 10
			return 10;
		}

		public static int GetUpgradeUnitMaxCount()
		{
			// 2
			return 2;
		}

		/// <summary>
		/// Key 21 of the common table; fallback 120.
		/// </summary>
		public static int GetDeckUnitMaxCost()
		{
			// 120
			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(21, out info))
			{
				return (int)info.param;
			}
			return 120;
		}

		/// <summary>
		/// Reads key 22, a separate row from the cost at key 21, though both share the fallback of
		/// 120.
		/// </summary>
		public static int GetDeckUnitMaxCount()
		{
			// 120
			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(22, out info))
			{
				return (int)info.param;
			}
			return 120;
		}

		/// <summary>
		/// Key 29; fallback 8.
		/// </summary>
		public static int GetDeckUnitSlotCount()
		{
			// 8
			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(29, out info))
			{
				return (int)info.param;
			}
			return 8;
		}

		/// <summary>
		/// The gold cost for each deck slot sits at key 53 + slot, for example slot 1 reads key 54.
		/// Slots run up to GetDeckMaxDeckCount() - 1, so a maximum of 3 keeps them below key 56,
		/// which holds that maximum.
		/// </summary>
		public static int GetDeckAddNeedGold(int slot)
		{
			// Slot 0 reads key 53. Any key without a row falls back to 1000, so a wrong slot
			// number gives a plausible price and not an error.
			int commonCode = 53 + slot;

			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(commonCode, out info))
			{
				return (int)info.param;
			}
			return 1000;
		}

		/// <summary>
		/// Key 56 sits just after the per-slot gold keys that GetDeckAddNeedGold reads; fallback 5.
		/// </summary>
		public static int GetDeckMaxDeckCount()
		{
			// 5
			commonInfo info;

			if (TableManager.Get().m_CommonInfoTable.GetData(56, out info))
			{
				return (int)info.param;
			}
			return 5;
		}

        /// <summary>
        /// Fixed values with no table behind them; adding stages or chapters requires changing
        /// these numbers.
        /// </summary>
        public static int GetLastStage()
        {
            return 541;
        }
        public static int GetLastChapter()
        {
            return 5;
        }
    }

    /// <summary>
    /// Each getter reads one fixed key of the making info table and returns param as an int without
    /// a cast. Keys 1 to 8 back the first eight getters, and keys 9 and 14 back GetSlotExtendValue.
    /// Only GetDefaultSupplySlot checks whether the table exists.
    /// </summary>
    public class MakingInfo
    {
		public static int GetNormalSupplyNeedGold()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(1, out info))
			{
				return info.param;
			}
			return 1000;
		}

		public static int GetNormalSupplyNeedElixir()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(2, out info))
			{
				return info.param;
			}
			return 1000;
		}

		public static int GetHeroSupplyNeedGold()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(3, out info))
			{
				return info.param;
			}
			return 10000;
		}

		public static int GetHeroSupplyNeedElixir()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(4, out info))
			{
				return info.param;
			}
			return 10000;
		}

		/// <summary>
		/// The only getter here that tolerates a missing table, returning 3 in that case as well as
		/// when key 5 has no row.
		/// </summary>
		public static int GetDefaultSupplySlot()
		{
			// default = 3

			if(null == TableManager.Get().m_MakingInfoTable)
			{
				return 3;
			}

			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(5, out info))
			{
				return info.param;
			}
			return 3;
		}

		public static int GetNormalSupplyImmediateCommitTicket()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(6, out info))
			{
				return info.param;
			}
			return 1;
		}

		public static int GetHeroSupplyImmediateCommitTicket()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(7, out info))
			{
				return info.param;
			}
			return 10;
		}

		/// <summary>
		/// Reads key 8, the same row that Hero.EssenceToToken reads; both default to 1.
		/// </summary>
		public static int GetTokenToHeroEssence()
		{
			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(8, out info))
			{
				return info.param;
			}
			return 1;
		}

		/// <summary>
		/// Only slot 3 picks key 14; slot 2 and every other value, such as 5 or 0, read key 9. When
		/// the chosen row is missing, the result is 50.
		/// </summary>
		public static int GetSlotExtendValue(int slot)
		{
			int extendValueCode = 9;

			if (slot.Equals(2))
			{
				extendValueCode = 9;
			}
			else if (slot.Equals(3))
			{
				extendValueCode = 14;
			}

			makingInfo info;

			if (TableManager.Get().m_MakingInfoTable.GetData(extendValueCode, out info))
			{
				return info.param;
			}
			return 50;
		}
	}

	/// <summary>
	/// Reads keys 1 to 4 of the equipment common table as long values. The defaults are 100000,
	/// 10000, 100 and 50 in key order.
	/// </summary>
	public class EquipCommonInfo
	{
		public static long GetMaxStat()
		{
			equipCommonInfo info;

			if (TableManager.Get().m_EquipCommonInfoTable.GetData(1, out info))
			{
				return info.param;
			}
			return 100000;
		}

		public static long GetLevelToStat()
		{
			equipCommonInfo info;

			if (TableManager.Get().m_EquipCommonInfoTable.GetData(2, out info))
			{
				return info.param;
			}
			return 10000;
		}

		public static long GetLevelUpExpToGold()
		{
			equipCommonInfo info;

			if (TableManager.Get().m_EquipCommonInfoTable.GetData(3, out info))
			{
				return info.param;
			}
			return 100;
		}

		public static long GetLevelUpExpToElixir()
		{
			equipCommonInfo info;

			if (TableManager.Get().m_EquipCommonInfoTable.GetData(4, out info))
			{
				return info.param;
			}
			return 50;
		}
	}
	
	/// <summary>
	/// The first five methods share a pattern: they loop once per entry in the making info map but
	/// look up the same fixed key on every pass. The result is that row's param, or the starting
	/// default when the row is missing or the map is empty, in which case the loop never runs.
	/// </summary>
	public class Hero
	{
		/// <summary>
		/// Key 12; default 4.
		/// </summary>
		public static int MaxEnchantLevel()
		{
			int rtValue = 4;
			makingInfo info = null;
			for (int i = 0; i < TableManager.Get().m_MakingInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MakingInfoTable.GetData(12, out info))
				{
					rtValue = info.param;
				}
			}
			

			return rtValue;
		}

		/// <summary>
		/// Key 8, shared with MakingInfo.GetTokenToHeroEssence; default 1.
		/// </summary>
		public static int EssenceToToken()
		{
			int rtValue = 1;
			makingInfo info = null;

			for (int i = 0; i < TableManager.Get().m_MakingInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MakingInfoTable.GetData(8, out info))
				{
					rtValue = info.param;
				}
			}
			

			return rtValue;
		}

		/// <summary>
		/// Key 11; default 5.
		/// </summary>
		public static int TokenToEssence()
		{
			int rtValue = 5;
			makingInfo info = null;
			for (int i = 0; i < TableManager.Get().m_MakingInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MakingInfoTable.GetData(11, out info))
				{
					rtValue = info.param;
				}
				
			}
			

			return rtValue;
		}

		/// <summary>
		/// Reads key 10 as the price of one exchange and multiplies it by exchangeCount: a param of
		/// 100000 with 3 exchanges gives 300000. The product is an int, so under default unchecked
		/// arithmetic a count above 21474 at that price wraps around.
		/// </summary>
		public static int TokenExcnangeNeedGold(int exchangeCount)
		{
			int rtValue = 100000;
			makingInfo info = null;

			for (int i = 0; i < TableManager.Get().m_MakingInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MakingInfoTable.GetData(10, out info))
				{
					rtValue = info.param;
				}
			}
			

			return rtValue * exchangeCount;
		}

		/// <summary>
		/// Key 13; default 5.
		/// </summary>
		public static int TokenToHero()
		{
			int rtValue = 5;
			makingInfo info = null;
			for (int i = 0; i < TableManager.Get().m_MakingInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MakingInfoTable.GetData(13, out info))
				{
					rtValue = info.param;
				}
			}
			

			return rtValue;
		}

		// 기본 정보
		public static long GetBaseCode(long code)
		{
			// Code 0 returns -1 without a lookup, and a code missing from the hero table also
			// returns -1. Otherwise the row's prtHeroCode is the base.
			if (code == 0)
				return -1;

			if (TableManager.Get().m_HeroInfoTable.GetData(code, out heroInfo heroData))
			{
				return heroData.prtHeroCode;
			}
			else
				return -1;
		}

		/// <summary>
		/// Equal when both codes resolve to the same base. Two unknown codes both resolve to -1, so
		/// for example 0 and 0 compare as the same.
		/// </summary>
		public static bool IsSameBaseHero(long h1, long h2)
		{
			return GetBaseCode(h1) == GetBaseCode(h2);
		}
	}

    public class Skill
    {
		/// <summary>
		/// Tiers are zero-based: Tier_1 is 0 and Tier_6 is 5.
		/// </summary>
		public struct Talent_Tier
		{
			public const int Tier_1 = 0;
			public const int Tier_2 = 1;
			public const int Tier_3 = 2;
			public const int Tier_4 = 3;
			public const int Tier_5 = 4;
			public const int Tier_6 = 5;
		}

		public struct Talent_Type
		{
			public const int Attack = 1;
			public const int Skill = 2;
		}

		/// <summary>
		/// Returns a localized label for a skill's effect and attack type from Common text codes
		/// 600 to 609. Only "damage" distinguishes attack types ("normal" 600, "magical" 601,
		/// "piercing" 602); every other known effect needs atkType "none". Any other pair returns
		/// string.Empty; for example, ("heal", "normal") is empty. A null effectType throws, and so
		/// does a null atkType once a branch compares it.
		/// </summary>
		public static string GetActiveSkill_AtkInfo(string effectType, string atkType)
		{
			string skillInfo = string.Empty;

			if (effectType.Equals("damage"))
			{
				if(atkType.Equals("normal"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(600, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if(atkType.Equals("magical"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(601, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if (atkType.Equals("piercing"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(602, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			else if (effectType.Equals("move"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(603, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			else if (effectType.Equals("heal"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(604, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			else if (effectType.Equals("dispelBuff"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(605, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			else if (effectType.Equals("triggerSkill"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(606, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}

			}
			else if (effectType.Equals("removeCasterContSkill"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(607, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}

			}
			else if (effectType.Equals("savePoint"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(608, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}

			}
			else if (effectType.Equals("healMaxHPPercent"))
			{
				if (atkType.Equals("none"))
				{
					skillInfo = LocalizationManager.Instance.GetTextValue(609, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}

			return skillInfo;
		}

		/// <summary>
		/// Picks a format text by effect type and fills its {0} with atkMod for damage,
		/// triggerSkill and removeCasterContSkill, or with amount for heal, dispelBuff, savePoint
		/// and healMaxHPPercent. "move" reuses text 603 unformatted, and unknown types give
		/// string.Empty. string.Format ignores the argument when the text has no {0}, and throws
		/// FormatException when it refers to {1} or higher.
		/// </summary>
		public static string GetActiveSkill_Info(string effectType, int amount, int atkMod)
		{
			string skillInfo = string.Empty;

			if (effectType.Equals("damage"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(610, LanguageDefine.Type.Common, LanguageDefine.StringType.name), atkMod);
			}
			else if (effectType.Equals("move"))
			{
				skillInfo = LocalizationManager.Instance.GetTextValue(603, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if (effectType.Equals("heal"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(611, LanguageDefine.Type.Common, LanguageDefine.StringType.name), amount);
			}
			else if (effectType.Equals("dispelBuff"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(612, LanguageDefine.Type.Common, LanguageDefine.StringType.name), amount);
			}
			else if (effectType.Equals("triggerSkill"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(613, LanguageDefine.Type.Common, LanguageDefine.StringType.name), atkMod);
			}
			else if (effectType.Equals("removeCasterContSkill"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(614, LanguageDefine.Type.Common, LanguageDefine.StringType.name), atkMod);
			}
			else if (effectType.Equals("savePoint"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(615, LanguageDefine.Type.Common, LanguageDefine.StringType.name), amount);
			}
			else if (effectType.Equals("healMaxHPPercent"))
			{
				skillInfo = string.Format(LocalizationManager.Instance.GetTextValue(616, LanguageDefine.Type.Common, LanguageDefine.StringType.name), amount);
			}

			return skillInfo;
		}
	}
	
	public class Equip
	{
		/// <summary>
		/// SlotType has one accessory value (3), while Slot splits accessories into 3 and 4;
		/// ConvertTypeToSlot maps between the two.
		/// </summary>
		public struct SlotType
		{
			public const int Weapon = 1;	
			public const int Armor = 2;	
			public const int Accessory = 3;
			public const int Enchant = 9;
		}

		public struct Slot
		{
			public const int Weapon = 1;
			public const int Armor = 2;
			public const int Acce_L = 3;
			public const int Acce_R = 4;
			public const int Enchant = 9;
		}

		public struct GradeType
		{
			public const int Normal = 1;
			public const int Rare = 2;
			public const int Hero = 3;
			public const int Legend = 4;
		}

		/// <summary>
		/// These literals are the same strings that GetItemType and GetItemType_SpriteName compare
		/// against.
		/// </summary>
		public struct ItemType
		{
			public const string Fist = "fist";
			public const string Sword = "sword";    
			public const string Orb = "orb";        
			public const string Axe = "axe";        
			public const string Staff = "staff";    
			public const string Light = "light";    
			public const string Medium = "medium";  
			public const string Heavy = "heavy";    
			public const string Ring = "ring";      
			public const string Acc = "acc";        
			public const string Knuckle = "knuckle";
			public const string None = "none";		
			public const string Gsword = "gsword";	
			public const string Shield = "shield";	
			public const string Bow = "bow";
			public const string Enh = "enh";
		}

		/// <summary>
		/// A baseCode of 0 means the equipment is its own base, so the input code comes back;
		/// otherwise the row's baseCode is returned. The bool from GetData is not checked before
		/// EquipInfo is read.
		/// </summary>
		public static long GetBaseCodeEquip(long equip)
		{
			equipInfo EquipInfo;
			TableManager.Get().m_EquipInfoTable.GetData(equip, out EquipInfo);
			if (EquipInfo.baseCode == 0)
				return equip;
			else
				return EquipInfo.baseCode;
		}

		/// <summary>
		/// Compares the resolved base codes, so a variant whose baseCode points at another item
		/// matches that item and its other variants.
		/// </summary>
		public static bool IsSameBaseEquip(long left, long right)
		{
			return GetBaseCodeEquip(left).Equals(GetBaseCodeEquip(right));
		}

		/// <summary>
		/// 1 gives 1, 2 gives 2, and both 3 and 4 give 3. Anything else, including the Enchant
		/// value 9, gives 0.
		/// </summary>
		public static int ConvertTypeToSlot(int type)
		{
			int slot = 0;
			if (type.Equals(1))
			{
				slot = 1;
			}
			else if (type.Equals(2))
			{
				slot = 2;
			}
			else if (type.Equals(3) || type.Equals(4))
			{
				slot = 3;
			}
			return slot;
		}

		/// <summary>
		/// Grades 1 to 4 map to text codes 550 to 553. Any other grade gets the same text as grade
		/// 1.
		/// </summary>
		public static string GetItemGrade(int type)
		{
			string grade = string.Empty;
			if (type.Equals(1))
			{
				grade = LocalizationManager.Instance.GetTextValue(550, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if(type.Equals(2))
			{
				grade = LocalizationManager.Instance.GetTextValue(551, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if (type.Equals(3))
			{
				grade = LocalizationManager.Instance.GetTextValue(552, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if (type.Equals(4))
			{
				grade = LocalizationManager.Instance.GetTextValue(553, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else
			{
				grade = LocalizationManager.Instance.GetTextValue(550, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			return grade;
		}

		/// <summary>
		/// Returns one of four bracketed tag strings, one per grade 1 to 4. Grades outside that
		/// range get grade 1's tag.
		/// </summary>
		public static string GetItemGradeColor(int type)
		{
			string grade = string.Empty;
			if (type.Equals(1))
			{
				grade = "[73D708FF]";
			}
			else if (type.Equals(2))
			{
				grade = "[388DFFFF]";
			}
			else if (type.Equals(3))
			{
				grade = "[9974FFFF]";
			}
			else if (type.Equals(4))
			{
				grade = "[FFB924FF]";
			}
			else
			{
				grade = "[73D708FF]";
			}
			return grade;
		}

		/// <summary>
		/// The literal is the receiver of Equals, so a null type compares false everywhere and
		/// returns string.Empty without throwing. "none" and unknown types also return empty, and
		/// "enh" uses text 823, outside the 500 to 512 run.
		/// </summary>
		public static string GetItemType(string type)
		{
			string itemType = string.Empty;
			if ("knuckle".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(500, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("fist".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(501, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("sword".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(502, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("gsword".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(503, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("shield".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(504, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("axe".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(505, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("bow".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(506, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("orb".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(507, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("staff".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(508, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("light".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(509, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("medium".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(510, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("heavy".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(511, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("acc".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(512, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			else if ("enh".Equals(type))
			{
				itemType = LocalizationManager.Instance.GetTextValue(823, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
			}
			return itemType;
		}

		/// <summary>
		/// Unlike GetItemType, unmatched input, including "none" and null, returns "Equip_None".
		/// "acc" maps to "Equip_Pendant" and "enh" to "Equip_Etc".
		/// </summary>
		public static string GetItemType_SpriteName(string type)
		{
			string itemType = string.Empty;
			if ("fist".Equals(type))
			{
				itemType = "Equip_Fist";
			}
			else if ("sword".Equals(type))
			{
				itemType = "Equip_Sword";
			}
			else if ("orb".Equals(type))
			{
				itemType = "Equip_Orb";
			}
			else if ("axe".Equals(type))
			{
				itemType = "Equip_Axe";
			}
			else if ("staff".Equals(type))
			{
				itemType = "Equip_Staff";
			}
			else if ("light".Equals(type))
			{
				itemType = "Equip_Light";
			}
			else if ("medium".Equals(type))
			{
				itemType = "Equip_Medium";
			}
			else if ("heavy".Equals(type))
			{
				itemType = "Equip_Heavy";
			}
			else if ("acc".Equals(type))
			{
				itemType = "Equip_Pendant";
			}
			else if ("knuckle".Equals(type))
			{
				itemType = "Equip_Knuckle";
			}
			else if ("bow".Equals(type))
			{
				itemType = "Equip_Bow";
			}
			else if ("gsword".Equals(type))
			{
				itemType = "Equip_Gsword";
			}
			else if ("shield".Equals(type))
			{
				itemType = "Equip_Shield";
			}
			else if ("enh".Equals(type))
			{ 
				itemType = "Equip_Etc";
			}
			else
			{
				itemType = "Equip_None";
			}
			return itemType;
		}
	}

	public class UI
	{
		public enum ItemType { SkillStone }
		public enum From { MainUI, DeckMode, Aibattle }
		/// <summary>
		/// Public static and not readonly, so any caller can change it for all screens.
		/// </summary>
		public static float Button_Press_Time = 0.5f;
		/// <summary>
		/// The array is shared, so writing an element changes it for every reader.
		/// </summary>
		public static long[] SelectCharterCode = { 1004100, 1002100, 1005100};

		public static int PictureCount = 33;

        public struct SpeedType
		{
			public const int Slow = 0;
			public const int Normal = 1;
			public const int Fast = 2;
		}
		/// <summary>
		/// The values match the branches of GetHero_SpriteName: 0 is CrossBow and 5 is Mage.
		/// </summary>
		public struct HeroType
		{
			public const int CrossBow = 0;
			public const int Javelin = 1;
			public const int Priest = 2;
			public const int Paladin = 3;
			public const int AxeWarrior = 4;
			public const int Mage = 5;
		}

		public struct Hero
		{
			/// <summary>
			/// number plays no part in the result, so ("Knight", 3) gives "Cha_Knight".
			/// </summary>
			public static string GetUnit_SpriteName(string model, int number = 0)
			{
				string type = string.Format("Cha_{0}", model);
				return type;
			}

			/// <summary>
			/// Adds number as a suffix to the sprite for a HeroType value: (5, 2) gives
			/// "Cha_UMage_2". Values outside 0 to 5 fall back to the CrossBow sprite.
			/// </summary>
			public static string GetHero_SpriteName(int type, int number = 0)
			{
				string hero = string.Empty;
				if (0.Equals(type))
				{
					hero = string.Format("Cha_UXbow_{0}", number);
				}
				else if (1.Equals(type))
				{
					hero = string.Format("Cha_UJavelin_{0}", number);
				}
				else if (2.Equals(type))
				{
					hero = string.Format("Cha_UPriest_{0}", number);
				}
				else if (3.Equals(type))
				{
					hero = string.Format("Cha_UPaladin_{0}", number);
				}
				else if (4.Equals(type))
				{
					hero = string.Format("Cha_UAxe_{0}", number);
				}
				else if (5.Equals(type))
				{
					hero = string.Format("Cha_UMage_{0}", number);
				}
				else
				{
					hero = string.Format("Cha_UXbow_{0}", number);
				}
				return hero;
			}

			/// <summary>
			/// With none true, a "_None" suffix is added: ("tank", true) gives
			/// "Char_Type_tank_None".
			/// </summary>
			public static string GetJobClass_SpriteName(string type, bool none = false)
			{
				string job = string.Empty;
				if (none)
				{
					job = string.Format("Char_Type_{0}_None", type);
				}
				else
				{
					job = string.Format("Char_Type_{0}", type);
				}
				return job;
			}

			/// <summary>
			/// normal, piercing and magical map to 0, 1 and 2; null or unknown input gives 0, the
			/// same as normal.
			/// </summary>
			public static int GetAttackType_Int(string type)
			{
				int number = 0;
				if ("normal".Equals(type))
				{
					number = 0;
				}
				else if ("piercing".Equals(type))
				{
					number = 1;
				}
				else if ("magical".Equals(type))
				{
					number = 2;
				}
				else
				{
					number = 0;
				}

				return number;
			}

            /// <summary>
            /// melee, tank, magic, range and support map to 0 to 4; null or unknown input gives 0,
            /// the same as melee.
            /// </summary>
            public static int GetHeroJobClass_Int(string type)
            {
                int number = 0;
                if ("melee".Equals(type))
                {
                    number = 0;
                }
                else if ("tank".Equals(type))
                {
                    number = 1;
                }
                else if ("magic".Equals(type))
                {
                    number = 2;
                }
                else if ("range".Equals(type))
                {
                    number = 3;
                }
				else if ("support".Equals(type))
				{
					number = 4;
				}
				else
				{
					number = 0;
				}
                return number;
            }

            /// <summary>
            /// The mapping is the same as GetHeroJobClass_Int but kept separately, so a change to
            /// one does not reach the other.
            /// </summary>
            public static int GetUnitJobClass_Int(string type)
            {
                int number = 0;
                if ("melee".Equals(type))
                {
                    number = 0;
                }
                else if ("tank".Equals(type))
                {
                    number = 1;
                }
                else if ("magic".Equals(type))
                {
                    number = 2;
                }
                else if ("range".Equals(type))
                {
                    number = 3;
                }
                else if ("support".Equals(type))
                {
                    number = 4;
                }
                else
                {
                    number = 0;
                }
                return number;
            }

            /// <summary>
            /// Text codes 20 to 24 follow the same class order as GetHeroJobClass_Int; unknown
            /// classes show the melee text.
            /// </summary>
            public static string GetJobClass_Name(string type)
			{
				string job = string.Empty;
				if ("melee".Equals(type))
				{
					job = LocalizationManager.Instance.GetTextValue(20, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("tank".Equals(type))
				{
					job = LocalizationManager.Instance.GetTextValue(21, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("magic".Equals(type))
				{
					job = LocalizationManager.Instance.GetTextValue(22, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("range".Equals(type))
				{
					job = LocalizationManager.Instance.GetTextValue(23, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("support".Equals(type))
				{
					job = LocalizationManager.Instance.GetTextValue(24, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else
				{
					job = LocalizationManager.Instance.GetTextValue(20, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				return job;
			}

			/// <summary>
			/// orc, human, dwarf and elf use texts 40 to 43. Anything else, including
			/// RacialType.Other, uses text 59.
			/// </summary>
			public static string GetRacial_Name(string type)
			{
				string racial = string.Empty;
				if ("orc".Equals(type))
				{
					racial = LocalizationManager.Instance.GetTextValue(40, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("human".Equals(type))
				{
					racial = LocalizationManager.Instance.GetTextValue(41, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("dwarf".Equals(type))
				{
					racial = LocalizationManager.Instance.GetTextValue(42, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("elf".Equals(type))
				{
					racial = LocalizationManager.Instance.GetTextValue(43, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else
				{
					racial = LocalizationManager.Instance.GetTextValue(59, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				return racial;
			}

			/// <summary>
			/// orc is 0, human 1, dwarf 2 and elf 3, with any other value at 4.
			/// </summary>
			public static int GetRacial_ToInt(string type)
			{
				int number = 0;
				if ("orc".Equals(type))
				{
					number = 0;
				}
				else if ("human".Equals(type))
				{
					number = 1;
				}
				else if ("dwarf".Equals(type))
				{
					number = 2;
				}
				else if ("elf".Equals(type))
				{
					number = 3;
				}
				else
				{
					number = 4;
				}
				return number;
			}

			/// <summary>
			/// Like GetJobClass_SpriteName with a "_1" suffix, but it only accepts the five known
			/// classes and gives the melee icon otherwise.
			/// </summary>
			public static string GetJobClass_Icon(string type)
			{
				string imageName = string.Empty;

				if ("melee".Equals(type))
				{
					imageName = "Char_Type_melee_1";
				}
				else if ("tank".Equals(type))
				{
					imageName = "Char_Type_tank_1";
				}
				else if ("magic".Equals(type))
				{
					imageName = "Char_Type_magic_1";
				}
				else if ("range".Equals(type))
				{
					imageName = "Char_Type_range_1";
				}
				else if ("support".Equals(type))
				{
					imageName = "Char_Type_support_1";
				}
				else
				{
					imageName = "Char_Type_melee_1";
				}

				return imageName;
			}

			/// <summary>
			/// The icon numbering differs from GetRacial_ToInt: human is Tribe_1, orc Tribe_2, elf
			/// Tribe_3 and dwarf Tribe_4, and any other value is Tribe_5.
			/// </summary>
			public static string GetRacial_Icon(string type)
			{
				string imageName = string.Empty;

				if ("orc".Equals(type))
				{
					imageName = "Tribe_2_1";
				}
				else if ("human".Equals(type))
				{
					imageName = "Tribe_1_1";
				}
				else if ("dwarf".Equals(type))
				{
					imageName = "Tribe_4_1";
				}
				else if ("elf".Equals(type))
				{
					imageName = "Tribe_3_1";
				}
				else 
				{
					imageName = "Tribe_5_1";
				}
				return imageName;
			}
			/// <summary>
			/// Texts 60 to 62 in normal, piercing, magical order; unknown input shows the normal
			/// text.
			/// </summary>
			public static string GetAttackType_Name(string type)
			{
				string attackType = string.Empty;
				if ("normal".Equals(type))
				{
					attackType = LocalizationManager.Instance.GetTextValue(60, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("piercing".Equals(type))
				{
					attackType = LocalizationManager.Instance.GetTextValue(61, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("magical".Equals(type))
				{
					attackType = LocalizationManager.Instance.GetTextValue(62, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else
				{
					attackType = LocalizationManager.Instance.GetTextValue(60, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				return attackType;
			}

			/// <summary>
			/// Texts 70 to 72 in light, medium, heavy order; unknown input shows the light text.
			/// </summary>
			public static string GetDefecneType_Name(string type)
			{
				string defenceType = string.Empty;
				if ("light".Equals(type))
				{
					defenceType = LocalizationManager.Instance.GetTextValue(70, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("medium".Equals(type))
				{
					defenceType = LocalizationManager.Instance.GetTextValue(71, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if ("heavy".Equals(type))
				{
					defenceType = LocalizationManager.Instance.GetTextValue(72, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else
				{
					defenceType = LocalizationManager.Instance.GetTextValue(70, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				return defenceType;
			}

			/// <summary>
			/// SpeedType values 0 to 2 map to texts 80 to 82; any other value shows the Slow text.
			/// </summary>
			public static string GetSpeedType_Name(int type)
			{
				string speedType = string.Empty;

				if(0.Equals(type))
				{
					speedType = LocalizationManager.Instance.GetTextValue(80, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if (1.Equals(type))
				{
					speedType = LocalizationManager.Instance.GetTextValue(81, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else if (2.Equals(type))
				{
					speedType = LocalizationManager.Instance.GetTextValue(82, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
				else
				{
					speedType = LocalizationManager.Instance.GetTextValue(80, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}

				return speedType;
			}

			/// <summary>
			/// Grades 1 to 4 pick their own sprite; other values use the grade 1 sprite.
			/// </summary>
			public static string GetWeaponClass_SpriteName(int type)
			{
				string weaponClass = string.Empty;

				if (type.Equals(1))
				{
					weaponClass = "Weapon_Class_1";
				}
				else if (type.Equals(2))
				{
					weaponClass = "Weapon_Class_2";
				}
				else if (type.Equals(3))
				{
					weaponClass = "Weapon_Class_3";
				}
				else if (type.Equals(4))
				{
					weaponClass = "Weapon_Class_4";
				}
				else 
				{
					weaponClass = "Weapon_Class_1";
				}

				return weaponClass;
			}
			
		}

		public struct AttackType
		{
			public const string Normal = "normal";
			public const string Piercing = "piercing";
			public const string Magical = "magical";
		}

		public struct DefenceType
		{
			public const string Light = "light";
			public const string Medium = "medium";
			public const string Heavy = "heavy";
		}

		public struct ClassType
		{
			public const string Melee = "melee";
			public const string Tank = "tank";
			public const string Magic = "magic";
			public const string Range = "range";
			public const string Support = "support";
		}

		public struct RacialType
		{
			public const string Orc = "orc";
			public const string Human = "human";
			public const string Dwarf = "dwarf";
			public const string Elf = "elf";
			public const string Other = "other";
		}

		public struct HelpType
		{
			public const long pvp		= 9150001L;
			public const long deck		= 9150002L;
			public const long hero		= 9150003L;
			public const long unit		= 9150004L;
			public const long skill		= 9150005L;
			public const long scenario	= 9150006L;
			public const long craft		= 9150007L;
			public const long shop		= 9150008L;
			public const long mission	= 9150009L;
			public const long mail		= 9150010L;
			public const long option	= 9150011L;
			public const long smode		= 9150012L;
			public const long explore	= 9150013L;
			public const long guild		= 9150014L;
		}

		public struct Item
		{
			/// <summary>
			/// ITEM_TYPE_ACCESSORY and ITEM_TYPE_ACCESSORY1 share the value 3, so they compare
			/// equal, and ToString on 3 may produce either name.
			/// </summary>
			public enum TYPE { ITEM_TYPE_WEAPON = 1, ITEM_TYPE_ARMOR = 2, ITEM_TYPE_ACCESSORY = 3, ITEM_TYPE_ACCESSORY1 = 3, ITEM_TYPE_ACCESSORY2 = 4 }

			/// <summary>
			/// (2, 3) gives "Itme_Defense_3". Type 4 and other unlisted types take the weapon
			/// prefix.
			/// </summary>
			public static string GetEquipItemName(int type, int grade)
			{
				string itemName = string.Empty;
				if (type.Equals(1))
				{
					itemName = string.Format("Itme_Weapon_{0}", grade);
				}
				else if (type.Equals(2))
				{
					itemName = string.Format("Itme_Defense_{0}", grade);
				}
				else if (type.Equals(3))
				{
					itemName = string.Format("Itme_accessary_{0}", grade);
				}
				else
				{
					itemName = string.Format("Itme_Weapon_{0}", grade);
				}
				return itemName;
			}
			
			/// <summary>
			/// Replaces the first character of the decimal code with '1' and parses the rest:
			/// "6004100" becomes 1004100. An empty string throws ArgumentOutOfRangeException from
			/// Substring, and non-digit text throws FormatException from Convert.ToInt64.
			/// </summary>
			public static long ConvertTokenToHero(string code)
			{
				string item = string.Empty;
				item = code.Substring(1, code.Length - 1);
				item = string.Format("1{0}", item);
				return System.Convert.ToInt64(item);
			}

			/// <summary>
			/// Inverse of ConvertTokenToHero with '6' as the first digit: "1004100" becomes
			/// 6004100.
			/// </summary>
			public static long ConvertHeroToToken(string code)
			{
				string item = string.Empty;
				item = code.Substring(1, code.Length - 1);
				item = string.Format("6{0}", item);
				return System.Convert.ToInt64(item);
			}

			
		}


		/// <summary>
		/// Chains two lookups, hero to model code and then model to name, and adds a "Square_"
		/// prefix. A miss at either step returns string.Empty.
		/// </summary>
		public static string GetHeroModel_HeroCode(long heroCode)
		{
			string icon = string.Empty;

			if (TableManager.Get().m_HeroInfoTable.GetData(heroCode, out heroInfo heroData))
			{
				if (TableManager.Get().m_ModelInfoTable.GetData(heroData.modelCode, out modelInfo modelData))
				{
					icon = string.Format("Square_{0}", modelData.modelCodeName);
				}
			}

			return icon;
		}

		/// <summary>
		/// Any code below 100, including 0 and negatives, is redirected to key 9200000 before the
		/// profile lookup. A code with no row returns string.Empty.
		/// </summary>
		public static string GetPictureName(int code)
		{
			if (code < 100)
			{
				code = 9200000;
			}


			if (TableManager.Get().m_ProfileInfoTable.GetData(code, out profileInfo proflieData))
			{
				return proflieData.icon;
			}
			return string.Empty;
		}

		/// <summary>
		/// Follows the same pattern as GetPictureName, redirecting codes below 100 to key 9210000
		/// in the country table.
		/// </summary>
		public static string GetNationName(int code)
		{
			if (code < 100)
			{
				code = 9210000;
			}

			countryInfo countryData;

			if (TableManager.Get().m_CountyInfoTable.GetData(code, out countryData))
			{
				return countryData.icon;
			}
			return string.Empty;
		}

		/// <summary>
		/// "passive" gives Skill_P, "skill" gives Skill_A, and any other value gives Skill_B; a
		/// null type throws.
		/// </summary>
		public static string GetSkillActionTypeIcon(string type)
		{
			if (type.Equals("passive"))
			{
				return "Skill_P";
			}
			else if (type.Equals("skill"))
			{
				return "Skill_A";
			}
			else if (type.Equals("passive"))
			{
				return "Skill_P";
			}

			return "Skill_B";
		}

		/// <summary>
		/// "direction" gives icon 1, "point" and "pointArea" give icon 2, and every other target
		/// gives icon 3.
		/// </summary>
		public static string GetSkillIconSmallbyActivateTarget(string target)
		{
			if (target.Equals("direction"))
			{
				return "Skill_Icon_Small_1";
			}
			else if(target.Equals("point") || target.Equals("pointArea"))
			{
				return "Skill_Icon_Small_2";
			}

			return "Skill_Icon_Small_3";
		}

		/// <summary>
		/// Probes keys 9900101, 9900102 and onward, one per map entry, and returns the localized
		/// text of the first row whose inclusive range param1 to param2 holds moveSpeed. With rows
		/// [0,50] and [51,100], a speed of 75 matches the second. When ranges overlap, the lower
		/// key wins; with no match, the raw number is shown.
		/// </summary>
		public static string GetMoveSpeedName(int moveSpeed)
		{
			moveSpeedInfo info = null;
			for (int i = 0; i < TableManager.Get().m_MoveSpeedInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_MoveSpeedInfoTable.GetData(9900101 + i, out info) && info.param1 <= moveSpeed && info.param2 >= moveSpeed)
				{
					return LocalizationManager.Instance.GetTextValue(info.code, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			return moveSpeed.ToString();
		}

		/// <summary>
		/// Same range search as GetMoveSpeedName, starting at key 9900201.
		/// </summary>
		public static string GetAttackSpeedName(int atkSpeed)
		{
			attackSpeedInfo info = null;
			for (int i = 0; i < TableManager.Get().m_AttackSpeedInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_AttackSpeedInfoTable.GetData(9900201 + i, out info) && info.param1 <= atkSpeed && info.param2 >= atkSpeed)
				{
					return LocalizationManager.Instance.GetTextValue(info.code, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			return atkSpeed.ToString();
		}

		/// <summary>
		/// Same range search starting at key 9900301.
		/// </summary>
		public static string GetAttackRangeName(int atkRange)
		{
			attackRangeInfo info = null;
			for (int i = 0; i < TableManager.Get().m_AttackRangeInfoTable.dataMap.Count; i++)
			{
				if (TableManager.Get().m_AttackRangeInfoTable.GetData(9900301 + i, out info) && info.param1 <= atkRange && info.param2 >= atkRange)
				{
					return LocalizationManager.Instance.GetTextValue(info.code, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
				}
			}
			return atkRange.ToString();
		}

		/// <summary>
		/// The ticket table is checked first, so a ticket row for any code takes priority over the
		/// fixed icons for 101 to 105 and 201 to 203. Unmatched codes return string.Empty.
		/// </summary>
		public static string GetMailItemIconName(int itemCode)
		{
			string iconName = string.Empty;
			
			if(TableManager.Get().m_TicketInfoTable.GetData(itemCode, out ticketInfo iconData))
			{
				iconName = iconData.icon;
			}
			else if(itemCode.Equals(101))
			{
				iconName = "Icon_Gold";
			}
			else if(itemCode.Equals(102))
			{
				iconName = "Icon_Elixir";
			}
			else if(itemCode.Equals(103))
			{
				iconName = "Icon_diamond";
			}
			else if (itemCode.Equals(104))
			{
				iconName = "Shop_Honor";
			}
			else if(itemCode.Equals(105))
			{
				iconName = "Icon_Token";
			}
			else if(itemCode.Equals(201))
			{
				iconName = "Icon_Normal";
			}
			else if(itemCode.Equals(202))
			{
				iconName = "Icon_Hero";
			}
			else if(itemCode.Equals(203))
			{
				iconName = "Icon_Fast";
			}
			return iconName;
		}

		/// <summary>
		/// The buckets are inclusive at the top: 500 gives E_01 and 501 gives E_02. In effect, 1001
		/// to 2000 gives Charge_01, 2001 to 5000 gives Charge_02, and above 5000 gives Charge_03. A
		/// negative count returns string.Empty.
		/// </summary>
		public static string GetGrowupIconName(int itemCount )
		{
			string iconName = string.Empty;
			if (itemCount >= 0 && itemCount <= 500)
			{
				iconName = "Shop_Charge_E_01";
			}
			else if (itemCount > 500 && itemCount <= 1000)
			{
				iconName = "Shop_Charge_E_02";
			}
			else if (itemCount > 1000 && itemCount <= 1500)
			{
				iconName = "Shop_Charge_01";
			}
			else if (itemCount > 1500 && itemCount <= 2000)
			{
				iconName = "Shop_Charge_01";
			}
			else if (itemCount > 2000 && itemCount <= 2500)
			{
				iconName = "Shop_Charge_02";
			}
			else if (itemCount > 2500 && itemCount <= 3000)
			{
				iconName = "Shop_Charge_02";
			}
			else if (itemCount > 3000 && itemCount <= 5000)
			{
				iconName = "Shop_Charge_02";
			}
			else if (itemCount > 5000 )
			{
				iconName = "Shop_Charge_03";
			}
			return iconName;
		}

		/// <summary>
		/// Turns the token into a hero code by swapping its first digit to '1', then resolves hero
		/// to model and returns the bare model name, with no prefix as GetHeroModel_HeroCode adds.
		/// </summary>
		public static string GetHeroModelbyToken(long heroToken)
		{
			long heroCode = UI.Item.ConvertTokenToHero(heroToken.ToString());

			if (TableManager.Get().m_HeroInfoTable.GetData(heroCode, out heroInfo heroData))
			{
				if (TableManager.Get().m_ModelInfoTable.GetData(heroData.modelCode, out modelInfo modelData))
				{
					return modelData.modelCodeName;
				}
			}

			return string.Empty;
		}

		public static string GetUnitModelbyCode(long unitCode)
		{
			if (TableManager.Get().m_UnitInfoTable.GetData(unitCode, out unitInfo unitData))
			{
				if (TableManager.Get().m_ModelInfoTable.GetData(unitData.modelCode, out modelInfo modelData))
				{
					return modelData.modelCodeName;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Code 101 is handled by a standalone if; the chain that follows has no 101 branch, so
		/// Icon_Gold stands. Codes 9450001 to 9450004 share one ticket icon, 9450005 to 9450007
		/// another, and 9450008 a third. Here 201 shows Icon_Fast, whereas GetMailItemIconName
		/// gives it Icon_Normal.
		/// </summary>
		public static string GetAibattleIconName(long itemCode)
		{
			string iconName = string.Empty;

			if (itemCode.Equals(101))
			{
				iconName = "Icon_Gold";
			}
			if (itemCode.Equals(103))
			{
				iconName = "Icon_diamond";
			}
			else if (itemCode.Equals(104))
			{
				iconName = "Shop_Honor";
			}
			else if (itemCode.Equals(105))
			{
				iconName = "Icon_Token";
			}
			else if (itemCode.Equals(201))
			{
				iconName = "Icon_Fast";
			}
			else if (itemCode.Equals(202))
			{
				iconName = "Icon_Hero";
			}
			else if (itemCode.Equals(203))
			{
				iconName = "Icon_Fast";
			}
			else if (itemCode.Equals(9450001))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450002))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450003))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450004))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450005))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450006))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450007))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450008))
			{
				iconName = "Icon_Ticket_Common";
			}

			return iconName;
		}

		/// <summary>
		/// itemCount is not read, and the mapping matches GetAibattleIconName. A call with a single
		/// int argument binds to the count-only overload.
		/// </summary>
		public static string GetGrowupIconName(long itemCode, int itemCount)
		{
			string iconName = string.Empty;
			if (itemCode.Equals(101))
			{
				iconName = "Icon_Gold";
			}
			if (itemCode.Equals(103))
			{
				iconName = "Icon_diamond";
			}
			else if (itemCode.Equals(104))
			{
				iconName = "Shop_Honor";
			}
			else if (itemCode.Equals(105))
			{
				iconName = "Icon_Token";
			}
			else if (itemCode.Equals(201))
			{
				iconName = "Icon_Fast";
			}
			else if (itemCode.Equals(202))
			{
				iconName = "Icon_Hero";
			}
			else if (itemCode.Equals(203))
			{
				iconName = "Icon_Fast";
			}
			else if (itemCode.Equals(9450001))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450002))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450003))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450004))
			{
				iconName = "Icon_Ticket_Equip";
			}
			else if (itemCode.Equals(9450005))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450006))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450007))
			{
				iconName = "Icon_Ticket_Token";
			}
			else if (itemCode.Equals(9450008))
			{
				iconName = "Icon_Ticket_Common";
			}
			return iconName;
		}

		/// <summary>
		/// These two lists, together with the single Shop_Charge_04 check, group the icon names
		/// that GetAttendceItemIconName can return into size classes for GetAttendanceIconSize.
		/// </summary>
		private static string[] smallsizes = { "Shop_Charge_01", "Shop_Diamond_03", "Shop_Charge_05", "Shop_Charge_03" };
		private static string[] tickets = { "Shop_Ticket_Common", "Shop_Ticket_Equip", "Shop_Ticket_Equip1", "Shop_Ticket_Equip3", "Shop_Ticket_Legend", "Shop_Ticket_Legend1", "Shop_Ticket_Legend2", "Shop_Ticket_Token", "Shop_Charge_02", };

		/// <summary>
		/// Checks Shop_Charge_04 first (3), then the smallsizes list (1), then the tickets list
		/// (2), and gives 0 for anything else. For example, gold 1200 yields Shop_Charge_01, which
		/// is size 1, and code 203 with a count of 3 yields Shop_Charge_04, which is size 3. A null
		/// icon throws.
		/// </summary>
		public static int GetAttendanceIconSize(string icon)
		{
			if(icon.Equals("Shop_Charge_04"))
			{
				return 3;
			}

			for(int i = 0; i < smallsizes.Length; i ++)
			{
				if(icon.Equals(smallsizes[i]))
				{
					return 1;
				}
			}

			for (int i = 0; i < tickets.Length; i++)
			{
				if (icon.Equals(tickets[i]))
				{
					return 2;
				}
			}

			return 0;
		}


		/// <summary>
		/// Gold (101) uses the same count buckets as GetGrowupIconName(int). Code 103 switches from
		/// Diamond_02 to Diamond_03 above 100, and 203 uses Charge_04 below 5 and Charge_05 from 5
		/// up. Codes above 9450000 take the ticket row's icon with "Icon_Shop" replaced by "Shop",
		/// so "Icon_Shop_Ticket_Equip" becomes "Shop_Ticket_Equip". A missing ticket row is logged
		/// and returns string.Empty, as does a negative gold count.
		/// </summary>
		public static string GetAttendceItemIconName(int itemCode, int itemCount)
		{
			string iconName = string.Empty;

			if (itemCode.Equals(101))
			{
				if (itemCount >= 0 && itemCount <= 500)
				{
					iconName = "Shop_Charge_E_01";
				}
				else if (itemCount > 500 && itemCount <= 1000)
				{
					iconName = "Shop_Charge_E_02";
				}
				else if (itemCount > 1000 && itemCount <= 1500)
				{
					iconName = "Shop_Charge_01";
				}
				else if (itemCount > 1500 && itemCount <= 2000)
				{
					iconName = "Shop_Charge_01";
				}
				else if (itemCount > 2000 && itemCount <= 2500)
				{
					iconName = "Shop_Charge_02";
				}
				else if (itemCount > 2500 && itemCount <= 3000)
				{
					iconName = "Shop_Charge_02";
				}
				else if (itemCount > 3000 && itemCount <= 5000)
				{
					iconName = "Shop_Charge_02";
				}
				else if (itemCount > 5000)
				{
					iconName = "Shop_Charge_03";
				}
			}
			else if (itemCode.Equals(102))
			{
				iconName = "Icon_Elixir";
			}
			else if (itemCode.Equals(103))
			{
				if (itemCount >= 0 && itemCount <= 100)
				{
					iconName = "Shop_Diamond_02";
				}
				else if (itemCount > 100)
				{
					iconName = "Shop_Diamond_03";
				}
			}
			else if (itemCode.Equals(104))
			{
				iconName = "Shop_Honor";
			}
			else if (itemCode.Equals(105))
			{
				iconName = "Icon_Token";
			}
			else if (itemCode.Equals(201))
			{
				iconName = "Shop_Charge_05";
			}
			else if (itemCode.Equals(202))
			{
				iconName = "Icon_Hero";
			}
			else if (itemCode.Equals(203))
			{
				if (itemCount < 5)
				{
					iconName = "Shop_Charge_04";
				}
				else
				{
					iconName = "Shop_Charge_05";
				}
			}
			else if (itemCode > 9450000)
			{
				if (TableManager.Get().m_TicketInfoTable.GetData(itemCode, out ticketInfo iconData))
				{
					iconName = iconData.icon.Replace("Icon_Shop", "Shop");
				}
				else
				{
					Debug.Log("wrong ticket or item code?");
				}
			}

			return iconName;
		}

		/// <summary>
		/// Keeps everything from index 3 on and adds the "Crest_0" prefix: "9000012" gives
		/// "Crest_00012". Codes of three characters or fewer give "Crest_001", and a null code
		/// throws.
		/// </summary>
		public static string Crest_IconName(string code)
		{
			string rtValue = "Crest_001";

			if(code.Length > 3)
			{
				rtValue = string.Format("Crest_0{0}", code.Substring(3));
			}

			return rtValue;
		}

		/// <summary>
		/// The text code is 1999 plus type, so type 1 reads text 2000. Whatever the lookup returns
		/// replaces the initial value.
		/// </summary>
		public static string GetPVPRankingGrade(int type)
		{
			string itemName = "LEGEND";

			itemName = LocalizationManager.Instance.GetTextValue(1999 + type, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

			return itemName;
		}
    }
}
