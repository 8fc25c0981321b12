// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Game Center on device): one local player who signs in at once; achievement calls succeed.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class LocalUser : ILocalUser
    {
        public string id
        {
            get { return "local-player"; }
        }

        public string userName
        {
            get { return "Local Player"; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser m_LocalUser = new LocalUser();

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Empty here, so nothing is shown. Unity opens the platform's achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static ISocialPlatform m_Active;

        public static ISocialPlatform Active
        {
            get { return m_Active ?? (m_Active = new Local()); }
            set { m_Active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}
