// Stand-in for Unity's Social API and Game Center (a sign-in service, not rebuilt): the local user
// is authenticated when asked, and reported scores and progress are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine
{
	public static class Social
	{
		public static GameCenterPlatform Active = new GameCenterPlatform();

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("[social] achievements shown");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("[social] leaderboard shown");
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
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				// Sign-in always succeeds at once and calls back with true, whereas the real Game
				// Center asks the platform and may fail.
				authenticated = true;
				Debug.Log("[social] local user authenticated");
				callback(true);
			}
		}

		public readonly ILocalUser localUser = new LocalUser();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) scores[board] = score;
			Debug.Log("[social] score " + score + " on " + board + (ok ? "" : " refused: not signed in"));
			callback(ok);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) progress[achievementID] = value;
			callback(ok);
		}
	}
}
