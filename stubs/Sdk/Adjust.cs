// Stand-in for the Adjust analytics SDK (com.adjust.sdk): nothing is sent; started configs and tracked events are kept in Adjust.trackedEvents.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production,
    }

    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress,
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public string appToken { get; }
        public AdjustEnvironment environment { get; }
        public AdjustLogLevel logLevel { get; private set; } = AdjustLogLevel.Info;
        public Action<string> logDelegate { get; private set; }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            this.logLevel = logLevel;
        }

        public void setLogDelegate(Action<string> logDelegate)
        {
            this.logDelegate = logDelegate;
        }
    }

    public class AdjustEvent
    {
        private readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; }
        public double? revenue { get; private set; }
        public string currency { get; private set; }

        public IReadOnlyDictionary<string, string> CallbackParameters
        {
            get { return callbackParameters; }
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters[key] = value;
        }
    }

    public static class Adjust
    {
        private static AdjustConfig config;

        public static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

        public static void start(AdjustConfig adjustConfig)
        {
            config = adjustConfig;
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // A null event is added to the list here, while the Unity Adjust SDK logs that the
            // event is missing and returns.
            trackedEvents.Add(adjustEvent);
            if (config != null && config.logDelegate != null && config.logLevel <= AdjustLogLevel.Info)
            {
                config.logDelegate("Event tracked: " + adjustEvent.eventToken);
            }
        }
    }
}
