/*
 * Wraps Unity's Social API for leaderboards, with the component registering itself in Start.
 * ReportScore posts at once when the local user is signed in; otherwise it authenticates first and
 * keeps the leaderboard ID and score in fields, so the authentication callback can repeat the
 * call. ShowLeaderboard always authenticates before opening the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class GameCenterConnection : MonoBehaviour {
	
	private static GameCenterConnection 	_instance;
	private string 							_leaderBoardID;
	private long							_score;
	
	void Start() {
		_instance = this;
	}

	void Update() {
	}
	
	public static GameCenterConnection GetInstance() {
		return _instance;
	}
	
	private void InitGameCenter() {
		Debug.Log("*** InitGameCenter: start = " );
		
		Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	void HandleAuthenticated(bool success) {
	    Debug.Log("*** HandleAuthenticated: success = " + success);
	    if (success) {
	    }
	}
	
	private void ReportProgress(string achievementId, double progress) {
	    if (Social.localUser.authenticated) {
	        Social.ReportProgress(achievementId, progress, HandleProgressReported);
	    }
	}
	
	void HandleProgressReported(bool success) {
	    Debug.Log("*** HandleProgressReported: success = " + success);
	}	
	
	private void ShowAchievements() {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}
	}
	
	public void ReportScore(string leaderboardId, long score) {
		// Only the latest request is kept, so a second call before authentication finishes
		// replaces what the retry will send.
		_leaderBoardID = leaderboardId;
		_score = score;
		if (Social.localUser.authenticated) {
			Social.ReportScore(score, leaderboardId, HandleScoreReported);
		} else {
			Social.localUser.Authenticate(HandleAuthenticatedReportScore);
		}
	}
	
	void HandleAuthenticatedReportScore(bool success) {
	    // On failure nothing is retried, so the score is not posted.
	    if (success) {
			ReportScore(_leaderBoardID, _score);
	    }
	}	
	
	void HandleScoreReported(bool success) {
	    Debug.Log("*** HandleScoreReported: success = " + success);
	}	
	
	void HandleAuthenticatedShowLeaderboard(bool success) {
	    if (success) {
			Social.ShowLeaderboardUI();		
	    }
	}
	
	public void ShowLeaderboard() {
		Social.localUser.Authenticate(HandleAuthenticatedShowLeaderboard);
	}
}
