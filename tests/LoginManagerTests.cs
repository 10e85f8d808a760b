/*
 * Checks that LoginManager connects and disconnects through the game service, shows a loading
 * object while the service works, and calls a listener back by message name once it is done. Each
 * test starts from a fresh in-game screen. It runs Game.Frames so pending service work can finish,
 * then checks the loading object, the call count, the connection state, the labels and the cloud
 * save.
 */
using UnityEngine;
using Xunit;

public class LoginManagerTests
{
	/// <summary>
	/// Initialized first, so the reset inside Game.InGame runs before the loading and listener
	/// objects are created.
	/// </summary>
	readonly InGameManager inGame = Game.InGame();
	readonly GameObject loading = new GameObject("Loading");
	readonly Listener listener = new GameObject("Listener").AddComponent<Listener>();

	[Fact]
	public void LoginCheckConnectsOnce()
	{
		UM_GameServiceManager.Instance.PostScore("StageBest", UM_GameServiceManager.CurrentPlayer, 1234);
		LoginManager.Instance.LoginCheck(loading, listener.gameObject, "OnLoginEnd");
		Assert.True(loading.activeInHierarchy);
		Assert.Equal(0, listener.calls);
		Game.Frames();
		Assert.False(loading.activeInHierarchy);
		Assert.Equal(1, listener.calls);
		Assert.Same(LoginManager.Instance, listener.from);
		Assert.Equal("BEST 1,234M", inGame.stageBestDistanceLabel.text);
		string saved = null;
		UM_GameServiceManager.Instance.LoadSavedGame("BestDistances", data => saved = data);
		Game.Frames();
		Assert.Equal("0,0", saved);

		// Already connected, a second check skips the loading object and calls back at once, with
		// no frames run.
		LoginManager.Instance.LoginCheck(loading, listener.gameObject, "OnLoginEnd");
		Assert.False(loading.activeInHierarchy);
		Assert.Equal(2, listener.calls);
	}

	[Fact]
	public void LoginCheckOffline()
	{
		// Offline, the callback comes at once, without frames, and both rank labels stay hidden.
		Application.internetReachability = NetworkReachability.NotReachable;
		LoginManager.Instance.LoginCheck(loading, listener.gameObject, "OnLoginEnd");
		Assert.Equal(1, listener.calls);
		Assert.False(inGame.stageRankLabel.gameObject.activeInHierarchy);
		Assert.False(inGame.infinityRankLabel.gameObject.activeInHierarchy);
	}

	[Fact]
	public void LogOut()
	{
		Game.SignIn();
		inGame.stageRankLabel.gameObject.SetActive(true);
		LoginManager.Instance.LogOut(loading, listener.gameObject, "OnLogOut");
		Assert.True(loading.activeInHierarchy);
		Game.Frames();
		Assert.False(loading.activeInHierarchy);
		Assert.Equal(UM_ConnectionState.DISCONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		Assert.Equal(1, listener.calls);
		Assert.False(inGame.stageRankLabel.gameObject.activeInHierarchy);

		LoginManager.Instance.LogOut(loading, listener.gameObject, "OnLogOut");
		Game.Frames();
		Assert.Equal(2, listener.calls);

		Game.SignIn();
		Application.internetReachability = NetworkReachability.NotReachable;
		LoginManager.Instance.LogOut(loading, listener.gameObject, "OnLogOut");
		Game.Frames();
		Assert.False(loading.activeInHierarchy);
		Assert.Equal(UM_ConnectionState.DISCONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		Assert.Equal(3, listener.calls);
	}

	[Fact]
	public void CloudSaveRaisesALowerBestAndKeepsAHigherOne()
	{
		// Merge example: cloud 5000 beats local 1000 for the stage best, local 300 beats cloud 100
		// for the infinity best, and the merged pair is written back as 5000,300.
		UM_GameServiceManager.Instance.SaveGame("BestDistances", "5000,100");
		var userInfo = UserInfoManager.GetInstance();
		userInfo.bestPlayDistance = 1000;
		userInfo.infinityBestPlayDistance = 300;
		GameCloudSaveManager.Instance.Initialize();
		Game.Frames();
		Assert.Equal(5000, userInfo.bestPlayDistance);
		Assert.Equal(300, userInfo.infinityBestPlayDistance);
		string saved = null;
		UM_GameServiceManager.Instance.LoadSavedGame("BestDistances", data => saved = data);
		Game.Frames();
		Assert.Equal("5000,300", saved);
	}
}
