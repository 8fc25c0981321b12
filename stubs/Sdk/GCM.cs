// Stand-in for the GCM push plugin (GCM, GCMReceiver): registration answers through the registered callbacks with a local token; the country comes from the machine's region settings.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class GCM
{
    private static Action<string> registeredCallback;
    private static Action<string> unregisteredCallback;
    private static Action<string> errorCallback;
    private static Action<Dictionary<string, object>> messageCallback;
    private static Action<int> deleteMessagesCallback;

    public static bool notificationsEnabled { get; private set; }

    public static void Initialize()
    {
    }

    public static void SetNotificationsEnabled(bool enabled)
    {
        notificationsEnabled = enabled;
    }

    public static void SetErrorCallback(Action<string> callback)
    {
        errorCallback = callback;
    }

    public static void SetMessageCallback(Action<Dictionary<string, object>> callback)
    {
        messageCallback = callback;
    }

    public static void SetRegisteredCallback(Action<string> callback)
    {
        registeredCallback = callback;
    }

    public static void SetUnregisteredCallback(Action<string> callback)
    {
        unregisteredCallback = callback;
    }

    public static void SetDeleteMessagesCallback(Action<int> callback)
    {
        deleteMessagesCallback = callback;
    }

    public static void Register(params string[] senderIds)
    {
        if (senderIds == null || senderIds.Length == 0)
        {
            errorCallback?.Invoke("SERVICE_NOT_AVAILABLE");
            return;
        }
        // The callback runs before Register returns, with no round trip to the push service,
        // unlike a real registration.
        registeredCallback?.Invoke("local-" + UnityEngine.SystemInfo.deviceUniqueIdentifier);
    }
}

public static class GCMReceiver
{
    public static string CountryCode
    {
        get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
    }

    public static string CountryName
    {
        get { return RegionInfo.CurrentRegion.EnglishName; }
    }

    public static string CountryPos
    {
        get { return RegionInfo.CurrentRegion.ThreeLetterISORegionName; }
    }
}
