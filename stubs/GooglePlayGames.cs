// Stand-in for the Play Games sign-in service (GooglePlayGames, GooglePlayGames.BasicApi): sign-in
// succeeds, and each unlock, increment and the achievements screen print what was reported.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id => authenticated ? "player-1" : "0";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[play games] signed in");
                callback(true);
            }
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, string> reported = new Dictionary<string, string>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance = instance ?? new PlayGamesPlatform();

        /// <summary>
        /// The configuration is ignored in this stub; the Play Games plugin keeps it for the client
        /// it builds on activation.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { instance = instance ?? new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported[achievementID] = progress + "%";
            Console.WriteLine("[play games] achievement " + achievementID + " " + progress + "%");
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int before = reported.TryGetValue(achievementID, out string s) && s.StartsWith("+") ? int.Parse(s.Substring(1)) : 0;
            reported[achievementID] = "+" + (before + steps);
            Console.WriteLine("[play games] achievement " + achievementID + " +" + steps);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements: " + (reported.Count == 0 ? "none" : string.Join(", ", reported.Select(r => r.Key + " " + r.Value))));
        }

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("[play games] signed out");
        }
    }
}
