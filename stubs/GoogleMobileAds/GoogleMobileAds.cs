// Stand-in for the ad network's SDK (Google Mobile Ads): a load succeeds unless the device is offline,
// and what would be drawn on screen is logged instead.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		private readonly int width, height;
		private AdSize(int width, int height) { this.width = width; this.height = height; }
		public override string ToString() => width + "x" + height;
	}

	public static class MobileAds
	{
		public static void Initialize(string appId) { Debug.Log("Ads initialized for " + appId); }
	}

	public abstract class Ad
	{
		private readonly string adUnitId;
		protected bool loaded;
		protected Ad(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd()
		{
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			Debug.Log(GetType().Name + " " + adUnitId + (loaded ? " loaded" : " failed to load: no network"));
			if (loaded) OnLoaded();
		}

		protected virtual void OnLoaded() { }
		public bool IsLoaded() => loaded;
	}

	/// <summary>Shown as soon as it loads.</summary>
	public class BannerView : Ad
	{
		private readonly AdSize size;
		private readonly AdPosition position;
		public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { this.size = size; this.position = position; }
		protected override void OnLoaded() { Debug.Log("Banner " + size + " shown at " + position); }
		public void Hide() { Debug.Log("Banner " + size + " hidden"); }
		public void Destroy() { Debug.Log("Banner " + size + " destroyed"); }
	}

	/// <summary>Closes right after it shows.</summary>
	public class InterstitialAd : Ad
	{
		public event Action OnAdClosed;
		public InterstitialAd(string adUnitId) : base(adUnitId) { }

		public void Show()
		{
			loaded = false;
			Debug.Log("Interstitial shown full screen");
			OnAdClosed?.Invoke();
		}
	}

	/// <summary>Opens when shown; on the next frame the viewer earns the reward and the video closes, unless the close button came first.</summary>
	public class RewardedAd : Ad
	{
		private static RewardedAd onScreen;
		public event Action OnAdOpening;
		public event Action OnUserEarnedReward;
		public event Action OnAdClosed;
		public RewardedAd(string adUnitId) : base(adUnitId) { }

		public void Show()
		{
			loaded = false;
			onScreen = this;
			Debug.Log("Rewarded video shown full screen");
			OnAdOpening?.Invoke();
			new GameObject("RewardedVideo").AddComponent<MonoBehaviour>().StartCoroutine(Play());
		}

		private IEnumerator Play()
		{
			yield return null;
			if (onScreen != this) yield break;
			OnUserEarnedReward?.Invoke();
			PressCloseButton();
		}

		/// <summary>The stand-in's own: the viewer's close button on the video on screen.</summary>
		public static void PressCloseButton()
		{
			var ad = onScreen;
			onScreen = null;
			ad?.OnAdClosed?.Invoke();
		}
	}
}
