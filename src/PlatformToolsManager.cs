/*
 * Singleton that gives game code device and app details, mostly by calling Android Java APIs
 * through AndroidJavaClass and AndroidJavaObject from the current UnityPlayer activity. Instance
 * creates a persistent GameObject holding the component on first access. Initialize caches the
 * version name and version code in public fields. The other methods query the package manager, the
 * default locale or the telephony service on each call, and OpenMoregame sends the user to a store
 * page either through the store app or through the browser.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlatformToolsManager : MonoBehaviour
{
	private static PlatformToolsManager _instance;
	public bool isiPhoneXDevice = false;
	public string clientVersion = string.Empty;
	public string clientVersionCode = string.Empty;

	/// <summary>
	/// Created lazily on first read and kept across scene loads by DontDestroyOnLoad, so every
	/// later read returns the same component.
	/// </summary>
	public static PlatformToolsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var singletonObject = new GameObject ("PlatformToolsManager");
				_instance = singletonObject.AddComponent<PlatformToolsManager> ();
				DontDestroyOnLoad (singletonObject);
			}

			return _instance;
		}
	}

	public void Initialize()
	{
		clientVersion = GetAppBundleVersion ();
		clientVersionCode = GetAppBuildCode ();
		isiPhoneXDevice = false;
	}
    public string GetAppBundleVersion()
    {
		return Application.version;
    }

    /// <summary>
    /// Reads the integer versionCode of this app's own package through the package manager and
    /// returns it as decimal text; for example, 42 becomes "42".
    /// </summary>
    public string GetAppBuildCode()
    {
		string bundleVersion = string.Empty;
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject context = up.GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getApplicationContext"))
			using (AndroidJavaObject packageManager = context.Call<AndroidJavaObject> ("getPackageManager"))
			using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject> ("getPackageInfo", context.Call<string> ("getPackageName"), packageManager.GetStatic<int> ("GET_ACTIVITIES"))) {
				bundleVersion = packageInfo.Get<int> ("versionCode").ToString();
			}
		}
		return bundleVersion;
    }

    /// <summary>
    /// Returns the package name reported by the application context.
    /// </summary>
    public string GetAppBundleIdentifier()
    {
		string packageName = string.Empty;
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject context = up.GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getApplicationContext"))
			using (AndroidJavaObject packageManager = context.Call<AndroidJavaObject> ("getPackageManager"))
			using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject> ("getPackageInfo", context.Call<string> ("getPackageName"), packageManager.GetStatic<int> ("GET_ACTIVITIES"))) {
				packageName = context.Call<string> ("getPackageName");
			}
		}
		return packageName;
    }

	/// <summary>
	/// getLaunchIntentForPackage returns null when the package has no launchable activity, so an
	/// installed app without one also reads as not installed. An exception from the call is logged
	/// and likewise gives false.
	/// </summary>
	public bool IsAppInstalled(string bundleID)
    {
		AndroidJavaObject packageInfo = null;
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
			using (AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager"))
			{	
				try{	
					packageInfo = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
				}catch(Exception e) {
					Debug.Log("exception"+e.Message);
				}
				if (packageInfo == null) {
					return false;
				} else {
					return true;
				}
			}
		}
    }

	/// <summary>
	/// Builds a new random GUID on every call and upper-cases it, so repeated calls give different
	/// values.
	/// </summary>
	public string GetDeviceUUID()
	{
		return System.Guid.NewGuid().ToString().ToUpper();
	}

	/// <summary>
	/// Java Locale.toString yields the language code, plus an underscore and the country when the
	/// locale has one, such as en_US.
	/// </summary>
	public static string GetCurrentLanguage()
	{
		string languageCode = string.Empty;
		using (AndroidJavaClass clazz = new AndroidJavaClass("java.util.Locale"))
		using (AndroidJavaObject locale = clazz.CallStatic<AndroidJavaObject>("getDefault"))
		{
			languageCode = locale.Call<string>("toString");
		}
		return languageCode;
	}

	public void OpenMoregame()
	{
		string installerPackage = string.Empty;
		using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity"))
			using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext"))
			using (AndroidJavaObject packageManager = context.Call<AndroidJavaObject> ("getPackageManager")) {
				try{
					// A null or empty installer name sends the user to the browser below;
					// otherwise the store app's own launch intent is reused.
					installerPackage = packageManager.Call<string> ("getInstallerPackageName","com.android.vending");
				}catch(Exception) {
					// No store app is installed, so the page opens through OpenURL below.
				}

				if (string.IsNullOrEmpty (installerPackage)) {
					Application.OpenURL ("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
				} else {
					using (AndroidJavaClass clazz = new AndroidJavaClass ("android.net.Uri")) {
						using (AndroidJavaObject link = clazz.CallStatic<AndroidJavaObject> ("parse", "http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID")) {
							using (AndroidJavaObject intent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage","com.android.vending")) {
								// The launch intent is turned into a VIEW intent for the page URI,
								// marked BROWSABLE, and started from the current activity.
								intent.Call<AndroidJavaObject> ("setAction", "android.intent.action.VIEW");
								intent.Call<AndroidJavaObject> ("addCategory", "android.intent.category.BROWSABLE");
								intent.Call<AndroidJavaObject> ("setData", link);
								currentActivity.Call ("startActivity", intent);
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public static string GetDeviceModelName() 
    {
		return string.Empty;
    }

	/// <summary>
	/// Asks the telephony service for the ISO country code of the current mobile network; this can
	/// be empty when the device has no network.
	/// </summary>
	public string GetGDPRCountryCode()
	{
		var tm = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
		return tm.Call<string>("getNetworkCountryIso");
	}
}
