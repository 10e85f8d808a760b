using UnityEngine;

/// <summary>
/// The player's saved records.
/// </summary>
public class UserInfoManager
{
	private static UserInfoManager _instance;
	public int bestPlayDistance;
	public int infinityBestPlayDistance;

	public static UserInfoManager GetInstance()
	{
		if (_instance == null) {
			_instance = new UserInfoManager ();
		}
		return _instance;
	}

	/// <summary>
	/// Reads the saved best distances of both modes; 0 where none is saved.
	/// </summary>
	public void LoadData()
	{
		bestPlayDistance = PlayerPrefs.GetInt ("bestPlayDistance", 0);
		infinityBestPlayDistance = PlayerPrefs.GetInt ("infinityBestPlayDistance", 0);
	}
}
