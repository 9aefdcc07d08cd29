// Stand-in for UnityEngine's Social API and UnityEngine.SocialPlatforms (the sign-in, achievement and
// leaderboard service; Google Play Games on the phone), headless, for the host. Sign-in succeeds; each report
// is printed; the leaderboard prints the best score recorded on each board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[Social] signed in");
                callback(true);
            }
        }

        private static readonly LocalUser user = new LocalUser();

        /// <summary>Leaderboard id -> the best score reported.</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[Social] achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!Scores.TryGetValue(board, out best) || score > best)
            {
                Scores[board] = score;
            }
            Console.WriteLine("[Social] score " + score + " on " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[Social] leaderboard" + (Scores.Count == 0 ? ": no scores" : ":"));
            foreach (KeyValuePair<string, long> entry in Scores)
            {
                Console.WriteLine("[Social]   " + entry.Key + " " + entry.Value);
            }
        }
    }
}
