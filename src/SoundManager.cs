using UnityEngine;

/// <summary>
/// The player's saved settings.
/// </summary>
public static class Prefs
{
	public static bool isSoundOn = true;

	/// <summary>
	/// Sound is on unless it was saved off.
	/// </summary>
	public static void Initialize()
	{
		isSoundOn = PlayerPrefs.GetInt ("isSoundOn", 1) != 0;
	}
}

/// <summary>
/// Lazily created singleton that survives scene loads and plays the background music.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	private AudioSource bgmSource;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var singletonObject = new GameObject ("SoundManager");
				_instance = singletonObject.AddComponent<SoundManager> ();
				DontDestroyOnLoad (singletonObject);
			}

			return _instance;
		}
	}

	/// <summary>
	/// Loops the BGM clip, muted when the sound setting is off.
	/// </summary>
	public void InitializeBGM()
	{
		if (bgmSource == null) {
			bgmSource = gameObject.AddComponent<AudioSource> ();
		}
		bgmSource.clip = Resources.Load<AudioClip> ("BGM");
		bgmSource.loop = true;
		bgmSource.mute = !Prefs.isSoundOn;
		bgmSource.Play ();
	}
}
