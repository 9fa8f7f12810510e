// Stand-in for the Unity engine (UnityEngine): Application, levels, Social, Resources, Gizmos, WWW, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine {
	public static class Application {
		internal static bool pending;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability => Host.internetReachability;
		public static int levelCount => Host.levels.Count;
		public static string loadedLevelName { get; internal set; } = "";

		public static void OpenURL(string url) => Host.openedUrls.Add(url);
		public static void Quit() => Host.quitRequested = true;

		public static void LoadLevel(int index) {
			if (index >= 0 && index < Host.levels.Count) LoadLevel(Host.levels[index]);
			else Debug.LogError("Level " + index + " couldn't be loaded");
		}
		public static void LoadLevel(string name) {
			Host.loadedLevels.Add(name);
			loadedLevelName = name;
			pending = true;
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			Host.loadedLevels.Add(levelName);
			var op = new AsyncOperation();
			Host.asyncLoads.Add(op);
			return op;
		}
	}

	public class AsyncOperation {
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class WWW {
		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}

	public static class Social {
		public static LocalUser localUser { get; } = new LocalUser();
		public static void ShowAchievementsUI() => Host.achievementsShown++;

		public sealed class LocalUser {
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => callback(false);
		}
	}

	public static class Resources {
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
	}

	public static class Gizmos {
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> data;

		static Dictionary<string, object> Data {
			get {
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (Host.prefsPath != null && File.Exists(Host.prefsPath))
					foreach (string line in File.ReadAllLines(Host.prefsPath)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}

		public static void Save() {
			if (Host.prefsPath == null) return;
			var l = new List<string>();
			foreach (KeyValuePair<string, object> kv in Data)
				l.Add((kv.Value is int ? "i\t" : kv.Value is float ? "f\t" : "s\t") + Uri.EscapeDataString(kv.Key) + "\t"
					+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(Host.prefsPath, l);
		}

		static T Get<T>(string key, T d) => Data.TryGetValue(key, out object v) && v is T t ? t : d;
		static void Set(string key, object v) { Data[key] = v; Save(); }

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
	}
}
