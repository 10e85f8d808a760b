/*
 * Test screen that drives the ad mediation layer from UI buttons. Each handler forwards to
 * AdMobMediationManager, and interstitial and rewarded-video results come back through callbacks
 * that write to the m_Status label. Start sets up the ad manager, platform tools, prefs, sound,
 * and saved game and user data before any button is used. The rewarded flow shares
 * isRewardAdsSuccess and rewardVideoPrice between OnAdCallback and the AddRewardAds coroutine, and
 * it shows and hides loadingTopPanel around the video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AdMobMediationTest : MonoBehaviour 
{
	public UILabel m_Status;
    public GameObject loadingTopPanel;

	private bool isRewardAdsSuccess = false;
	private int rewardVideoPrice;

	void Awake()
	{
		GameDataManager.GetInstance().LoadData();
	}

	void Start () {
		AdMobMediationManager.Instance.Initialize();
		// initialization of launch count
		Common.stageStartCount = 0;
		Common.nonStopStartCount = 0;
		PlatformToolsManager.Instance.Initialize ();
		Prefs.Initialize();
		SoundManager.Instance.InitializeBGM();
		GameDataManager.GetInstance().LoadData();
		UserInfoManager.GetInstance().LoadData();
	}

	/// <summary>
	/// Requests a small banner ad
	/// </summary>
	public void OnRequestSmallBanner()
	{
		AdMobMediationManager.Instance.LoadBanner();
	}
	/// <summary>
	/// Requests a middle banner ad
	/// </summary>
	public void OnRequestMiddleBanner()
	{
		AdMobMediationManager.Instance.RequestMiddleBanner();
	}
	/// <summary>
	/// Requests an interstitial ad
	/// </summary>
	public void OnRequestInterstitial()
	{
		AdMobMediationManager.Instance.LoadInterstitial();
	}

	/// <summary>
	/// Shows the interstitial ad
	/// </summary>
	public void OnShowInterstitial()
	{
		AdMobMediationManager.Instance.ShowInterstitial(InterstitialClose);
	}

	/// <summary>
	/// Called when the interstitial ad is closed
	/// </summary>
	public void InterstitialClose()
	{
		m_Status.text = "Interstitial Close";
	}

	/// <summary>
	/// Hides the banner ad
	/// </summary>
	public void OnHideBanner()
	{
		AdMobMediationManager.Instance.HideBanner();
	}

	/// <summary>
	/// Destroys the banner ad
	/// </summary>
	public void OnDestroyBanner()
	{
		AdMobMediationManager.Instance.DestroyBanner();
	}

	public void OnReqeustRewarded()
	{
		AdMobMediationManager.Instance.LoadRewarded();
	}

	public void OnShowRewardBasedVideo()
	{
		// SetLoading is passed in as a callback. It toggles the panel, so each call flips it
		// whether or not it is showing.
		AdMobMediationManager.Instance.ShowRewardBasedVideo(OnAdCallback, SetLoading);
	}

	// Callback after the rewarded video finishes
	public void OnAdCallback(AdMobMediationManager.AdsResult adResult, string msg)
	{
		// A full reward yields 2000, and any result other than Rewarded or Closed yields 1000.
		// Closed hides the panel at once and writes nothing to the label.
		if (adResult == AdMobMediationManager.AdsResult.Rewarded) {
			isRewardAdsSuccess = true;
			rewardVideoPrice = 2000;
			StartCoroutine (AddRewardAds ());
		} else if (adResult == AdMobMediationManager.AdsResult.Closed) {
			isRewardAdsSuccess = false;
			rewardVideoPrice = 0;
			this.loadingTopPanel.SetActive (false);
		} else {
			isRewardAdsSuccess = false;
			rewardVideoPrice = 1000;
			StartCoroutine (AddRewardAds ());
		}
	}

	public IEnumerator AddRewardAds()
	{
		// The half-second wait runs before the panel is hidden and the label written, so the panel
		// stays up for that time after the ad result.
		yield return new WaitForSeconds(0.5f);
		this.loadingTopPanel.SetActive(false);
		if (this.isRewardAdsSuccess) {
			m_Status.text = "Show Vidio Success Vidio Reward : " + rewardVideoPrice.ToString();
		} else {
			m_Status.text = "Show Vidio Fail Vidio Reward : " + rewardVideoPrice.ToString();			
		}
	}

	public void SetLoading()
	{
		if (this.loadingTopPanel.gameObject.activeInHierarchy)
		{
			this.loadingTopPanel.SetActive(false);
		}
		else
		{
			this.loadingTopPanel.SetActive(true);
		}
	}

	public void FaceBook()
	{
		SceneManager.LoadScene ("AdViewScene");
	}
}
