/*
 * Drives a freshly built ad test screen by sending its button messages, then checks what each
 * press logged, the status label and the loading panel. The constructor resets the player and
 * builds a new screen, so each test starts with no banner, interstitial or video loaded. Press
 * wraps a whole button sequence in one log capture, and RunASecond advances time so a rewarded
 * video can finish.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTestScreenTests
{
	readonly AdMobMediationTest screen;

	public AdTestScreenTests()
	{
		Player.Reset();
		screen = AdTestScene.Build();
	}

	/// <summary>
	/// Buttons are pressed in the given order and only their own output is returned, so text logged
	/// by an earlier Press never shows up in a later one.
	/// </summary>
	string Press(params string[] buttons) => Game.Log(() => { foreach (var button in buttons) AdTestScene.Press(screen, button); });

	// The video opens; no frame has run yet.
	void OpenRewardedVideo()
	{
		Press("OnReqeustRewarded");
		screen.gameObject.SendMessage("OnShowRewardBasedVideo", null, SendMessageOptions.RequireReceiver);
	}

	[Fact]
	public void SmallBannerShows() => Assert.Contains("Banner 320x50 shown at Bottom", Press("OnRequestSmallBanner"));

	[Fact]
	public void MiddleBannerReplacesTheSmallOne()
	{
		var log = Press("OnRequestSmallBanner", "OnRequestMiddleBanner");
		Assert.Contains("Banner 320x50 destroyed", log);
		Assert.Contains("Banner 300x250 shown at Bottom", log);
	}

	[Fact]
	public void HideBanner() => Assert.Contains("Banner 320x50 hidden", Press("OnRequestSmallBanner", "OnHideBanner"));

	[Fact]
	public void DestroyBannerThenDestroyAgainDoesNothing()
	{
		Press("OnRequestSmallBanner");
		Assert.Contains("Banner 320x50 destroyed", Press("OnDestroyBanner"));
		// Once the banner is gone, a second destroy and a hide both log nothing.
		Assert.Equal("", Press("OnDestroyBanner", "OnHideBanner"));
	}

	[Fact]
	public void InterstitialClosesAtOnceWhenNoneIsLoaded()
	{
		// With nothing loaded, showing logs nothing yet still sets the closed status.
		Assert.Equal("", Press("OnShowInterstitial"));
		Assert.Equal("Interstitial Close", screen.m_Status.text);
	}

	[Fact]
	public void InterstitialShowsThenCloses()
	{
		Assert.Contains("Interstitial shown", Press("OnRequestInterstitial", "OnShowInterstitial"));
		Assert.Equal("Interstitial Close", screen.m_Status.text);
	}

	[Fact]
	public void RewardedVideoFailsWhenNoneIsLoaded()
	{
		Press("OnShowRewardBasedVideo");
		Assert.Equal("Show Vidio Fail Vidio Reward : 1000", screen.m_Status.text);
		Assert.False(screen.loadingTopPanel.activeInHierarchy);
	}

	[Fact]
	public void RewardedVideoRewards()
	{
		OpenRewardedVideo();
		Assert.True(screen.loadingTopPanel.activeInHierarchy);
		AdTestScene.RunASecond();
		Assert.Equal("Show Vidio Success Vidio Reward : 2000", screen.m_Status.text);
		Assert.False(screen.loadingTopPanel.activeInHierarchy);
	}

	[Fact]
	public void RewardedVideoClosedBeforeTheReward()
	{
		OpenRewardedVideo();
		// Closing before the second passes leaves the status unset and the panel hidden.
		RewardedAd.PressCloseButton();
		AdTestScene.RunASecond();
		Assert.Null(screen.m_Status.text);
		Assert.False(screen.loadingTopPanel.activeInHierarchy);
	}

	[Fact]
	public void FaceBookLoadsTheAdViewScene()
	{
		Press("FaceBook");
		Assert.Equal("AdViewScene", SceneManager.loadedScene);
	}

	[Fact]
	public void MisspeltButtonIsReported() => Assert.Contains("SendMessage OnShowInterstitiel has no receiver!", Press("OnShowInterstitiel"));
}
