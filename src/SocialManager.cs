/*
 * Bridges game progress to platform achievements and leaderboards through the
 * UM_GameServiceManager service layer. Initialize must run first: it rebuilds the service's
 * achievement and leaderboard settings from GameDataManager's tables and fills
 * socialAchievementDatas, which the event handlers and UpdateAchievementDatas read. Loaded
 * achievement progress marks entries complete once, UpdateAchievementDatas unlocks entries whose
 * threshold the player's best distances reach, and UpdateLeaderBoard submits a best distance. A
 * successful submission triggers a leaderboard reload, whose handler pulls the player's rank and
 * score back into UserInfoManager and the in-game rank labels.
 */
using System.Collections.Generic;
using UniLinq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class SocialManager : MonoBehaviour 
{
    private static SocialManager _instance;
	/// <summary>
	/// Set after the first successful achievement load; later loads no longer touch the completion
	/// flags.
	/// </summary>
	public bool isAchievementSync = false;
	/// <summary>
	/// Names of the first and second leaderboard rows in GameDataManager, used for Stage and
	/// NonStop mode respectively. They stay empty when there are fewer rows.
	/// </summary>
	private string LEADERBOARD_NAME_1 = string.Empty;
	private string LEADERBOARD_NAME_2 = string.Empty;

	public static SocialManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var singletonObject = new GameObject ("SocialManager");
				_instance = singletonObject.AddComponent<SocialManager> ();
				DontDestroyOnLoad (singletonObject);
			}

			return _instance;
		}
	}

	private Dictionary<string, SocialAchievementData> socialAchievementDatas;

	void Awake()
	{
		// These are static events subscribed per instance; both handlers read state that
		// Initialize builds.
		UM_GameServiceManager.ActionAchievementsInfoLoaded += ActionLoadAchievementsInfo;
		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
	}

	public void Initialize()
	{
		// Clearing first lets Initialize run again without duplicate entries in the service
		// settings. The dictionary is keyed by the row's name, so two rows with the same name make
		// Dictionary.Add throw.
		UltimateMobileSettings.Instance.Achievements.Clear();
		this.socialAchievementDatas = new Dictionary<string,SocialAchievementData>();
		foreach (AchievementData data in GameDataManager.GetInstance().achievementDatase)
		{
			socialAchievementDatas.Add(data.name, new SocialAchievementData(data.type, data.socialId, data.iosCode, data.aosCode, data.completeValue));
		}

		foreach (SocialAchievementData socialData in socialAchievementDatas.Values)
		{
			UM_Achievement achievement = new UM_Achievement();
			achievement.id = socialData.achievementId;
			achievement.IOSId = socialData.iOSId;
			achievement.AndroidId = socialData.androidId;
			UltimateMobileSettings.Instance.AddAchievement(achievement);
		}

		UltimateMobileSettings.Instance.Leaderboards.Clear();
		int leaderboard_cnt = 0;
		foreach (LeaderboardData data in GameDataManager.GetInstance().leaderboardDatase)
		{
			UM_Leaderboard leaderboard = new UM_Leaderboard();
			leaderboard.id = data.name;
			leaderboard.IOSId = data.iosCode;
			leaderboard.AndroidId = data.aosCode;
			UltimateMobileSettings.Instance.AddLeaderboard(leaderboard);

			// Only row order decides the mapping: row 0 feeds Stage scores and row 1 feeds NonStop
			// scores. Later rows are registered but never submitted to here.
			if (leaderboard_cnt == 0) {
				LEADERBOARD_NAME_1 = data.name;
			} else if (leaderboard_cnt == 1) {
				LEADERBOARD_NAME_2 = data.name;
			}
			leaderboard_cnt++;
		}
	}

	private void ActionLoadAchievementsInfo(UM_Result result)
    {
		if (result.IsSucceeded)
        {
			if (!isAchievementSync) {
				foreach (SocialAchievementData data in socialAchievementDatas.Values) {
					// An achievement counts as complete only when its reported progress in steps
					// is exactly 1.
					data.isComplete = UM_GameServiceManager.Instance.GetAchievementProgressInSteps (data.achievementId) == 1;
				}
				isAchievementSync = true;
			}
        }
    }

	public void UpdateAchievementDatas()
	{
		// Without a connected session nothing is unlocked. The per-entry isComplete flags keep
		// later calls from unlocking the same achievement twice.
		if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) 
		{
			return;
		}

		foreach (SocialAchievementData data in socialAchievementDatas.Values)
		{
			data.UpdateDataValue();
		}
	}

	public void UpdateLeaderBoard(GamePlayMode gamePlayMode)
	{
		if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) 
		{
			return;
		}
		if (gamePlayMode == GamePlayMode.Stage) {
			// Submits the stored best value for the mode; any other mode submits nothing.
			UM_GameServiceManager.Instance.SubmitScore (LEADERBOARD_NAME_1 ,UserInfoManager.GetInstance().bestPlayDistance);
		} else if (gamePlayMode == GamePlayMode.NonStop) {
			UM_GameServiceManager.Instance.SubmitScore (LEADERBOARD_NAME_2 ,UserInfoManager.GetInstance().infinityBestPlayDistance);
		}
	}

	public void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
		if(res.IsSucceeded) {
			// Subscribes a handler that removes itself when it runs, so each successful submission
			// adds and then drops one subscription.
			UM_GameServiceManager.ActionLeaderboardsInfoLoaded += OnLeaderBoardsInfoLoaded;
			UM_GameServiceManager.Instance.LoadLeaderboardsInfo();
		} else {
			Debug.Log("Score submission failed: " + res.Error.Code +" / " +res.Error.Description);
		}
	}

	public void OnLeaderBoardsInfoLoaded(UM_Result result) {
		// Unsubscribed first, so the handler runs once per submission even when the load fails.
		UM_GameServiceManager.ActionLeaderboardsInfoLoaded -= OnLeaderBoardsInfoLoaded;
		if (result.IsSucceeded) {
			long score = 0;
			long rank = 0;
			int rank_percent = 0;
			if (UM_GameServiceManager.Instance.GetLeaderboard (LEADERBOARD_NAME_1) == null) {
				Common.InGameManager.stageRankLabel.gameObject.SetActive (false);
			} else {
				UM_Leaderboard leaderboard = UM_GameServiceManager.Instance.GetLeaderboard (LEADERBOARD_NAME_1);
				score = leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore;
				rank = leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).Rank;
				// A rank of zero or below counts as not ranked and hides the label.
				if (rank <= 0) {
					Common.InGameManager.stageRankLabel.gameObject.SetActive (false);
				} else {
					List<UM_Score> scoreList = leaderboard.GetScoresList (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
					Debug.Log ("=========================== Login Leaderboard scoreList : " + scoreList.Count.ToString ());
					// Integer percentage of rank over listed scores, truncated. For example, rank
					// 15 of 300 gives 5. The list is only the loaded page, so a rank past its end, or
					// an empty page, gives 100.
					rank_percent = (int)(rank * 100 / System.Math.Max (scoreList.Count, rank));
					// The server score replaces the local best only when it is larger, so a lower
					// server value never lowers local progress.
					if (UserInfoManager.GetInstance ().bestPlayDistance < (int)score) {
						UserInfoManager.GetInstance ().bestPlayDistance = (int)score;
					}
					Debug.Log ("=========================== Login Leaderboard Score : " + score.ToString () + ", " + rank.ToString () + ", " + rank_percent.ToString () + " %");
					Common.InGameManager.stageRankLabel.gameObject.SetActive (true);
					Common.InGameManager.stageRankLabel.text = string.Format (StringDatabase.GetString ("UI_LankingDesc"), rank.ToString ("#,##0"), rank_percent.ToString ("#,##0"));
					Common.InGameManager.stageBestDistanceLabel.text = UserInfoManager.GetInstance ().bestPlayDistance.ToString ("BEST #,##0M");
				}
			}
			// Same steps for the second leaderboard, feeding the NonStop labels and
			// infinityBestPlayDistance.
			if (UM_GameServiceManager.Instance.GetLeaderboard (LEADERBOARD_NAME_2) == null) {
				Common.InGameManager.infinityRankLabel.gameObject.SetActive (false);
			} else {
				UM_Leaderboard leaderboard = UM_GameServiceManager.Instance.GetLeaderboard (LEADERBOARD_NAME_2);
				score = leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore;
				rank = leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).Rank;
				if (rank <= 0) {
					Common.InGameManager.infinityRankLabel.gameObject.SetActive (false);
				} else {
					List<UM_Score> scoreList = leaderboard.GetScoresList (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
					Debug.Log ("=========================== Login Leaderboard scoreList : " + scoreList.Count.ToString ());
					rank_percent = (int)(rank * 100 / System.Math.Max (scoreList.Count, rank));
					if (UserInfoManager.GetInstance ().infinityBestPlayDistance < (int)score) {
						UserInfoManager.GetInstance ().infinityBestPlayDistance = (int)score;
					}
					Debug.Log ("=========================== Login Leaderboard Score : " + score.ToString () + ", " + rank.ToString () + ", " + rank_percent.ToString () + " %");
					Common.InGameManager.infinityRankLabel.gameObject.SetActive (true);
					Common.InGameManager.infinityRankLabel.text = string.Format (StringDatabase.GetString ("UI_LankingDesc"), rank.ToString ("#,##0"), rank_percent.ToString ("#,##0"));
					Common.InGameManager.infinityBestDistanceLabel.text = UserInfoManager.GetInstance ().infinityBestPlayDistance.ToString ("BEST #,##0M");
				}
			}
		} else {
			// A failed load hides both rank labels.
			Common.InGameManager.stageRankLabel.gameObject.SetActive (false);
			Common.InGameManager.infinityRankLabel.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Holds one achievement's threshold and completion state, checked against the player's best
	/// distances.
	/// </summary>
	public class SocialAchievementData
	{
		/// <summary>
		/// Types other than StageScore and NonStopScore, including this default, never reach the
		/// unlock step.
		/// </summary>
		public SocialAchievementType achievementType = SocialAchievementType.Size;
		public string achievementId;
		public string iOSId;
		public string androidId;
		public int completeValue;
		public bool isComplete = false;

		public SocialAchievementData(SocialAchievementType achievementType, string achievementId, string iOSId, string androidId, int completeValue)
		{
			this.achievementType = achievementType;
			this.achievementId = achievementId;
			this.iOSId = iOSId;
			this.androidId = androidId;
			this.completeValue = completeValue;
		}

		public void UpdateDataValue()
		{
			// Completed entries return at once, so each achievement is unlocked at most once while
			// this object keeps its flag.
			if (isComplete) {
				return;
			}
			if (UserInfoManager.GetInstance() == null) {
				return;
			}
			bool isUpdate = false;
			switch (achievementType)
			{
				case SocialAchievementType.StageScore:
				// The threshold is inclusive: with completeValue 1000, a best distance of exactly
				// 1000 unlocks the achievement.
				if (UserInfoManager.GetInstance().bestPlayDistance >= completeValue)
					{
						isUpdate = true;
					}
					break;
				case SocialAchievementType.NonStopScore:
				if (UserInfoManager.GetInstance().infinityBestPlayDistance >= completeValue)
					{
						isUpdate = true;
					}
					break;
			}

			if (isUpdate)
			{
				this.isComplete = true;
				UM_GameServiceManager.Instance.UnlockAchievement(this.achievementId);
			}
		}
	}

}
