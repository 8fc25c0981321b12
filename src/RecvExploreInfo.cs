/*
 * Holds the explore slots and keeps the locally stored push-notification values in step with them.
 * A full update sorts the slots by ch, and a single update replaces the slot at index ch - 1, so
 * the list needs one entry per ch, starting at 1. For each running slot, the server end time is
 * turned into a local DateTime and stored with a localized message under keys indexed by ch - 1.
 * Every update also passes the heroes out on explore to the hero data.
 */
using System.Collections.Generic;
using System;

public class RecvExploreInfo
{
	public List<ExploreInfo> explores;
	public RecvExploreInfo()
	{

	}
	public void SetData(List<ExploreInfo> args)
	{
		// The list is kept by reference, so the sort also reorders the caller's list.
		explores = args;
		explores.Sort(new SortExplore());
		for (int i = 0; i < args.Count; i++)
		{
			if (args[i].st != 0)
			{
				// Adds the time left on the server clock to the local clock: with server time 1000
				// s and et 1600 s, the stored value is local now plus 600 s.
				DateTime timsav = (DateTime.Now).Add(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(args[i].et).Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime()));
				string timsavKey  = String.Format("Push_Explore_{0}",args[i].ch-1);
				OptionManager.SetString( timsavKey, timsav.Ticks.ToString());
				String mKEy = String.Format("Push_Message_Explore_{0}",args[i].ch-1);
				String mValue = LocalizationManager.Instance.GetTextValue( 9390031, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" + LocalizationManager.Instance.GetTextValue( 9390031, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);
				OptionManager.SetString( mKEy,  mValue);
			}
		}
		SetExploreIng();
	}
	public void SetData(ExploreInfo arg)
	{
		// Relies on ch being 1-based and matching the sorted position; a ch outside the list makes
		// the indexer throw.
		explores[arg.ch - 1] = arg;
		SetExploreIng();
		if (arg.st != 0)
		{
			DateTime timsav = (DateTime.Now).Add(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(arg.et).Subtract(DataManager.Instance.m_RecvSystemData.GetEpochtime()));
			string timsavKey  = String.Format("Push_Explore_{0}",arg.ch-1);
			OptionManager.SetString( timsavKey, timsav.Ticks.ToString());

			String mKEy = String.Format("Push_Message_Explore_{0}",arg.ch-1);
			String mValue = LocalizationManager.Instance.GetTextValue( 9390031, LanguageDefine.Type.Common, LanguageDefine.StringType.name) + ":" + LocalizationManager.Instance.GetTextValue( 9390031, LanguageDefine.Type.Common, LanguageDefine.StringType.desc);
			OptionManager.SetString( mKEy,  mValue);
		}		
		else
		{
			// A slot whose st is 0 stores empty strings under both keys.
			string timsavKey  = String.Format("Push_Explore_{0}",arg.ch-1);
			String mKEy = String.Format("Push_Message_Explore_{0}",arg.ch-1);
			OptionManager.SetString( timsavKey, string.Empty);
			OptionManager.SetString( mKEy,  string.Empty);
		}	
	}

	public void SetExploreIng()
	{
		// Gathers every hero code from every slot, duplicates included, and hands the whole list
		// to the hero data.
		List<int> args = new List<int>();
		for (int i = 0; i < explores.Count; i++)
		{
			int j = 0;
			while (j < explores[i].hrs.Count)
			{
				args.Add(explores[i].hrs[j]);
				j++;
			}
		}
		DataManager.Instance.m_RecvHeroData.SetExploreIng(args);
	}

	/// <summary>
	/// True as soon as any slot with heroes has reached its end time on the server clock; slots
	/// without heroes are skipped.
	/// </summary>
	public bool IsComplete()
	{
		for (int i = 0; i < explores.Count; i++)
		{
			if (explores[i].hrs.Count > 0)
			{
				long epochTick = DataManager.Instance.m_RecvSystemData.GetEpochtime_Ticks();
				DateTime planTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				if (epochTick >= planTime.AddSeconds(explores[i].et).Ticks)
				{
					return true;
				}
			}
		}
		return false;
	}

	public string GetTime()
	{
		string time = string.Empty;
		return time;
	}

	public class SortExplore : IComparer<ExploreInfo>
	{
		public SortExplore()
		{
		}

		public int Compare(ExploreInfo x, ExploreInfo y)
		{
			// Orders slots by ascending ch.
			if (x.ch > y.ch)
			{
				return 1;
			}
			if (x.ch < y.ch)
			{
				return -1;
			}
			return 0;
		}
	}
}
