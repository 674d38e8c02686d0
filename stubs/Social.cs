// Stand-in for the engine's Social API and the Play Games plug-in that becomes its platform: sign-in
// succeeds, reported scores are kept in memory (the best per board), showing a board prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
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
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance { get; private set; }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance = new PlayGamesPlatform();
			return Instance;
		}

		public bool authenticated { get; private set; }

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			best[board] = Math.Max(score, best.GetValueOrDefault(board));
			callback(true);
		}

		public void ShowLeaderboardUI(string board) { Console.WriteLine("leaderboard " + board + ": best " + best.GetValueOrDefault(board)); }
	}
}
