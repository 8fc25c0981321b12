/*
 * Shows daily win and play bonus progress as rows of stars. Start loads two star prefabs, from
 * asset bundles or Resources as ResourceManager selects. It also reads the win and play reward
 * tables into cumulative thresholds and per-step star counts, so SetData needs Start to have run
 * first. SetData finds the current step for each count, spawns one star per slot in that step, and
 * plays staggered effects and sounds on the earned ones. It then shows the gold gains and unlocks
 * closing after 3.5 s. CloseBtnHandler hides the panel and hands control back to m_gameResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInGameResultTodayBonus : MonoBehaviour
{
	public UILabel	    labelWinGoldGain;
	public GameObject	objWinGoldGain;
	public UILabel	    labelPlayGoldGain;
	public GameObject	objPlayGoldGain;
	public GameObject	objHotTimeBonus;

	public UILabel	    labelCurrentPlay;
	public UILabel	    labelCurrentWin;

    public UILabel      labelTouch;

	public UIGrid		gridWinStarParent;
	public UIGrid		gridPlayStarParent;
    private GameObject  objScrollItem;
    private GameObject  objPlayScrollItem;

    public UIInGameResult   m_gameResult;

    /// <summary>
    /// winCount holds the table rows as cumulative thresholds; winCountSection holds the size of
    /// each step. For example, thresholds 3, 5 and 10 give sections 3, 2 and 5.
    /// </summary>
    private List<rewardInfo> winCount       = new List<rewardInfo>( );
    private List<int>        winCountSection= new List<int>();
    private List<playRewardInfo> playCount  = new List<playRewardInfo>();
    private List<int>        playCountSection= new List<int>();

    /// <summary>
    /// Keeps CloseBtnHandler from doing anything until ReleaseTouch clears it.
    /// </summary>
    private bool        bLock               = true;

    void Awake()
    {
    }
    // Use this for initialization
    void Start ()
    {
        if( ResourceManager.Get().m_UseAssetBundle )
        {
            objScrollItem   = AssetBundleManager.LoadGameObjectSync( "UI/UI_InGame_TodayBonusStar" );
        }
        else
        {
            objScrollItem   = Resources.Load( "UI/UI_InGame_TodayBonusStar" ) as GameObject;
        }

        if( ResourceManager.Get().m_UseAssetBundle )
        {
            objPlayScrollItem   = AssetBundleManager.LoadGameObjectSync( "UI/UI_InGame_TodayBonusStar_1" );
        }
        else
        {
            objPlayScrollItem   = Resources.Load( "UI/UI_InGame_TodayBonusStar_1" ) as GameObject;
        }


		// Rows are read by key i+1, so the table keys are expected to run 1..Count in ascending
		// threshold order.
		for ( long i = 0; i < TableManager.Get().m_rewardInfo.dataMap.Count; ++i )
        {
            rewardInfo data;
            TableManager.Get().m_rewardInfo.GetData( i + 1, out data );
            winCount.Add( data );
            winCountSection.Add( i == 0 ? (int)winCount[(int)i].winCount : (int)(winCount[(int)i].winCount - winCount[(int)i-1].winCount) );
        }

		for ( long i = 0; i < TableManager.Get().m_playRewardInfo.dataMap.Count; ++i )
		{
			playRewardInfo data;
			TableManager.Get().m_playRewardInfo.GetData( i + 1, out data );
			playCount.Add( data );
			playCountSection.Add( i == 0 ? (int)playCount[(int)i].playCount : (int)(playCount[(int)i].playCount - playCount[(int)i-1].playCount) );
		}
    }

    /// <summary>
    /// True only when both counts are strictly above the last threshold; a count equal to the last
    /// threshold still returns false. Both tables must be non-empty.
    /// </summary>
    public bool CheckPassTodayBonus( int nDailyWinCnt, int nDailyPlayCnt )
    {
        if( nDailyWinCnt > winCount[winCount.Count-1].winCount &&
			nDailyPlayCnt > playCount[playCount.Count-1].playCount )
        {
            return true;
        }
        return false;
    }

	public void SetData( int nDailyWinCnt, int nDailyWinGold, int nDailyPlayCnt, int nDailyPlayGold, bool bHotTimeBouns )
    {
        int currentCnt = 0;
        int scrollCnt = 0;
        // 승리보상
        if( nDailyWinCnt > winCount[winCount.Count-1].winCount )    nDailyWinCnt = (int)winCount[winCount.Count-1].winCount;
        // The win count has already been clamped to the last threshold. With thresholds 3, 5, 10
        // and 4 wins, step 1 matches first: currentCnt is 4-3=1 and scrollCnt is 2, so two stars
        // appear and one is lit. With exactly 5 wins the equal branch runs instead.
        for( int i=0; i<winCount.Count; ++i )
        {
            if( winCount[i].winCount > nDailyWinCnt )
            {
                if( i == 0 )
                    currentCnt = nDailyWinCnt;
                else
                    currentCnt = nDailyWinCnt - (int)winCount[i-1].winCount;
                scrollCnt = winCountSection[i];
                break;
            }
            else if( winCount[i].winCount == nDailyWinCnt )
            {
                // Positive gold means this step was just completed, so it is shown full. Otherwise
                // the next, empty step is shown: with thresholds 3, 5, 10, 5 wins and 0 gold, that
                // gives 5 stars with none lit. The last step has no next one, so it always shows
                // full.
                if( nDailyWinGold > 0 || i+1 >= winCount.Count )
                    scrollCnt = currentCnt = winCountSection[i];
                else
                {
                    currentCnt = 0;
                    scrollCnt = winCountSection[i+1];
                }
                break;
            }
        }

        // Each star gets its index appended to its name, and the grid then sorts alphabetically by
        // name.
        for( int i=0; i<scrollCnt; ++i )
        {
            GameObject obj = GameObject.Instantiate( objScrollItem, gridWinStarParent.transform, false ) as GameObject;
			obj.name += i.ToString( );
            if( currentCnt > i )
            {
                // Lit stars are staggered 0.2 s apart starting at 1.0 s, and each sound fires 0.3
                // s before its star's effect.
                StartCoroutine( PlayStarEffect( obj.GetComponent<UIInGameTodayBonusStar>( ), i * 0.2f + 1.0f ) );
                StartCoroutine( PlayStarSound( i * 0.2f + 0.7f ) );
            }
        }
        gridWinStarParent.sorting = UIGrid.Sorting.Alphabetic;
        gridWinStarParent.Reposition();

		// 플레이보상
		if( nDailyPlayCnt > playCount[playCount.Count-1].playCount )   nDailyPlayCnt = (int)playCount[playCount.Count-1].playCount;
		// Same step search as for wins, applied to the clamped play count and the play tables.
		for( int i=0; i<playCount.Count; ++i )
		{
			if( playCount[i].playCount > nDailyPlayCnt )
			{
				if( i == 0 )	currentCnt = nDailyPlayCnt;
				else			currentCnt = nDailyPlayCnt - (int)playCount[i-1].playCount;
				scrollCnt = playCountSection[i];
				break;
			}
			else if( playCount[i].playCount == nDailyPlayCnt )
			{
				if( nDailyPlayGold > 0 || i+1 >= playCount.Count )
					scrollCnt = currentCnt = playCountSection[i];
				else
				{
					currentCnt = 0;
					scrollCnt = playCountSection[i+1];
				}
				break;
			}
		}
		
		for( int i=0; i<scrollCnt; ++i )
		{
			GameObject obj = GameObject.Instantiate( objPlayScrollItem, gridPlayStarParent.transform, false ) as GameObject;
			obj.name += i.ToString( );
			if( currentCnt > i )
			{
				// Play stars start at 2.0 s, one second after the win stars, so the second row
				// animates after the first.
				StartCoroutine( PlayStarEffect( obj.GetComponent<UIInGameTodayBonusStar>( ), i * 0.2f + 2.0f ) );
				StartCoroutine( PlayStarSound( i * 0.2f + 1.7f ) );
			}
		}
		gridPlayStarParent.sorting = UIGrid.Sorting.Alphabetic;
		gridPlayStarParent.Reposition();

		// The hot-time marker follows the flag directly; the flag also tints both gold labels
		// below.
		objHotTimeBonus.SetActive( bHotTimeBouns );
		// Win Gold
		if( nDailyWinGold > 0 )
		{
			objWinGoldGain.SetActive( true );
			labelWinGoldGain.text = nDailyWinGold.ToString();
			if( bHotTimeBouns )
			{
				// Gold earned during hot time is shown in red instead of white.
				labelWinGoldGain.color	= new Color32( 255, 96, 96, 255 );
			}
			else
			{
				labelWinGoldGain.color	= Color.white;
			}
		}
		else
		{
			objWinGoldGain.SetActive( false );
        }

		// Play Gold
		if( nDailyPlayGold > 0 )
		{
			objPlayGoldGain.SetActive( true );
			labelPlayGoldGain.text = nDailyPlayGold.ToString();
			if( bHotTimeBouns )
			{
				labelPlayGoldGain.color	= new Color32( 255, 96, 96, 255 );
			}
			else
			{
				labelPlayGoldGain.color	= Color.white;
			}
		}
		else
		{
			objPlayGoldGain.SetActive( false );
		}
        
		// 카운트만큼 숫자표시
		labelCurrentWin.text = string.Format( LocalizationManager.Instance.GetTextAllValue ( 373, LanguageDefine.Type.Common ).name, nDailyWinCnt );
		// Both count labels show the clamped counts, so a count past the last threshold is
		// displayed as that threshold.
		labelCurrentPlay.text = string.Format( LocalizationManager.Instance.GetTextAllValue ( 376, LanguageDefine.Type.Common ).name, nDailyPlayCnt );
	    // Closing stays locked for 3.5 s, long enough for staggered star effects to play out
	    // unless a step holds many stars.
	    StartCoroutine( ReleaseTouch( 3.5f ) );
    }

    private IEnumerator PlayStarSound( float fDelay )
    {
        yield return new WaitForSeconds( fDelay );
        SoundManager.Get().PlayEffect( ZALRANEXEffectType.Sound_Common_UI_getItem2, false );
    }
    private IEnumerator PlayStarEffect( UIInGameTodayBonusStar item, float fDelay )
    {
        yield return new WaitForSeconds( fDelay );
        item.PlayEffect( true );
    }

    /// <summary>
    /// Unlocks closing and shows the touch prompt.
    /// </summary>
    private IEnumerator ReleaseTouch( float fDelay )
    {
        yield return new WaitForSeconds( fDelay );
        bLock = false;
        labelTouch.gameObject.SetActive( true );
    }

	public void CloseBtnHandler()
	{
        // Taps before ReleaseTouch has run are ignored.
        if( bLock ) return;
		gameObject.SetActive (false);
        m_gameResult.ShowResultReward();
	}
}
