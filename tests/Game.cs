using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world for the whole process: tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>What Debug.Log printed while act ran.</summary>
	public static string Log(Action act)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	public static void Frames() { for (int frame = 0; frame < 5; frame++) Player.Frame(); }

	/// <summary>A fresh game on the in-game screen, its labels wired as its scene wires them, with the game data loaded and SocialManager initialized.</summary>
	public static InGameManager InGame()
	{
		Player.Reset();
		GameDataManager.GetInstance().LoadData();
		UserInfoManager.GetInstance().LoadData();
		SocialManager.Instance.Initialize();
		var screen = new GameObject("InGame").AddComponent<InGameManager>();
		screen.stageRankLabel = Label();
		screen.infinityRankLabel = Label();
		screen.stageBestDistanceLabel = Label();
		screen.infinityBestDistanceLabel = Label();
		return screen;
	}

	public static void SignIn()
	{
		LoginManager.Instance.LoginCheck();
		Frames();
	}

	static UILabel Label() => new GameObject("Label").AddComponent<UILabel>();
}

class Listener : MonoBehaviour
{
	public int calls;
	public LoginManager from;
	void OnLoginEnd(LoginManager manager) { calls++; from = manager; }
	void OnLogOut(LoginManager manager) { OnLoginEnd(manager); }
}
