// The start: does the engine's part for the ad test screen (AdMobMediationTest), as its scene would,
// then presses the buttons named on standard input, one a line.
using System;
using UnityEngine;

public static class AdTestScene
{
	/// <summary>The screen with its status label and its hidden loading panel; Awake and Start have run.</summary>
	public static AdMobMediationTest Build()
	{
		var screen = new GameObject("AdMobMediationTest").AddComponent<AdMobMediationTest>();
		screen.m_Status = new GameObject("Status").AddComponent<UILabel>();
		screen.loadingTopPanel = new GameObject("LoadingTopPanel");
		screen.loadingTopPanel.SetActive(false);
		RunASecond();
		return screen;
	}

	/// <summary>Presses a button as the UI does, then runs a second of frames.</summary>
	public static void Press(AdMobMediationTest screen, string button)
	{
		screen.gameObject.SendMessage(button, null, SendMessageOptions.RequireReceiver);
		RunASecond();
	}

	public static void RunASecond()
	{
		for (float time = 0; time < 1; time += Player.FrameTime) Player.Frame();
	}

	static void Main()
	{
		var screen = Build();
		Console.WriteLine("Buttons, one a line: OnRequestSmallBanner, OnRequestMiddleBanner, OnHideBanner, OnDestroyBanner, "
			+ "OnRequestInterstitial, OnShowInterstitial, OnReqeustRewarded, OnShowRewardBasedVideo, FaceBook");
		for (string line; (line = Console.ReadLine()) != null; )
		{
			if (line.Trim().Length == 0) continue;
			Press(screen, line.Trim());
			Console.WriteLine("Status: " + screen.m_Status.text + " | loading panel " + (screen.loadingTopPanel.activeInHierarchy ? "shown" : "hidden"));
		}
	}
}
