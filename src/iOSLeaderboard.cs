/*
 * iOS leaderboard that signs the user in on demand: when not signed in, showing or reporting
 * stores itself as the retry, calls Authenticate, and runs again after success.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class iOSLeaderboard : BaseLeaderboard {

	public iOSLeaderboard(string leaderboardId) {
		this.leaderboardId = leaderboardId;
	}

	public override void Authenticate()
	{
		base.Authenticate();
	}

	public override void ShowLeaderboard()
	{
		if (ReAuthenticate(ShowLeaderboard)) {
			Authenticate();
			return;
		}
		Social.Active.ShowLeaderboardUI();
	}

	public override void ReportScore(long score)
	{
		if (ReAuthenticate(()=> {
			ReportScore(score);
		})) {
			Authenticate();
			return;
		}
		base.ReportScore(score);
	}
}
