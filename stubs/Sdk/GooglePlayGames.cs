// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): one local player who signs in at once; achievement reports succeed.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public string id
        {
            get { return platform.GetUserId(); }
        }

        public string userName
        {
            get { return platform.GetUserDisplayName(); }
        }

        public bool authenticated
        {
            get { return platform.IsAuthenticated(); }
        }

        public string Email
        {
            get { return platform.GetUserEmail(); }
        }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        public string GetIdToken()
        {
            return authenticated ? "local-player-token" : string.Empty;
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private readonly PlayGamesLocalUser m_LocalUser;
        private bool signedIn;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            m_LocalUser = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration)); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // This always builds a new platform, so a sign-in made on the previous instance is
            // lost.
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public bool IsAuthenticated()
        {
            return signedIn;
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            if (callback != null) callback(true);
        }

        public void SignOut()
        {
            signedIn = false;
        }

        public string GetUserId()
        {
            return signedIn ? "local-player" : "0";
        }

        public string GetUserDisplayName()
        {
            return signedIn ? "Local Player" : string.Empty;
        }

        public string GetUserEmail()
        {
            return signedIn ? "local-player@localhost" : string.Empty;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Nothing is stored. The callback only reports whether the player is signed in, where
            // the real platform sends the progress to Google Play.
            if (callback != null) callback(signedIn);
        }

        /// <summary>
        /// This does nothing in the stub; the real platform opens the achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
        }
    }
}
