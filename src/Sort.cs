/*
 * Orders the game's lists by implementing IComparer<T> for heroes, units, crests, equipment,
 * tokens, ranks, decks, supplies, missions, attendance, mail, guild data and shop entries. The
 * larger comparers form a priority chain in which each stage runs only while the earlier stages
 * returned 0, and the chain ends in a key chosen from Sort.Type plus a code tiebreak. Each
 * instance fixes its key, direction and extra context (manager flag, selected hero or selected
 * token) in the constructor, so changing the order means building a new comparer. The hero and
 * unit comparers also read TutorialManager, and the hero comparer reads DataManager, on every
 * comparison. Their results therefore follow that shared state at the moment of each call. As
 * IComparer requires, a negative result places a before b.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds no state or logic of its own; all ordering lives in the nested IComparer&lt;T&gt; classes.
/// </summary>
public class Sort
{
    /// <summary>
    /// Integer keys that callers pass as sort_type; each comparer tests is_sort_type against them
    /// with Equals, and a key that a comparer does not test falls through to its tiebreak stages.
    /// The fields are static and writable rather than const, so assigning one at runtime would
    /// change which branch every comparer takes.
    /// </summary>
    public struct Type
    {
        public static int Code              = 0;
        public static int AttackType        = 1;
        public static int Enchant           = 2;
        public static int Level             = 3;
        public static int Cost              = 4;
        public static int Attack            = 5;
        public static int Class             = 6;
        public static int Race              = 7;
        public static int HP                = 8;
    }

    /// <summary>
    /// Orders RecvHeroInfo entries through this chain: in-use first (manager only), PVP-used last
    /// (explore only), enchantable first (manager only), owned first, m_Is_eIng last, then the
    /// chosen key with descending code as the final tiebreak.
    /// </summary>
    public class Sort_Hero : IComparer<RecvHeroInfo>
    {
        /// <summary>
        /// Reverses only the key-and-code stage of Compare; the flag-based stages before it keep
        /// their direction either way.
        /// </summary>
        bool is_sort_down;
        /// <summary>
        /// One of the Sort.Type values; Code, Level, Cost and Class are not tested here, so with
        /// those keys the key stage stays 0 and only the code tiebreak orders the list.
        /// </summary>
        int is_sort_type;
        /// <summary>
        /// Enables both the in-use stage and the enchantable stage, which needs a token lookup for
        /// each side of every comparison.
        /// </summary>
        bool is_manager;
        /// <summary>
        /// Enables the stage that pushes heroes flagged m_Is_Used_PVP toward the end.
        /// </summary>
        bool is_explore;

        public Sort_Hero(int sort_type, bool sort_down, bool manager, bool explore = false)
        {
            is_sort_type    = sort_type;
            is_sort_down    = sort_down;
            is_manager      = manager;
            is_explore      = explore;
        }

        public int Compare(RecvHeroInfo a, RecvHeroInfo b)
        {
            int sortVal = 0;

            // While the tutorial runs, every other stage is skipped and heroes are ordered only by
            // job class with the arguments swapped, which turns Compare_Class's higher-first order
            // into lower-first; is_sort_down has no effect on this path.
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
            {
                return Compare_Class(b, a);
            }

                // 사용중 우선 순위
            if (is_manager)
            {
                // Maps the flag to 1 or 0 and compares b to a, so the hero in use sorts first: a
                // in use and b not gives 0.CompareTo(1) = -1.
                long valA   = a.m_Is_Use ? 1 : 0;
                long valB   = b.m_Is_Use ? 1 : 0;

                sortVal = valB.CompareTo(valA);
            }

                // 도전중
            if (sortVal == 0 && is_explore)
            {
                // Here a is compared to b, the opposite of the in-use stage, so a hero with
                // m_Is_Used_PVP set sorts after one without: 1.CompareTo(0) = 1.
                long valA   = a.m_Is_Used_PVP ? 1 : 0;
                long valB   = b.m_Is_Used_PVP ? 1 : 0;

                sortVal = valA.CompareTo(valB);
            }

                // 강화 우선
            if (is_manager && sortVal == 0)
            {
                // 영웅 강화석 보유 여부
                int aEnchant = 0;
                // Looks up the token item for this hero's token code; a null item, or a hero whose
                // enchant level has reached MaxEnchantLevel, leaves aEnchant at 0.
                RecvItemInfo itemInfoA  = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(a.GetData_TokenCode());
                if(itemInfoA != null && a.GetData_Enchant() < CommonDefine.Hero.MaxEnchantLevel())
                {
                    // An owned hero needs GetData_TokenAmount tokens and an unowned one needs
                    // GetData_MakeTokenAmount; holding at least that many marks the hero as
                    // enchantable, so a count of 30 against a requirement of 30 qualifies and 29
                    // does not.
                    if (a.m_Is_Have) {
                        if(itemInfoA.m_nCount >= a.GetData_TokenAmount()) {
                            aEnchant = 1;
                        }
                    }
                    else {
                        if(itemInfoA.m_nCount >= a.GetData_MakeTokenAmount()) {
                            aEnchant = 1;
                        }
                    }
                }

                int bEnchant = 0;
                // Applies the same test to b, so both sides are judged by the same rules and the
                // stage stays symmetric.
                RecvItemInfo itemInfoB  = DataManager.Instance.m_RecvItemData.GetItemInfo_Token(b.GetData_TokenCode());
                if(itemInfoB != null && b.GetData_Enchant() < CommonDefine.Hero.MaxEnchantLevel())
                {
                    if (b.m_Is_Have) {
                        if(itemInfoB.m_nCount >= b.GetData_TokenAmount()) {
                            bEnchant = 1;
                        }
                    }
                    else {
                        if(itemInfoB.m_nCount >= b.GetData_MakeTokenAmount()) {
                            bEnchant = 1;
                        }
                    }
                }

                // Compares b to a, so an enchantable hero (1) sorts before one that is not (0).
                sortVal = bEnchant.CompareTo(aEnchant);
            }

                // 보유중 우선 순위
            if (sortVal == 0)
            {
                // Owned heroes go first by the same b-to-a comparison; unlike the stages above,
                // this one runs for every caller, manager or not.
                long valA = a.m_Is_Have ? 1 : 0;
                long valB = b.m_Is_Have ? 1 : 0;

                sortVal = valB.CompareTo(valA);
            }
            

                // 제작중 우선 순위
            if (sortVal == 0)
            {
                // Compares a to b, so heroes with m_Is_eIng set sort after those without.
                long valA   = a.m_Is_eIng ? 1 : 0;
                long valB   = b.m_Is_eIng ? 1 : 0;

                sortVal = valA.CompareTo(valB);
            }

                // 종류 별 정렬
            if (sortVal == 0)
            {
                // Dispatches on the key; the AttackType key calls Compare_Class, the job-class
                // comparison, and Race is the only key here whose default order is ascending.
                if (is_sort_type.Equals(Sort.Type.Race))
                {
                    sortVal = Compare_Race(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.AttackType))
                {
                    sortVal = Compare_Class(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.Enchant))
                {
                    sortVal = Compare_Enchant(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.Attack))
                {
                    sortVal = Compare_Attack(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.HP))
                {
                    sortVal = Compare_HP(a, b);
                }

                    // 동일 항목 다음 코드 순위로 정렬
                if (sortVal.Equals(0))
                {
                    // Compare_Code puts the larger m_nCode first, so two heroes with equal key
                    // values fall into descending code order and two distinct codes never compare
                    // as equal.
                    sortVal = Compare_Code(a, b);
                }

                    // 정렬 순서에 대한 결과값 변경
                if (is_sort_down)
                {
                    // Negating after the tiebreak flips the key and the code together: a -1 from
                    // higher attack becomes 1. Because this sits inside the sortVal == 0 block, it
                    // never reorders the priority stages above.
                    sortVal *= -1;
                }
            }

            return sortVal;
        }

        /// <summary>
        /// 상점 코드순 정렬 - 1
        /// </summary>
        public int Compare_Code(RecvHeroInfo left, RecvHeroInfo right)
        {
            // A larger code returns -1, which gives descending code order; equal codes return 0.
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 상점 공격력 순 정렬
        /// </summary>
        public int Compare_Attack(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Adds equipment attack to base attack for each side, so changing a hero's equipment
            // can change its place; the higher total sorts first.
            int leftAtk     = left.GetData_Attack() + left.GetEquipTotal_Attack();
            int rightAtk    = right.GetData_Attack() + right.GetEquipTotal_Attack();

            if (leftAtk > rightAtk)
            {   // left가 우선
                return -1;
            }
            else if (leftAtk < rightAtk)
            {   // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 상점 체력 순 정렬
        /// </summary>
        public int Compare_HP(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Sums base and equipment HP into long on each side; the higher total sorts first.
            long leftHP     = left.GetData_HP() + left.GetEquipTotal_HP();
            long rightHP    = right.GetData_HP() + right.GetEquipTotal_HP();

            if (leftHP > rightHP)
            {   // left가 우선
                return -1;
            }
            else if (leftHP < rightHP)
            {   // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 상점 공격속도 순 정렬
        /// </summary>
        public int Compare_AttackType(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Maps each hero's attack type to an integer through GetAttackType_Int and puts the
            // higher value first; when the first test fails, the mapping runs again for the
            // second.
            if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_AtkType()) > CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_AtkType()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_AtkType()) < CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_AtkType()))
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 상점 레벨 순 정렬
        /// </summary>
        public int Compare_Enchant(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Higher enchant level sorts first.
            if (left.GetData_Enchant() > right.GetData_Enchant())
            {
                // left가 우선
                return -1;
            }
            else if (left.GetData_Enchant() < right.GetData_Enchant())
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 상점 등급 순 정렬
        /// </summary>
        public int Compare_Class(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Higher job-class integer sorts first; Compare passes the arguments in swapped order
            // during the tutorial, which reverses this.
            if (CommonDefine.UI.Hero.GetHeroJobClass_Int(left.GetData_Type()) > CommonDefine.UI.Hero.GetHeroJobClass_Int(right.GetData_Type()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetHeroJobClass_Int(left.GetData_Type()) < CommonDefine.UI.Hero.GetHeroJobClass_Int(right.GetData_Type()))
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 상점 종족 순 정렬
        /// </summary>
        public int Compare_Race(RecvHeroInfo left, RecvHeroInfo right)
        {
            // Unlike the other key methods, the smaller racial integer sorts first, so the Race
            // key defaults to ascending order before any is_sort_down flip.
            if (CommonDefine.UI.Hero.GetRacial_ToInt(left.GetData_Race()) < CommonDefine.UI.Hero.GetRacial_ToInt(right.GetData_Race()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetRacial_ToInt(left.GetData_Race()) > CommonDefine.UI.Hero.GetRacial_ToInt(right.GetData_Race()))
            {
                // right가 우선
                return 1;
            }
            return 0;
        }		
    }

    /// <summary>
    /// Orders RecvUnitInfo entries: in-use first (manager only), then owned first, then the chosen
    /// key with descending code as tiebreak, or by code alone while the base tutorial runs.
    /// </summary>
    public class Sort_Unit : IComparer<RecvUnitInfo>
    {
        bool is_sort_down;
        int is_sort_type;
        /// <summary>
        /// When set, units in use are placed ahead of all others before the owned and key stages
        /// run.
        /// </summary>
        bool isManager;

        public Sort_Unit(int sort_type, bool sort_down, bool isManager = false)
        {
            is_sort_type    = sort_type;
            is_sort_down    = sort_down;
            this.isManager  = isManager;
        }

        public int Compare(RecvUnitInfo a, RecvUnitInfo b)
        {
            int sortVal = 0;

            // During the tutorial, unless Expansion() reports true, units are ordered only by
            // descending code and the direction flag is not applied. The inner Equals check always
            // passes because sortVal was just set to 0.
            if (TutorialManager.Get() != null && TutorialManager.Get().isPlay() && !TutorialManager.Get().Expansion())
            {
                if (sortVal.Equals(0))
                {
                    sortVal = Compare_Code(a, b);
                }
            }
            else
            {
                if (isManager)
                {
                    // Maps in-use to 1 and compares b to a, so a unit in use sorts first.
                    long valA = a.m_Is_Use ? 1 : 0;
                    long valB = b.m_Is_Use ? 1 : 0;

                    sortVal = valB.CompareTo(valA);
                }
                // 보유중 우선 순위
                if (sortVal == 0)
                {
                    // Owned units sort first by the same b-to-a comparison; this stage runs
                    // whether or not isManager is set.
                    long valA = a.m_Is_Have ? 1 : 0;
                    long valB = b.m_Is_Have ? 1 : 0;

                    sortVal = valB.CompareTo(valA);
                }

                // 종류 별 정렬
                if (sortVal == 0)
                {
                    // Handles Race, Level, Cost, AttackType (through Compare_Class), Attack and
                    // HP; other keys such as Enchant leave 0 and fall to the code tiebreak.
                    if (is_sort_type.Equals(Sort.Type.Race))
                    {
                        sortVal = Compare_Race(a, b);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Level))
                    {
                        sortVal = Compare_Level(a, b);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Cost))
                    {
                        sortVal = Compare_Cost(a, b);
                    }
                    else if (is_sort_type.Equals(Sort.Type.AttackType))
                    {
                        sortVal = Compare_Class(a, b);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Attack))
                    {
                        sortVal = Compare_Attack(a, b);
                    }
                    else if (is_sort_type.Equals(Sort.Type.HP))
                    {
                        sortVal = Compare_HP(a, b);
                    }

                    // 동일 항목 다음 코드 순위로 정렬
                    if (sortVal.Equals(0))
                    {
                        sortVal = Compare_Code(a, b);
                    }

                    // 정렬 순서에 대한 결과값 변경
                    if (is_sort_down)
                    {
                        // Flips the key and the code tiebreak together, leaving the in-use and
                        // owned stages in their fixed direction.
                        sortVal *= -1;
                    }
                }
            }
            return sortVal;
        }

        /// <summary>
        /// 유닛 코드순 정렬 - 1
        /// </summary>
        public int Compare_Code(RecvUnitInfo left, RecvUnitInfo right)
        {
            // A larger code returns -1, giving descending code order.
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 유닛 공격속도순 정렬
        /// </summary>
        public int Compare_AttackType(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Maps attack types to integers through GetAttackType_Int and puts the higher value
            // first.
            if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_AtkType()) > CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_AtkType()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_AtkType()) < CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_AtkType()))
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 유닛 레벨순 정렬
        /// </summary>
        public int Compare_Level(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Converts each level with Convert.ToInt32 before comparing; the higher level sorts
            // first.
            if (System.Convert.ToInt32(left.GetData_Level()) > System.Convert.ToInt32(right.GetData_Level()))
            {
                // left가 우선
                return -1;
            }
            else if (System.Convert.ToInt32(left.GetData_Level()) < System.Convert.ToInt32(right.GetData_Level()))
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 유닛 Cost 순 정렬
        /// </summary>
        public int Compare_Cost(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Higher cost sorts first.
            if (left.GetData_Cost() > right.GetData_Cost())
            {
                // left가 우선
                return -1;
            }
            else if (left.GetData_Cost() < right.GetData_Cost())
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 유닛 공격력 순 정렬
        /// </summary>
        public int Compare_Attack(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Compares base attack from GetData_Atk only; unlike the hero comparer, no equipment
            // total is added.
            if (left.GetData_Atk() > right.GetData_Atk())
            {
                // left가 우선
                return -1;
            }
            else if (left.GetData_Atk() < right.GetData_Atk())
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 유닛 체력 순 정렬
        /// </summary>
        public int Compare_HP(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Higher base HP sorts first.
            if (left.GetData_HP() > right.GetData_HP())
            {
                // left가 우선
                return -1;
            }
            else if (left.GetData_HP() < right.GetData_HP())
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 유닛 등급 순 정렬
        /// </summary>
        public int Compare_Class(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Higher job-class integer sorts first.
            if (CommonDefine.UI.Hero.GetHeroJobClass_Int(left.GetData_Type()) > CommonDefine.UI.Hero.GetHeroJobClass_Int(right.GetData_Type()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetHeroJobClass_Int(left.GetData_Type()) < CommonDefine.UI.Hero.GetHeroJobClass_Int(right.GetData_Type()))
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 유닛 강화 순 정렬
        /// </summary>
        public int Compare_Enchant(RecvUnitInfo left, RecvUnitInfo right)
        {
            // Compares GetData_Level directly, without the int conversion that Compare_Level
            // applies; the higher level sorts first.
            if (left.GetData_Level() > right.GetData_Level())
            {
                // left가 우선
                return -1;
            }
            else if (left.GetData_Level() < right.GetData_Level())
            {
                // right가 우선
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 유닛 종족 순 정렬
        /// </summary>
        public int Compare_Race(RecvUnitInfo left, RecvUnitInfo right)
        {
            // The smaller racial integer sorts first, so the Race key defaults to ascending order.
            if (CommonDefine.UI.Hero.GetRacial_ToInt(left.GetData_Race()) < CommonDefine.UI.Hero.GetRacial_ToInt(right.GetData_Race()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetRacial_ToInt(left.GetData_Race()) > CommonDefine.UI.Hero.GetRacial_ToInt(right.GetData_Race()))
            {
                // right가 우선
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Orders RecvCrestInfo entries: in-use crests first, then the chosen key, then job class, then
    /// code.
    /// </summary>
    public class Sort_Crest : IComparer<RecvCrestInfo>
    {
        bool is_sort_down;
        int is_sort_type;

        /// <summary>
        /// sort_down defaults to false, which keeps in-use crests at the top and codes in
        /// descending order.
        /// </summary>
        public Sort_Crest(int sort_type, bool sort_down = false)
        {
            is_sort_type    = sort_type;
            is_sort_down    = sort_down;
        }

        public int Compare(RecvCrestInfo a, RecvCrestInfo b)
        {
            // In-use crests map to 1 and b is compared to a, so they sort first.
            long valA       = a.m_Is_Use ? 1 : 0;
            long valB       = b.m_Is_Use ? 1 : 0;
            int sortVal     = 0;

            sortVal = valB.CompareTo(valA);

            if (sortVal == 0)
            {
                // Every per-key method of this class compares m_nCode with the larger value first,
                // so each key branch, the Class fallback and the Code fallback all yield the same
                // descending-code order as Compare_Code.
                if (is_sort_type.Equals(Sort.Type.Attack))
                {
                    sortVal = Compare_Attack(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.AttackType))
                {
                    sortVal = Compare_AttackType(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.Class))
                {
                    sortVal = Compare_Class(a, b);
                }
                else if (is_sort_type.Equals(Sort.Type.Enchant))
                {
                    sortVal = Compare_Enchant(a, b);
                }

                // 등급이 같을시 코드로 정렬
                if (sortVal.Equals(0))
                {
                    sortVal = Compare_Class(a, b);
                }

                if (sortVal.Equals(0))
                {
                    sortVal = Compare_Code(a, b);
                }
            }
            
            // Unlike the hero and unit comparers, negation covers the whole result here, so with
            // sort_down set the in-use crests move to the end too.
            if (is_sort_down)
            {
                sortVal *= -1;
            }

            return sortVal;
        }

        /// <summary>
        /// 문양 코드순 정렬 - 1
        /// </summary>
        public int Compare_Code(RecvCrestInfo left, RecvCrestInfo right)
        {
            // A larger code returns -1, giving descending code order.
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 문양 공격력순 정렬 - 1
        /// </summary>
        public int Compare_Attack(RecvCrestInfo left, RecvCrestInfo right)
        {
            // Uses the same m_nCode comparison as Compare_Code, larger code first; the AttackType,
            // Class and Enchant methods below do the same.
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 문양 공격속도순 정렬 - 1
        /// </summary>
        public int Compare_AttackType(RecvCrestInfo left, RecvCrestInfo right)
        {
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 문양 등급순 정렬 - 1
        /// </summary>
        public int Compare_Class(RecvCrestInfo left, RecvCrestInfo right)
        {
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 문양 강화순 정렬 - 1
        /// </summary>
        public int Compare_Enchant(RecvCrestInfo left, RecvCrestInfo right)
        {
            if (left.m_nCode > right.m_nCode)
            {
                // left가 우선
                return -1;
            }
            else if (left.m_nCode < right.m_nCode)
            {
                // right가 우선
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Orders RecvEquipInfo entries around an optional selected hero. Slot 9 items are split off to
    /// the end first. The rest pass through usability, other-hero and selected-hero stages when a
    /// hero is given, then the key, then ascending code and ascending level.
    /// </summary>
    public class Sort_Equip : IComparer<RecvEquipInfo>
    {
        bool is_sort_down;
        int is_sort_type;
        
        /// <summary>
        /// Holds the selected hero; when it is null, every hero-dependent stage returns 0 and only
        /// the key and tiebreak stages decide.
        /// </summary>
        RecvHeroInfo heroInfo;

        public Sort_Equip(int sort_type, bool sort_down, RecvHeroInfo targetHero = null)
        {
            is_sort_type    = sort_type;
            is_sort_down    = sort_down;
            heroInfo        = targetHero;
        }

        public int Compare(RecvEquipInfo a, RecvEquipInfo b)
        {
            // Slot 9 maps to -1 and b is compared to a, so a slot-9 item on the a side yields
            // 0.CompareTo(-1) = 1 and sorts after the others.
            long valA = a.GetData_Slot() == 9 ? -1 : 0;
            long valB = b.GetData_Slot() == 9 ? -1 : 0;
            int sortVal = 0;

            sortVal = valB.CompareTo(valA);

            if (sortVal == 0)
            {
                // Delegates to Compare_UseEquipCode, which moves unworn items the hero cannot use
                // toward the end.
                sortVal = Compare_EquipDisabled(a, b);

                // 장착중 캐릭터가 있음
                if (heroInfo != null)
                {
                        // 타인이 사용중인 코드
                    if (sortVal.Equals(0))
                    {
                        // Next, items held by another hero or bound elsewhere move after the rest.
                        sortVal = Compare_EquipOtherUse(a, b);
                    }

                        // 사용 가능
                    if (sortVal.Equals(0))
                    {
                        // Last of the hero stages: unworn items bound to the selected hero's base
                        // hero rise, and items the hero already wears drop.
                        sortVal = Compare_EquipEnabled(a, b);
                    }
                }

                    // 종류 별 정렬
                if (sortVal.Equals(0))
                {
                    // Direction is applied by swapping the arguments rather than by negating, so
                    // only these stages and the two tiebreaks below are reversed. The Level key
                    // uses Compare_Enchant (m_nLevel), and the Code key uses Compare_EquipCode
                    // (m_nEquipID) rather than m_nCode.
                    if (is_sort_type.Equals(Sort.Type.AttackType))
                    {
                        sortVal = !is_sort_down ? Compare_AttackType(a, b) : Compare_AttackType(b, a);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Class))
                    {
                        sortVal = !is_sort_down ? Compare_Class(a, b) : Compare_Class(b, a);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Level))
                    {
                        sortVal = !is_sort_down ? Compare_Enchant(a, b) : Compare_Enchant(b, a);
                    }
                    else if (is_sort_type.Equals(Sort.Type.Code))
                    {
                        sortVal = !is_sort_down ? Compare_EquipCode(a, b) : Compare_EquipCode(b, a);
                    }
                }

                    // 코드 정렬
                if (sortVal.Equals(0))
                {
                    // Ascending m_nCode, or descending when sort_down is set.
                    sortVal = !is_sort_down ? Compare_Code(a, b) : Compare_Code(b, a);
                }

                if (sortVal.Equals(0))
                {
                    // The final tiebreak is m_nLevel, in the same direction as the stages above.
                    sortVal = !is_sort_down ? Compare_Enchant(a, b) : Compare_Enchant(b, a);
                }
            }
            else
            {
                // Reached only when exactly one item sits in slot 9; negating moves that item to
                // the front when sort_down is set.
                if(is_sort_down)
                {
                    sortVal *= -1;
                }
            }

            return sortVal;
        }

        /// <summary>
        /// 선택된 캐릭터가 장착한 장비 전체 정렬 - 2
        /// </summary>
        public int Compare_EquipEnabled(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Returns 0 without a selected hero, so this stage can only split items when one is
            // given.
            if (heroInfo == null)
            {
                return 0;
            }

            // Compare_SelectHeroCode returns -1 when only left is worn by the selected hero;
            // negating that to 1 puts items the hero already wears after the others at this stage.
            int leftHeroEquip   = Compare_SelectHeroCode(left, right);

            // 상단에 있는 영웅일 경우.
            if (leftHeroEquip != 0)
            {
                return -leftHeroEquip;
            }

            // 선택한 영웅 ID로 장착가능한 장비를 체크
            if (CommonDefine.Hero.IsSameBaseHero(left.m_nBindHeroCode, heroInfo.m_nCode) && left.m_nEquipHeroCode == 0)
            {
                // If both sides are bound to the selected hero's base hero and worn by no one,
                // they tie; if only left qualifies, -1 puts it first.
                if (CommonDefine.Hero.IsSameBaseHero(right.m_nBindHeroCode, heroInfo.m_nCode) && right.m_nEquipHeroCode == 0)
                {
                    return 0;
                }

                return -1;
            }

            // 우측 장비만 사용가능
            if (CommonDefine.Hero.IsSameBaseHero(right.m_nBindHeroCode, heroInfo.m_nCode) && right.m_nEquipHeroCode == 0)
            {
                // Only the right item is bound to this base hero and unworn, so it sorts first.
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 다른 캐릭터가 착용중인 장비 - 3
        /// </summary>
        public int Compare_EquipOtherUse(RecvEquipInfo left, RecvEquipInfo right)
        {
            // An item counts as held elsewhere when it is worn by a hero whose code differs from
            // the selected hero's, or bound to a hero that IsSameBaseHero does not match.
            if (heroInfo == null)
            {
                return 0;
            }

            int retVal  = 0;

            // 타인 장착장비
            // 좌측 항목이 다른 캐릭터가 장착중인 경우
            if ((left.m_nEquipHeroCode != 0 && left.m_nEquipHeroCode != heroInfo.m_nCode) ||
                (left.m_nBindHeroCode != 0 && !CommonDefine.Hero.IsSameBaseHero(left.m_nBindHeroCode, heroInfo.m_nCode)) )
            {
                // 우측 항목이 다른 캐릭터가 장착중인 경우
                if ((right.m_nEquipHeroCode != 0 && right.m_nEquipHeroCode != heroInfo.m_nCode) ||
                    (right.m_nBindHeroCode != 0 && !CommonDefine.Hero.IsSameBaseHero(right.m_nBindHeroCode, heroInfo.m_nCode)) )
                {
                        // left가 우선
                }
                else
                {
                    // Only left is held elsewhere, so it sorts after right.
                    retVal  = 1;
                }
            }
                // 우측 항목이 다른 캐릭터가 장착중인 경우
            else if ((right.m_nEquipHeroCode != 0 && right.m_nEquipHeroCode != heroInfo.m_nCode) ||
                    (right.m_nBindHeroCode != 0 && !CommonDefine.Hero.IsSameBaseHero(right.m_nBindHeroCode, heroInfo.m_nCode)) )
            {
                // Only right is held elsewhere, so left sorts first.
                retVal  = -1;
            }

            // Items in the same group are ordered by ascending worn-by code, so an unworn item (0)
            // comes before one worn by code 5.
            if (retVal == 0)
            {
                        // 장착중인 HeroCode 값으로 정렬
                retVal = left.m_nEquipHeroCode.CompareTo(right.m_nEquipHeroCode);

                if (retVal == 0)
                {
                    if ((left.m_nEquipHeroCode != 0 && left.m_nEquipHeroCode != heroInfo.m_nCode))
                    {
                                // 우측 항목이 다른 캐릭터가 장착중인 경우
                        if ((right.m_nEquipHeroCode != 0 && right.m_nEquipHeroCode != heroInfo.m_nCode))
                        {
                                // left가 우선
                        }
                        else
                        {
                            retVal  = -1;
                        }
                    }
                        // 우측 항목이 다른 캐릭터가 장착중인 경우
                    else if ((right.m_nEquipHeroCode != 0 && right.m_nEquipHeroCode != heroInfo.m_nCode) )
                    {
                        retVal  = 1;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// 선택된 캐릭터가 장착한 장비 전체 정렬 - 4
        /// </summary>
        public int Compare_EquipDisabled(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Returns 0 without a selected hero; otherwise the result is exactly that of
            // Compare_UseEquipCode.
            if (heroInfo == null)
            {
                return 0;
            }
            
                // 아무도 사용하지 않는 아이템
                // 또는 다른 캐릭터가 착용중인 아이템 - 비제약 아이템은 5에서 처리
            return Compare_UseEquipCode(left, right);
        }

        /// <summary>
        /// 선택된 캐릭터가 장착한 장비 우선 정렬 - 2
        /// </summary>
        public int Compare_SelectHeroCode(RecvEquipInfo left, RecvEquipInfo right)
        {
            if (heroInfo == null)
            {
                return 0;
            }

            // If only left is worn by the selected hero, the result is -1; if both or neither are,
            // 0; if only right is, 1.
            if (left.m_nEquipHeroCode.Equals(heroInfo.m_nCode))
            {
                if (right.m_nEquipHeroCode.Equals(heroInfo.m_nCode))
                {
                    return 0;
                }

                // 좌항목이 선택 캐릭터가 장착중
                return -1;
            } 
            else
            {
                if (right.m_nEquipHeroCode.Equals(heroInfo.m_nCode))
                {
                    // 우항목이 선택 캐릭터가 장착중
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// 선택된 캐릭터가 장착한 장비 전체 정렬 - 4
        /// </summary>
        public int Compare_UseEquipCode(RecvEquipInfo left, RecvEquipInfo right)
        {
            if (heroInfo == null)
            {
                return 0;
            }

            // An item is unusable-free when nobody wears it, GeData_UseHero rejects both the
            // hero's weapon and armor values, and it is not an accessory. Left in that state and
            // right not returns 1, placing left later; the reverse returns -1; both or neither
            // tie.
            if (left.m_nEquipHeroCode == 0 &&
                !left.GeData_UseHero(heroInfo.GetData_EnableWeapon()) &&
                !left.GeData_UseHero(heroInfo.GetData_EnableArmor()) &&
                !left.GetData_Accessory())
            {
                if (right.m_nEquipHeroCode == 0 &&
                    !right.GeData_UseHero(heroInfo.GetData_EnableWeapon()) &&
                    !right.GeData_UseHero(heroInfo.GetData_EnableArmor()) &&
                    !right.GetData_Accessory())
                {
                    return 0;
                }
                    // 우측 항목이 장착 가능한 장비인 경우
                return 1;
            }
            else
            {
                // 우측 항목이 장착 가능한 장비인 경우
                if (right.m_nEquipHeroCode == 0 &&
                    !right.GeData_UseHero(heroInfo.GetData_EnableWeapon()) &&
                    !right.GeData_UseHero(heroInfo.GetData_EnableArmor()) &&
                    !right.GetData_Accessory())
                {
                    // 좌항목이 비장비일 경우
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// 장비 ID 정렬 - 5
        /// </summary>
        public int Compare_EquipCode(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Smaller m_nEquipID sorts first.
            if (left.m_nEquipID < right.m_nEquipID)
            {
                return -1;
            }
            else if (left.m_nEquipID > right.m_nEquipID)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 장비 코드 정렬 - 5
        /// </summary>
        public int Compare_Code(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Smaller m_nCode sorts first, the opposite direction from the hero, unit and crest
            // Compare_Code methods.
            if (left.m_nCode < right.m_nCode)
            {
                return -1;
            }
            else if (left.m_nCode > right.m_nCode)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 장비 공격력순 정렬
        /// </summary>
        public int Compare_Attack(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Higher attack sorts first.
            if (left.GetData_Attack() > right.GetData_Attack())
            {
                return -1;
            }
            else if (left.GetData_Attack() < right.GetData_Attack())
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 장비 공격속도순 정렬
        /// </summary>
        public int Compare_AttackType(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Maps each equip type to an integer through GetAttackType_Int and puts the higher
            // value first.
            if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_EquipType()) > CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_EquipType()))
            {
                // left가 우선
                return -1;
            }
            else if (CommonDefine.UI.Hero.GetAttackType_Int(left.GetData_EquipType()) < CommonDefine.UI.Hero.GetAttackType_Int(right.GetData_EquipType()))
            {
                // right가 우선
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 장비 등급순 정렬
        /// </summary>
        public int Compare_Class(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Lower grade sorts first.
            if (left.GetData_Grade() < right.GetData_Grade())
            {
                return -1;
            }
            else if (left.GetData_Grade() > right.GetData_Grade())
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 장비 강화순 정렬
        /// </summary>
        public int Compare_Enchant(RecvEquipInfo left, RecvEquipInfo right)
        {
            // Lower m_nLevel sorts first.
            if (left.m_nLevel < right.m_nLevel)
            {
                return -1;
            }

            if (left.m_nLevel > right.m_nLevel)
            {
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Orders token items with the selected hero's token pinned above all others and the rest by
    /// code.
    /// </summary>
    public class Sort_Token : IComparer<RecvItemInfo>
    {
        bool is_sort_down;
        long m_SelectHeroTokenCode;

        public Sort_Token(bool sort_down, long selectHeroTokenCode)
        {
            is_sort_down = sort_down;
            m_SelectHeroTokenCode   = selectHeroTokenCode;
        }

        public int Compare(RecvItemInfo a, RecvItemInfo b)
        {
            // 선택된 강화석은 항상 최상단 위치
            long valA   = a.m_nCode.Equals(m_SelectHeroTokenCode) ? 1 : 0;
            long valB   = b.m_nCode.Equals(m_SelectHeroTokenCode) ? 1 : 0;

            // Pinning happens before the direction check, so it holds in both directions; if no
            // item matches the selected code, every item maps to 0 and only code order applies.
            int sortVal = valB.CompareTo(valA);

            if (sortVal == 0)
            {
                // Without sort_down, codes descend; with sort_down, they ascend.
                sortVal = !is_sort_down ? b.m_nCode.CompareTo(a.m_nCode) : a.m_nCode.CompareTo(b.m_nCode);
            }

            return sortVal;
        }
    }

    /// <summary>
    /// Orders PVP rank entries by r, descending when sort_down is false and ascending when it is
    /// true.
    /// </summary>
    public class Sort_Rank : IComparer<PVPRankInfo>
    {
        bool is_sort_down;

        public Sort_Rank(bool sort_down)
        {
            is_sort_down = sort_down;
        }

        public int Compare(PVPRankInfo a, PVPRankInfo b)
        {
            return !is_sort_down ? b.r.CompareTo(a.r) : a.r.CompareTo(b.r);
        }
    }

    /// <summary>
    /// Orders ranking entries by score, descending when sort_down is false and ascending when it is
    /// true.
    /// </summary>
    public class Sort_Ranking : IComparer<PVPRankingInfo>
    {
        bool is_sort_down;

        public Sort_Ranking(bool sort_down)
        {
            is_sort_down = sort_down;
        }

        public int Compare(PVPRankingInfo a, PVPRankingInfo b)
        {
            return !is_sort_down ? b.score.CompareTo(a.score) : a.score.CompareTo(b.score);
        }
    }   

    /// <summary>
    /// Orders decks by m_nDeckID, descending when sort_down is false and ascending when it is true.
    /// </summary>
    public class Sort_DeckInfo : IComparer<RecvDeckInfo>
    {
        bool is_sort_down;

        public Sort_DeckInfo(bool sort_down)
        {
            is_sort_down = sort_down;
        }

        public int Compare(RecvDeckInfo a, RecvDeckInfo b)
        {
            return !is_sort_down ? b.m_nDeckID.CompareTo(a.m_nDeckID) : a.m_nDeckID.CompareTo(b.m_nDeckID);
        }
    }

    /// <summary>
    /// Orders supply entries by m_SlotID, descending when sort_down is false and ascending when it
    /// is true.
    /// </summary>
    public class Sort_Supply : IComparer<RecvSupplyInfo>
    {
        bool is_sort_down;

        public Sort_Supply(bool sort_down)
        {
            is_sort_down = sort_down;
        }

        public int Compare(RecvSupplyInfo a, RecvSupplyInfo b)
        {
            return !is_sort_down ? b.m_SlotID.CompareTo(a.m_SlotID) : a.m_SlotID.CompareTo(b.m_SlotID);
        }
    }

    /// <summary>
    /// Orders missions: rewarded ones last and completed ones first (key 0 only), then by group,
    /// then by step or code within a group and mission type.
    /// </summary>
    public class Sort_Mission : IComparer<RecvMissionInfo>
    {
        bool is_sort_down;
        /// <summary>
        /// Only a key of 0 enables the reward and completion stages; any other key goes straight to
        /// group order.
        /// </summary>
        int is_sort_type;

        public Sort_Mission(int sort_type, bool sort_down)
        {
            is_sort_type    = sort_type;
            is_sort_down    = sort_down;
        }

        public int Compare(RecvMissionInfo a, RecvMissionInfo b)
        {
            int sortVal = 0;
            if (is_sort_type.Equals(0))
            {
                // Rewarded missions map to -1 and b is compared to a, so a rewarded a gives
                // 0.CompareTo(-1) = 1 and sinks below unrewarded ones.
                long valA = a.m_bReward ? -1 : 0;
                long valB = b.m_bReward ? -1 : 0;

                sortVal = valB.CompareTo(valA);
            }

            if (sortVal == 0)
            {
                // 미션 완료 여부
                if (is_sort_type.Equals(0))
                {
                    // Completed missions map to 1 and b is compared to a, so among missions with
                    // the same reward state, completed ones come first.
                    long valA   = a.m_bCompelete ? 1 : 0;
                    long valB   = b.m_bCompelete ? 1 : 0;

                    sortVal = valB.CompareTo(valA);
                }


                // 동일 그룹 상위 단계 체크
                if (sortVal == 0)
                {
                    // Lower m_Group sorts first, written as explicit comparisons.
                    sortVal = b.m_Group > a.m_Group ? -1 : (a.m_Group > b.m_Group ? 1 : 0);

                    // Steps are compared only when group and mission type both match. A step of 0
                    // on the a side switches to ascending code; otherwise the lower m_PresentStep
                    // sorts first. Only a's step is tested, so a pair where b alone is at step 0
                    // still uses the step comparison.
                    if (sortVal == 0 && a.m_MissionType == b.m_MissionType)
                    {
                        if (a.m_PresentStep == 0)
                        {
                            sortVal = a.m_nCode.CompareTo(b.m_nCode);
                        }
                        else
                        {
                            sortVal = b.m_PresentStep > a.m_PresentStep ? -1 : (a.m_PresentStep > b.m_PresentStep ? 1 : 0);
                        }
                    }
                }
            }

            return sortVal;
        }
    }

    /// <summary>
    /// Orders attendance entries by ascending m_SortOreder.
    /// </summary>
    public class Sort_Attendance : IComparer<RecvAttendanceInfo>
    {
        public Sort_Attendance()
        {
        }

        public int Compare(RecvAttendanceInfo a, RecvAttendanceInfo b)
        {
            int sortVal = 0;

            sortVal = a.m_SortOreder.CompareTo(b.m_SortOreder);
                
            return sortVal;
        }
    }


    /// <summary>
    /// Orders mail by ascending m_Id.
    /// </summary>
    public class Sort_Mail : IComparer<RecvMailInfo>
    {
        public Sort_Mail()
        {
        }

        public int Compare(RecvMailInfo a, RecvMailInfo b)
        {
            int sortVal = 0;

            sortVal = a.m_Id.CompareTo(b.m_Id);

            return sortVal;
        }
    }

    /// <summary>
    /// Orders guild members so those with nonzero ggd come first, then by higher scr.
    /// </summary>
    public class Sort_GuildMember : IComparer<GuildMember>
    {
        public Sort_GuildMember()
        {
        }

        public int Compare(GuildMember a, GuildMember b)
        {
            int sortVal = 0;

            // Nonzero ggd maps to -1 and a is compared to b, so a member with ggd set gives -1
            // against one without and sorts first.
            long valA = a.ggd != 0 ? -1 : 0;
            long valB = b.ggd != 0 ? -1 : 0;

            sortVal = valA.CompareTo(valB) ;


            if (sortVal == 0)
            {
                // Next, the higher scr comes first. Equal scr values compare as 0.
                if ( a.scr > b.scr)
                {
                    sortVal = -1;
                }
                else if (a.scr < b.scr)
                {
                    sortVal = 1;
                }
            }

            return sortVal;
        }
    }

    /// <summary>
    /// Orders guild users by guild grade, falling back to score only when both grades are 0 or
    /// below.
    /// </summary>
    public class Sort_GuildUserInfo : IComparer<RecvGuildUserInfo>
    {
        public Sort_GuildUserInfo()
        {
        }

        public int Compare(RecvGuildUserInfo a, RecvGuildUserInfo b)
        {
            int sortVal = 0;


            // When both grades are 0 or below, the higher m_User_Score sorts first; otherwise the
            // higher grade sorts first, so grades 3 and 1 put 3 first, grades 2 and 0 put 2 first,
            // and grades 0 and -1 compare by score. Equal positive grades tie.
            if (a.m_Guild_Grade <= 0 && b.m_Guild_Grade <= 0)
            {
                if (a.m_User_Score > b.m_User_Score)
                {
                    sortVal = -1;
                }
                else if (a.m_User_Score < b.m_User_Score)
                {
                    sortVal = 1;
                }
            }
            else if (a.m_Guild_Grade > b.m_Guild_Grade)
            {
                sortVal = -1;
            }
            else if (a.m_Guild_Grade < b.m_Guild_Grade)
            {
                sortVal = 1;
            }
            else
            {
                sortVal = 0;
            }


            return sortVal;
        }
    }

    /// <summary>
    /// Orders chat entries by ascending m_Tick, so the smaller tick comes first; equal ticks tie.
    /// </summary>
    public class Sort_GuildChatInfo : IComparer<RecvGuildChatInfo>
    {
        public Sort_GuildChatInfo()
        {
        }

        public int Compare(RecvGuildChatInfo a, RecvGuildChatInfo b)
        {
            int sortVal = 0;

            if (a.m_Tick < b.m_Tick)
            {
                sortVal = -1;
            }
            else if (a.m_Tick > b.m_Tick)
            {
                sortVal = 1;
            }
            
            return sortVal;
        }
    }

    /// <summary>
    /// Orders shop entries by ascending array value; equal values tie.
    /// </summary>
    public class Sort_Shop : IComparer<cShopInfo>
    {
        public Sort_Shop()
        {
        }

        public int Compare(cShopInfo a, cShopInfo b)
        {
            int sortVal = 0;

            if (a.array < b.array)
            {
                sortVal = -1;
            }
            else if (a.array > b.array)
            {
                sortVal = 1;
            }
            
            return sortVal;
        }
    }

}
