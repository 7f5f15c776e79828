// Stand-in for Google Play Games: signs in as a local player, keeps each board's best score and
// prints the boards and achievements it is asked to show.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("Play Games: signed in");
                callback(true);
            }
        }

        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Makes a new platform the active social platform, as at each start of the app.</summary>
        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.ContainsKey(board) || best[board] < score)
                best[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("Leaderboard " + board + ": " + (best.ContainsKey(board) ? best[board].ToString() : "no score"));
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements opened");
        }
    }
}
