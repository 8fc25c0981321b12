/*
 * A serializable pair of a long talent code and its integer level.
 */
using System;
#region StructureInfo
[Serializable]
public struct HeroTalent
{
	public long code;
	public int lv;
}
#endregion
