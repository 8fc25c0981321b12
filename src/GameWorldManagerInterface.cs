/*
 * Contract for a world manager that starts with a maximum player count.
 */
using UnityEngine;

public interface GameWorldManagerInterface
{

	void StartManager(int nMaxPlayer);
}
