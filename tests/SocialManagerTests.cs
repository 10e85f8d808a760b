/*
 * Checks how SocialManager registers achievements and leaderboards from game data, unlocks
 * distance achievements and submits best distances while signed in, and turns a leaderboard page
 * into the rank labels on the in-game screen. Each test starts from a fresh in-game screen with
 * game and user data loaded and SocialManager already initialized. Game.SignIn and Game.Frames let
 * the service finish its work before the checks.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SocialManagerTests
{
	readonly InGameManager inGame = Game.InGame();
	readonly UserInfoManager userInfo = UserInfoManager.GetInstance();

	[Fact]
	public void InitializeRegistersEachRowOnce()
	{
		// Initialize already ran in Game.InGame, so this second call must not add rows twice; both
		// settings lists must match the data rows one for one, in order.
		SocialManager.Instance.Initialize();
		var data = GameDataManager.GetInstance();
		Assert.Equal(data.achievementDatase.Select(a => a.socialId), UltimateMobileSettings.Instance.Achievements.Select(a => a.id));
		Assert.Equal(data.leaderboardDatase.Select(l => l.name), UltimateMobileSettings.Instance.Leaderboards.Select(l => l.id));
	}

	[Fact]
	public void SyncAtSignInCountsOnlyWhatWasUnlockedBefore()
	{
		UM_GameServiceManager.Instance.UnlockAchievement("stage_1000");
		Game.SignIn();
		// stage_1000, unlocked before the first sign-in, is not unlocked again, while
		// nonstop_1000, unlocked during the first session, is unlocked again after signing back in
		// with both bests at 1000.
		UM_GameServiceManager.Instance.UnlockAchievement("nonstop_1000");
		LoginManager.Instance.LogOut();
		Game.Frames();
		Game.SignIn();
		userInfo.bestPlayDistance = 1000;
		userInfo.infinityBestPlayDistance = 1000;
		var log = Game.Log(SocialManager.Instance.UpdateAchievementDatas);
		Assert.DoesNotContain("stage_1000", log);
		Assert.Contains("unlocked: nonstop_1000", log);
	}

	[Fact]
	public void UpdateAchievementDatasUnlocksOnceWhileConnected()
	{
		userInfo.bestPlayDistance = 1000;
		Assert.Equal("", Game.Log(SocialManager.Instance.UpdateAchievementDatas));
		Game.SignIn();
		// Two updates in a row log a single unlock.
		var log = Game.Log(() => { SocialManager.Instance.UpdateAchievementDatas(); SocialManager.Instance.UpdateAchievementDatas(); });
		Assert.Equal("Achievement unlocked: stage_1000", log.Trim());
	}

	[Fact]
	public void UpdateLeaderBoardSubmitsAndShowsTheRank()
	{
		var service = UM_GameServiceManager.Instance;
		Game.SignIn();
		service.PostScore("StageBest", "a", 9000);
		service.PostScore("StageBest", "b", 500);
		service.PostScore("StageBest", "c", 100);
		service.PostScore("StageBest", UM_GameServiceManager.CurrentPlayer, 2000);
		service.PostScore("NonStopBest", "a", 100);
		// Worked example: the stage board holds 9000, 2000, 500 and 100, so the player's 2000
		// ranks 2 of 4, top 50%, and the local best of 1234 is raised to 2000; on the non-stop
		// board 300 beats 100, rank 1 of 2, also top 50%.
		userInfo.bestPlayDistance = 1234;
		userInfo.infinityBestPlayDistance = 300;
		SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Stage);
		SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.NonStop);
		Game.Frames();
		Assert.True(inGame.stageRankLabel.gameObject.activeInHierarchy);
		Assert.Equal("Global rank 2 (top 50%)", inGame.stageRankLabel.text);
		Assert.Equal("BEST 2,000M", inGame.stageBestDistanceLabel.text);
		Assert.Equal(2000, userInfo.bestPlayDistance);
		Assert.Equal("Global rank 1 (top 50%)", inGame.infinityRankLabel.text);
		Assert.Equal("BEST 300M", inGame.infinityBestDistanceLabel.text);

		// The service's page of scores may stop before the player's rank, or be empty.
		service.ScoresPageSize = 0;
		// Updating only the stage board refreshes both rank labels here, and with an empty page
		// the percentage shows 100.
		SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Stage);
		Game.Frames();
		Assert.Equal("Global rank 2 (top 100%)", inGame.stageRankLabel.text);
		Assert.Equal("Global rank 1 (top 100%)", inGame.infinityRankLabel.text);
	}

	[Fact]
	public void UpdateLeaderBoardSubmitsNothingWhileNotConnected()
	{
		userInfo.bestPlayDistance = 1234;
		SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Stage);
		Game.Frames();
		Assert.Empty(UM_GameServiceManager.Instance.GetLeaderboard("StageBest").GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL));
	}

	[Fact]
	public void FailuresHideTheRankLabels()
	{
		Game.SignIn();
		Assert.False(inGame.stageRankLabel.gameObject.activeInHierarchy);
		Assert.False(inGame.infinityRankLabel.gameObject.activeInHierarchy);

		// With no leaderboards registered, submitting fails and the error code and description are
		// logged.
		UltimateMobileSettings.Instance.Leaderboards.Clear();
		var log = Game.Log(() => { SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Stage); Game.Frames(); });
		Assert.Contains("Score submission failed: 1 / No leaderboard registered with id StageBest", log);

		inGame.stageRankLabel.gameObject.SetActive(true);
		inGame.infinityRankLabel.gameObject.SetActive(true);
		// A load result that carries an error hides both rank labels, even if they were shown.
		SocialManager.Instance.OnLeaderBoardsInfoLoaded(new UM_Result { Error = new UM_Error { Code = 2, Description = "Load failed" } });
		Assert.False(inGame.stageRankLabel.gameObject.activeInHierarchy);
		Assert.False(inGame.infinityRankLabel.gameObject.activeInHierarchy);
	}
}
