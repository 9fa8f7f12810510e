// Stand-in for the Unity engine (UnityEngine): Application, levels, Social, Resources, Gizmos, WWW, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine {
	public static class Application {
		internal static bool pending;
		/// <summary>
		/// Fixed in this stub; Unity reports the real run mode.
		/// </summary>
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability => Host.internetReachability;
		public static int levelCount => Host.levels.Count;

		public static void OpenURL(string url) => Host.openedUrls.Add(url);
		public static void Quit() => Host.quitRequested = true;

		public static void LoadLevel(int index) {
			if (index >= 0 && index < Host.levels.Count) LoadLevel(Host.levels[index]);
			else Debug.LogError("Level " + index + " couldn't be loaded");
		}
		/// <summary>
		/// Only records the name and flags the load; at frame end, root objects not kept are
		/// destroyed and no scene is read, unlike Unity.
		/// </summary>
		public static void LoadLevel(string name) {
			Host.loadedLevels.Add(name);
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
			/// <summary>
			/// Always fails at once here; Unity signs in through the platform.
			/// </summary>
			public void Authenticate(Action<bool> callback) { Host.signInRequests++; callback(false); }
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
		internal static Dictionary<string, int> data;

		static Dictionary<string, int> Data {
			get {
				if (data != null) return data;
				data = new Dictionary<string, int>();
				if (Host.prefsPath != null && File.Exists(Host.prefsPath))
					foreach (string line in File.ReadAllLines(Host.prefsPath)) {
						string[] p = line.Split('\t');
						if (p.Length == 2) data[Uri.UnescapeDataString(p[0])] = int.Parse(p[1], CultureInfo.InvariantCulture);
					}
				return data;
			}
		}

		public static void Save() {
			if (Host.prefsPath == null) return;
			var l = new List<string>();
			foreach (KeyValuePair<string, int> kv in Data)
				l.Add(Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(Host.prefsPath, l);
		}

		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// Writes the file on every SetInt; Unity writes on Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
	}
}
