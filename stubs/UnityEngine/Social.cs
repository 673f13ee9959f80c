// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms). The default
// platform, Unity's local one, signs a local player in a second after it is asked, keeps each
// board's best reported score and prints the boards when shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityHost;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            get { return _active ?? (_active = new Local()); }
            set { _active = value; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        private const float SIGN_IN_SECONDS = 1f;
        private readonly LocalUser _user = new LocalUser();
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return _user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_user.authenticated)
            {
                long best;
                if (!_scores.TryGetValue(board, out best) || score > best) _scores[board] = score;
                Engine.Print("Leaderboard " + board + ": reported " + score);
            }
            if (callback != null) callback(_user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in _scores.Keys) ShowBoard(board);
        }

        protected void ShowBoard(string board)
        {
            long best;
            Engine.Print("Leaderboard " + board + ": " + (_scores.TryGetValue(board, out best) ? _user.userName + " " + best : "no scores"));
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return "Local player"; } }

            public void Authenticate(Action<bool> callback)
            {
                if (authenticated) { callback(true); return; }
                Engine.After(SIGN_IN_SECONDS, null, () =>
                {
                    if (!authenticated) Engine.Print("Signed in: " + userName);
                    authenticated = true;
                    callback(true);
                });
            }
        }
    }
}
