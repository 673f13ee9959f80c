/*
 * Wraps a leaderboard for Google Play Games. Authenticate turns on Play Games debug logging and
 * activates the platform before the base sign-in. Each action first asks ReAuthenticate, passing
 * itself as the retry.
 */
using GooglePlayGames;
using UnityEngine;

public class AndroidLeaderboard : BaseLeaderboard
{
	public AndroidLeaderboard(string leaderboardId)
	{
		this.leaderboardId = leaderboardId;
	}
	
	public override void Authenticate ()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		
		base.Authenticate();
	}
	
	public override void ShowLeaderboard ()
	{
		if(ReAuthenticate(ShowLeaderboard))
		{
			Authenticate();
			return;
		}
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId);
	}
	
	public override void ReportScore (long score)
	{
		if(ReAuthenticate(() => ReportScore(score)))
		{
			Authenticate();
			return;
		}
		base.ReportScore (score);
	}
}
