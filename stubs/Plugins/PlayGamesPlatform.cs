// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform), the sign-in and
// leaderboard service: it signs a local player in, keeps the reported scores and prints a board on
// ShowLeaderboardUI, as the engine's local social platform does.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get { return _instance ?? (_instance = new PlayGamesPlatform()); } }

        /// <summary>Makes Play Games the active social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId) { ShowBoard(leaderboardId); }
    }
}
