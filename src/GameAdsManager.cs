/*
 * Picks Unity Ads (AdsManager) or Vungle (GWVungleManager) for a rewarded ad and falls back to the
 * other network if the first does not start. Play gives the caller's callback to both networks and
 * reads a weight for each from common table rows 904 and 905. It marks a network -1 when its
 * CheckAds reports nothing ready, then tries the networks in an order set by those weights. The
 * network that plays reports the result itself; if neither starts, Play shows a toast and calls
 * back with (false,"No ads").
 */
using UnityEngine;

public class GameAdsManager : MonoBehaviour
{
    // 광고 호출시 상태 반환
    public delegate void AdsCallBack(bool how, string code);

    private static GameAdsManager instance;

    public GWVungleManager m_vunglManager;
    public AdsManager m_adsManager;

    /// <summary>
    /// Passed as the type to both networks, where it indexes their placement arrays, so the order
    /// must match in all three places.
    /// </summary>
    public static int MAIN_GOLD = 0;
    public static int DAILYMISSION = 1;
    public static int MAILBOX = 2;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the instance that Awake set. If there is none, it constructs one with new; that
    /// object's network references are null, so Play on it returns at the null check.
    /// </summary>
    public static GameAdsManager Get()
    {
        if(instance == null)
        {
            instance = new GameAdsManager();
        }

        return instance;
    }

    /// <summary>
    /// The lower weight is tried first, and -1 means that network is skipped. Example: wt=2 and
    /// wt2=1 takes the wt &gt; wt2 branch, so Vungle plays first and Unity Ads is the fallback.
    /// With wt=-1 and wt2=3, the else branch skips Unity Ads and tries Vungle. When both are -1,
    /// neither plays and the toast is shown.
    /// </summary>
    public void Play(int playType, GameAdsManager.AdsCallBack call)
    {
        bool check = false;
        // The matching search is cancelled before the null check, so it is cancelled even when
        // Play then returns early.
        UIPanel_PVPBattleMatching panel = UI.GetPanel<UIPanel_PVPBattleMatching>();
        if (panel != null)
        {
            panel.OnButton_SearchingCancel();
        }

        // Returns without a toast or a callback, so the caller hears nothing in this case.
        if (m_vunglManager == null || m_adsManager == null)
            return;

        // Both networks hold the same callback, so whichever one actually plays reports the
        // result.
        m_vunglManager.SetCallBack(call); // callback 설정
        m_adsManager.SetCallBack(call);

        long wt = 0;
        long wt2 = 0;
        commonInfo pt = new commonInfo();
        // If row 904 or 905 is missing, that weight stays 0. With both rows missing the weights
        // are equal, and Unity Ads is tried first.
        if (TableManager.Get().m_CommonInfoTable.GetData(904, out pt))
        {
            wt = pt.param;
        }

        if (TableManager.Get().m_CommonInfoTable.GetData(905, out pt))
        {
            wt2 = pt.param;
        }

        // AdsManager.CheckAds may show its own toast when the placement is NotAvailable, even if
        // Vungle then plays.
        if(!m_adsManager.CheckAds(playType))
        {
            wt = -1;
        }

        if (!m_vunglManager.CheckAds(playType))
        {
            wt2 = -1;
        }

        // Equal weights try Unity Ads first. The wt != -1 test keeps two unavailable networks out
        // of this branch; they fall through to the else branch, where both are skipped.
        if (wt == wt2 && wt != -1)
        {
            if (!check)
            {
                if (wt != -1)
                {
                    if (m_adsManager.ShowRewardedAd(playType))
                    {
                        check = true;
                    }
                }
            }

            if (!check)
            {
                if (wt2 != -1)
                {
                    if (m_vunglManager.onPlayPlacement(playType))
                    {
                        check = true;
                    }
                }
            }
        }
        else if(wt > wt2)
        {
            if (!check)
            {
                if (wt2 != -1)
                {
                    if (m_vunglManager.onPlayPlacement(playType))
                    {
                        check = true;
                    }
                }
            }

            if (!check)
            {
                if (wt != -1)
                {
                    if (m_adsManager.ShowRewardedAd(playType))
                    {
                        check = true;
                    }
                }
            }
        }
        else
        {
            // Reached when wt < wt2, or when both are -1. Unity Ads is tried first and Vungle
            // second.
            if (!check)
            {
                if (wt != -1)
                {
                    if (m_adsManager.ShowRewardedAd(playType))
                    {
                        check = true;
                    }
                }
            }

            if (!check)
            {
                if (wt2 != -1)
                {
                    if (m_vunglManager.onPlayPlacement(playType))
                    {
                        check = true;
                    }
                }
            }
        }

        // The toast and the callback's (false,"No ads") come only when neither network started an
        // ad. Otherwise the network's own result reports later.
        if (!check)
        {
            UI.OpenToastNotice(UI.toastType.AD_TYPE_NO);
            if (call != null)
                call(false, "No ads");
        }
    }
}
