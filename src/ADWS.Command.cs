 /*
  * Enumerates command kinds; NONE is zero and later members count up from one.
  */
 using UnityEngine;

public enum COMMAND_TYPE
{
	NONE = 0,
	MOVE,
	ATTACK,
	CREATE_UNIT,
	CREATE_SUMMONED_CREATURE,
	CREATE_UNIT_ORIGIN_SUMMONPOSITION,
	USE_HERO_SKILL,
}
