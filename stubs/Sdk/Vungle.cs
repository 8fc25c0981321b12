// Stand-in for the Vungle ads SDK: initialized placements load at once, and a played ad reports a completed view.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    private static readonly HashSet<string> placements = new HashSet<string>();
    private static readonly HashSet<string> loaded = new HashSet<string>();

    public static event Action onInitializeEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onLogEvent;

    public static void init(string appId, string[] placementIds)
    {
        placements.UnionWith(placementIds);
        onInitializeEvent?.Invoke();
    }

    public static void loadAd(string placementId)
    {
        if (!placements.Contains(placementId) || !loaded.Add(placementId)) return;
        adPlayableEvent?.Invoke(placementId, true);
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return loaded.Contains(placementId);
    }

    public static void playAd(string placementId)
    {
        if (!loaded.Remove(placementId)) return;
        adPlayableEvent?.Invoke(placementId, false);
        onAdStartedEvent?.Invoke(placementId);
        // All three events fire before playAd returns; the Vungle SDK raises them while the ad
        // plays and when it closes.
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { WasCallToActionClicked = false, IsCompletedView = true });
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }
}
