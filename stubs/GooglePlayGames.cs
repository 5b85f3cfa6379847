// Stand-in for Google Play Games (a sign-in service, not rebuilt): the sign-in succeeds, reports are
// kept for this run and answered with success, and its screens print what was reported.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool DebugLogEnabled;

		List<string> achievements = new List<string>();
		List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

		// It becomes Social.Active.
		public static PlayGamesPlatform Activate() {
			if (!(Social.Active is PlayGamesPlatform)) {
				Social.Active = new PlayGamesPlatform();
			}
			return (PlayGamesPlatform)Social.Active;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback) {
			Console.WriteLine("Google Play: signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			achievements.Add(achievementID);
			Console.WriteLine("achievement reported: " + achievementID);
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			scores.Add(new KeyValuePair<string, long>(board, score));
			Console.WriteLine("score reported: " + score + " to " + board);
			callback(true);
		}

		public void ShowAchievementsUI() {
			Console.WriteLine("achievements: " + string.Join(", ", achievements));
		}

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("leaderboard " + board + ": " + string.Join(", ", scores.FindAll(s => s.Key == board).ConvertAll(s => s.Value)));
		}
	}
}
