using System;

/// <summary>
/// Keeps the player's best distances in the game service's cloud save, so that they follow the
/// player to other devices. The cloud save only ever raises the local bests.
/// </summary>
public class GameCloudSaveManager
{
	private const string SAVE_NAME = "BestDistances";
	public static readonly GameCloudSaveManager Instance = new GameCloudSaveManager();

	public void Initialize()
	{
		UM_GameServiceManager.Instance.LoadSavedGame (SAVE_NAME, OnSaveLoaded);
	}

	// The save holds "stage best,non-stop best".
	private void OnSaveLoaded(string data)
	{
		UserInfoManager userInfo = UserInfoManager.GetInstance ();
		if (!string.IsNullOrEmpty (data)) {
			string[] bests = data.Split (',');
			userInfo.bestPlayDistance = Math.Max (userInfo.bestPlayDistance, int.Parse (bests[0]));
			userInfo.infinityBestPlayDistance = Math.Max (userInfo.infinityBestPlayDistance, int.Parse (bests[1]));
		}
		UM_GameServiceManager.Instance.SaveGame (SAVE_NAME, userInfo.bestPlayDistance + "," + userInfo.infinityBestPlayDistance);
	}
}
