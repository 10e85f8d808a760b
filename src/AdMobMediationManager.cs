using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Lazily created singleton that survives scene loads. It wraps the ad network: one banner at a
/// time, an interstitial and a rewarded video.
/// </summary>
public class AdMobMediationManager : MonoBehaviour
{
	public enum AdsResult { Rewarded, Closed, Failed }

	private const string APP_ID = "YOUR_ADMOB_APP_ID";
	private const string BANNER_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const string INTERSTITIAL_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private const string REWARDED_ID = "YOUR_REWARDED_AD_UNIT_ID";

	private static AdMobMediationManager _instance;
	private BannerView banner;
	private InterstitialAd interstitial;
	private RewardedAd rewarded;

	public static AdMobMediationManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var singletonObject = new GameObject ("AdMobMediationManager");
				_instance = singletonObject.AddComponent<AdMobMediationManager> ();
				DontDestroyOnLoad (singletonObject);
			}

			return _instance;
		}
	}

	public void Initialize()
	{
		MobileAds.Initialize (APP_ID);
	}

	public void LoadBanner()
	{
		RequestBanner (AdSize.Banner);
	}

	public void RequestMiddleBanner()
	{
		RequestBanner (AdSize.MediumRectangle);
	}

	/// <summary>
	/// A new request replaces the banner shown before.
	/// </summary>
	private void RequestBanner(AdSize size)
	{
		DestroyBanner ();
		banner = new BannerView (BANNER_ID, size, AdPosition.Bottom);
		banner.LoadAd ();
	}

	public void HideBanner()
	{
		if (banner != null) {
			banner.Hide ();
		}
	}

	public void DestroyBanner()
	{
		if (banner != null) {
			banner.Destroy ();
			banner = null;
		}
	}

	public void LoadInterstitial()
	{
		interstitial = new InterstitialAd (INTERSTITIAL_ID);
		interstitial.LoadAd ();
	}

	/// <summary>
	/// onClose runs when the interstitial closes, or at once when none is loaded.
	/// </summary>
	public void ShowInterstitial(Action onClose)
	{
		if (interstitial == null || !interstitial.IsLoaded ()) {
			onClose ();
			return;
		}
		interstitial.OnAdClosed += onClose;
		interstitial.Show ();
	}

	public void LoadRewarded()
	{
		rewarded = new RewardedAd (REWARDED_ID);
		rewarded.LoadAd ();
	}

	/// <summary>
	/// loading runs once as the video opens. callback gets Rewarded when the viewer earned the
	/// reward, Closed when the video was closed before it, and Failed at once when none is loaded.
	/// </summary>
	public void ShowRewardBasedVideo(Action<AdsResult, string> callback, Action loading)
	{
		if (rewarded == null || !rewarded.IsLoaded ()) {
			callback (AdsResult.Failed, "No rewarded video is loaded");
			return;
		}
		bool isRewarded = false;
		rewarded.OnAdOpening += loading;
		rewarded.OnUserEarnedReward += () => {
			isRewarded = true;
			callback (AdsResult.Rewarded, "Reward earned");
		};
		rewarded.OnAdClosed += () => {
			if (!isRewarded) {
				callback (AdsResult.Closed, "Closed before the reward");
			}
		};
		rewarded.Show ();
	}
}
