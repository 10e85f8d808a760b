/*
 * Holds the achievement and leaderboard tables as lists of the serializable records below.
 * GetInstance makes one shared instance on its first call; LoadData deserializes a second
 * GameDataManager from the GameData JSON and takes its two lists, so the JSON keys must match
 * those field names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SocialAchievementType { StageScore, NonStopScore, Size }

public enum GamePlayMode { Stage, NonStop }

[Serializable]
public class AchievementData
{
	public string name;
	public SocialAchievementType type;
	public string socialId;
	public string iosCode;
	public string aosCode;
	public int completeValue;
}

[Serializable]
public class LeaderboardData
{
	public string name;
	public string iosCode;
	public string aosCode;
}

/// <summary>
/// The game's data tables, read from Resources/GameData.
/// </summary>
public class GameDataManager
{
	private static GameDataManager _instance;
	public List<AchievementData> achievementDatase = new List<AchievementData>();
	public List<LeaderboardData> leaderboardDatase = new List<LeaderboardData>();

	public static GameDataManager GetInstance()
	{
		if (_instance == null) {
			_instance = new GameDataManager ();
		}
		return _instance;
	}

	/// <summary>
	/// Replaces what was loaded before, so repeated calls leave no duplicate rows.
	/// </summary>
	public void LoadData()
	{
		// A missing GameData asset gives null from Load, and reading text then throws before
		// either list is replaced.
		GameDataManager data = JsonUtility.FromJson<GameDataManager> (Resources.Load<TextAsset> ("GameData").text);
		achievementDatase = data.achievementDatase;
		leaderboardDatase = data.leaderboardDatase;
	}
}
