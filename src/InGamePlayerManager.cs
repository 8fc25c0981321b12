/*
 * Runs one side of a match: the constructor builds that side's mana, hero, deck, core-object,
 * summon-position and production-queue systems, and Update passes each frame's elapsed
 * milliseconds to them before any AI work and before the deck-buff countdown. The constructor also
 * picks a control mode from the deck's AI code: USER runs no AI, AI runs the table-driven
 * AIUpdate, and DummyAI runs AIUpdateDA. Both AI routines share one 1000 ms timer. AIUpdateDA
 * scans both sides, scores their strength, picks a target, queues a unit card, shifts the summon
 * lane and steers the current hero, calling AiUseSkill to use skills. Several fields are static,
 * so every instance shares them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds per-side state plus the decision data for two AI styles. Most public members simply pass
/// calls to the owned subsystems; the AI state below is read only inside AIUpdate, AIUpdateDA and
/// their helpers.
/// </summary>
public class InGamePlayerManager
{
	/// <summary>
	/// Control mode, set once in the constructor: Update runs AIUpdate for AI, AIUpdateDA for
	/// DummyAI, and no AI routine for USER.
	/// </summary>
	public enum USER_TYPE { AI, USER, DummyAI };

	/// <summary>
	/// The side this instance plays, set only in the constructor. AIUpdateDA reads its own objects
	/// with it, finds the opposing side through GetEnemyUserType, and passes it with every create,
	/// skill and move command.
	/// </summary>
	public SSGPlayerType ePlayerType { get; private set; }

	private USER_TYPE m_eUserType;

	/// <summary>
	/// Owned subsystems, all built in the constructor. m_QueueSystem is created only in GamePVP
	/// mode and left null otherwise; Update and NotifyInitEvent check for null before touching it.
	/// </summary>
	private GameManaSystem m_ManaSystem;
	private HeroManageSystem m_HeroManageSystem;
	private InGameDeckData m_DeckData;
	private GameCoreObjectManager m_CoreObjectManager;
	private SummonPositionManager m_SummonPosManager;
	private ProductionQueueSystem m_QueueSystem;


	// AI setting
	private int m_nManaTriggerMin;
	/// <summary>
	/// Thresholds for the table-driven AI, read from the aiInfo row or set to defaults (trigger 300
	/// to 1000, cost 2 to 10). The trigger is compared with the mana gauge ratio times 1000, so 600
	/// means the gauge must reach 0.6. The cost range bounds the mana budget drawn for each
	/// purchase round.
	/// </summary>
	private int m_nManaTriggerMax;
	private int m_nManaCostMin;
	private int m_nManaCostMax;
	/// <summary>
	/// Current trigger. It is drawn with the integer Random.Range, which excludes its upper bound,
	/// so the defaults give 300 to 999.
	/// </summary>
	private int m_nManaTrigger;

	/// <summary>
	/// When true, AIUpdate sends an idle hero into PATROL toward GetUltimateDestination. It is true
	/// only when the aiInfo row was found.
	/// </summary>
	private bool m_bRecFreeHero;

    // dummyAI
    private int mod = 100;

    /// <summary>
    /// Slot in listPlayerHeroInfo of the hero AIUpdateDA last spawned, or -1 before the first
    /// spawn. It indexes heroAI and, through the heroAI value, the baseHP and incHP tables.
    /// </summary>
    private int curHeroIndex = -1;

	/// <summary>
	/// aiLevel chooses between the two DummyAI styles through isMode2. uLevel and hLevel are
	/// percent chances compared with Random.value*100, for unit purchases and hero actions. A level
	/// above 500 sets them to 100 and 30; otherwise both equal aiLevel.
	/// </summary>
	private int aiLevel;
	private int uLevel;
	private int hLevel;
	private bool isTuto;
	/// <summary>
	/// When true, AIUpdateDA returns right after resetting its timer. It is set for AI codes
	/// 9990094 to 9990096 and through SetAiLock.
	/// </summary>
	private bool aiLock;


	/// <summary>
	/// Reset to false at each AIUpdateDA decision. Once it is set, every later AiUseSkill call in
	/// the same decision returns at once, so each decision issues at most one skill command.
	/// </summary>
	private bool isUsedSkill;

	/// <summary>
	/// Non-mode-2 buckets of deck cards, built in the constructor. Units whose table type is "tank"
	/// go to dH, DefenceType 1 goes to dL, and the rest go to dM; nH, nM and nL hold the bucket
	/// sizes.
	/// </summary>
	private List<UnitCardData> dH, dM, dL;
	/// <summary>
	/// Same list object as m_DeckData.m_listUnit. Every index field below refers to positions in
	/// it.
	/// </summary>
	private List<UnitCardData> unitList;

	/// <summary>
	/// Mode-2 single-slot picks for code groups 2004 and 2001, or -1 when the deck has none. Only
	/// the mode-2 constructor branch sets them.
	/// </summary>
	private int hIndex, sIndex;
	/// <summary>
	/// Mode-2 role lists of unitList positions. The w-lists on the next line run in parallel and
	/// hold wUnit weights in the same order, so GetIndex(wX) returns a position inside the matching
	/// role list.
	/// </summary>
	private List<int> mTanker, aoaDealer, ccUnits, ranges, melee;
	private List<int> wT, wA, wC, wR, wM;
	/// <summary>
	/// Positions of code groups 2019, 2006 and 2016 in unitList. maxDPSIndex is the card with the
	/// best attack per attack speed per cost, excluding groups 2004 and 2016. Each is -1 when
	/// absent, except riderIndex, which only the mode-2 branch sets.
	/// </summary>
	private int scoutIndex, psbIndex, riderIndex, maxDPSIndex;
	/// <summary>
	/// Static latch, set once a unit has been queued while an enemy group-2016 unit is alive so the
	/// counter pick is not repeated. It is cleared on any decision that finds no such unit.
	/// </summary>
	private static bool rresRider = false;

    /// <summary>
    /// Mode-2 retreat thresholds, indexed by heroAI value minus one (values 1 to 4). The hero falls
    /// back when its HP ratio drops below baseHP + incHP × hero deaths. Example: heroAI 2 with one
    /// death gives 0.5 + 0.15 = 0.65.
    /// </summary>
    private static float[] baseHP = { 0.3f, 0.5f, 0.2f, 0.45f };
    private static float[] incHP = { 0.2f, 0.15f, 0.2f, 0.15f };

    /// <summary>
    /// Sizes of dH, dM, dL and unitList. nH, nM and nL are incremented only in the non-mode-2
    /// constructor branch.
    /// </summary>
    int nH, nM, nL, n_unit;
    /// <summary>
    /// True only for AI code 9990096. It forces a lane swap once play time reaches 36000 ms and
    /// holds back queuing between 32000 and 36000 ms.
    /// </summary>
    bool tuto3;

    // 일반 변수

    List<int> heroAI;
    /// <summary>
    /// heroAI holds each hero slot's behaviour value from the deck table. wHero holds spawn weights
    /// per slot and defaults to 1,1,1 when missing or shorter than three.
    /// </summary>
    List<int> wHero;
    /// <summary>
    /// Per-card purchase weights, indexed like unitList. They are replaced by all ones when absent
    /// or when their count differs from the deck size.
    /// </summary>
    List<int> wUnit;
    /// <summary>
    /// Lane-swap state, all static. spopint is the number of swaps still allowed, spop stops lane
    /// following while true, spIndex is the lane index pushed to the summon manager, spopop marks a
    /// lane change made after a core loss, and spoptime counts down from 35000 ms.
    /// </summary>
    private static int spopint;
    private static bool spop = false;
    private static int spIndex = 0;
    private static bool spopop = false;
    private static int spoptime = 35000;
    /// <summary>
    /// Static creation switches shared by every instance. Each AI constructor path sets both to
    /// true, and nothing in this class clears them.
    /// </summary>
    public static bool m_bCrateUnit = false;
    public static bool m_bCreateHero = false;
    /// <summary>
    /// Static hero-spawn timeout in ms. It is reset to 5000 on every spawn and cut by 1000 after
    /// each failed chance roll.
    /// </summary>
    private static int heroTime = 5000;
    /// <summary>
    /// True when time lies strictly inside 55000–65000 or 115000–125000. The caller passes 35000 −
    /// spoptime, the ms elapsed since spoptime was 35000; a spoptime of −25000 gives 60000, which
    /// blocks a swap.
    /// </summary>
    private bool DupEvent(int time) {
        if(time < 65000 && time > 55000) {
            return true;
        }
        if(time > 115000 && time < 125000) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Each of these tests checks the object kind before casting, so non-entity objects return
    /// false instead of failing the cast.
    /// </summary>
    private bool IsHero(GameWorldObject obj) {
        if((obj.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
        && (((Entity)obj).eEntityType == ENTITY_TYPE.HERO)) {
            return true;
        }
        return false;
    }
    private bool IsUnit(GameWorldObject obj) {
        if((obj.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
        && (((Entity)obj).eEntityType == ENTITY_TYPE.UNIT)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Healing units are left out of both sides' strength sums and unit counts in AIUpdateDA.
    /// </summary>
    private bool IsHealer(GameWorldObject obj) {
        if((obj.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
        && (((Entity)obj).eEntityType == ENTITY_TYPE.UNIT)
        && (((Entity)obj).eTargetAIType == TargetAI.heal)) {
            return true;
        }
        return false;
    }
	private bool IsTower(GameWorldObject obj) {
		if ((obj.GetGameWorldObjectType() == GameWorldObject.Type.GameEntityObject)
			&& (((Entity)obj).eEntityType == ENTITY_TYPE.STRUCTURE_TOWER)) {
			return true;
		}
		return false;
	}
    /// <summary>
    /// Picks at most one skill command for the current hero. objsE is the enemy list, tar a
    /// position in it or −1, and targeted says whether an enemy is attacking this hero. p holds the
    /// summed X and Y of own attacking units, their count, and the count of own live non-healer
    /// units. s1 and s2 supply the two skills' ranges. The branch is the first hero-code bound the
    /// code falls below; codes at or above the last bound do nothing.
    /// </summary>
    private void AiUseSkill(Entity ettHero, List<GameWorldObject> objsE, float[] p, int tar, bool targeted) {
        
        if(isUsedSkill) {
            
            return;
        }
        int objID = ettHero.nObjID;
        heroInfo ee;
        // activeSkill[0] and activeSkill[1] name the skill rows whose minRange and maxRange gate
        // the casts below. UseHeroSkill aims at a point, and UseActiveSkill aims at an object,
        // mostly the hero itself.
        TableManager.Get().m_HeroInfoTable.GetData(ettHero.lEntityCode, out ee);
        skillInfo s1;
        TableManager.Get().m_SkillInfoTable.GetData(ee.activeSkill[0], out s1);
        skillInfo s2;
        TableManager.Get().m_SkillInfoTable.GetData(ee.activeSkill[1], out s2);

        // Branches are tested in ascending code order, so each one covers codes from the previous
        // bound up to, but not including, its own. Example: code 1001250 fails the first test and
        // takes the second branch.
        if (ettHero.lEntityCode < 1001200L) {
            if (ettHero.CheckMezUseSkill()) {
                // Skill 0 is thrown at the chosen enemy's position only when that enemy is within
                // s1.maxRange. CheckMezUseSkill must pass first for the whole branch.
                if (tar >= 0) {
                    if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange) {
                        // Mode-2 gate used throughout: a hero whose heroAI value is 3 saves
                        // point-aimed and targeted skills for enemy heroes and skips other
                        // targets.
                        if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                            GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        }
                        isUsedSkill = true;
                    }
                }

                // Skill 1 is self-cast only while an enemy is attacking this hero and the hero
                // itself is in ATTACK state.
                if (targeted && !isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1001300L) {
            if (ettHero.CheckMezUseSkill()) {
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                else if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.nCurHP < ettHero.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) * 0.2 && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    // As an else-branch, this runs only when skill 0 was not cast. It fires skill
                    // 1 when HP is below 20% of buffed max HP during ATTACK: with max 1000,
                    // current HP 199 fires and 200 does not.
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1002000L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (targeted && !isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1002200L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s2.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 1, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                // LookPosition is turned toward the target before the self-cast, and only while
                // this hero is under attack.
                if (tar >= 0 && targeted) {
                    ettHero.LookPosition = objsE[tar].Position;
                    if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                        GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1002300L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (targeted && !isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1003000L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1003200L) {
            if (ettHero.CheckMezUseSkill()) {
                Entity target;
                // Searches common entities in s1's range for an automatic target, lowest current
                // HP first, and casts skill 0 on it. In this condition the search runs before the
                // isUsedSkill test.
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out target, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.CURHP_LOW) && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(target))) {
                        GameWorld.Get().UseActiveSkill(objID, 0, target.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                // Skill 1 here needs only a chosen enemy (tar ≥ 0); range and hero state are not
                // checked.
                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && tar >= 0) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1003300L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && targeted) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1004000L) {
            if (ettHero.CheckMezUseSkill()) {
                Entity t;
                // Skill 0 aims at a hero found by the hero-first, nearest-first search. Skill 1 is
                // tried on the nearest common unit only while skill 0 is not READY.
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out t, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.HERO_FIRST_DISTANCE_NEAREST)) {
                    GameWorld.Get().UseActiveSkill(objID, 0, t.nObjID, ePlayerType);
                    isUsedSkill = true;
                }
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState != SSGSkillState.READY && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out t, ettHero, s2.minRange, s2.maxRange, false, ENTITY_TYPE.COMMON_UNIT, GameWorldObjectManager.TargetSortType.NEAREST)) {
                    GameWorld.Get().UseActiveSkill(objID, 1, t.nObjID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1004200L) {
            // The outer test already requires ATTACK. Skill 1 comes first; skill 0 is cast only
            // when skill 1 reports GetSkillActivation as true.
            if(ettHero.CheckMezUseSkill() && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                if(!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                } else if(!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetSkillInformation(1).GetSkillActivation()) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1005000L) {
            if (ettHero.CheckMezUseSkill()) {
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                Entity t;
                // Skill 1 goes to the nearest common entity within s2's range whose buffed HP
                // fraction is below one half. The double cast keeps the division fractional, so
                // 400 of 1000 gives 0.4 and qualifies.
                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out t, ettHero, s2.minRange, s2.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST) && ((double)t.nCurHP / t.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) < 0.5 && !isUsedSkill)) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(t))) {
                        GameWorld.Get().UseActiveSkill(objID, 1, t.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1005200L) {
            if (ettHero.CheckMezUseSkill()) {
                // Skill 1 is reached only when skill 0 was not cast, and only while nobody is
                // attacking the hero.
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() != Entity.STATE.CHANNELING_SKILL_USE && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }
                
                else if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !targeted && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1005300L) {
            // Both self-casts in this range require the hero to be under attack.
            if (ettHero.CheckMezUseSkill() && targeted) {
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1006000L) {
            // p[2] counts own attacking units, so the point is their mean position, divided by
            // 1000 as the hero-movement code also does. Example: units at nX 10000 and 20000 give
            // 30000 / 2 / 1000 = 15. The p[2] > 0 test keeps the division defined. This first cast
            // skips CheckMezUseSkill.
            if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && p[2] > 0) {
                GameWorldPosition gp = new GameWorldPosition(p[0]/p[2]/1000, p[1] / p[2] / 1000);
                if(!isUsedSkill && GameWorldPosition.Distance(ettHero.Position, gp) <= s1.maxRange) {
                    GameWorld.Get().UseHeroSkill(objID, 0, gp, ePlayerType);
                    isUsedSkill = true;
                }
            }

            // Codes below 1005303 run the toggle handling. Higher codes only self-cast skill 1
            // while the hero is attacking and own units are engaged.
            if(ettHero.lEntityCode < 1005303L) {
                if(ettHero.CheckMezUseSkill() && !isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && p[2] > 0 && !targeted && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
                // While skill 1 is channelling as a toggle, it is issued again in three cases: the
                // hero is under attack, the own attack centre is more than 20000 away, or no own
                // unit is attacking.
                if(ettHero.GetCurrentState() == Entity.STATE.TOGGLECHANNELING_SKILL_USE) {
                    if(!isUsedSkill && targeted) {
                        GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                        isUsedSkill = true;
                    }
                    if(p[2] > 0) {
                        GameWorldPosition gp = new GameWorldPosition(p[0] / p[2] / 1000, p[1] / p[2] / 1000);
                        if(!isUsedSkill && GameWorldPosition.Distance(gp, ettHero.Position) > 20000) {
                            GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                            isUsedSkill = true;
                        }
                    } else {
                        if(!isUsedSkill) {
                            GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                            isUsedSkill = true;
                        }
                    }
                }
            } else {
                if(ettHero.CheckMezUseSkill() && !isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && p[2] > 0 && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1006200L) {
            if (ettHero.CheckMezUseSkill()) {
                if (tar >= 0 && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                Entity target;
                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out target, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST)) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(target))) {
                        GameWorld.Get().UseActiveSkill(objID, 1, target.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if(ettHero.lEntityCode < 1006300L) {
            if(ettHero.CheckMezUseSkill()) {
                if(!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }
                // Skill 1 follows its m_toggleState. It is issued while the hero attacks
                // unprovoked and the skill is not toggled on. It is issued again while toggled on
                // once the hero leaves ATTACK or comes under attack; codes from 1006202 up do this
                // only when under attack.
                if(ettHero.GetCurrentState() == Entity.STATE.ATTACK && !targeted) {
                    if(!isUsedSkill && !ettHero.GetSkillInformation(1).m_toggleState) {
                        GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                        isUsedSkill = true;
                    }
                } else {
                    if(ettHero.lEntityCode < 1006202L) {
                        if(!isUsedSkill) {
                            if(ettHero.GetCurrentState() != Entity.STATE.ATTACK || targeted) {
                                if(ettHero.GetSkillInformation(1).m_toggleState) {
                                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                                    isUsedSkill = true;
                                }
                            }
                        }
                    } else {
                        if(!isUsedSkill && targeted && ettHero.GetSkillInformation(1).m_toggleState) {
                            GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                            isUsedSkill = true;
                        }
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1006400L) {
            // This skill-0 cast is made without the CheckMezUseSkill test used by most branches.
            if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !isUsedSkill) {
                if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                    GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                    isUsedSkill = true;
                }
            }

            if (ettHero.CheckMezUseSkill() && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                // Finds the hero's current attack target in the enemy list, then counts enemies
                // within 10000 of it. The count includes the target itself, so n ≥ 1. n > 1 casts
                // skill 1, and n ≤ 1 with skill 1 toggled on issues it again. Example: the target
                // plus one neighbour gives n = 2.
                int front = -1;
                int tID = ettHero.nAttackTargetEntityID;
                for (int i = 0; i < objsE.Count; i++) {
                    if (objsE[i].nObjID == tID) {
                        front = i;
                        break;
                    }
                }

                if (front >= 0) {
                    int n = 0;

                    for (int i = 0; i < objsE.Count; i++) {
                        if (GameWorldPosition.Distance(objsE[i].Position, objsE[front].Position) < 10000) {
                            n++;
                        }
                    }

                    if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && n > 1) {
                        GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                        isUsedSkill = true;
                    }

                    else if (!isUsedSkill && ettHero.GetSkillInformation(1).m_toggleState && n <= 1) {
                        GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1007200L) {
            if (ettHero.CheckMezUseSkill()) {
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                Entity target;
                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out target, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST)) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(target))) {
                        GameWorld.Get().UseActiveSkill(objID, 1, target.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1007400L) {
            // Both skills are point-aimed here, and only the second checks CheckMezUseSkill.
            if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s1.maxRange && !isUsedSkill) {
                if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                    GameWorld.Get().UseHeroSkill(objID, 0, objsE[tar].Position, ePlayerType);
                    isUsedSkill = true;
                }
            }

            if (ettHero.CheckMezUseSkill() && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s2.maxRange && !isUsedSkill) {
                if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                    GameWorld.Get().UseHeroSkill(objID, 1, objsE[tar].Position, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1008300L) {
            if (ettHero.CheckMezUseSkill()) {
                Entity t;

                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK && GameWorld.Get().GetAutoSuitableTarget(out t, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST) && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(t))) {
                        GameWorld.Get().UseActiveSkill(objID, 0, t.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !isUsedSkill) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1008400L) {
            if (ettHero.CheckMezUseSkill()) {
                // Skill 0 is self-cast as soon as the hero is under attack.
                if (!isUsedSkill && targeted) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s2.maxRange && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 1, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1009300L) {
            if (ettHero.CheckMezUseSkill()) {
                if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY) {
                    // Counts enemy units. Those within s1's range and below hpLimit percent of
                    // buffed max HP are weak; the rest that are in ATTACK are fighting. hpLimit is
                    // 70 below code 1009202 and 100 from there on. nCurHP*100L keeps the
                    // percentage in long arithmetic.
                    int nWeak = 0;
                    int nFighting = 0;
                    for (int i = 0; i < objsE.Count; i++) {
                        if (IsUnit(objsE[i])) {
                            Entity unit = (Entity)objsE[i];
                            int hpLimit = ettHero.lEntityCode < 1009202L ? 70 : 100;
                            if (GameWorldPosition.Distance(ettHero.Position, objsE[i].Position) <= s1.maxRange && unit.nCurHP * 100L / unit.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint) < hpLimit) {
                                nWeak++;
                            } else if (unit.GetCurrentState() == Entity.STATE.ATTACK) {
                                nFighting++;
                            }
                        }
                    }

                    // nFighting / 2 is integer division. Example: nWeak 2 and nFighting 5 give 5 /
                    // 2 = 2, so nothing is cast; nWeak 3 casts.
                    if (!isUsedSkill && nWeak > 0 && nWeak > nFighting / 2) {
                        GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && tar >= 0 && GameWorldPosition.Distance(ettHero.Position, objsE[tar].Position) <= s2.maxRange && ettHero.GetCurrentState() == Entity.STATE.ATTACK && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(objsE[tar]))) {
                        GameWorld.Get().UseHeroSkill(objID, 1, objsE[tar].Position, ePlayerType);
                        isUsedSkill = true;
                    }
                }
            }
        }

        else if (ettHero.lEntityCode < 1010200L) {
            if (ettHero.CheckMezUseSkill()) {
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && targeted) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1010300L) {
            if (ettHero.CheckMezUseSkill()) {
                Entity target;
                if (ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK&& GameWorld.Get().GetAutoSuitableTarget(out target, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.COMMON_ENTITY, GameWorldObjectManager.TargetSortType.NEAREST) && !isUsedSkill) {
                    if(!(isMode2(aiLevel) && heroAI[curHeroIndex] == 3 && !IsHero(target))) {
                        GameWorld.Get().UseActiveSkill(objID, 1, target.nObjID, ePlayerType);
                        isUsedSkill = true;
                    }
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && targeted) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1010400L) {
            if (ettHero.CheckMezUseSkill()) {
                // p[3] / 2 is float division, so the test means more than half of own live units
                // are attacking. Example: 3 of 5 gives 3 > 2.5 and casts. p[3] > 0 rules out a
                // side with no units.
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && p[2] > p[3] /2 && p[3] > 0) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && p[2] > p[3] / 2 && p[3] > 0) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1011200L) {
            if (ettHero.CheckMezUseSkill()) {
                if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK) {
                    GameWorld.Get().UseActiveSkill(objID, 0, objID, ePlayerType);
                    isUsedSkill = true;
                }

                if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && targeted) {
                    GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1011300L) {
            // Uses the same mean point of own attacking units as above, for both point-aimed
            // skills, each with its own range check.
            if (ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && p[2] > 0) {
                GameWorldPosition gp = new GameWorldPosition(p[0] / p[2] / 1000, p[1] / p[2] / 1000);
                if (!isUsedSkill && GameWorldPosition.Distance(ettHero.Position, gp) <= s1.maxRange) {
                    GameWorld.Get().UseHeroSkill(objID, 0, gp, ePlayerType);
                    isUsedSkill = true;
                }
            }

            if (ettHero.CheckMezUseSkill() && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && p[2] > 0) {
                GameWorldPosition gp = new GameWorldPosition(p[0] / p[2] / 1000, p[1] / p[2] / 1000);
                if (!isUsedSkill && GameWorldPosition.Distance(ettHero.Position, gp) <= s2.maxRange) {
                    GameWorld.Get().UseHeroSkill(objID, 1, gp, ePlayerType);
                    isUsedSkill = true;
                }
            }
        }

        else if (ettHero.lEntityCode < 1011400L && ettHero.CheckMezUseSkill())
        {
            // CheckMezUseSkill is part of this branch's else-if test, so a hero in this range that
            // fails it matches no branch and does nothing.
            Entity target;
            if (!isUsedSkill && ettHero.GetSkillInformation(0).eState == SSGSkillState.READY && GameWorld.Get().GetAutoSuitableTarget(out target, ettHero, s1.minRange, s1.maxRange, false, ENTITY_TYPE.HERO, GameWorldObjectManager.TargetSortType.HERO_FIRST_DISTANCE_NEAREST))
            {
                GameWorld.Get().UseActiveSkill(objID, 0, target.nObjID, ePlayerType);
                isUsedSkill = true;
            }

            if (!isUsedSkill && ettHero.GetSkillInformation(1).eState == SSGSkillState.READY && ettHero.GetCurrentState() == Entity.STATE.ATTACK)
            {
                GameWorld.Get().UseActiveSkill(objID, 1, objID, ePlayerType);
                isUsedSkill = true;
            }
        }
    }
    /// <summary>
    /// Returns the unitList position of the affordable card with the highest attack ÷ attack speed
    /// ÷ cost, read from card parameters and skipping code groups 2016 and 2004. Returns −1 when no
    /// card qualifies. Example: attack 100, speed 2 and cost 5 score 10. Strict &gt; keeps the
    /// first of equal scores, and a score of 0 never wins.
    /// </summary>
    public int GetMaxDps(int curMana) {
        float max=0;
        int mI= -1;

        for(int i=0;i<unitList.Count;i++) {
            float bm=(float)unitList[i].m_Parameter.GetData( EntityParameter.NAME.Attack );
            bm/= (float)unitList[i].m_Parameter.GetData(EntityParameter.NAME.AttackSpeed);
            bm/= ((float)unitList[i].nCost);
            if(unitList[i].nCost <=curMana && bm>max && unitList[i].m_lCode /1000 !=2016 && unitList[i].m_lCode / 1000 != 2004) {
                max=bm;
                mI=i;
            }
        }
        return mI;
    }

    /// <summary>
    /// Weighted random pick that returns a position in weights. Example {1, 3}: the sum is 4, a
    /// roll of 0.2 falls under 0.25 and returns 0, and a roll of 0.6 returns 1. An empty list
    /// returns 0. A zero sum makes every share NaN, so every comparison fails and 0 is returned.
    /// </summary>
    private int GetIndex(List<int> weights) {
        int i=0;
        int sum=0;
        float offset= 0f;
        float _random = UnityEngine.Random.value;
        for(int j=0;j<weights.Count;j++ ){
            sum+=weights[j];
        }

        for(int j=0;j<weights.Count;j++) {
            if(_random < offset+((float)weights[j])/ ((float)sum) ) {
                return j;
            }
            offset+=((float)weights[j])/ ((float)sum);
        }
        return i;
    }

    // aiLevel < 100 기존 인게임 AI
    // aiLevel > 100 && aiLevel < 500 벤치마크 기반 인게임 AI
    private bool isMode2(int aiLevel) {
        // Both bounds are exclusive: levels up to 100, and from 500 up, take the non-mode-2 paths.
        if(aiLevel > 100 && aiLevel < 500) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// DummyAI decision, run once per UPDATE_DELAY. The order is: tally own units; tally enemies
    /// and choose targetE; apply heroAI overrides; compare strengths; move the summon lane after
    /// the enemy front; pick and queue a unit; then steer the current hero or spawn one. targetE
    /// and tTarget are positions in enemyObjects.
    /// </summary>
    private void AIUpdateDA(int nDeltaTime) {

        // spoptime falls by every frame's delta, including frames held back by the delay, so it
        // tracks real elapsed ms.
        nUpdateTime -= nDeltaTime;
        spoptime -= nDeltaTime;
        if (nUpdateTime > 0) {
            return;
        }

        // The timer is reset rather than carried over, so the overshoot from a long frame is
        // dropped.
        nUpdateTime = UPDATE_DELAY;

        // A locked AI keeps its timer and spoptime running but issues no commands.
        if(aiLock) {
            return;
        }
        // Decisions are made only in the PVP_UNIT_DEPLOY and PLAY states; outside them the timer
        // still resets.
        if (GameWorld.Get().GetCurrentGameState() != GameManager.GameState.PVP_UNIT_DEPLOY && GameWorld.Get().GetCurrentGameState() != GameManager.GameState.PLAY)
            return;
        isUsedSkill = false;
        List<GameWorldObject> myObjects = GameWorld.Get().GetGamePlayObjectsByPlayerType(ePlayerType);
        int myObjectCnt = myObjects.Count;
        List<GameWorldObject> enemyObjects = GameWorld.Get().GetGamePlayObjectsByPlayerType(GameWorld.Get().GetEnemyUserType(ePlayerType));
        // Own live towers. Later steps read towerEnt[0], and read towerEnt[1] only after checking
        // eTower > 1.
        List<GameWorldObject> towerEnt = new List<GameWorldObject>();

        // eTower counts own live towers and eUnits own live non-healer units. eDmgByHP and
        // eDmgBySpd sum the strength of own attacking and own idle units; eSpd and eSpdN do the
        // same for the enemy. The aIUnits counters tally own units by role for the unit choice.
        int eTower = 0;
        int eUnits = 0;
        double eDmgByHP= 0;
        double eDmgBySpd = 0;
        double eSpd = 0;
        double eSpdN = 0;
        int aIUnitsA=0;
        int aIUnitsH=0;
        int aIUnitsC=0;
        int aIUnitsT=0;
        int aIUnitsM=0;
        int aIUnitsD=0;
        int aIUnitsSC=0;
        int aIunitsRd=0;
        int aIUnitsCC=0;
        int aIUnitsTK=0;

        // frontUnit tracks the enemy furthest along +x, or an enemy group-2016 unit. myFrontUnit
        // tracks the own unit furthest along +x. frontX, frontY and cnt sum the positions of own
        // attacking units to give their mean.
        Entity frontUnit = null;
        Entity myFrontUnit = null;
        float frontX = 0;
        float frontY = 0;
        int cnt = 0;

        GameWorldObject aIfront = null;

        for (int i = 0; i < myObjects.Count; i++) {
            if (IsTower(myObjects[i]) && ((Entity)myObjects[i]).GetCurrentState() != Entity.STATE.DEATH) {
                towerEnt.Add(myObjects[i]);
                eTower++;
            } else if (IsUnit(myObjects[i]) && (! IsHealer(myObjects[i])) && ((Entity)myObjects[i]).GetCurrentState() != Entity.STATE.DEATH) {
                eUnits++;
                Entity unit = (Entity)myObjects[i];
                if (unit.GetCurrentState() == Entity.STATE.ATTACK) {
                    long ata = unit.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                    // A zero attack speed is raised to 1 so the division below is defined.
                    ata = (ata == 0) ? ata + 1 : ata;

                    // An attacking unit's strength is sqrt(HP × attack ÷ speed), with the product
                    // and division done in long integers first. Example: HP 400, attack 50 and
                    // speed 2 give 10000, which adds 100.
                    eDmgByHP += Mathf.Sqrt((float)((unit.nCurHP * unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack)) / ata));
                    cnt++;
                    frontX += unit.Position.nX;
                    frontY += unit.Position.nY;
                    
                } else {
                    long ata = unit.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                    ata = (ata == 0) ? ata + 1 : ata;

                    // Idle units count for less the further they are from x = 0, because the value
                    // is divided by (nX/1000)². Example: nX 2000 divides by 4 and halves the
                    // square root; nX 500 divides by 0.25 and doubles it. A unit at exactly 0 uses
                    // the plain form.
                    if(unit.Position.nX != 0)
                        eDmgBySpd += Mathf.Sqrt(unit.nCurHP * unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack) / ata / (unit.Position.nX * unit.Position.nX / 1000f / 1000f));
                    else {
                        eDmgBySpd += Mathf.Sqrt((float)((unit.nCurHP * unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack)) / ata));
                    }
                    // aIfront keeps the idle own unit with the smallest nX. The hero later moves
                    // next to it when no own unit is fighting.
                    if (aIfront == null || unit.Position.nX < aIfront.Position.nX)
                        aIfront = myObjects[i];
                }

                unitInfo unitData;
                TableManager.Get().m_UnitInfoTable.GetData(((Entity)myObjects[i]).lEntityCode, out unitData);
                // Non-mode-2 roles: "tank" table type first, then DefenceType 1, then everything
                // else, matching the dH, dL and dM buckets.
                if(!isMode2(aiLevel)) {
                    if (unitData.type == "tank") {
                        aIUnitsT++;
                    } else if (((Entity)myObjects[i]).GetParameterDataWithBuff(EntityParameter.NAME.DefenceType) == 1) {
                        aIUnitsC++;
                    } else
                        aIUnitsM++;
                } else {
                    Entity unitEntity = (Entity)myObjects[i];
                    long t = unitEntity.lEntityCode;
                    t /= 1000;
                    // Mode-2 roles come from the code's thousands part and follow the same mapping
                    // as the constructor's role lists. Group 2016 (case 15) is counted in no role.
                    if (t >= 2001 && t <= 2020) {
                        switch (t - 2001) {
                            case 0:
                                aIUnitsSC++;
                                break;
                            case 1:
                                aIunitsRd++;
                                break;
                            case 2:
                                aIunitsRd++;
                                break;
                            case 3:
                                aIUnitsH++;
                                break;
                            case 4:
                                aIUnitsTK++;
                                break;
                            case 5:
                                aIUnitsCC++;
                                break;
                            case 6:
                                aIUnitsA++;
                                break;
                            case 7:
                                aIUnitsTK++;
                                break;
                            case 8:
                                aIUnitsD++;
                                break;
                            case 9:
                                aIunitsRd++;
                                break;
                            case 10:
                                aIUnitsD++;
                                break;
                            case 11:
                                aIUnitsD++;
                                break;
                            case 12:
                                aIUnitsA++;
                                break;
                            case 13:
                                aIunitsRd++;
                                break;
                            case 14:
                                aIUnitsD++;
                                break;
                            case 15:
                                break;
                            case 16:
                                aIunitsRd++;
                                break;
                            case 17:
                                aIunitsRd++;
                                break;
                            case 18:
                                aIUnitsCC++;
                                break;
                            case 19:
                                aIUnitsTK++;
                                break;

                        }
                    }
                }
                
                // The continue only skips updating myFrontUnit, which keeps the largest nX seen.
                if (myFrontUnit != null) {
                    if (myFrontUnit.Position.nX >= unit.Position.nX) {
                        continue;
                    }
                }
                myFrontUnit = unit;
            }
        }

        // Per-decision targeting state. targetE is the enemy to attack, sTarget the enemy hero
        // that led the front, heroIndex the engaged enemy hero with the best score, and sMax the
        // highest attack-per-speed score so far. isRider marks a live enemy group-2016 unit, and
        // isRiderTarget marks that it was chosen as the target.
        bool isRider = false;
        bool isRiderTarget = false;
        bool targeted = false;
        int targetE=-1;
        int sTarget=-1;
        int heroIndex=-1;
        double sMax=0;
        List<int> towerList= new List<int>();
        List<int> towerHp=new List<int>();
        bool fHero =false;
        int fHeroInd=-1;
        for (int i = 0; i < enemyObjects.Count; i++) {
            // Enemy towers and their HP are collected in parallel lists, only in mode 2, for the
            // heroAI 4 rule.
            if(isMode2(aiLevel) && IsTower(enemyObjects[i]) && ((Entity)enemyObjects[i]).GetCurrentState() != Entity.STATE.DEATH) {
                towerList.Add(i);
                towerHp.Add((int)((Entity)enemyObjects[i]).nCurHP);
            } else if(isMode2(aiLevel) && IsHero(enemyObjects[i]) && ((Entity)enemyObjects[i]).GetCurrentState() != Entity.STATE.DEATH) {
                // fHeroInd ends as the last live enemy hero in the list.
                fHeroInd = i;
                Entity ent = (Entity)enemyObjects[i];
                if(ent.GetCurrentState() != Entity.STATE.INIT_DEPOLY) {
                    // A fighting enemy hero competes for targetE by attack ÷ speed, and the best
                    // one also sets heroIndex. Units later in the list can raise sMax further, so
                    // heroIndex can differ from the final targetE.
                    if(ent.GetCurrentState() == Entity.STATE.ATTACK || ent.GetCurrentState() == Entity.STATE.CHANNELING_SKILL_USE || ent.GetCurrentState() == Entity.STATE.FORCE_ATTACK) {
                        fHero = true;
                        long ata = ent.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                        ata = (ata == 0) ? ata + 1 : ata;
                        double spd = ent.GetParameterDataWithBuff(EntityParameter.NAME.Attack) / ata;
                        if(sMax < spd) {
                            sMax = spd;
                            targetE = i;
                            heroIndex = i;
                        }
                        // targeted is raised when any engaged enemy hero or unit has our current
                        // hero as its attack target.
                        if(m_bCreateHero) {
                            Entity myHero = m_HeroManageSystem.GetCurrentHero();
                            if(myHero != null && ent.nAttackTargetEntityID == myHero.nObjID) {
                                targeted = true;
                            }
                        }
                    }
                }
                // An enemy hero past x = 0 can lead the front, and sTarget then records it, but
                // only until an enemy group-2016 unit has been seen.
                if(!isRider) {
                    if(ent.Position.nX > 0) {

                        if(frontUnit == null || frontUnit.Position.nX < ent.Position.nX) {
                            frontUnit = ent;
                            sTarget = fHeroInd;
                        }
                    }
                }
            }else if (IsUnit(enemyObjects[i]) && (!IsHealer(enemyObjects[i])) && ((Entity)enemyObjects[i]).GetCurrentState() != Entity.STATE.DEATH) {
                Entity unit = (Entity)enemyObjects[i];
                // An enemy group-2016 unit sets isRider and becomes frontUnit. If it is past x = 0
                // it becomes targetE, and isRiderTarget stops later unit scores from replacing it;
                // an enemy hero scored later in the list can still replace it.
                if(unit.lEntityCode /1000 ==2016 && unit.GetCurrentState() != Entity.STATE.DEATH) {
                    isRider = true;
                    frontUnit = unit;
                    if(unit.Position.nX > 0) {
                        targetE = i;
                        isRiderTarget = true;

                    }
                }else if (unit.GetCurrentState() == Entity.STATE.ATTACK) {
                    long ata = unit.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                    ata = (ata == 0) ? ata + 1 : ata;
                    // Integer division: attack 75 with speed 2 gives 37.
                    long mmm = (unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack)) / ata;

                    if (sMax < mmm && !isRiderTarget) {
                        sMax = mmm;
                        targetE = i;
                    }
                    // Engaged enemy units add to eSpd. Idle ones add to eSpdN with the same
                    // distance weighting as idle own units.
                    eSpd += Mathf.Sqrt((float)((unit.nCurHP * mmm) / ata));
                    if(m_bCreateHero) {
                        Entity myHero = m_HeroManageSystem.GetCurrentHero();
                        if(myHero != null && unit.nAttackTargetEntityID == myHero.nObjID) {
                            targeted = true;
                        }
                    }
                }
                else {
                    long ata = unit.GetParameterDataWithBuff(EntityParameter.NAME.AttackSpeed);
                    ata = (ata == 0) ? ata + 1 : ata;

                    if (unit.Position.nX != 0)
                        eSpdN += Mathf.Sqrt(unit.nCurHP * unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack) / ata / (unit.Position.nX * unit.Position.nX / 1000f / 1000f));
                    else {
                        eSpdN += Mathf.Sqrt((float)((unit.nCurHP * unit.GetParameterDataWithBuff(EntityParameter.NAME.Attack)) / ata));
                    }

                }

                
                // Until a group-2016 unit is found, frontUnit follows the enemy unit with the
                // largest nX; after that, only another such unit changes it.
                if (!isRider) {
                    if (frontUnit != null) {
                        if (frontUnit.Position.nX >= unit.Position.nX) {
                            continue;
                        }
                        
                    }
                    frontUnit = unit;
                }
            }
        }
        // tTarget is the target passed to AiUseSkill; the tower rule below changes only targetE.
        int tTarget = targetE;
        // heroAI 3 with an engaged enemy hero aims at that hero. heroAI 4, once an enemy hero is
        // fighting, aims at the enemy tower with lower HP, or at towerList[0] when fewer than two
        // towers stand. On equal HP it takes the tower farther from the enemy hero: distances 5000
        // and 9000 pick towerList[1], and equal distances keep the previous target.
        if(isMode2(aiLevel) && heroIndex >= 0 && curHeroIndex >= 0 && heroAI[curHeroIndex] == 3) {
            targetE = heroIndex;
            tTarget = targetE;
        } else if(isMode2(aiLevel) && fHero && curHeroIndex >= 0 && heroAI[curHeroIndex] == 4) {
            if(towerHp.Count<2 || towerHp[0] < towerHp[1]) {
                targetE = towerList[0];
            }else if(towerHp[1] < towerHp[0]) {
                targetE = towerList[1];
            }else {
                int dist0 = GameWorldPosition.Distance(enemyObjects[towerList[0]].Position, enemyObjects[fHeroInd].Position);
                int dist1 = GameWorldPosition.Distance(enemyObjects[towerList[1]].Position, enemyObjects[fHeroInd].Position);
                if(dist0 < dist1) {
                    targetE = towerList[1];
                } else if(dist1 < dist0) {
                    targetE = towerList[0];
                }
            }
        }
        
        // rresRider is cleared only when no enemy group-2016 unit is alive.
        if(!isRider) {
            rresRider = false;
        }
        
        // True when own strength exceeds the enemy's: 12 against 10 gives 1.2. With no enemy
        // strength, a positive own sum divides to infinity and counts as true; 0 ÷ 0 is NaN and
        // counts as false.
        bool hpLow = (eDmgByHP + eDmgBySpd) / (eSpd + eSpdN) > 1;
        UnitCardData uu = null;

        // pvp startposition
        int myPos = GameWorld.Get().GetGameManager().GetSummonPositonManager(GameWorld.Get().eUserPlayerType).GetPosIndex();
        

        // Lane following runs only while spop is false. Lane 0 switches to 1 when the enemy front
        // has nY > 0, and lane 1 switches back to 0 when nY < 0. A switch made after any own core
        // has been lost raises spopop.
        SummonPositionManager sp_manager = GameWorld.Get().GetGameManager().GetSummonPositonManager(ePlayerType);
        if (!spop) {
            sp_manager.SetPosIndex(spIndex);
            if (spIndex == 0 && frontUnit != null) {
                if (frontUnit.Position.nY > 0) {
                    spIndex = 1;
                    sp_manager.SetPosIndex(spIndex);
                    if (GetDestroyedCoreCount() > 0)
                        spopop = true;
                }
            } else if (spIndex == 1 && frontUnit != null) {
                if (frontUnit.Position.nY < 0) {
                    spIndex = 0;
                    sp_manager.SetPosIndex(spIndex);
                    if (GetDestroyedCoreCount() > 0)
                        spopop = true;
                }
            }
        }
        // isHighCost marks a pick from the dH bucket and feeds the lane-swap test. isFlying makes
        // GetSummonPosition return its flying position.
        bool isHighCost = false;
        bool isFlying = false;



        // create unit
        int nMana = this.m_ManaSystem.nManaCur;
        // Unit purchase. Mode 2 and non-mode 2 use separate pickers, and each picker queues at
        // most one card, only into an empty production queue.
        if (m_bCrateUnit) {
            if (!isMode2(aiLevel)) {
                // Non-mode-2 gate: a roll under uLevel percent with mana of at least max × (0.5 −
                // uLevel/200), or the tuto3 forced swap after 36000 ms. Example: uLevel 40 with
                // max 10 needs 3 mana; uLevel 100 needs none. && binds tighter than ||.
                if (Random.value*100 <=uLevel && nMana >=this.m_ManaSystem.nManaMax*(0.5 - uLevel / 200.0) || (tuto3 && GameWorld.Get().GetGamePlayProcessTime() >= 36000  && spopint > 0 )) {
                    // Counter to an enemy group-2016 unit: scoutIndex first, then psbIndex, then
                    // the best affordable damage per cost, falling back to maxDPSIndex.
                    if (isRider && !rresRider) {
                        if (scoutIndex >= 0) {
                            uu = unitList[scoutIndex];
                            isHighCost = false;
                        } else if (psbIndex >= 0) {
                            uu = unitList[psbIndex];
                            isHighCost = false;
                        } else {
                            int dpsIndex = GetMaxDps(m_ManaSystem.nManaCur);
                            if (dpsIndex >= 0) {
                                uu = unitList[dpsIndex];
                            } else {
                                uu = unitList[maxDPSIndex];
                            }
                            isHighCost = false;
                        }
                    } else {
                        // With no own units, or no own tank while own strength is not greater, a
                        // tank card is tried once mana reaches uLevel percent of max.
                        if ((eUnits == 0 || (aIUnitsT == 0 && !hpLow)) && nH > 0) {
                            if(nMana >= (double)m_ManaSystem.nManaMax*(double)uLevel/100) {
                                // Random.value can return exactly 1, so an index equal to nH is
                                // pulled back to nH − 1. With nH of 0 it becomes −1 and is
                                // skipped.
                                int ii = (int)((float)nH * Random.value);
                                if (ii == nH)
                                    ii--;
                                if (ii >= 0) {
                                    uu = dH[ii];
                                    isHighCost = true;
                                }
                                // A roll at or above uLevel swaps the tank for any deck card:
                                // uLevel 70 leaves a 30% chance.
                                if (Random.value*100 >= uLevel) {
                                    ii = (int)((float)n_unit * Random.value);
                                    if (ii == n_unit)
                                        ii--;

                                    uu = unitList[ii];

                                    isHighCost = false;
                                }
                            }
                        } else if (aIUnitsT > 0 || nH == 0) {
                            // Otherwise the DefenceType-1 bucket is used while those units are no
                            // more numerous than the rest, then dM, then dH.
                            if (aIUnitsC <= aIUnitsM && nL > 0) {
                                int ii = (int)((float)nL * Random.value);
                                if (ii == nL)
                                    ii--;
                                if (ii >= 0) {
                                    uu = dL[ii];
                                    isHighCost = false;
                                }

                            } else if (nM > 0) {
                                int ii = (int)((float)nM * Random.value);
                                if (ii == nM)
                                    ii--;
                                if (ii >= 0) {
                                    uu = dM[ii];
                                    isHighCost = false;
                                }

                            } else if (nH > 0) {
                                int ii = (int)((float)nH * Random.value);
                                if (ii == nH)
                                    ii--;
                                if (ii >= 0) {
                                    uu = dH[ii];
                                    isHighCost = true;
                                }

                            }
                        }
                    }

                    // Queuing needs an affordable, usable card and an empty production queue. The
                    // lane logic below runs only in that case.
                    if (uu != null && nMana >= uu.nCost && uu.CheckUseCard() && m_QueueSystem.listProductionQueue.Count == 0) {
                        // After a lane change that followed a core loss, only the guide event is
                        // posted and no swap happens.
                        if (spopop) {
                            if (InGameGuide.Get().Use(false)) {
                                InGameGuide.Get().CheckValue(InGameGuide.CheckType.CHANGE_POS, 1, SSGPlayerType.Player1);
                            }

                        } else if ((!tuto3 && !isRider &&
                        (isHighCost && (cnt > 0 || sMax > 0) && (spoptime < 0) || (isTuto && spoptime < -35000)) && (spopint > 0 && !DupEvent(-spoptime + 35000))) || (tuto3 && GameWorld.Get().GetGamePlayProcessTime() >= 36000 && spopint > 0)) {
                            // Outside tuto3, and with no group-2016 threat, a dH pick swaps lanes
                            // in two cases: spoptime has run out while own units attack or an
                            // engaged enemy was scored, or a tutorial is past 70000 ms elapsed.
                            // Swaps must remain and DupEvent must allow it. tuto3 swaps from 36000
                            // ms. The swap sets spop, which stops lane following until a non-dH
                            // pick clears it.
                            Debug.Log("swap");
                            spop = true;
                            Debug.Log(spoptime);
                            sp_manager.ChangePos();
                            spopint--;
                            spIndex = sp_manager.GetPosIndex();
                            if (InGameGuide.Get().Use(false)) {
                                InGameGuide.Get().CheckValue(InGameGuide.CheckType.CHANGE_POS, 1, SSGPlayerType.Player1);
                            }
                        } else if (!isHighCost) {
                            spop = false;
                        }
                        if (isRider)
                            rresRider = true;
                        // tuto3 holds the card back while play time is strictly between 32000 and
                        // 36000 ms; other decks always queue.
                        if(!tuto3 || GameWorld.Get().GetGamePlayProcessTime()>=36000 || GameWorld.Get().GetGamePlayProcessTime() <= 32000) {
                            m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                        }
                        
                    }
                }
            } else {
                // Mode-2 picker, in order: the same counter to group-2016 units, then the response
                // to an enemy hero near our tower, then the composition rules.
                if (isRider && !rresRider) {
                    if (scoutIndex >= 0) {
                        uu = unitList[scoutIndex];
                        isHighCost = false;
                    } else if (psbIndex >= 0) {
                        uu = unitList[psbIndex];
                        isHighCost = false;
                    } else {
                        int dpsIndex = GetMaxDps(m_ManaSystem.nManaCur);
                        if (dpsIndex >= 0) {
                            uu = unitList[dpsIndex];
                        } else {
                            uu = unitList[maxDPSIndex];
                        }
                        isHighCost = false;
                    }
                } else {

                    // An enemy hero leading the front within 22500 in x of our first tower draws
                    // psbIndex, then scoutIndex, then a damage pick. The hero is also redirected
                    // to that enemy through sTarget.
                    if ((frontUnit != null && IsHero(frontUnit)) && towerEnt[0].Position.nX - frontUnit.Position.nX <= 22500) {
                        if (psbIndex >= 0) {
                            uu = unitList[psbIndex];
                            isHighCost = false;
                        } else if (scoutIndex >= 0) {
                            uu = unitList[scoutIndex];
                            isHighCost = false;
                        } else {
                            int dpsIndex = GetMaxDps(m_ManaSystem.nManaCur);
                            if (dpsIndex >= 0) {
                                uu = unitList[dpsIndex];
                            } else {
                                uu = unitList[maxDPSIndex];
                            }
                            isHighCost = false;
                        }

                        if (sTarget >= 0) {
                            targetE = sTarget;
                        }

                    }

                    else if (eUnits == 0 || ((aIUnitsTK == 0 && aIUnitsSC == 0) && !hpLow)) {
                        // Opening or rebuilding happens only at full mana: a weighted tank card,
                        // else the sIndex card, else a weighted pick over the whole deck.
                        if (nMana >= (double)m_ManaSystem.nManaMax) {
                            if (mTanker.Count != 0) {
                                uu = unitList[mTanker[GetIndex(wT)]];
                            } else if (sIndex >= 0) {
                                uu = unitList[sIndex];
                            } else {
                                uu = unitList[GetIndex(wUnit)];
                            }
                        }
                    } else if (mTanker.Count == 0 && sIndex >= 0 && (aIUnitsSC < 5 && aIUnitsSC < eUnits)) {
                        // With no tanks in the deck, the sIndex card is added while fewer than
                        // five are out and they number fewer than own units.
                        uu = unitList[sIndex];
                    } else {
                        // Without a tank on the field, a missing melee or cc role is filled first.
                        // Then roles missing from the field are filled in this order: aoaDealer,
                        // cc, ranged, the 2004 slot, the riderIndex card. After that come
                        // fallbacks taken list by list.
                        if (aIUnitsTK == 0 && ((melee.Count > 0 && aIUnitsD == 0) || (ccUnits.Count > 0 && aIUnitsCC == 0))) {
                            if (melee.Count > 0 && aIUnitsD == 0) {
                                
                                uu = unitList[melee[GetIndex(wM)]];
                            }
                            else if (ccUnits.Count > 0 && aIUnitsCC == 0) {
                                
                                uu = unitList[ccUnits[GetIndex(wC)]];
                            }
                        }
                        else if (aIUnitsA == 0 && aoaDealer.Count > 0) {
                            uu = unitList[aoaDealer[GetIndex(wA)]];
                        } else if (aIUnitsCC == 0 && ccUnits.Count > 0) {
                            uu = unitList[ccUnits[GetIndex(wC)]];
                        } else if (aIunitsRd == 0 && ranges.Count > 0) {
                            uu = unitList[ranges[GetIndex(wR)]];
                        } else if (aIUnitsH == 0 && hIndex >= 0) {
                            uu = unitList[hIndex];
                        } else if (riderIndex > 0) {
                            // Picking the riderIndex card sets isFlying, which changes the summon
                            // point.
                            isFlying = true;
                            uu = unitList[riderIndex];
                        } else if (aoaDealer.Count > 0 && aIUnitsA <= aIUnitsCC) {
                            uu = unitList[aoaDealer[GetIndex(wA)]];
                        } else if (ccUnits.Count > 0) {
                            uu = unitList[ccUnits[GetIndex(wC)]];
                        } else if (ranges.Count > 0) {
                            uu = unitList[ranges[GetIndex(wR)]];
                        } else if (hIndex >= 0) {
                            uu = unitList[hIndex];
                        } else if (melee.Count > 0 && aIUnitsD == 0) {
                            uu = unitList[melee[GetIndex(wM)]];
                        }
                        
                    }
                }

                // Same queue gate as the other picker; rresRider is latched here too.
                if (uu != null && nMana >= uu.nCost && uu.CheckUseCard() && m_QueueSystem.listProductionQueue.Count == 0) {
                    if (isRider)
                        rresRider = true;
                    m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(isFlying));
                }                
            }
        }

        

        // Packed for AiUseSkill: summed X and Y of own attacking units, their count, and the
        // number of own live non-healer units.
        float[] parm = new float[4];
        parm[0] = frontX;
        parm[1] = frontY;
        parm[2] = cnt;
        parm[3] = eUnits;

        // When a hero is out it is steered; otherwise a new one may be spawned unless all have
        // died.
        if (m_bCreateHero) {
            Entity hero = m_HeroManageSystem.GetCurrentHero();
            if (hero != null) {
                bool moved = false;
                bool targetTower = false;
                int objID = hero.nObjID;
                if(isMode2(aiLevel)) {

                    // ss ends as the distance to the nearest enemy object, or −1 when there are
                    // none.
                    long ss = -1;
                    for(int i=0;i<enemyObjects.Count;i++) {
                        int dist = GameWorldPosition.Distance(enemyObjects[i].Position, hero.Position);
                        if(ss < 0 || dist< ss) {
                            ss = dist;
                        }
                    }

                    heroInfo ei;
                    TableManager.Get().m_HeroInfoTable.GetData(hero.lEntityCode, out ei);
                    // Mode-2 heroes with maxAtkRange of at least 9000 are handled here, with
                    // target set to the nearer own tower. Shorter-range heroes fall through to the
                    // later block.
                    if(ei.maxAtkRange >= 9000) {
                        GameWorldObject target = towerEnt[0];
                        targetTower = true;
                        int twDist, tempd=GameWorldPosition.Distance(hero.Position, towerEnt[0].Position);
                        if(eTower >1) {
                            if((twDist=GameWorldPosition.Distance(hero.Position, towerEnt[1].Position)) < tempd) {
                                tempd = twDist;
                                target = towerEnt[1];
                            }
                        }
                        // The hero kites when an enemy is inside 80% of its attack range, no hit
                        // is pending, and the tower is more than 15000 away: it moves along +x by
                        // 0.8 × range − ss. Example: range 10000 and ss 5000 move it 3000. With no
                        // enemies ss is −1, so the range test also passes.
                        if(ei.maxAtkRange * 0.8 > ss && hero.nAttackHitRemainingTime <= 0 && tempd > 15000) {
                            AiUseSkill(hero, enemyObjects, parm, tTarget, true);
                            if(hero.CheckMezMoveable()) {
                                GameWorld.Get().MoveCharacter(objID, true, new GameWorldPosition(hero.Position.nX + (int)(ei.maxAtkRange * 0.8) - (int)ss, hero.Position.nY));
                                moved = true;
                                Debug.Log("Kiting");
                            }
                        }

                        // Retreat test, used when the hero did not kite and no hit is pending: HP
                        // ratio below 0.5 while own strength is not greater, or below the heroAI
                        // threshold built from baseHP and incHP.
                        if(!moved && hero.nAttackHitRemainingTime <= 0) {
                            double hpRatio = (double)hero.nCurHP / (double)hero.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                            // Number of dead heroes; each one raises the mode-2 threshold by
                            // incHP.
                            int dieCnt = m_HeroManageSystem.CheckCntHeroDie();
                            if(!isMode2(aiLevel) && (hpRatio < 0.5 && !hpLow || hpRatio < 0.3) 
                                || isMode2(aiLevel) && (hpRatio < 0.5 && !hpLow || hpRatio < baseHP[heroAI[curHeroIndex]-1] + incHP[heroAI[curHeroIndex] - 1]*dieCnt ) ) {
                                // Near the tower the hero stays and casts. If the enemy front is
                                // within 25000 of that tower, a weighted cc or melee card is
                                // queued.
                                if(tempd < 15000) {
                                    AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);
                                    if(frontUnit != null && GameWorldPosition.Distance(frontUnit.Position, target.Position) < 25000) {
                                        if(ccUnits.Count>0) {
                                            uu = unitList[ccUnits[GetIndex(wC)]];
                                            // Queues a unit only when current mana covers its
                                            // cost, and only while the production queue is empty.
                                            if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                                m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                            }
                                        }else if(melee.Count >0) {
                                            uu=unitList[melee[GetIndex(wM)]];
                                            if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                                m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                            }
                                        }
                                    }
                                } else {
                                    // Far from the tower: queue the hIndex card, cast with
                                    // targeted forced to true, and move to the tower with the
                                    // first MoveCharacter flag set.
                                    if (isMode2(aiLevel) && hIndex >= 0) {
                                        uu = unitList[hIndex];
                                        if (m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                            m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                        }
                                    }
                                    AiUseSkill(hero, enemyObjects, parm, tTarget, true);

                                    if (hero.CheckMezMoveable()) {
                                        GameWorld.Get().MoveCharacter(objID, true, target.Position);
                                    }
                                }
                                
                            } else if (targetE != -1) {
                                // Engage: cast, then, unless channelling, force-attack when within
                                // 1.1 × attack range, or else move toward the target.
                                AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);
                                if (hero.GetCurrentState() != Entity.STATE.CHANNELING_SKILL_USE) {
                                    if (GameWorldPosition.Distance(enemyObjects[targetE].Position, hero.Position) < ei.maxAtkRange *1.1) {
                                        GameWorld.Get().ForceAttackCharacter(objID, enemyObjects[targetE].nObjID);
                                    }
                                    else {
                                        GameWorld.Get().MoveCharacter(objID, false, enemyObjects[targetE].Position);
                                    }
                                }
                            } else if (hero.GetCurrentState() != Entity.STATE.MOVE && hero.GetCurrentState() != Entity.STATE.ATTACK) {
                                // Idle with no target: join the mean point of own fighting units,
                                // else move beside aIfront, else wander when aiLevel is below 300.
                                if (cnt > 0) {

                                    AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                    if (hero.CheckMezMoveable()) {
                                        GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(frontX / cnt / 1000, frontY / cnt / 1000));
                                    }
                                }
                                else if (aIfront != null) {
                                    // aIfront's move speed serves as the x offset. It is zero when
                                    // aIfront is below x = 0 and negated for Player1. Example:
                                    // speed 300 at x 5000 gives 5300 for Player1 and 4700
                                    // otherwise.
                                    int offsetX = (int)((Entity)aIfront).GetParameterDataWithBuff(EntityParameter.NAME.MoveSpeed);
                                    if (aIfront.Position.nX < 0)
                                        offsetX = 0;
                                    else if (ePlayerType == SSGPlayerType.Player1) {
                                        offsetX = -offsetX;
                                    }

                                    AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                    if (hero.CheckMezMoveable()) {
                                        GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(aIfront.Position.nX - offsetX, aIfront.Position.nY));
                                    }
                                }
                                else if (aiLevel < 300) {
                                    // Each axis moves by 9000 × (roll − 0.5), between −4500 and
                                    // 4500, truncated toward zero.
                                    int point_x = hero.Position.nX + (int)(9000 * ((Random.value) - 0.5));
                                    int point_y = hero.Position.nY + (int)(9000 * ((Random.value) - 0.5));

                                    AiUseSkill(hero, enemyObjects, parm,tTarget, targeted);

                                    if (hero.CheckMezMoveable()) {
                                        GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(point_x, point_y));
                                    }
                                }
                            }
                        }
                    }
                }

                // Non-mode-2 heroes and mode-2 heroes with range under 9000 get the same retreat,
                // engage and idle steps as above. Here every action waits on a roll under hLevel
                // percent, and there is no kiting.
                if(!targetTower) {
                    double hpRatio = (double)hero.nCurHP / (double)hero.GetParameterDataWithBuff(EntityParameter.NAME.MaxHealthPoint);
                    int dieCnt = m_HeroManageSystem.CheckCntHeroDie();
                    if(!isMode2(aiLevel) && (hpRatio < 0.5 && !hpLow || hpRatio < 0.3) || isMode2(aiLevel) && (hpRatio < 0.5 && !hpLow || hpRatio < baseHP[heroAI[curHeroIndex]-1] + incHP[heroAI[curHeroIndex]-1]*dieCnt)) {
                        GameWorldObject target = towerEnt[0];
                        int tempd = GameWorldPosition.Distance(hero.Position, towerEnt[0].Position);
                        if(eTower > 1) {
                            int x =GameWorldPosition.Distance(hero.Position, towerEnt[1].Position);
                            if(tempd > x) {
                                tempd = x;
                                target = towerEnt[1];
                            }
                        }
                        // Within 15000 of the nearer tower the hero moves onto it. A card is
                        // queued when the enemy front is within 25000: a random dH card outside
                        // mode 2, otherwise a weighted cc or melee card.
                        if(tempd < 15000) {
                            if(Random.value*100 <= hLevel) {
                                AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().MoveCharacter(objID, false, target.Position);
                                }
                            }
                            if(frontUnit != null  && GameWorldPosition.Distance(frontUnit.Position, target.Position) < 25000) {
                                if(!isMode2(aiLevel)) {
                                    // With nH of 0 the roll gives 0, which equals nH and drops to
                                    // −1, so nothing is queued.
                                    int ii = (int)((float)nH * Random.value);
                                    if(ii == nH)
                                        ii--;
                                    if(ii >= 0) {
                                        uu = dH[ii];
                                        if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                            m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                        }
                                    }
                                } else if(ccUnits.Count>0) {
                                    uu=unitList[ccUnits[GetIndex(wC)]];
                                    if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                        m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                    }
                                }else if(melee.Count>0) {
                                    uu=unitList[melee[GetIndex(wM)]];
                                    if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                        m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                    }
                                }
                            }
                        } else {
                            // Farther away, mode 2 first queues the hIndex card; then the hero
                            // moves to the tower with the first flag set.
                            if(isMode2(aiLevel) && hIndex >= 0) {
                                uu=unitList[hIndex];
                                if(m_bCrateUnit && uu.nCost <= m_ManaSystem.nManaCur && m_QueueSystem.listProductionQueue.Count == 0) {
                                    m_QueueSystem.Add(uu, sp_manager.GetSummonPosition(false));
                                }
                            }
                            if(Random.value*100 <= hLevel) {
                                AiUseSkill(hero, enemyObjects, parm, tTarget, true);

                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().MoveCharacter(objID, true, target.Position);
                                }
                            }
                        }
                    } else if(targetE != -1) {
                        // The skill roll and the attack roll are separate, so a hero can cast
                        // without attacking, or attack without casting.
                        if(Random.value*100 <= hLevel) {
                            AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                        }

                        if(hero.GetCurrentState() != Entity.STATE.CHANNELING_SKILL_USE) {
                            if(Random.value*100 <= hLevel) {
                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().ForceAttackCharacter(objID, enemyObjects[targetE].nObjID);
                                }
                            }
                        }
                    } else if(hero.GetCurrentState() != Entity.STATE.MOVE && hero.GetCurrentState() != Entity.STATE.ATTACK) {
                        // The idle steps mirror the long-range block, each gated by its own hLevel
                        // roll. The wander point is drawn before the roll.
                        if(cnt > 0) {
                            if(Random.value*100 <= hLevel) {
                                AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(frontX / cnt / 1000, frontY / cnt / 1000));
                                }
                            }
                        } else if(aIfront != null) {
                            int offsetX = (int)((Entity)aIfront).GetParameterDataWithBuff(EntityParameter.NAME.MoveSpeed);
                            if(aIfront.Position.nX < 0)
                                offsetX = 0;
                            else if(ePlayerType == SSGPlayerType.Player1) {
                                offsetX = -offsetX;
                            }
                            if(Random.value*100 <= hLevel) {
                                AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(aIfront.Position.nX - offsetX, aIfront.Position.nY));
                                }
                            }
                        } else if(aiLevel < 300) {
                            int point_x = hero.Position.nX + (int)(9000 * ((Random.value) - 0.5));
                            int point_y = hero.Position.nY + (int)(9000 * ((Random.value) - 0.5));
                            if(Random.value*100 <= hLevel) {
                                AiUseSkill(hero, enemyObjects, parm, tTarget, targeted);

                                if(hero.CheckMezMoveable()) {
                                    GameWorld.Get().MoveCharacter(objID, false, new GameWorldPosition(point_x, point_y));
                                }
                            }
                        }
                    }
                }
            } else if(!m_HeroManageSystem.CheckAllHeroDie()) {
                // A hero is spawned when none is out and not all have died: with hLevel percent
                // chance, or for certain once heroTime reaches 0. Starting from 5000 and losing
                // 1000 per miss, the sixth tick spawns at the latest.
                Debug.Log("heroTime :" + heroTime);
                if(Random.value*100 <= hLevel || heroTime <= 0) {
                    Debug.Log("영웅 생산");
                    // spawnAvl has room for three heroes in NONE state, and wSum adds up their
                    // wHero weights.
                    int[] spawnAvl = new int[3];
                    int numAvl = 0;
                    heroTime = 5000;
                    int wSum=0;
                    for(int i = 0; i < m_HeroManageSystem.listPlayerHeroInfo.Count; i++) {
                        HeroManageSystem.HeroInfo heroInfo = m_HeroManageSystem.listPlayerHeroInfo[i];
                        if(heroInfo.eState == HeroManageSystem.HERO_STATE.NONE) {
                            spawnAvl[numAvl++] = i;
                            wSum+=wHero[i];
                        }
                    }
                    float rnd = Random.value;
                    float offset=0f;
                    // Weighted pick of a hero among those in state NONE. Note that ind is set to
                    // the position inside spawnAvl and not to the hero index, and curHeroIndex
                    // takes the hero index stored at that position.
                    int ind=0;
                    for(int i=0;i<numAvl;i++) {
                        if( rnd < offset+ (float)wHero[spawnAvl[i]]/(float)wSum ) {
                            ind = i;
                            break;
                        }
                        offset+=(float)wHero[spawnAvl[i]] / (float)wSum;
                    }

                    // Heroes enter at x −20 for Player1 and at +20 otherwise.
                    Vector3 spawnPosElim = new Vector3(-20f, 0, 0);
                    Vector3 spawnPosBalrog = new Vector3(20f, 0, 0);

                    // Records the spawned slot so the mode-2 rules can read its heroAI value.
                    curHeroIndex = spawnAvl[ind];
                    if (ePlayerType == SSGPlayerType.Player1) {
                        GameWorld.Get().CreateUnitCommand(spawnPosElim, m_HeroManageSystem.listPlayerHeroInfo[spawnAvl[ind]].lHeroCode, ePlayerType);
                    } else {
                        GameWorld.Get().CreateUnitCommand(spawnPosBalrog, m_HeroManageSystem.listPlayerHeroInfo[spawnAvl[ind]].lHeroCode, ePlayerType);
                    }
                } else {
                    heroTime -= 1000;
                }

            }
        }
    }

	/// <summary>
	/// Milliseconds between AI decisions; nUpdateTime starts at this value.
	/// </summary>
	private const int UPDATE_DELAY = 1000;

    /// <summary>
    /// Table-driven AI: when the mana gauge reaches the trigger, it redraws the trigger and the
    /// budget and greedily queues the most expensive affordable cards, then keeps a hero on the
    /// field. Unlike AIUpdateDA, the state test comes before the timer, so the timer is frozen
    /// outside the deploy and play states.
    /// </summary>
    private void AIUpdate(int nDeltaTime) {
        if (GameWorld.Get().GetCurrentGameState() != GameManager.GameState.PVP_UNIT_DEPLOY && GameWorld.Get().GetCurrentGameState() != GameManager.GameState.PLAY)
            return;
        nUpdateTime -= nDeltaTime;
        if (nUpdateTime > 0) {
            return;
        }

        nUpdateTime = UPDATE_DELAY;

        // fGaugeRatio × 1000 is compared with the trigger, so a trigger of 600 fires at a ratio of
        // 0.6.
        if (m_ManaSystem.fGaugeRatio * 1000 >= m_nManaTrigger) {
            // create unit
            m_nManaTrigger = UnityEngine.Random.Range(m_nManaTriggerMin, m_nManaTriggerMax);
            int nUsingMana = UnityEngine.Random.Range(m_nManaCostMin, m_nManaCostMax);

            // Candidates are deck cards costing no more than the drawn budget; the list is cleared
            // and rebuilt each round.
            listCandidateUnit.Clear();
            if (m_bCrateUnit) {
                for (int i = 0; i < m_DeckData.m_listUnit.Count; ++i) {
                    int nCotst = m_DeckData.m_listUnit[i].nCost;
                    if (nCotst <= nUsingMana) {
                        listCandidateUnit.Add(m_DeckData.m_listUnit[i]);
                    }
                }

                if (listCandidateUnit.Count > 0) {
                    // Sorted by cost, most expensive first.
                    listCandidateUnit.Sort(delegate (UnitCardData obj1, UnitCardData obj2) {
                        if (obj1.nCost > obj2.nCost)
                            return -1;
                        else if (obj1.nCost < obj2.nCost)
                            return 1;

                        return 0;
                    });

                    // pvp startposition
                    int myPos = GameWorld.Get().GetGameManager().GetSummonPositonManager(GameWorld.Get().eUserPlayerType).GetPosIndex();
                    SummonPositionManager sp_manager = GameWorld.Get().GetGameManager().GetSummonPositonManager(ePlayerType);
                    // The AI summons at the user's current lane index.
                    sp_manager.SetPosIndex(myPos);

                    int n1 = 0;
                    int n2 = 0;

                    int nCurMana = m_ManaSystem.nManaCur;
                    // Greedy fill on a local copy of mana: queue the current card while it is
                    // affordable, otherwise move to the next cheaper one. The loop stops after 21
                    // steps, past the end of the list, or when mana is below the cheapest card.
                    // Example: costs 5, 3, 2 with 9 mana queue 5, move to 3, queue it, and the 1
                    // left ends the loop.
                    while (nCurMana > 0) {
                        if (nCurMana >= listCandidateUnit[n1].nCost) {
                            m_QueueSystem.Add(listCandidateUnit[n1], sp_manager.GetSummonPosition(false));
                            nCurMana -= listCandidateUnit[n1].nCost;
                        } else {
                            ++n1;
                            if (n1 >= listCandidateUnit.Count)
                                break;
                        }

                        ++n2;
                        if (n2 > 20 || n1 >= listCandidateUnit.Count || nCurMana < listCandidateUnit[listCandidateUnit.Count - 1].nCost)
                            break;
                    }
                }
            }
        }
        //check hero
        
        if (m_bCreateHero) {
            // ai
            Entity hero = m_HeroManageSystem.GetCurrentHero();
            if (hero != null) {
                // Only idle heroes are sent to patrol, and only when m_bRecFreeHero is set.
                if (hero.GetCurrentState() == Entity.STATE.IDLE && m_bRecFreeHero) {
                    hero.ChangeState(Entity.STATE.PATROL, new State_PATROL.StateData(GameWorld.Get().GetUltimateDestination(hero)));
                }
            } else {
                if (!m_HeroManageSystem.CheckAllHeroDie()) {
                    // Spawns the first hero slot in NONE state and stops.
                    for (int i = 0; i < m_HeroManageSystem.listPlayerHeroInfo.Count; ++i) {
                        HeroManageSystem.HeroInfo heroInfo = m_HeroManageSystem.listPlayerHeroInfo[i];
                        if (heroInfo.eState == HeroManageSystem.HERO_STATE.NONE) {
                            Vector3 spawnPosElim = new Vector3(-20f, 0, 0);
                            Vector3 spawnPosBalrog = new Vector3(20f, 0, 0);
                            if (ePlayerType == SSGPlayerType.Player1) {
                                GameWorld.Get().CreateUnitCommand(spawnPosElim, heroInfo.lHeroCode, ePlayerType);
                            } else {
                                GameWorld.Get().CreateUnitCommand(spawnPosBalrog, heroInfo.lHeroCode, ePlayerType);
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deck buff skill codes added by callers. GetDeckBuff returns them as a new array.
    /// </summary>
    public void AddDeckBuff(long lSkillCode) { m_listDeckBuff.Add(lSkillCode); }
    public long[] GetDeckBuff() { return m_listDeckBuff.ToArray(); }

    /// <summary>
    /// Counts down active deck buffs for types 0 to 4. An entry with time left is removed and
    /// re-added with the reduced time, so the stored value changes; an entry that reaches zero or
    /// below is dropped. Example: 3000 left with 1000 elapsed stores 2000. Entries already at zero
    /// or below are left untouched.
    /// </summary>
    private void UpdateDeckBuff(int nDeltaMilliSec)
    {
        GameManager.DECK_BUFF_DATA buffData;
        for (int i = 0; i < 5; i++)
        {
            GameManager.DECK_BUFF_TYPE eType = (GameManager.DECK_BUFF_TYPE)i;
            if (dicDeckBuff.TryGetValue(eType, out buffData) && buffData.nRemainTime > 0)
            {
                buffData.nRemainTime -= nDeltaMilliSec;
                dicDeckBuff.Remove(eType);
                if (buffData.nRemainTime > 0)
                {
                    dicDeckBuff.Add(eType, buffData);
                }
            }
        }
    }

    /// <summary>
    /// Stacking: an existing buff gains the new amount and mod, and its time restarts at nDuration
    /// instead of adding to it. A new type gets a fresh entry. Example: amounts 5 then 3 give 8.
    /// </summary>
    public void ApplyDeckBuff(GameManager.DECK_BUFF_TYPE eType, int nAmount, int nMod, int nDuration)
    {
        GameManager.DECK_BUFF_DATA buffData;
        if (dicDeckBuff.TryGetValue(eType, out buffData))
        {
            buffData.nAmount += nAmount;
            buffData.nMod += nMod;
            buffData.nRemainTime = nDuration;
            dicDeckBuff.Remove(eType);
        }
        else
        {
            buffData = new GameManager.DECK_BUFF_DATA(nAmount, nMod, nDuration);
        }
        dicDeckBuff.Add(eType, buffData);
    }

    /// <summary>
    /// A missing type returns data with amount and mod set to zero.
    /// </summary>
    public GameManager.DECK_BUFF_DATA GetDeckBuffData(GameManager.DECK_BUFF_TYPE eType)
    {
        GameManager.DECK_BUFF_DATA buffData;
        if (!dicDeckBuff.TryGetValue(eType, out buffData))
        {
            buffData.nAmount = buffData.nMod = 0;
        }
        return buffData;
    }

    /// <summary>
    /// Filled by AddDeckBuff and created in the constructor.
    /// </summary>
    private List<long> m_listDeckBuff;

    /// <summary>
    /// Candidate list reused by AIUpdate and cleared at each purchase round.
    /// </summary>
    private List<UnitCardData> listCandidateUnit = new List<UnitCardData>();

	/// <summary>
	/// Countdown shared by AIUpdate and AIUpdateDA. Starting it at UPDATE_DELAY delays the first
	/// decision by one second.
	/// </summary>
	private int nUpdateTime = UPDATE_DELAY;

	/// <summary>
	/// Compares buff types by value and hashes them by their integer value; dicDeckBuff uses it.
	/// </summary>
	private class EnumComparer : IEqualityComparer<GameManager.DECK_BUFF_TYPE>
	{
		public EnumComparer() { }

		public bool Equals(GameManager.DECK_BUFF_TYPE x, GameManager.DECK_BUFF_TYPE y)
		{
			return x == y;
		}

		public int GetHashCode(GameManager.DECK_BUFF_TYPE obj)
		{
			return (int)obj;
		}
	}
	private Dictionary<GameManager.DECK_BUFF_TYPE, GameManager.DECK_BUFF_DATA> dicDeckBuff = new Dictionary<GameManager.DECK_BUFF_TYPE, GameManager.DECK_BUFF_DATA>(new EnumComparer());

	/// <summary>
	/// Chooses the mode: AI code 0 or a replay gives USER; codes 1 to 9989999, or single test mode
	/// with PVE stage −1, give AI; everything else gives DummyAI. The subsystems and unit-role data
	/// are built after that.
	/// </summary>
	public InGamePlayerManager(SSGPlayerType ePlayerType, DeckSaveData data)
	{
		this.ePlayerType = ePlayerType;

		if (data.m_lAICode == 0 || GameWorld.Get().m_bReplay)
		{
			m_eUserType = USER_TYPE.USER;
		}
		else if ( (data.m_lAICode < 9990000 && data.m_lAICode>0 ) ||
			(GameWorldInterface.Get()._singleTestMode && GameWorldInterface.Get()._singleTestPVEStage == -1))
		{
			m_eUserType = USER_TYPE.AI;

			aiInfo tAiInfo;
			// Uses the table thresholds when the aiInfo row exists, otherwise defaults with
			// free-hero patrol turned off.
			if (TableManager.Get().m_AiInfoTable.GetData(data.m_lAICode, out tAiInfo))
			{
				m_nManaTriggerMin = tAiInfo.manaTrigger[0];
				m_nManaTriggerMax = tAiInfo.manaTrigger[1];
				m_nManaCostMin = tAiInfo.maxMana[0];
				m_nManaCostMax = tAiInfo.maxMana[1];

				m_bRecFreeHero = true;
			}
			else
			{
				m_nManaTriggerMin = 300;
				m_nManaTriggerMax = 1000;
				m_nManaCostMin = 2;
				m_nManaCostMax = 10;

				m_bRecFreeHero = false;
			}

			// These are the static flags, so setting them here affects every instance.
			m_bCrateUnit = true;
			m_bCreateHero = true;
			m_nManaTrigger = UnityEngine.Random.Range(m_nManaTriggerMin, m_nManaTriggerMax);
		}
		else
		{
            aiDeckInfo tAiDeckInfo;
            // A test stage below −1 carries the level as its negative: stage −150 gives aiLevel
            // 150, a mode-2 level. This path leaves heroAI unset and uses equal hero weights.
            long stp = GameWorldInterface.Get()._singleTestPVEStage;
            Debug.Log("stp" + stp);
            if (stp < -1) {
                aiLevel = (int)(-stp);
                // Above 500 the unit roll always passes and heroes act 30% of the time; otherwise
                // both chances equal the level.
                if (aiLevel > 500) {
                    uLevel = 100;
                    hLevel = 30;
                } else {
                    uLevel = aiLevel;
                    hLevel = aiLevel;
                }
                m_eUserType = USER_TYPE.DummyAI;
                wHero = new List<int>();
                for (int i = 0; i < 3; i++) {
                    wHero.Add(1);
                }
            } else if (TableManager.Get().m_AiDeckInfoTable.GetData(data.m_lAICode, out tAiDeckInfo)) {
                
                aiLevel = tAiDeckInfo.difficulty;
                if (aiLevel > 500) {
                    uLevel = 100;
                    hLevel = 30;
                } else {
                    uLevel = aiLevel;
                    hLevel = aiLevel;
                }
                heroAI = new List<int>();
                heroAI.Add(tAiDeckInfo.hero1AI);
                heroAI.Add(tAiDeckInfo.hero2AI);
                heroAI.Add(tAiDeckInfo.hero3AI);

                
                // Spawn weights come from the table and are replaced by equal weights when missing
                // or shorter than three.
                wHero = tAiDeckInfo.heroSummonRate;
                if(wHero == null || wHero.Count < 3) {
                    wHero = new List<int>();
                    wHero.Add(1);
                    wHero.Add(1);
                    wHero.Add(1);
                }
                wUnit = tAiDeckInfo.unitSummonRate;

                // AI codes 9990094 to 9990096 start locked, and SetAiLock can release them.
                if(data.m_lAICode >= 9990094 && data.m_lAICode <=9990096) {
                    aiLock = true;
                }
                else {
                    aiLock = false;
                }

                
            }
            
			m_bCrateUnit = true;
			m_bCreateHero = true;
			m_eUserType = USER_TYPE.DummyAI;
			m_bRecFreeHero = false;

            // Ordinary DummyAI decks get 100 lane swaps. AI codes above 9990090 get one swap and
            // reset the lane statics, which would otherwise keep values from an earlier instance.
            spopint = 100;
            isTuto = false;
            if(data.m_lAICode > 9990090) {
                Debug.Log("tuto");
                isTuto = true;
                spopint = 1;
                spoptime = 35000;
                spIndex = 0;
                spopop = false;
                tuto3 = false;
                if(data.m_lAICode == 9990096) {
                    tuto3 = true;
                }
            }
        }

		// Subsystems are built from the deck data, and the hero system gets the deck's hero list.
		m_DeckData = new InGameDeckData(data);
		m_ManaSystem = new GameManaSystem(ePlayerType, this);
		m_HeroManageSystem = new HeroManageSystem(ePlayerType, m_DeckData.m_listHero);
		m_CoreObjectManager = new GameCoreObjectManager(ePlayerType);
		m_SummonPosManager = new SummonPositionManager(ePlayerType);
		if (GameWorld.Get().m_eGameMode == SSGGameMode.GamePVP)
		{
			m_QueueSystem = new ProductionQueueSystem(this);
		}
		else
		{
			m_QueueSystem = null;
		}

		m_listDeckBuff = new List<long>();
        
        unitList = m_DeckData.m_listUnit;
        n_unit = unitList.Count;
        // wUnit must match the deck size, because it is indexed by unitList position.
        if(wUnit == null || wUnit.Count != n_unit) {
            wUnit = new List<int>();
            for(int i = 0; i < n_unit; i++) {
                wUnit.Add(1);
            }
        }

        scoutIndex = -1;
        psbIndex = -1;

        maxDPSIndex = -1;
        float psMax = 0;
        // Non-mode-2 setup: role buckets and the best-value card. maxDPSIndex uses table atk ÷
        // atkSpd ÷ cost with >=, so the last of equal scores wins, while GetMaxDps keeps the
        // first.
        if(!isMode2(aiLevel)) {

            dH = new List<UnitCardData>();
            dM = new List<UnitCardData>();
            dL = new List<UnitCardData>();

            for(int i = 0; i < n_unit; i++) {

                long armorType = unitList[i].m_Parameter.GetData(EntityParameter.NAME.DefenceType);
                unitInfo uInfo;
                TableManager.Get().m_UnitInfoTable.GetData(unitList[i].m_lCode, out uInfo);

                long uType = unitList[i].m_lCode/1000;
                if (uType == 2019) {
                    scoutIndex = i;
                } else if (uType == 2006) {
                    psbIndex = i;
                }
                if (uInfo.type == "tank") {
                    dH.Add(unitList[i]);
                    nH++;
                } else if (armorType == 1) {
                    dL.Add(unitList[i]);
                    nL++;
                } else {
                    dM.Add(unitList[i]);
                    nM++;
                }

                if (uType != 2004 && uType != 2016 && uInfo.atkSpd > 0) {

                    float mm = ((float)uInfo.atk / (float)uInfo.atkSpd / (float)uInfo.cost);
                    if (mm >= psMax) {
                        maxDPSIndex = i;
                        psMax = mm;
                    }
                }
            }

        } else {

            // Mode-2 setup: role lists with matching weights from wUnit, and single slots for
            // groups 2001, 2004 and 2016. maxDPSIndex is computed the same way as above.
            hIndex = -1;
            sIndex = -1;
            riderIndex = -1;

            mTanker = new List<int>();
            aoaDealer = new List<int>();
            ccUnits = new List<int>();
            ranges = new List<int>();
            melee = new List<int>();

            wT = new List<int>();
            wA = new List<int>();
            wC = new List<int>();
            wR = new List<int>();
            wM = new List<int>();
            for (int i = 0; i < n_unit; i++) {
                long uType = unitList[i].m_lCode;
                uType /= 1000;


                if (uType != 2004 && uType != 2016) {
                    unitInfo uInfo;
                    TableManager.Get().m_UnitInfoTable.GetData(unitList[i].m_lCode, out uInfo);
                    if (uInfo.atkSpd > 0) {

                        float mm = ((float)uInfo.atk / (float)uInfo.atkSpd / (float)uInfo.cost);
                        if (mm >= psMax) {
                            maxDPSIndex = i;
                            psMax = mm;
                        }
                    }
                }

                // Groups 2006 and 2019 fill psbIndex and scoutIndex and also join ccUnits.
                switch (uType) {
                    case 2001:
                        sIndex = i;
                        break;
                    case 2002:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2003:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2004:
                        hIndex = i;
                        break;
                    case 2005:
                        mTanker.Add(i);
                        wT.Add(wUnit[i]);
                        break;
                    case 2006:
                        psbIndex = i;
                        ccUnits.Add(i);
                        wC.Add(wUnit[i]);
                        break;
                    case 2007:
                        aoaDealer.Add(i);
                        wA.Add(wUnit[i]);
                        break;
                    case 2008:
                        mTanker.Add(i);
                        wT.Add(wUnit[i]);
                        break;
                    case 2009:
                        melee.Add(i);
                        wM.Add(wUnit[i]);
                        break;
                    case 2010:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2011:
                        melee.Add(i);
                        wM.Add(wUnit[i]);
                        break;
                    case 2012:
                        melee.Add(i);
                        wM.Add(wUnit[i]);
                        break;
                    case 2013:
                        aoaDealer.Add(i);
                        wA.Add(wUnit[i]);
                        break;
                    case 2014:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2015:
                        melee.Add(i);
                        wM.Add(wUnit[i]);
                        break;
                    case 2016:
                        riderIndex = i;
                        break;
                    case 2017:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2018:
                        ranges.Add(i);
                        wR.Add(wUnit[i]);
                        break;
                    case 2019:
                        scoutIndex = i;
                        ccUnits.Add(i);
                        wC.Add(wUnit[i]);
                        break;
                    case 2020:
                        mTanker.Add(i);
                        wT.Add(wUnit[i]);
                        break;
                }
            }
        }
	}

	public InGameDeckData GetDeckData() { return m_DeckData; }

	/// <summary>
	/// Pauses or resumes AIUpdateDA.
	/// </summary>
	public void SetAiLock(bool aiLock)
	{
		this.aiLock = aiLock;
	}

	/// <summary>
	/// Announces the owned subsystems to listeners; the queue event is sent only when a queue
	/// exists.
	/// </summary>
	public void NotifyInitEvent()
	{
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_DECK_SYSTEM_INIT, m_DeckData);
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_MANA_SYSTEM_INIT, m_ManaSystem);
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_HERO_SYSTEM_INIT, m_HeroManageSystem);
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_COREOBJECT_MANAGER_INIT, m_CoreObjectManager);
		if (m_QueueSystem != null)
		{
			GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.GAME_QUEUE_SYSTEM_INIT, m_QueueSystem);
		}
	}

    
	/// <summary>
	/// Subsystems advance before the AI decides, so the AI reads this frame's mana and hero state.
	/// Buffs count down last.
	/// </summary>
	public void Update(int nDeltaMilliSec)
	{
		m_ManaSystem.Update(nDeltaMilliSec);
		m_HeroManageSystem.Update(nDeltaMilliSec);
		m_CoreObjectManager.Update(nDeltaMilliSec);
		m_DeckData.Update(nDeltaMilliSec);
		if (m_QueueSystem != null)
		{
			m_QueueSystem.Update(nDeltaMilliSec);
		}

		if (m_eUserType == USER_TYPE.AI)
		{
			AIUpdate(nDeltaMilliSec);
		}else if (m_eUserType == USER_TYPE.DummyAI)
		{
			AIUpdateDA(nDeltaMilliSec);
		}

		UpdateDeckBuff(nDeltaMilliSec);		
	}

	/// <summary>
	/// Spends mana and uses the card only when both the mana check and the card check pass;
	/// otherwise it returns false.
	/// </summary>
	public bool CheckUnitCreate(UnitCardData data)
	{
		if (CheckMana(data.nCost) && data.CheckUseCard())
		{
			UseMana(data.nCost);
			data.UseCard();

			return true;
		}

		return false;
	}
	public int GetUnitRaceCount() { return m_DeckData.GetUnitRaceCount(); }
	/// <summary>
	/// bBlue picks the blue tower code; otherwise the red one is returned.
	/// </summary>
	public long GetTowerCode(bool bBlue)
	{
		if (bBlue)
			return m_DeckData.m_lBlueTowerCode;

		return m_DeckData.m_lRedTowerCode;
	}
	public int GetUserPVPGrade() { return m_DeckData.m_nGrade;  }

	/// <summary>
	/// Looks the code up among unit cards, then among hero cards; returns null when neither has it.
	/// </summary>
	public UnitCardData GetCardDataByCode(long lCode)
	{
		UnitCardData ret = null;
		ret =m_DeckData.GetUnitCardDataByCode(lCode);
		if (ret == null)
		{
			ret = m_DeckData.GetHeroCardDataByCode(lCode);
		}

		return ret;
	}

	public long[] GetDeckBuffInitList()
	{
		return m_DeckData.m_listInitDeckBuff;
	}

	public void ResetInGameDeckData(int nResetType)
	{
		m_DeckData.ResetInGameDeckData(nResetType);
	}
	public int GetInGameDeckCount() { return m_DeckData.GetAllDeckCount(); }

	#region System Call
	// mana System
	public void InitManaSystem(int nMax, GameManaSystem.MANA_SYSTEM_TYPE eType, int nInitMana = 0, int nRegenTime = 0)
	{
		// Passes the mana setup on; the optional initial mana and regen time default to 0.
		m_ManaSystem.InitManaSystem(nMax, eType, nInitMana, nRegenTime);
	}
	public void AddMana(int nAmount) { m_ManaSystem.AddMana(nAmount); }
	/// <summary>
	/// These two write the mana system's fields directly.
	/// </summary>
	public void SetManaRegenTime(int nRegenTime) { m_ManaSystem.nRegenTime = nRegenTime; }
	public void SetManaMax(int nMax) { m_ManaSystem.nManaMax = nMax; }
	public bool CheckMana(int nCost) { return m_ManaSystem.CheckMana(nCost); }
	public bool UseMana(int nCost) { return m_ManaSystem.UseMana(nCost); }
	public string GetManaSystemState() { return m_ManaSystem.GetStateString(); }

	// Hero System
	public int GetRemainRecallCoolTime() { return m_HeroManageSystem.nRemainRecallCoolTime; }
	public Entity GetHeroByCode(long lCode) { return m_HeroManageSystem.GetHeroByCode(lCode); }
	public bool CheckHeroUsing() { return m_HeroManageSystem.CheckHeroUsing(); }
	public bool CheckHeroInField() { return m_HeroManageSystem.CheckHeroInField(); }
	public Entity GetCurrentHero() { return m_HeroManageSystem.GetCurrentHero(); }

	public int CheckCntHeroDie() { return m_HeroManageSystem.CheckCntHeroDie(); }

	// CoreObject
	public int GetDestroyedCoreCount() { return m_CoreObjectManager.GetDestroyedCount();  }
	public void AddCoreObject(Entity ettObj) { m_CoreObjectManager.AddCoreObject(ettObj);}
	public Entity GetCoreObject(int index) { return m_CoreObjectManager.GetCoreObject(index); }
	public Entity GetNearestCoreObject(GameWorldPosition pos) { return m_CoreObjectManager.GetNearestCoreObject(pos); }
	public Entity GetAliveCoreObject() { return m_CoreObjectManager.GetALiveCoreObject(); }
	public Entity GetDestroyedCoreObject() { return m_CoreObjectManager.GetDestroyedCoreObject(); }

	// SummonPosition
	public SummonPositionManager.SummonPosition GetSummonPosition() { return m_SummonPosManager.GetSummonPosition(false); }
	/// <summary>
	/// Returns the manager built in the constructor. The AI routines instead fetch their managers
	/// from the game manager.
	/// </summary>
	public SummonPositionManager GetSummonPositionManager() { return m_SummonPosManager; }

	

	/// <summary>
	/// Summed current HP of this side's core objects, taken from the core-object manager.
	/// </summary>
	public long GetCurTotalCoreObjectHp() { return m_CoreObjectManager.GetCurTotalHp(); }

	#endregion
}
