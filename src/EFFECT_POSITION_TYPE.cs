public enum EFFECT_POSITION_TYPE
{
	/// <summary>
	/// The numbering is by declaration order, so new types go at the end.
	/// </summary>
	TRANSFORM = 0,	//이펙트 위치를 클래스의 m_transform 을 통해 구하는 타입이다.
	POSITION,	//EFFECT_UNIT_ACTION_DATA의 startOffset 을 통해 이펙트 위치를 구하는 타입이다.
	UNIT_POINT,	//유닛의 파츠에 담긴 포인터를 통해 이펙트 위치를 구하는 타입이다.
}
