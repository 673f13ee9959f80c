/*
 * Wraps Unity's Social API for one leaderboard ID: ReAuthenticate parks a callback when the local
 * user is signed out, and Authenticate runs it after a successful sign-in so subclasses can retry
 * an action.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.SocialPlatforms.GameCenter;

public class BaseLeaderboard {

	public System.Action onCompleteAction;

	public string leaderboardId = "";

	public virtual void Authenticate() {

		Social.Active.localUser.Authenticate((bool obj) => {
			Debug.Log("Authenticated = " + obj);
			if (obj) {
				if (onCompleteAction != null) {
					onCompleteAction();
					// Cleared after running so a later sign-in does not repeat the action; after a
					// failed sign-in it stays stored.
					onCompleteAction = null;
				}
			}
		});
	}

	public virtual void ShowLeaderboard() {
				
	}

	public virtual void ReportScore(long score) {
		Social.Active.ReportScore(score, leaderboardId, (bool obj) => {
			Debug.Log("Report score = " + obj);
		});
	}

	public bool ReAuthenticate(System.Action onComplete) {
		if (!Social.Active.localUser.authenticated) {
			onCompleteAction = onComplete;
			return true;
		}

		return false;
	}

}
