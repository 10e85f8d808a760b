// Stand-in for the game-service plug-in (Ultimate Mobile) and the service behind it (Google Play Games
// or Game Center): sign-in, achievements, leaderboards and cloud saves for the current player, kept in
// memory. Like the service, it answers on a later frame, not inside the call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }
public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL }

public class UM_Error
{
	public int Code;
	public string Description;
}

public class UM_Result
{
	public UM_Error Error;
	public bool IsSucceeded => Error == null;
}

public class UM_LeaderboardResult : UM_Result { }

public class UM_Achievement
{
	public string id;
	public string IOSId;
	public string AndroidId;
}

public class UM_Score
{
	public string PlayerId;
	public long LongScore;
	public long Rank;
}

public class UM_Leaderboard
{
	public string id;
	public string IOSId;
	public string AndroidId;

	/// <summary>The loaded page of scores: the top ScoresPageSize, highest first, ranked from 1.</summary>
	public List<UM_Score> GetScoresList(UM_TimeSpan timeSpan, UM_CollectionType collection) =>
		AllScores().Take(UM_GameServiceManager.Instance.ScoresPageSize).ToList();

	/// <summary>Rank 0 when the current player has no score.</summary>
	public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection) =>
		AllScores().FirstOrDefault(s => s.PlayerId == UM_GameServiceManager.CurrentPlayer) ?? new UM_Score();

	private IEnumerable<UM_Score> AllScores() => UM_GameServiceManager.Instance.ScoresOf(id).OrderByDescending(s => s.Value)
		.Select((s, i) => new UM_Score { PlayerId = s.Key, LongScore = s.Value, Rank = i + 1 });
}

public class UltimateMobileSettings
{
	public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();
	public List<UM_Achievement> Achievements = new List<UM_Achievement>();
	public List<UM_Leaderboard> Leaderboards = new List<UM_Leaderboard>();
	public void AddAchievement(UM_Achievement achievement) { Achievements.Add(achievement); }
	public void AddLeaderboard(UM_Leaderboard leaderboard) { Leaderboards.Add(leaderboard); }
}

public class UM_GameServiceManager : MonoBehaviour
{
	public const string CurrentPlayer = "me";
	private static UM_GameServiceManager _instance;

	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	public static event Action<UM_Result> ActionAchievementsInfoLoaded;
	public static event Action<UM_Result> ActionLeaderboardsInfoLoaded;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

	public UM_ConnectionState ConnectionSate = UM_ConnectionState.UNDEFINED;
	/// <summary>The stand-in's own: how many of the top scores a load brings.</summary>
	public int ScoresPageSize = 25;
	private readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
	private readonly HashSet<string> unlockedAchievements = new HashSet<string>();
	private readonly Dictionary<string, string> savedGames = new Dictionary<string, string>();

	public static UM_GameServiceManager Instance =>
		_instance ? _instance : (_instance = new GameObject("UM_GameServiceManager").AddComponent<UM_GameServiceManager>());

	public void Connect()
	{
		ConnectionSate = UM_ConnectionState.CONNECTING;
		Later(() => {
			ConnectionSate = UM_ConnectionState.CONNECTED;
			OnPlayerConnected?.Invoke();
			ActionAchievementsInfoLoaded?.Invoke(new UM_Result());
		});
	}

	public void Disconnect()
	{
		Later(() => {
			ConnectionSate = UM_ConnectionState.DISCONNECTED;
			OnPlayerDisconnected?.Invoke();
		});
	}

	public void LoadLeaderboardsInfo()
	{
		Later(() => ActionLeaderboardsInfoLoaded?.Invoke(Answer<UM_Result>(null)));
	}

	public UM_Leaderboard GetLeaderboard(string id) => UltimateMobileSettings.Instance.Leaderboards.Find(l => l.id == id);

	/// <summary>Keeps the player's best score on the leaderboard.</summary>
	public void SubmitScore(string id, long score)
	{
		Later(() => {
			var result = Answer<UM_LeaderboardResult>(GetLeaderboard(id) == null ? "No leaderboard registered with id " + id : null);
			if (result.IsSucceeded) PostScore(id, CurrentPlayer, score);
			ActionScoreSubmitted?.Invoke(result);
		});
	}

	/// <summary>The stand-in's own: puts a player's score on the service, keeping that player's best.</summary>
	public void PostScore(string leaderboardId, string playerId, long score)
	{
		var board = ScoresOf(leaderboardId);
		board[playerId] = Math.Max(score, board.TryGetValue(playerId, out long best) ? best : 0);
	}

	internal Dictionary<string, long> ScoresOf(string leaderboardId)
	{
		if (!scores.ContainsKey(leaderboardId)) scores[leaderboardId] = new Dictionary<string, long>();
		return scores[leaderboardId];
	}

	public void UnlockAchievement(string id)
	{
		unlockedAchievements.Add(id);
		Debug.Log("Achievement unlocked: " + id);
	}

	public int GetAchievementProgressInSteps(string id) => unlockedAchievements.Contains(id) ? 1 : 0;

	/// <summary>Cloud save: the player's data saved under name, or null where none is.</summary>
	public void LoadSavedGame(string name, Action<string> onLoaded)
	{
		Later(() => onLoaded(savedGames.TryGetValue(name, out string data) ? data : null));
	}

	public void SaveGame(string name, string data)
	{
		Later(() => savedGames[name] = data);
	}

	private T Answer<T>(string failure) where T : UM_Result, new()
	{
		if (ConnectionSate != UM_ConnectionState.CONNECTED) failure = "The player is not connected";
		return new T { Error = failure == null ? null : new UM_Error { Code = 1, Description = failure } };
	}

	private void Later(Action answer) { StartCoroutine(AfterAFrame(answer)); }

	private static IEnumerator AfterAFrame(Action answer)
	{
		yield return null;
		answer();
	}

	// The plug-in's events end with the game.
	void OnDestroy()
	{
		OnPlayerConnected = null;
		OnPlayerDisconnected = null;
		ActionAchievementsInfoLoaded = null;
		ActionLeaderboardsInfoLoaded = null;
		ActionScoreSubmitted = null;
	}
}
