// Stand-in for the Google Play Games service (no Google Play here): sign-in answers "not signed in"; each
// leaderboard and achievement call writes one log line.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Instance { get { return instance; } }

		public void Authenticate (Action<bool> callback)
		{
			EngineHost.Emit("[googleplay] sign-in: not signed in");
			if (callback != null) callback(false);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			EngineHost.Emit("[googleplay] score " + score + " to " + board);
		}

		// 100 unlocks the achievement.
		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			EngineHost.Emit("[googleplay] achievement " + achievementID + " progress " + progress);
		}

		public void IncrementAchievement (string achievementID, int steps, Action<bool> callback)
		{
			EngineHost.Emit("[googleplay] achievement " + achievementID + " +" + steps);
		}

		public void ShowAchievementsUI ()
		{
			EngineHost.Emit("[googleplay] achievements screen");
		}
	}
}
