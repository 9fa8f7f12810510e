// Stand-in for the Unity engine (UnityEngine): the host's controls (not Unity API), the frame loop, Time, Input, Screen.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.StandIn {
	public static class Host {
		public static Vector3 mousePosition;
		public static List<Touch> touches = new List<Touch>();
		public static Quaternion gyroAttitude = Quaternion.identity;
		public static Vector3 gyroGravity, acceleration;
		public static int screenWidth = 800, screenHeight = 600;
		public static Vector2? guiClick;
		public static List<string> guiLog = new List<string>();
		public static List<string> levels = new List<string>(), loadedLevels = new List<string>(), openedUrls = new List<string>();
		public static List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		public static bool quitRequested;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int achievementsShown, signInRequests;
		public static string prefsPath;

		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> all = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static int building;
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		public static void SetMouseButton(int b, bool down) => SetKey(KeyCode.Mouse0 + b, down);
		public static void SetKey(KeyCode k, bool down) {
			if (!down) held.Remove(k);
			else if (held.Add(k)) pressed.Add(k);
		}
		public static void SetAxis(string name, float v) => axes[name] = v;

		public static void Reset() {
			foreach (Component c in all) { c.wasDestroyed = true; c.enableSent = false; }
			foreach (GameObject g in objects) g.wasDestroyed = true;
			all.Clear(); objects.Clear(); doomed.Clear();
			Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			mousePosition = acceleration = gyroGravity = Vector3.zero;
			gyroAttitude = Quaternion.identity;
			held.Clear(); pressed.Clear(); axes.Clear();
			touches = new List<Touch>();
			screenWidth = 800; screenHeight = 600;
			guiClick = null;
			guiLog = new List<string>();
			GUI.Begin();
			levels = new List<string>();
			loadedLevels = new List<string>();
			openedUrls = new List<string>();
			asyncLoads = new List<AsyncOperation>();
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			achievementsShown = signInRequests = 0;
			Application.pending = false;
			PlayerPrefs.data = null;
		}

		public static void Frame(float dt = 0.02f) {
			Time.unscaledDeltaTime = dt;
			// Any dt is taken as given; Unity caps deltaTime at Time.maximumDeltaTime.
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			foreach (AsyncOperation op in asyncLoads) {
				op.isDone = op.allowSceneActivation;
				op.progress = op.isDone ? 1 : 0.9f;
			}
			Component[] now = all.ToArray();
			foreach (Component c in now)
				if (c.enableSent && !c.startSent && c is MonoBehaviour) { c.startSent = true; Call(c, "Start"); }
			Pass(now, "Update");
			foreach (Component c in now) if (c.enableSent && c is Animation a) a.Tick(Time.deltaTime);
			Pass(now, "LateUpdate");
			guiLog.Clear();
			GUI.Begin();
			// OnGUI runs once per frame here; Unity calls it for every GUI event, at least layout
			// and repaint.
			Pass(now, "OnGUI");
			while (doomed.Count > 0) {
				Object[] d = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in d) Kill(o);
			}
			if (Application.pending) {
				Application.pending = false;
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && !g.keep) Kill(g);
			}
			pressed.Clear();
			guiClick = null;
			all.RemoveAll(c => c.wasDestroyed);
			objects.RemoveAll(g => g.wasDestroyed);
		}

		static void Pass(Component[] now, string msg) {
			foreach (Component c in now) if (c.enableSent && c.startSent) Call(c, msg);
		}

		internal static void Call(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour)) return;
			System.Type t = c.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m)) {
				for (System.Type b = t; m == null && b != typeof(MonoBehaviour); b = b.BaseType)
					foreach (MethodInfo x in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1) { m = x; break; }
				methods[(t, name)] = m;
			}
			if (m == null) return;
			// A throwing message stops the whole frame loop here; Unity logs the exception and
			// goes on with the other scripts.
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static void SyncTree(GameObject g) {
			foreach (Component c in g.comps.ToArray()) c.Sync();
			foreach (Transform k in g.transform.kids.ToArray()) SyncTree(k.gameObject);
		}

		static void Tree(GameObject g, List<GameObject> l) {
			l.Add(g);
			foreach (Transform k in g.transform.kids) Tree(k.gameObject, l);
		}

		internal static void Kill(Object o) {
			if (o.beingDestroyed || o.wasDestroyed) return;
			o.beingDestroyed = true;
			if (o is GameObject g) {
				var l = new List<GameObject>();
				Tree(g, l);
				foreach (GameObject x in l) x.beingDestroyed = true;
				foreach (GameObject x in l)
					foreach (Component c in x.comps.ToArray())
						if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
				foreach (GameObject x in l) {
					foreach (Component c in x.comps.ToArray()) {
						if (c.awakeSent && !c.wasDestroyed) Call(c, "OnDestroy");
						c.wasDestroyed = c.beingDestroyed = true;
					}
					x.wasDestroyed = true;
				}
				g.transform.p?.kids.Remove(g.transform);
			} else if (o is Component c) {
				// Destroying a Transform is silently ignored here; Unity refuses it and logs an
				// error.
				if (c is Transform) { c.beingDestroyed = false; return; }
				if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
				if (c.awakeSent) Call(c, "OnDestroy");
				c.owner.comps.Remove(c);
			}
			o.wasDestroyed = true;
		}
	}
}

namespace UnityEngine {
	using UnityEngine.StandIn;

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Input {
		public static Vector3 mousePosition => Host.mousePosition;
		public static bool GetMouseButtonDown(int button) => Host.pressed.Contains(KeyCode.Mouse0 + button);
		public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
		/// <summary>
		/// Returns the host-set value with no smoothing; Unity eases keyboard axes by their
		/// sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0;
		public static int touchCount => Host.touches.Count;
		public static Touch GetTouch(int index) => Host.touches[index];
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static Vector3 acceleration => Host.acceleration;
	}

	public class Gyroscope {
		public Quaternion attitude => Host.gyroAttitude;
		public Vector3 gravity => Host.gyroGravity;
	}

	public static class Screen {
		public static int width => Host.screenWidth;
		public static int height => Host.screenHeight;
		/// <summary>
		/// Only width is filled here; Unity also gives height and refresh rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = Host.screenWidth };
	}
}
