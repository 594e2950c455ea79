// Stands in for Unity and the phone under it, which are not on these machines; no part of the game.
// Scenes, saved preferences, sound, and the platform calls: the browser and the Android bridge have
// no phone behind them, so each call is recorded in Platform.calls and printed. That record is the
// stand-in for the ad service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement {

	/// <summary>The build list; build is the host's, and makes a scene's objects.</summary>
	public static class SceneManager {
		public static string[] scenes;
		public static Action<string> build;
		public static int loadedLevel = -1, pending = -1;
	}
}

namespace UnityEngine {

	/// <summary>A load is carried out at the end of the frame, as in Unity.</summary>
	public static class Application {
		public static int loadedLevel => SceneManager.loadedLevel;
		public static void LoadLevel (int index) { SceneManager.pending = index; }
		public static void LoadLevel (string name) { LoadLevel (Array.IndexOf (SceneManager.scenes, name)); }
		public static void OpenURL (string url) { Platform.Record ("OpenURL " + url); }
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder: Save writes it, the first read loads it.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs () {
			if (prefs == null)
				prefs = File.Exists (file) ? File.ReadLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
			return prefs;
		}

		public static int GetInt (string key, int defaultValue = 0) => Prefs ().TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) { Prefs ()[key] = value; }
		public static void Save () { File.WriteAllLines (file, Prefs ().Select (p => p.Key + "=" + p.Value)); }
		public static void DeleteAll () { prefs = new Dictionary<string, int> (); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop, isPlaying;
		public void Play () { isPlaying = true; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animation : Component {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class Platform {
		public static List<string> calls = new List<string> ();

		internal static void Record (string call) {
			calls.Add (call);
			Console.WriteLine ("[platform] " + call);
		}
	}

	public class AndroidJavaObject {
		protected string className;
		public AndroidJavaObject (string className) { this.className = className; }
		public void Call (string methodName, params object[] args) { Platform.Record (className + "." + methodName + "(" + string.Join (", ", args) + ")"); }
	}

	/// <summary>GetStatic hands back the named static object; on UnityPlayer, currentActivity is the activity.</summary>
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) { }
		public T GetStatic<T> (string fieldName) => (T)(object)new AndroidJavaObject (className + "." + fieldName);
		public void CallStatic (string methodName, params object[] args) { Call (methodName, args); }
	}
}
