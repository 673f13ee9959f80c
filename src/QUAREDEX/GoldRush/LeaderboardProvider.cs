/*
 * Scene-wide singleton that owns one leaderboard, signs in at Start and forwards show and report
 * calls to it.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace QUAREDEX.GoldRush {
	public class LeaderboardProvider : SingletonMonoBehaviour<LeaderboardProvider> {
		
		[SerializeField]
		private BaseLeaderboard leaderboard;

		[SerializeField]
		private string googleLeaderboard = "GOOGLE_LEADERBOARD_ID_PLACEHOLDER";
		
		[SerializeField]
		private string itunesLeaderboard = "ITUNES_LEADERBOARD_ID_PLACEHOLDER";

		protected override void Awake()
		{
			base.Awake();

			// Replaces any serialized leaderboard with an Android one built from the Google ID, so
			// Start and the later calls use this instance.
			leaderboard = new AndroidLeaderboard(googleLeaderboard);
		}

		void Start() {
			leaderboard.Authenticate();
		}

		public void ShowLeaderboard() {
			leaderboard.ShowLeaderboard();
		}

		public void ReportScore(int score) {
			leaderboard.ReportScore(score);
		}
		
	}

}
