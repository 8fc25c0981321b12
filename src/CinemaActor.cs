 /*
  * Enumerates cinematic action kinds and element kinds, each starting at zero.
  */
 using UnityEngine;


public enum CINE_ACTION_TYPE
{
	Create = 0,
	Move,
	Animate,
	Delete,
}

public enum CINE_ELEMENT_TYPE
{
	Unit = 0,
	Effect,
	Talk,
	Sound,
	Camera,
}
