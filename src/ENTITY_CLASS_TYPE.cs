public enum ENTITY_CLASS_TYPE
{
	/// <summary>
	/// melee is 0, so an unset class field means melee. The numbering follows declaration order.
	/// </summary>
	melee = 0,	//근거리
	tank,		//방어형
	range,		//원거리
	support,	//서포트
	magic,		//마법
	structure,		//구조물
	summon,		//소환수
}
