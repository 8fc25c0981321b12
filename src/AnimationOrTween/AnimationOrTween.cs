/*
 * Three enums for play direction and enable/disable handling; DisableCondition's -1 and 1 equal
 * Direction's Reverse and Forward values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
