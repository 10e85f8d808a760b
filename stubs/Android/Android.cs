// Stand-in for Unity's Android player and the phone behind AndroidJavaObject: each call is handed on,
// by its Java name, to a small stand-in of the Java class that PlatformToolsManager names. The device's
// state is in AndroidDevice, which a test or run may set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class AndroidDevice
{
	public static string packageName = "com.example.game";
	public static string versionName = "1.0.0";
	public static int versionCode = 1;
	/// <summary>Installed packages that have a launcher entry, each with its installer's package name (null where none is recorded).</summary>
	public static Dictionary<string, string> launchablePackages = new Dictionary<string, string>();
	/// <summary>The default locale as Java writes it, such as "en_US"; this machine's culture where null.</summary>
	public static string locale;
	public static string networkCountryIso = "us";
}

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		private readonly Type type;
		private readonly object target;

		internal AndroidJavaObject(Type type, object target) { this.type = type; this.target = target; }
		/// <summary>
		/// An unknown class name leaves type null here, so construction fails with a .NET exception
		/// rather than the AndroidJavaException that Unity throws.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) : this(Type.GetType(className), null)
		{
			target = Activator.CreateInstance(type, Unwrap(args));
		}

		public T Get<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(target));
		public T GetStatic<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(null));
		public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(target, methodName, args));
		public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));
		/// <summary>
		/// Does nothing in this stub, whereas Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }

		private object Invoke(object on, string methodName, object[] args) =>
			type.GetMethod(methodName).Invoke(on, BindingFlags.DoNotWrapExceptions, null, Unwrap(args), null);
		private static object[] Unwrap(object[] args) => args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
		private static T Wrap<T>(object value) =>
			typeof(T) == typeof(AndroidJavaObject) && value != null ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(Type.GetType(className), null) { }
	}
}

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.app
{
	public class Activity
	{
		/// <summary>
		/// Returns the activity itself, whereas on Android the application context is a separate
		/// object.
		/// </summary>
		public Activity getApplicationContext() => this;
		public android.content.pm.PackageManager getPackageManager() => new android.content.pm.PackageManager();
		public string getPackageName() => AndroidDevice.packageName;
		public object getSystemService(string name) => name == "phone" ? new android.telephony.TelephonyManager() : null;
		public void startActivity(android.content.Intent intent)
		{
			// Only logs the intent in this stub; Android would start the activity.
			Debug.Log("startActivity " + intent.action + " [" + string.Join(", ", intent.categories) + "] " + intent.data);
		}
	}
}

namespace android.content
{
	public class Intent
	{
		public string action;
		public List<string> categories = new List<string>();
		public android.net.Uri data;
		public Intent setAction(string action) { this.action = action; return this; }
		public Intent addCategory(string category) { categories.Add(category); return this; }
		public Intent setData(android.net.Uri data) { this.data = data; return this; }
	}
}

namespace android.content.pm
{
	public class PackageInfo
	{
		public int versionCode;
	}

	public class PackageManager
	{
		public static int GET_ACTIVITIES = 1;

		/// <summary>
		/// Ignores flags and knows only the game's own package, whereas Android also answers for
		/// every other installed package instead of throwing.
		/// </summary>
		public PackageInfo getPackageInfo(string packageName, int flags) => packageName == AndroidDevice.packageName
			? new PackageInfo { versionCode = AndroidDevice.versionCode }
			: throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + packageName);

		public android.content.Intent getLaunchIntentForPackage(string packageName)
		{
			if (packageName == null) throw new AndroidJavaException("java.lang.NullPointerException: packageName is null");
			return AndroidDevice.launchablePackages.ContainsKey(packageName)
				? new android.content.Intent().setAction("android.intent.action.MAIN").addCategory("android.intent.category.LAUNCHER")
				: null;
		}

		public string getInstallerPackageName(string packageName) =>
			AndroidDevice.launchablePackages.TryGetValue(packageName, out string installer) ? installer
			: throw new AndroidJavaException("java.lang.IllegalArgumentException: Unknown package: " + packageName);
	}
}

namespace android.net
{
	public class Uri
	{
		private string text;
		public static Uri parse(string text) => new Uri { text = text };
		public override string ToString() => text;
	}
}

namespace java.util
{
	public class Locale
	{
		private string name;
		public static Locale getDefault() => new Locale { name = AndroidDevice.locale ?? CultureInfo.CurrentCulture.Name.Replace('-', '_') };
		public string toString() => name;
	}
}

namespace android.telephony
{
	/// <summary>Only the system hands it out (Context.getSystemService("phone")); it has no public constructor.</summary>
	public class TelephonyManager
	{
		internal TelephonyManager() { }
		public string getNetworkCountryIso() => AndroidDevice.networkCountryIso;
	}
}
