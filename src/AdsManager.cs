/*
 * Shows Unity Ads rewarded videos. Start initializes the SDK with the Android game id. CheckAds
 * and ShowRewardedAd find the placement by indexing placementID with the type, and the outcome of
 * an ad reaches the callback last passed to SetCallBack. A type outside 0–2 throws
 * IndexOutOfRangeException.
 */
using System;
using UnityEngine;

using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";
    private bool test = false;

    GameAdsManager.AdsCallBack lastCall;
    /// <summary>
    /// The index is the type value, which GameAdsManager passes as MAIN_GOLD (0), DAILYMISSION (1)
    /// or MAILBOX (2).
    /// </summary>
    private string[] placementID = new string[]{
        "main_gold_aos",
        "quest_gold_aos",
        "mailbox_gold_aos"
    };

    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        Advertisement.Initialize(android_game_id, test);
    }

    /// <summary>
    /// True only means the ad was started; whether it was finished, skipped or failed arrives later
    /// through HandleShowResult.
    /// </summary>
    public bool ShowRewardedAd(int type)
    {
        if (Advertisement.IsReady(placementID[type]))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementID[type], options);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowToast(string msg)
    {
    }

    public bool CheckAds(int type) // ad 상태 체크
    {
        // When the state is NotAvailable, the toast is shown and the method still goes on to
        // return the readiness.
        if(Advertisement.GetPlacementState(placementID[type]).ToString().Equals("NotAvailable")) // 불가 메세지 띄우기
        {
            UI.OpenToastNotice(UI.toastType.AD_TYPE_NO);
        }

        return Advertisement.IsReady(placementID[type]);
    }

    /// <summary>
    /// Only Finished reports true ("succ"); Skipped and Failed report false, and no call is made if
    /// no callback is set.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("[belriria]The ad was successfully shown.");
                if(lastCall != null)
                    lastCall(true, "succ");
                break;
            case ShowResult.Skipped:
                Debug.Log("[belriria]The ad was skipped before reaching the end.");
                if (lastCall != null)
                    lastCall(false, "skip");
                break;
            case ShowResult.Failed:
                Debug.LogError("[belriria]The ad failed to be shown.");
                if (lastCall != null)
                    lastCall(false, "error");
                break;
        }
    }

    public void SetCallBack(GameAdsManager.AdsCallBack call)
    {
        lastCall = call;
    }
}
