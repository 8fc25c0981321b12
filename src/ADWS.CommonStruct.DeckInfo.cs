/*
 * Serializable deck record with an id, a name and two lists of long ids.
 */
using System.Collections.Generic;
[System.Serializable]
public struct DeckInfo
{
	//formationID
	public int did;
	//formationName
	public string name;
	//heroUUID
	public List<long> hs;
	//unitUUID
	public List<long> us;
}
