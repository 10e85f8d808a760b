// Stand-in for the Unity engine: only the members that the game's scripts call, and Player,
// the frame loop that a run or a test drives in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();
		internal bool destroyed;
		public string name;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public static Object FindObjectOfType(Type type) => live.FirstOrDefault(type.IsInstanceOfType);
		// Nothing is unloaded between scenes here.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name = "New Game Object") { this.name = name; live.Add(this); }
		public GameObject gameObject => this;
		public bool activeInHierarchy => active;
		public void SetActive(bool value) { active = value; }
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Awake runs at once, as in Unity.</summary>
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			live.Add(component);
			Player.Send(component, "Awake", null);
			return component;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var component in components.ToArray())
				received |= Player.Send(component, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("Error: SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine up to its first yield now, and a step a frame after that.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Player.routines.Add(routine);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float until;
		public WaitForSeconds(float seconds) { until = Player.time + seconds; }
	}

	/// <summary>The stand-in's own: the player loop, for a run or a test to drive.</summary>
	public static class Player
	{
		public const float FrameTime = 1f / 30;
		internal static float time;
		internal static readonly List<IEnumerator> routines = new List<IEnumerator>();

		/// <summary>One frame: Start before a component's first Update, Update on active objects, then a step of each coroutine.</summary>
		public static void Frame()
		{
			var behaviours = Object.live.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray();
			foreach (var behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start", null);
			}
			foreach (var behaviour in behaviours) Send(behaviour, "Update", null);
			foreach (var routine in routines.ToArray())
				if (!(routine.Current is WaitForSeconds wait && time < wait.until) && !routine.MoveNext())
					routines.Remove(routine);
			time += FrameTime;
		}

		/// <summary>A fresh install: every object destroyed (OnDestroy runs), no coroutines, nothing saved, online.</summary>
		public static void Reset()
		{
			foreach (var o in Object.live.ToArray())
			{
				if (o is Component component) Send(component, "OnDestroy", null);
				o.destroyed = true;
			}
			Object.live.Clear();
			routines.Clear();
			PlayerPrefs.values.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static bool Send(Component component, string methodName, object value)
		{
			var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
			method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			return method != null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The device's network; a test or run may set it.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version => AndroidDevice.versionName;
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
	}

	public static class Resources
	{
		/// <summary>Loads the file at path (no extension) under the Resources folder beside the build; null when none.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			if (file == null) return null;
			Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(typeof(T));
			asset.name = path;
			return (T)asset;
		}
	}

	public class TextAsset : Object { public string text; }
	public class Texture2D : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public void Play() { Debug.Log("Playing " + clip.name + (loop ? ", looping" : "") + (mute ? ", muted" : "")); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The project holds no scenes: the name of the one asked for is kept here.</summary>
		public static string loadedScene;
		public static void LoadScene(string sceneName) { loadedScene = sceneName; Debug.Log("LoadScene " + sceneName); }
	}
}

/// <summary>NGUI's label.</summary>
public class UILabel : UnityEngine.MonoBehaviour
{
	public string text;
}
