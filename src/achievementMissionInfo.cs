/*
 * Plain data record for one achievement mission; its strings start empty, its numbers at 0 and its
 * reward list empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class achievementMissionInfo
{
	public long code = 0;

	public string desc = string.Empty;

	public string type = string.Empty;
	
	public long conditionValue = 0;

	public List<longint> rewardItem = new List<longint> ();

	public long nextOpenCode = 0;


	//achievment code

	public string googleAchievement = string.Empty;

	//추가 정보 
	public long Group = 0;


	public long presentStep = 0;

	public long totalStep = 0;


}
