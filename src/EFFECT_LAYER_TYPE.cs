/// <summary>
/// Two effect layer kinds: MAIN is zero and EFFECT is one.
/// </summary>
public enum EFFECT_LAYER_TYPE
{
	MAIN = 0,
	EFFECT
}
