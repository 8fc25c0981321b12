// Stand-in for the Facebook SDK's FB and AccessToken, kept in src beside the SDK's own types (Advertisements.cs) that they use: one local user signs in at once; the Graph API knows only that user's "/me" profile.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// A token value object. CurrentAccessToken is set by FB.LogInWithReadPermissions and cleared
    /// by FB.LogOut, and FB.IsLoggedIn checks only whether it is null.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }

        public override string ToString()
        {
            // The token string itself is left out of the text.
            return "AccessToken(UserId=" + UserId + ", Permissions=" + string.Join(",", Permissions) + ")";
        }
    }

    public static class FB
    {
        private const string LocalUserId = "local-player";
        private const string LocalFirstName = "Local";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Marks the SDK initialized and calls onInitComplete synchronously, before Init returns; a
        /// null callback is skipped.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Login always succeeds at once, whatever permissions are asked for: it stores a new
        /// current token for the fixed local user, then reports it.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // A null permission list becomes empty. The list is copied, so later changes to the
            // caller's collection do not reach the token. Expiry is sixty days after the local
            // current time.
            AccessToken.CurrentAccessToken = new AccessToken("local-token", LocalUserId, DateTime.Now.AddDays(60), new List<string>(permissions ?? new string[0]));
            Dictionary<string, object> result = new Dictionary<string, object>
            {
                { "user_id", LocalUserId },
                { "access_token", AccessToken.CurrentAccessToken.TokenString },
            };
            // The callback runs synchronously, with no error and a result dictionary holding
            // user_id and access_token.
            if (callback != null) callback(new Result(null, result, AccessToken.CurrentAccessToken));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Gives one of three results: an error when no token is set, the local user's id and
        /// first_name for /me or /me?..., and an error naming the path for anything else, such as
        /// /me/friends. The callback runs before API returns.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result;
            if (!IsLoggedIn)
            {
                result = new Result("Not logged in", null, null);
            }
            else if (query.StartsWith("/me?", StringComparison.Ordinal) || query == "/me")
            {
                result = new Result(null, new Dictionary<string, object> { { "id", LocalUserId }, { "first_name", LocalFirstName } }, AccessToken.CurrentAccessToken);
            }
            else
            {
                result = new Result("Unsupported Graph API path: " + query, null, AccessToken.CurrentAccessToken);
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// One class answers both login and Graph calls; Cancelled is always false, ResultList is a
        /// new empty list on each read, and Texture is null.
        /// </summary>
        private class Result : ILoginResult, IGraphResult
        {
            public Result(string error, Dictionary<string, object> resultDictionary, AccessToken accessToken)
            {
                Error = error;
                ResultDictionary = resultDictionary ?? new Dictionary<string, object>();
                AccessToken = accessToken;
                // RawResult is the dictionary as JSON, so an error result with no dictionary gives
                // {}.
                RawResult = System.Text.Json.JsonSerializer.Serialize(ResultDictionary);
            }

            public string Error { get; }
            public IDictionary<string, object> ResultDictionary { get; }
            public string RawResult { get; }
            public bool Cancelled { get { return false; } }
            public AccessToken AccessToken { get; }
            public IList<object> ResultList { get { return new List<object>(); } }
            public Texture2D Texture { get { return null; } }
        }
    }
}
