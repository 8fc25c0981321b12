/// <summary>
/// Effect start rotation kinds; NONE is an alias sharing WORLD_ZERO's zero value.
/// </summary>
public enum EFFECT_START_ROTATION_TYPE
{
	WORLD_ZERO = 0, 
	TRANSFORM,
	LOOK_TARGET,
	MISSILE,
	NONE = WORLD_ZERO,
}
