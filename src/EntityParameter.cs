/*
 * Holds one entity's stats as a long array indexed by NAME, next to identity fields fixed at
 * construction: class, race, AI type, skill codes and entity codes. Every constructor first zeroes
 * the stats with InitData and then fills them from a single source. The sources are a binary
 * stream, a hero or unit table code, a structure row, received unit or hero data, a summoned unit
 * scaled by its summoner, or a monster row. Most constructors end by resolving strModelName from
 * ModelCode. WriteBinary emits the same layout the BinaryReader constructor reads back, so the
 * NAME order and the field order in both methods must change together.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class EntityParameter
{
    /// <summary>
    /// The parameterless form yields tower defaults: all stats zero except the three that
    /// SetTowerData fills.
    /// </summary>
    public EntityParameter()
    {
        InitData();
        SetTowerData();
    }

    /// <summary>
    /// Reads in exactly the order WriteBinary writes: NAME.MAX longs (30 with the current enum),
    /// then AI type, class, race and level as ints, then model, entity and attack-skill codes as
    /// longs, then two count-prefixed long arrays. EntityBaseCode is not in the stream and stays 0.
    /// </summary>
    public EntityParameter(System.IO.BinaryReader br)
    {
        InitData();
        for (int i = 0; i < (int)NAME.MAX; ++i)
        {
            originParameters[i] = br.ReadInt64();
        }

        eAIType = (TargetAI)br.ReadInt32();
        eClassType = (ENTITY_CLASS_TYPE)br.ReadInt32();
        eRace = (ENTITY_RACE)br.ReadInt32();
        nLevel = br.ReadInt32();
        ModelCode = br.ReadInt64();
        EntityCode = br.ReadInt64();
        AttackSkillCode = br.ReadInt64();
        int nSize = br.ReadInt32();

        // A count of zero or less leaves ActiveSkillCode null instead of an empty array. So an
        // empty array written by WriteBinary comes back as null.
        if (nSize > 0)
        {
            ActiveSkillCode = new long[nSize];

            for (int i = 0; i < nSize; ++i)
            {
                ActiveSkillCode[i] = br.ReadInt64();
            }
        }

        nSize = br.ReadInt32();
        if (nSize > 0)
        {
            PassiveSkillCode = new long[nSize];

            for (int i = 0; i < nSize; ++i)
            {
                PassiveSkillCode[i] = br.ReadInt64();
            }
        }

        modelInfo tbl;
        // The model name is not stored in the stream; it is looked up again from ModelCode. If the
        // model table has no row, strModelName stays null.
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.modelCodeName;
        }
    }

    /// <summary>
    /// The code is tried in the hero table first and only falls back to the unit table. Hero codes
    /// therefore win if both tables hold the same key.
    /// </summary>
    public EntityParameter(long lCode)
    {
        InitData();
        if (TableManager.Get().m_HeroInfoTable.IsContainKey(lCode))
        {
            heroInfo tbl;
            TableManager.Get().m_HeroInfoTable.GetData(lCode, out tbl);
            originParameters[(int)NAME.Attack] = tbl.atk;
            originParameters[(int)NAME.Defence] = tbl.def;
            // Enum-typed stats are stored as the index that GetEnumTypeIndexByString returns for
            // the table's string, not as the string itself.
            originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(tbl.atkType);
            originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(tbl.defType);

            originParameters[(int)NAME.DefenceIndexNormal] = tbl.normalDef;
            originParameters[(int)NAME.DefenceIndexPiercing] = tbl.piercingDef;
            originParameters[(int)NAME.DefenceIndexMagic] = tbl.magicalDef;
            originParameters[(int)NAME.MaxHealthPoint] = (int)tbl.hp; // 예외처리
            originParameters[(int)NAME.Flight] = tbl.flight ? 1 : 0;
            originParameters[(int)NAME.MoveSpeed] = tbl.moveSpd;

            originParameters[(int)NAME.MoveSpeedMax] = tbl.maxMoveSpd;
            originParameters[(int)NAME.AccelTime] = (long)tbl.accelTime;
            originParameters[(int)NAME.AttackSpeed] = tbl.atkSpd;
            originParameters[(int)NAME.AttackDelay] = tbl.atkDelay;
            originParameters[(int)NAME.AttackDoubleChance] = tbl.multiAtkChance;

            originParameters[(int)NAME.AttackDoubleDelay] = tbl.multiAtkDelay;
            originParameters[(int)NAME.Morale] = tbl.morale;
            originParameters[(int)NAME.CriticalChance] = tbl.critChance;
            originParameters[(int)NAME.CriticalMod] = tbl.critMod;
            originParameters[(int)NAME.DodgeProbability] = tbl.dodgeChance;

            originParameters[(int)NAME.DeployTime] = (long)tbl.deployTime;
            originParameters[(int)NAME.MinAttackRange] = tbl.minAtkRange;
            originParameters[(int)NAME.MaxAttackRange] = tbl.maxAtkRange;
            originParameters[(int)NAME.MinRecognitionRange] = tbl.minRecRange;
            originParameters[(int)NAME.MaxRecognitionRange] = tbl.maxRecRange;
            originParameters[(int)NAME.CollisionSize] = tbl.collisionSize;
            originParameters[(int)NAME.Weight] = tbl.weight;
            // The hero branch sets Cost and CoolDown to 0, leaves Quantity at its zeroed value,
            // and never assigns eClassType, which keeps its default.
            originParameters[(int)NAME.Cost] = 0;
            originParameters[(int)NAME.CoolDown] = 0;

            ModelCode = tbl.modelCode;
            // Only the first entry of the table's ai list is used.
            eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(tbl.ai[0]); //ai 형태
            eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(tbl.race); // 종족
            AttackSkillCode = tbl.attackSkill;
            ActiveSkillCode = tbl.activeSkill.ToArray();
            PassiveSkillCode = tbl.passiveSkill.ToArray();
            EntityCode = tbl.code;
            EntityBaseCode = tbl.baseHeroCode;
        }
        else
        {
            // The unit branch also fills Cost, Quantity and CoolDown and the class type from the
            // table's type string.
            unitInfo tbl;
            TableManager.Get().m_UnitInfoTable.GetData(lCode, out tbl);
            originParameters[(int)NAME.Attack] = tbl.atk;
            originParameters[(int)NAME.Defence] = tbl.def;
            originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(tbl.atkType);
            originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(tbl.defType);

            originParameters[(int)NAME.DefenceIndexNormal] = tbl.normalDef;
            originParameters[(int)NAME.DefenceIndexPiercing] = tbl.piercingDef;
            originParameters[(int)NAME.DefenceIndexMagic] = tbl.magicalDef;
            originParameters[(int)NAME.MaxHealthPoint] = tbl.hp;
            originParameters[(int)NAME.Flight] = tbl.flight ? 1 : 0;
            originParameters[(int)NAME.MoveSpeed] = tbl.moveSpd;

            originParameters[(int)NAME.MoveSpeedMax] = tbl.maxMoveSpd;
            originParameters[(int)NAME.AccelTime] = tbl.accelTime;
            originParameters[(int)NAME.AttackSpeed] = tbl.atkSpd;
            originParameters[(int)NAME.AttackDelay] = tbl.atkDelay;
            originParameters[(int)NAME.AttackDoubleChance] = tbl.multiAtkChance;

            originParameters[(int)NAME.AttackDoubleDelay] = tbl.multiAtkDelay;
            originParameters[(int)NAME.Morale] = tbl.morale;
            originParameters[(int)NAME.CriticalChance] = tbl.critChance;
            originParameters[(int)NAME.CriticalMod] = tbl.critMod;
            originParameters[(int)NAME.DodgeProbability] = tbl.dodgeChance;

            originParameters[(int)NAME.DeployTime] = tbl.deployTime;
            originParameters[(int)NAME.MinAttackRange] = tbl.minAtkRange;
            originParameters[(int)NAME.MaxAttackRange] = tbl.maxAtkRange;
            originParameters[(int)NAME.MinRecognitionRange] = tbl.minRecRange;
            originParameters[(int)NAME.MaxRecognitionRange] = tbl.maxRecRange;
            originParameters[(int)NAME.CollisionSize] = tbl.collisionSize;
            originParameters[(int)NAME.Weight] = tbl.weight;
            originParameters[(int)NAME.Cost] = tbl.cost;
            originParameters[(int)NAME.Quantity] = tbl.quantity;
            originParameters[(int)NAME.CoolDown] = tbl.cooldown;

            eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(tbl.ai[0]); //ai 형태
            eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(tbl.type); //병종
            eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(tbl.race); // 종족
            AttackSkillCode = tbl.attackSkill;
            ActiveSkillCode = tbl.activeSkill.ToArray();
            PassiveSkillCode = tbl.passiveSkill.ToArray();
            ModelCode = tbl.modelCode;
            EntityCode = tbl.code;
            EntityBaseCode = tbl.baseUnitCode;
        }

        modelInfo tblModel;
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tblModel))
        {
            strModelName = tblModel.modelCodeName;
        }
    }

    /// <summary>
    /// Structures leave DefenceType, Flight, Weight, Cost and Quantity at 0, never set eRace, and
    /// fix EntityBaseCode at 0. Their model name comes from the object resource table rather than
    /// the model table.
    /// </summary>
    public EntityParameter(structureInfo data)
    {
        InitData();
        originParameters[(int)NAME.Attack] = data.atk;
        originParameters[(int)NAME.Defence] = data.def;
        originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(data.atkType);
        originParameters[(int)NAME.DefenceIndexNormal] = data.normalDef;
        originParameters[(int)NAME.DefenceIndexPiercing] = data.piercingDef;
        originParameters[(int)NAME.DefenceIndexMagic] = data.magicalDef;
        originParameters[(int)NAME.MaxHealthPoint] = data.hp;
        originParameters[(int)NAME.MoveSpeed] = data.moveSpd;
        originParameters[(int)NAME.MoveSpeedMax] = data.maxMoveSpd;
        originParameters[(int)NAME.AccelTime] = data.accelTime;
        originParameters[(int)NAME.AttackSpeed] = data.atkSpd;
        originParameters[(int)NAME.AttackDelay] = data.atkDelay;
        originParameters[(int)NAME.AttackDoubleChance] = data.multiAtkChance;
        originParameters[(int)NAME.AttackDoubleDelay] = data.multiAtkDelay;
        originParameters[(int)NAME.Morale] = data.morale;
        originParameters[(int)NAME.CriticalChance] = data.critChance;
        originParameters[(int)NAME.CriticalMod] = data.critMod;
        originParameters[(int)NAME.DodgeProbability] = data.dodgeChance;
        originParameters[(int)NAME.DeployTime] = data.deployTime;
        originParameters[(int)NAME.MinAttackRange] = data.minAtkRange;
        originParameters[(int)NAME.MaxAttackRange] = data.maxAtkRange;
        originParameters[(int)NAME.MinRecognitionRange] = data.minRecRange;
        originParameters[(int)NAME.MaxRecognitionRange] = data.maxRecRange;
        originParameters[(int)NAME.CollisionSize] = data.collisionSize;
        originParameters[(int)NAME.CoolDown] = 0;
        eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(data.ai[0]); //ai 형태
        eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(data.type);
        AttackSkillCode = data.attackSkill;
        ActiveSkillCode = data.activeSkill.ToArray();
        PassiveSkillCode = data.passiveSkill.ToArray();
        ModelCode = data.modelCode;
        EntityCode = data.code;
        EntityBaseCode = 0; // 유닛과 별개로 해병, 건보이런건 없다

        objectRscInfo tbl;
        if (TableManager.Get().m_ObjectResourceTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.objectCodeName;
        }
    }

    /// <summary>
    /// Copies the same fields as the unit branch of the code constructor, but from the unit row
    /// already attached to the received data.
    /// </summary>
    public EntityParameter(RecvUnitInfo dataUnit)
    {
        InitData();
        originParameters[(int)NAME.Attack] = dataUnit.m_TableData.atk;
        originParameters[(int)NAME.Defence] = dataUnit.m_TableData.def;
        originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(dataUnit.m_TableData.atkType);
        originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(dataUnit.m_TableData.defType);
        originParameters[(int)NAME.DefenceIndexNormal] = dataUnit.m_TableData.normalDef;
        originParameters[(int)NAME.DefenceIndexPiercing] = dataUnit.m_TableData.piercingDef;
        originParameters[(int)NAME.DefenceIndexMagic] = dataUnit.m_TableData.magicalDef;
        originParameters[(int)NAME.MaxHealthPoint] = dataUnit.m_TableData.hp;
        originParameters[(int)NAME.Flight] = dataUnit.m_TableData.flight ? 1 : 0;
        originParameters[(int)NAME.MoveSpeed] = dataUnit.m_TableData.moveSpd;
        originParameters[(int)NAME.MoveSpeedMax] = dataUnit.m_TableData.maxMoveSpd;
        originParameters[(int)NAME.AccelTime] = dataUnit.m_TableData.accelTime;
        originParameters[(int)NAME.AttackSpeed] = dataUnit.m_TableData.atkSpd;
        originParameters[(int)NAME.AttackDelay] = dataUnit.m_TableData.atkDelay;
        originParameters[(int)NAME.AttackDoubleChance] = dataUnit.m_TableData.multiAtkChance;
        originParameters[(int)NAME.AttackDoubleDelay] = dataUnit.m_TableData.multiAtkDelay;
        originParameters[(int)NAME.Morale] = dataUnit.m_TableData.morale;
        originParameters[(int)NAME.CriticalChance] = dataUnit.m_TableData.critChance;
        originParameters[(int)NAME.CriticalMod] = dataUnit.m_TableData.critMod;
        originParameters[(int)NAME.DodgeProbability] = dataUnit.m_TableData.dodgeChance;
        originParameters[(int)NAME.DeployTime] = dataUnit.m_TableData.deployTime;
        originParameters[(int)NAME.MinAttackRange] = dataUnit.m_TableData.minAtkRange;
        originParameters[(int)NAME.MaxAttackRange] = dataUnit.m_TableData.maxAtkRange;
        originParameters[(int)NAME.MinRecognitionRange] = dataUnit.m_TableData.minRecRange;
        originParameters[(int)NAME.MaxRecognitionRange] = dataUnit.m_TableData.maxRecRange;
        originParameters[(int)NAME.CollisionSize] = dataUnit.m_TableData.collisionSize;
        originParameters[(int)NAME.Weight] = dataUnit.m_TableData.weight;
        originParameters[(int)NAME.Cost] = dataUnit.m_TableData.cost;
        originParameters[(int)NAME.Quantity] = dataUnit.m_TableData.quantity;
        originParameters[(int)NAME.CoolDown] = dataUnit.m_TableData.cooldown;
        
        eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(dataUnit.m_TableData.ai[0]); //ai 형태
        eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(dataUnit.m_TableData.type); //병종
        eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(dataUnit.m_TableData.race); // 종족
        AttackSkillCode = dataUnit.m_TableData.attackSkill;
        ActiveSkillCode = dataUnit.m_TableData.activeSkill.ToArray();
        PassiveSkillCode = dataUnit.m_TableData.passiveSkill.ToArray();
        ModelCode = dataUnit.m_TableData.modelCode;
        EntityCode = dataUnit.m_TableData.code;
        EntityBaseCode = dataUnit.m_TableData.baseUnitCode;

        modelInfo tbl;
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.modelCodeName;
        }
    }

    /// <summary>
    /// Hero stats combine the hero's own values with equipment totals. Morale and Quantity are
    /// never assigned and stay 0.
    /// </summary>
    public  EntityParameter( RecvHeroInfo dataHero )
    {
        InitData();

        // The flat equipment bonus, the base value and the equipment percent total are simply
        // added together, with no multiplication.
        originParameters[(int)NAME.Attack] = dataHero.GetEquipTotal_Attack() + dataHero.GetData_Attack() + dataHero.GetEquipTotal_AttackPercent();
        originParameters[(int)NAME.Defence] = dataHero.GetEquipTotal_Defence() + dataHero.GetData_Defence();
        originParameters[(int)NAME.MaxHealthPoint] = dataHero.GetEquipTotal_HP() + dataHero.GetData_HP() + dataHero.GetEquipTotal_HPPercent();

        // Speed percentages are scaled so that 100000 is the unchanged value. For example, an
        // equipment total of 5000 gives 105000, which GetMultipleRatio then applies to both base
        // and max move speed.
        int MoveSpeedPercent = 100000 + dataHero.GetEquipTotal_MoveSpeed();
        originParameters[(int)NAME.MoveSpeed] = GameWorldUtil.GetMultipleRatio(dataHero.GetData_MoveSpeed(), MoveSpeedPercent);
        originParameters[(int)NAME.MoveSpeedMax] = GameWorldUtil.GetMultipleRatio(dataHero.GetData_MoveSpeedMax(), MoveSpeedPercent);
        originParameters[(int)NAME.AccelTime] = dataHero.m_TableData.accelTime;

        int nAtkSpeedEquip = dataHero.GetEquipTotal_AtkSpeed();      
        int nAtkSpeedData = dataHero.GetData_AttackSpeed();
        int nRatio;
        
        // The sign of the equipment total picks the ratio form. A total of -20000 gives
        // GetDivideValue(100000, 120000), while +20000 gives GetDivideValue(120000, 100000). A
        // total of exactly 0 takes the first branch as GetDivideValue(100000, 100000).
        if (nAtkSpeedEquip <= 0)
        {
            nRatio = GameWorldUtil.GetDivideValue(100000, 100000 - nAtkSpeedEquip);
        }
        else
        {
            nRatio = GameWorldUtil.GetDivideValue(100000 + nAtkSpeedEquip, 100000);
        }

	    int AttackSpeedFact = GameWorldUtil.GetMultiple(nAtkSpeedData, nRatio);
        originParameters[(int) NAME.AttackSpeed] = AttackSpeedFact;

        originParameters[(int)NAME.AttackDelay] = dataHero.GetEquipTotal_AtkDelay() + dataHero.GetData_AttackDelay();
        originParameters[(int)NAME.AttackDoubleChance] = dataHero.GetEquipTotal_MultiAtkChance() + dataHero.GetData_MultiAttackChance();
        originParameters[(int)NAME.AttackDoubleDelay] = dataHero.GetEquipTotal_MultiAtkDelay() + dataHero.GetData_MultiAttackDelay();
        originParameters[(int)NAME.CriticalChance] = dataHero.GetEquipTotal_CriChance() + dataHero.GetData_CritialChance();
        originParameters[(int)NAME.CriticalMod] = dataHero.GetEquipTotal_CriMod() + dataHero.GetData_CritialMod();
        originParameters[(int)NAME.DodgeProbability] = dataHero.GetEquipTotal_DodgeChance() + dataHero.GetData_DodgeChance();

        originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(dataHero.m_TableData.atkType);
        originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(dataHero.m_TableData.defType);
        originParameters[(int)NAME.DefenceIndexNormal] = dataHero.m_TableData.normalDef;
        originParameters[(int)NAME.DefenceIndexPiercing] = dataHero.m_TableData.piercingDef;
        originParameters[(int)NAME.DefenceIndexMagic] = dataHero.m_TableData.magicalDef;
        originParameters[(int)NAME.Flight] = dataHero.m_TableData.flight ? 1 : 0;

        originParameters[(int)NAME.DeployTime] = dataHero.m_TableData.deployTime;
        originParameters[(int)NAME.MinAttackRange] = dataHero.m_TableData.minAtkRange;
        originParameters[(int)NAME.MaxAttackRange] = dataHero.m_TableData.maxAtkRange;
        originParameters[(int)NAME.MinRecognitionRange] = dataHero.m_TableData.minRecRange;
        originParameters[(int)NAME.MaxRecognitionRange] = dataHero.m_TableData.maxRecRange;
        originParameters[(int)NAME.CollisionSize] = dataHero.m_TableData.collisionSize;
        originParameters[(int)NAME.Weight] = dataHero.m_TableData.weight;
        originParameters[(int)NAME.Cost] = 0;
        originParameters[(int)NAME.CoolDown] = 0;

        eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(dataHero.m_TableData.ai[0]);         //ai 형태
        eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(dataHero.m_TableData.type);     //병종
        eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(dataHero.m_TableData.race);          // 종족
        AttackSkillCode = dataHero.m_TableData.attackSkill;
        ActiveSkillCode = dataHero.m_TableData.activeSkill.ToArray();

        // Passive skills are the table's list followed by the equipment passives; duplicates are
        // kept, and the order is table first.
        List<long> passiveSkilList = new List<long>();
        passiveSkilList.AddRange(dataHero.m_TableData.passiveSkill);
        passiveSkilList.AddRange(dataHero.GetEquipTotal_PassiveSkill());

        PassiveSkillCode = passiveSkilList.ToArray();
        ModelCode = dataHero.m_TableData.modelCode;
        EntityCode = dataHero.m_TableData.code;
        EntityBaseCode = dataHero.m_TableData.baseHeroCode;

        modelInfo tbl;
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.modelCodeName;
        }
    }

    /// <summary>
    /// Builds a summoned unit from its unit row and then scales it by the summoner. EntityBaseCode
    /// comes from the row's base unit code.
    /// </summary>
    public EntityParameter(unitInfo data, Entity ettSummoner)
    {
        InitData();

        originParameters[(int)NAME.Attack] = data.atk;
        originParameters[(int)NAME.Defence] = data.def;
        originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(data.atkType);
        originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(data.defType);
        originParameters[(int)NAME.DefenceIndexNormal] = data.normalDef;
        originParameters[(int)NAME.DefenceIndexPiercing] = data.piercingDef;
        originParameters[(int)NAME.DefenceIndexMagic] = data.magicalDef;
        originParameters[(int)NAME.MaxHealthPoint] = data.hp;
        originParameters[(int)NAME.Flight] = data.flight ? 1 : 0;
        originParameters[(int)NAME.MoveSpeed] = data.moveSpd;
        originParameters[(int)NAME.MoveSpeedMax] = data.maxMoveSpd;
        originParameters[(int)NAME.AccelTime] = data.accelTime;
        originParameters[(int)NAME.AttackSpeed] = data.atkSpd;
        originParameters[(int)NAME.AttackDelay] = data.atkDelay;
        originParameters[(int)NAME.AttackDoubleChance] = data.multiAtkChance;
        originParameters[(int)NAME.AttackDoubleDelay] = data.multiAtkDelay;
        originParameters[(int)NAME.Morale] = data.morale;
        originParameters[(int)NAME.CriticalChance] = data.critChance;
        originParameters[(int)NAME.CriticalMod] = data.critMod;
        originParameters[(int)NAME.DodgeProbability] = data.dodgeChance;
        originParameters[(int)NAME.DeployTime] = data.deployTime;
        originParameters[(int)NAME.MinAttackRange] = data.minAtkRange;
        originParameters[(int)NAME.MaxAttackRange] = data.maxAtkRange;
        originParameters[(int)NAME.MinRecognitionRange] = data.minRecRange;
        originParameters[(int)NAME.MaxRecognitionRange] = data.maxRecRange;
        originParameters[(int)NAME.CollisionSize] = data.collisionSize;
        originParameters[(int)NAME.Weight] = data.weight;
        originParameters[(int)NAME.Cost] = data.cost;
        originParameters[(int)NAME.Quantity] = data.quantity;
        originParameters[(int)NAME.CoolDown] = data.cooldown;
        eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(data.ai[0]); //ai 형태
        eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(data.type); //병종
        eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(data.race); // 종족
        AttackSkillCode = data.attackSkill;
        ActiveSkillCode = data.activeSkill.ToArray();
        PassiveSkillCode = data.passiveSkill.ToArray();
        ModelCode = data.modelCode;
        EntityCode = data.code;
        EntityBaseCode = data.baseUnitCode;

        modelInfo tbl;
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.modelCodeName;
        }


        // 서머너의 능력을 적용 받는다
        if (ettSummoner != null)
        {
            // Each stat is checked across all NAME slots, enum-index slots included. Only negative
            // values are rewritten; non-negative stats stay as the table gave them.
            for (int i = 0; i < (int)NAME.MAX; ++i)
            {
                // 퍼센트 단위로 표현된건 -로 음수화 해두었으며 해당 되는건 곱셈으로 보정을 하며, 나머지는 덧셈으로 보정 하도록한다.
                if (originParameters[i] < 0)
                {
                    // For example, an Attack of -50000 becomes ratio 50000 applied to the
                    // summoner's buffed Attack. If ettSummoner is null, such negative values stay
                    // negative in the result.
                    long lRatio = originParameters[i] * -1;

                    originParameters[i] = GameWorldUtil.GetMultipleRatio(ettSummoner.GetParameterDataWithBuff((EntityParameter.NAME)i), lRatio);                
                }              
            }
        }		
    }

    /// <summary>
    /// Monsters fill the same table stats as units, but Cost, Quantity and CoolDown end up 0 and
    /// EntityBaseCode is fixed at 0.
    /// </summary>
    public EntityParameter(monsterInfo data)
    {
        InitData();

        originParameters[(int)NAME.Attack] = data.atk;
        originParameters[(int)NAME.Defence] = data.def;
        originParameters[(int)NAME.AttackType] = UnityUtil.GetEnumTypeIndexByString<SkillActive.AttackType>(data.atkType);
        originParameters[(int)NAME.DefenceType] = UnityUtil.GetEnumTypeIndexByString<DEFENCE_TYPE>(data.defType);
        originParameters[(int)NAME.DefenceIndexNormal] = data.normalDef;
        originParameters[(int)NAME.DefenceIndexPiercing] = data.piercingDef;
        originParameters[(int)NAME.DefenceIndexMagic] = data.magicalDef;
        originParameters[(int)NAME.MaxHealthPoint] = data.hp;
        originParameters[(int)NAME.Flight] = data.flight ? 1 : 0;
        originParameters[(int)NAME.MoveSpeed] = data.moveSpd;
        originParameters[(int)NAME.MoveSpeedMax] = data.maxMoveSpd;
        originParameters[(int)NAME.AccelTime] = data.accelTime;
        originParameters[(int)NAME.AttackSpeed] = data.atkSpd;
        originParameters[(int)NAME.AttackDelay] = data.atkDelay;
        originParameters[(int)NAME.AttackDoubleChance] = data.multiAtkChance;
        originParameters[(int)NAME.AttackDoubleDelay] = data.multiAtkDelay;
        originParameters[(int)NAME.Morale] = data.morale;
        originParameters[(int)NAME.CriticalChance] = data.critChance;
        originParameters[(int)NAME.CriticalMod] = data.critMod;
        originParameters[(int)NAME.DodgeProbability] = data.dodgeChance;
        originParameters[(int)NAME.DeployTime] = data.deployTime;
        originParameters[(int)NAME.MinAttackRange] = data.minAtkRange;
        originParameters[(int)NAME.MaxAttackRange] = data.maxAtkRange;
        originParameters[(int)NAME.MinRecognitionRange] = data.minRecRange;
        originParameters[(int)NAME.MaxRecognitionRange] = data.maxRecRange;
        originParameters[(int)NAME.CollisionSize] = data.collisionSize;
        originParameters[(int)NAME.Weight] = data.weight;
        originParameters[(int)NAME.Cost] = 0;
        originParameters[(int)NAME.CoolDown] = 0;

        eAIType = (TargetAI)UnityUtil.GetEnumTypeIndexByString<TargetAI>(data.ai[0]); //ai 형태
        eClassType = (ENTITY_CLASS_TYPE)UnityUtil.GetEnumTypeIndexByString<ENTITY_CLASS_TYPE>(data.type); //병종
        eRace = (ENTITY_RACE)UnityUtil.GetEnumTypeIndexByString<ENTITY_RACE>(data.race); // 종족
        AttackSkillCode = data.attackSkill;
        ActiveSkillCode = data.activeSkill.ToArray();
        PassiveSkillCode = data.passiveSkill.ToArray();
        ModelCode = data.modelCode;
        EntityCode = data.code;
        EntityBaseCode = 0;

        modelInfo tbl;
        if (TableManager.Get().m_ModelInfoTable.GetData(ModelCode, out tbl))
        {
            strModelName = tbl.modelCodeName;
        }
    }

    /// <summary>
    /// Resets only the stat array. The readonly identity fields, ModelCode and strModelName are
    /// untouched, so calling it later wipes the stats but keeps identity.
    /// </summary>
    public void InitData()
    {
        for (int i = 0; i < originParameters.Length; ++i)
        {
            originParameters[i] = 0;
        }
    }

    /// <summary>
    /// Its member index is what the DefenceType stat slot stores, so reordering members changes the
    /// meaning of existing stored values.
    /// </summary>
    public enum DEFENCE_TYPE
    {
        medium,		                    //중장갑
        light,		                    //경장갑
        heavy,		                    //장갑		not used
        none,	                        //무방비	not used
    }

    /// <summary>
    /// Returns the raw stored value with no buffs applied. Passing NAME.MAX or any value outside
    /// the enum range throws IndexOutOfRangeException.
    /// </summary>
    public long GetData(EntityParameter.NAME data)
    {
        return originParameters[(int)data];
    }

    /// <summary>
    /// Takes an int delta but adds into a long slot, so values beyond int range can only be reached
    /// through the constructors or repeated adds.
    /// </summary>
    public void AddData(EntityParameter.NAME data, int Value)
    {
        originParameters[(int)data] += Value;
    }

    public void SetData(EntityParameter.NAME data, int Value)
    {
        originParameters[(int)data] = Value;
    }

    /// <summary>
    /// Member order is the array index and the binary record layout, and SetTowerData relies on the
    /// current positions by raw number. Inserting a member shifts every later slot, breaks existing
    /// streams and changes the record length written and read through MAX.
    /// </summary>
    public enum NAME
    {
        Attack,               //공격력 - 있음
        Defence,		// 방어력  - 있음
        AttackType,		// 공격 타입	- data.cs 에있음 
        DefenceType,		// 방어구 형태	- data.cs 에있음
        DefenceIndexNormal,	// 일반 공격 받을때 데미지 감소율 절대치
        DefenceIndexPiercing,	// 관통 공격 받을때 데미지 감소율 절대치
        DefenceIndexMagic,	// 마법 공격 받을때 데미지 감소율 절대치
        MaxHealthPoint,		// 최대체력				- data.cs 에있음
        Flight,			    // 비행여부				- data.cs 에있음
        MoveSpeed,		    // 이동속도				
        AccelTime,		    // 가속시간				- 가속도가 0 이면, accelTime초 뒤부터 maxMoveSpd 만큼 이동
        MoveSpeedMax,		// 최대이동속도,		최대 이동속도가 0이거나, 자신의 이동속도보다 높으면 이동속도로 대체함
        AttackSpeed,		// 공격속도(발사 소요시간)	- data.cs 에있음
        AttackDelay,		// 공격시간(딜레이)		- data.cs 에있음
        AttackDoubleChance,	// 공격 두번 할 확률		- data.cs 에있음
        AttackDoubleDelay,	// 공격 두번 할 때 확률	- data.cs 에있음
        Morale,			// 단체원기			- data.cs 에있음
        CriticalChance,		// 크리티컬 확률		- data.cs 에있음
        CriticalMod,		// 크리티컬 배율		- data.cs 에있음
        DodgeProbability,	// 회피율			- data.cs 에있음

        DeployTime,		// 배치시간 (딜레이)		- data.cs 에있음
        MinAttackRange,		// 최소사정거리			- data.cs 에있음
        MaxAttackRange,		// 최대사정거리 (인식거리)	- data.cs 에있음
        MinRecognitionRange,	// 최소인식거리			- data.cs 에있음
        MaxRecognitionRange,	// 최대인식거리			- data.cs 에있음
        CollisionSize,		// 질량				- data.cs 에있음
        Weight,			// 가중치			- data.cs 에있음

        Cost,			// 생산비용
        Quantity,		// 생산수량
        CoolDown,		// 쿨타임
        MAX
    }

    /// <summary>
    /// These fields can only be assigned in constructors. nLevel is set only by the BinaryReader
    /// constructor and is 0 for every other source.
    /// </summary>
    public readonly int nLevel;
    public readonly ENTITY_CLASS_TYPE eClassType;
    public readonly ENTITY_RACE eRace;
    public readonly TargetAI eAIType;

    public readonly long AttackSkillCode;
    public readonly long[] ActiveSkillCode;
    public readonly long[] PassiveSkillCode;

    public readonly long EntityCode;
    public readonly long EntityBaseCode;

    /// <summary>
    /// Uses raw indices that match the current NAME order: 7 is MaxHealthPoint, 1 is Defence and 25
    /// is CollisionSize. Reordering NAME silently moves these values to other stats.
    /// </summary>
    public void SetTowerData()
    {
        originParameters[7] = 5000;		//최대체력
        originParameters[1] = 50;	//방어력
        originParameters[25] = 2000;	//충돌 2millimeter
    }

    public void WriteBinary( BinaryWriter bw )
    {
        // Writes all NAME.MAX slots in index order, one long each, matching the first loop of the
        // BinaryReader constructor.
        for ( int i = 0 ; i < (int) EntityParameter.NAME.MAX ; ++i )
		{
			bw.Write( originParameters[ i ]);
		}

		bw.Write( (int) eAIType );
		bw.Write( (int) eClassType );
		bw.Write( (int) eRace );
		// EntityBaseCode and strModelName are not written. The reader leaves the base code at 0
		// and recomputes the model name from ModelCode.
		bw.Write( (int) nLevel );
		bw.Write( ModelCode );
		bw.Write( EntityCode );
		bw.Write( AttackSkillCode );

		// A null skill array is written as count 0, which the reader turns back into null.
		int nActiveCount = ActiveSkillCode != null ? ActiveSkillCode.Length : 0;
		bw.Write( (int) nActiveCount );
		for ( int i = 0 ; i < nActiveCount ; ++i )
		{
			bw.Write( (long) ActiveSkillCode[ i ] );
		}

		int nPassiveCount = PassiveSkillCode != null ? PassiveSkillCode.Length : 0;
		bw.Write( (int) nPassiveCount );
		for ( int i = 0 ; i < nPassiveCount ; ++i )
		{
			bw.Write( (long) PassiveSkillCode[ i ] );
		}
    }       

    /// <summary>
    /// Unlike the identity fields, ModelCode is a public mutable field. Changing it after
    /// construction does not update strModelName.
    /// </summary>
    public long ModelCode;
    public string strModelName;

    /// <summary>
    /// One long per NAME member, allocated at field initialisation so that InitData and every
    /// constructor can index it straight away.
    /// </summary>
    private long[] originParameters = new long[(int)NAME.MAX];
}
