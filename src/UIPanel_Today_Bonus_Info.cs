/*
 * Shows daily win and play bonus progress as rows of star icons with gold labels. On awake the
 * panel registers itself, loads two star prefabs and builds cumulative threshold lists with
 * per-section widths from the reward tables. SetData places each daily count inside its section,
 * spawns one star per step, marks the completed ones and fills the gold, count and limit labels,
 * doing this work only on its first call. Closing deactivates the object; re-enabling replays the
 * background scale tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel_Today_Bonus_Info : UI_Panel
{
	public GameObject objHotTimeBonus;
	public UIGrid gridWinStarParent;

	public UIGrid gridPlayStarParent;

	public UILabel labelWinGold;

	public UILabel labelPlayGold;

	public UILabel labelGoldLimit;

	public UILabel labelWinCnt;

	public UILabel labelPlayCnt;

	public TweenScale m_TweenScale_BG;

	/// <summary>
	/// Reward rows in key order, key 1 at index 0; winCount holds cumulative win thresholds and
	/// winCountSection each row's gap from the previous threshold.
	/// </summary>
	List<rewardInfo> winCount = new List<rewardInfo>();
    List<int> winCountSection = new List<int>();

    /// <summary>
    /// Same pairing for the play reward table: cumulative play thresholds and their section widths.
    /// </summary>
    List<playRewardInfo> playCount = new List<playRewardInfo>();
    List<int> playCountSection = new List<int>();

    GameObject objScrollItem;
	GameObject objPlayScrollItem;

    /// <summary>
    /// Set at the end of SetData so stars are spawned once; later calls only show the panel again.
    /// </summary>
    bool bSetData = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        SetVisible(false);

        //화면 블록 설정
        EnableFade(0.2f, 0.0f);

        // ResetSetting makes the panel visible and active again, then loads prefabs and fills the
        // four lists; OnAwake is its only caller here.
        ResetSetting();
    }

    protected override void OnStart()
    {

    }

    void OnEnable()
    {
        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        // Rewinding before Play restarts the tween from its start instead of resuming where it
        // stopped.
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    void ResetSetting()
    {
        SetVisible(true);
        gameObject.SetActive(true);

        // Each prefab is loaded only when not yet cached, from an asset bundle or from Resources
        // depending on the resource manager flag.
        if (objScrollItem == null)
        {
            if (ResourceManager.Get().m_UseAssetBundle)
            {
                objScrollItem = AssetBundleManager.LoadGameObjectSync("UI/UI_InGame_TodayBonusStar");
            }
            else
            {
                objScrollItem = Resources.Load("UI/UI_InGame_TodayBonusStar") as GameObject;
            }
        }

        if (objPlayScrollItem == null)
        {
            if (ResourceManager.Get().m_UseAssetBundle)
            {
                objPlayScrollItem = AssetBundleManager.LoadGameObjectSync("UI/UI_InGame_TodayBonusStar_1");
            }
            else
            {
                objPlayScrollItem = Resources.Load("UI/UI_InGame_TodayBonusStar_1") as GameObject;
            }
        }

        // Rows are read by keys 1 to Count, so table keys must run contiguously from 1. Example:
        // thresholds 3, 8, 15 give sections 3, 5, 7.
        for (long i = 0; i < TableManager.Get().m_rewardInfo.dataMap.Count; i++)
        {
            rewardInfo rInfo;
            TableManager.Get().m_rewardInfo.GetData(i + 1, out rInfo);
            winCount.Add(rInfo);
            winCountSection.Add(i == 0 ? (int)winCount[(int)i].winCount : (int)(winCount[(int)i].winCount - winCount[(int)(i - 1)].winCount));
        }

        for (long i = 0; i < TableManager.Get().m_playRewardInfo.dataMap.Count; i++)
        {
            playRewardInfo rInfo;
            TableManager.Get().m_playRewardInfo.GetData(i + 1, out rInfo);
            playCount.Add(rInfo);
            playCountSection.Add(i == 0 ? (int)playCount[(int)i].playCount : (int)(playCount[(int)i].playCount - playCount[(int)(i - 1)].playCount));
        }
    }

    public void SetData(int nDailyWinCnt, int nDailyWinGold, int nDailyPlayCnt, int nDailyPlayGold, int nDailyRewardGold, int nDailyRewardGoldMax, bool bHotTimeBouns)
    {
        SetVisible(true);
        gameObject.SetActive(true);
        if (bSetData)
            return;

        int cnt = 0, loopCount = 0, index = 0;

        // Reading the last entry requires the win table to hold at least one row.
        if (nDailyWinCnt > winCount[winCount.Count - 1].winCount)
            nDailyWinCnt = (int)winCount[winCount.Count - 1].winCount;

        // Finds the first threshold above the count; cnt becomes progress within that section,
        // loopCount its width, index its row. Example with thresholds 3, 8, 15 and 5 wins: row 0
        // matches neither branch, row 1 (8) is above, so cnt = 5 - 3 = 2, loopCount = 5, index =
        // 1.
        for (int i = 0; i < winCount.Count; i++)
        {
            if(winCount[i].winCount > nDailyWinCnt)
            {
                if (i == 0)
                    cnt = nDailyWinCnt;
                else
                    cnt = nDailyWinCnt - (int)winCount[i - 1].winCount;
                loopCount = winCountSection[i];
                index = i;
                break;
            }
            else if(winCount[i].winCount == nDailyWinCnt)
            {
                // At an exact boundary, gold already paid or the last section shows that section
                // full. Otherwise it shows the next section, still empty. The count is clamped to
                // the last entry above, so one of the branches always runs.
                if (nDailyWinGold > 0 || i + 1 >= winCount.Count)
                    loopCount = cnt = winCountSection[i];
                else
                {
                    cnt = 0;
                    loopCount = winCountSection[i+1];
                }
                index = i;
                break;
            }
        }

        // One star per step of the section; the first cnt stars get PlayEffect(false), so in the
        // example two of five are marked.
        for (int i = 0; i < loopCount; i++)
        {
            GameObject newObj = GameObject.Instantiate(objScrollItem, gridWinStarParent.transform, false);
            newObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            // The appended step number is what the alphabetic grid sort orders the stars by.
            newObj.name += i.ToString();

            if (cnt > i)
            {
                UIInGameTodayBonusStar item = newObj.GetComponent<UIInGameTodayBonusStar>();
                item.PlayEffect(false);
            }
        }

        gridWinStarParent.sorting = UIGrid.Sorting.Alphabetic;
        gridWinStarParent.Reposition();

        // In hot time the row's hot-time gold is shown in a red tint, otherwise the normal gold in
        // white.
        if (bHotTimeBouns)
        {
            labelWinGold.text = winCount[index].goldHottime.ToString();
            labelWinGold.color = new Color32(255, 96, 96, 255);
        }
        else
        {
            labelWinGold.text = winCount[index].gold.ToString();
            labelWinGold.color = Color.white;
        }


        // The play count is clamped to the last table entry so the search below always finds a
        // section, like the win count above.
        if (nDailyPlayCnt > playCount[playCount.Count - 1].playCount)
            nDailyPlayCnt = (int)playCount[playCount.Count - 1].playCount;


        for (int i = 0; i < playCount.Count; i++)
        {
            if (playCount[i].playCount > nDailyPlayCnt)
            {
                if (i == 0)
                    cnt = nDailyPlayCnt;
                else
                    cnt = nDailyPlayCnt - (int)playCount[i - 1].playCount;
                loopCount = playCountSection[i];
                index = i;
                break;
            }
            else if (playCount[i].playCount == nDailyPlayCnt)
            {
                if (nDailyPlayGold > 0 || i + 1 >= playCount.Count)
                    loopCount = cnt = playCountSection[i];
                else
                {
                    cnt = 0;
                    loopCount = playCountSection[i + 1];
                }
                index = i;
                break;
            }

            
        }

        // Same star building as for wins, using the play prefab, grid and play search result.
        for (int i = 0; i < loopCount; i++)
        {
            GameObject newObj = GameObject.Instantiate(objPlayScrollItem, gridPlayStarParent.transform, false);

            newObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            newObj.name += i.ToString();

            if (cnt > i)
            {
                UIInGameTodayBonusStar item = newObj.GetComponent<UIInGameTodayBonusStar>();
                item.PlayEffect(false);
            }
        }

        gridPlayStarParent.sorting = UIGrid.Sorting.Alphabetic;
        gridPlayStarParent.Reposition();


        if (bHotTimeBouns)
        {
            labelPlayGold.text = playCount[index].goldHottime.ToString();
            labelPlayGold.color = new Color32(255, 96, 96, 255);
        }
        else
        {
            labelPlayGold.text = playCount[index].gold.ToString();
            labelPlayGold.color = Color.white;
        }

        // These show the clamped counts, so a count past the last threshold displays as that
        // threshold.
        labelPlayCnt.text = nDailyPlayCnt.ToString();
        labelWinCnt.text = nDailyWinCnt.ToString();
        // Localized common text 345 serves as a format string filled with the gold already
        // rewarded and the daily maximum.
        labelGoldLimit.text = string.Format(LocalizationManager.Instance.GetTextAllValue(345L, LanguageDefine.Type.Common).name, nDailyRewardGold, nDailyRewardGoldMax);
        objHotTimeBonus.SetActive(bHotTimeBouns);
        bSetData = true;
    }

    public void CloseTodayBonusInfo()
    {
        // Deactivating keeps the spawned stars, and bSetData stays true, so reopening through
        // SetData shows them unchanged.
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
        gameObject.SetActive(false);
    }
}
