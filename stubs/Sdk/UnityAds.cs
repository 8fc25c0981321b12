// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialized every placement is ready, and a shown ad reports itself watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public enum PlacementState
    {
        Ready,
        NotAvailable,
        Disabled,
        Waiting,
        NoFill,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static PlacementState GetPlacementState(string placementId)
        {
            return isInitialized ? PlacementState.Ready : PlacementState.NotAvailable;
        }

        public static bool IsReady(string placementId)
        {
            return GetPlacementState(placementId) == PlacementState.Ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                // The callback runs before Show returns; Unity Ads calls it only after the ad has
                // closed.
                showOptions.resultCallback(result);
            }
        }
    }
}
