// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine {
	public class Object {
		static int ids;
		int id = ++ids;
		string objName;
		internal bool wasDestroyed, beingDestroyed;

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;

		public static bool operator ==(Object a, Object b) =>
			b is null ? a is null || a.wasDestroyed : a is null ? b.wasDestroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.wasDestroyed;
		public override bool Equals(object o) => o is Object x ? this == x : o == null && wasDestroyed;
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }
		/// <summary>
		/// Any GameObject is marked here, a child included, unlike Unity, which only keeps root
		/// objects and warns for the others.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g) g.keep = true;
		}

		public static Object Instantiate(Object original) => Clone(original, false, Vector3.zero, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Clone(original, true, position, rotation);

		static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot) {
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src is null) {
				// Anything that is not a GameObject or Component is copied field by field, so a
				// List or array it holds is shared with the original, unlike Unity, which gives
				// the clone its own copies of serialized fields.
				var c = (Object)o.MemberwiseClone();
				c.id = ++ids;
				c.name = o.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			GameObject root;
			Host.building++;
			try {
				root = Copy(src, null, map, made);
				foreach (Component s in made) Ser.Copy(s, map[s], typeof(Component), map, 0);
				foreach (Component s in made) ((Component)map[s]).Cloned();
			} finally { Host.building--; }
			root.name = src.name + "(Clone)";
			root.transform.position = place ? pos : src.transform.position;
			root.transform.rotation = place ? rot : src.transform.rotation;
			Host.SyncTree(root);
			return map[o];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			Transform st = s.transform, t = g.transform;
			map[s] = g;
			map[st] = t;
			if (parent != null) { t.p = parent; parent.kids.Add(t); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in s.comps)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
					made.Add(c);
				}
			foreach (Transform k in st.kids) Copy(k.gameObject, t, map, made);
			return g;
		}
	}

	// Unity's serialization rules: what Instantiate copies and what a scene object never leaves null.
	static class Ser {
		static readonly Assembly engine = typeof(Object).Assembly;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

		static bool IsType(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray ? t.GetArrayRank() == 1 && IsType(t.GetElementType())
			: t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && IsType(t.GetGenericArguments()[0]) : IsClass(t));

		static IEnumerable<FieldInfo> Fields(Type t, Type stop) {
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (t.Assembly == engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsType(f.FieldType)))
						yield return f;
		}

		static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		internal static void Copy(object s, object d, Type stop, Dictionary<Object, Object> map, int depth) {
			foreach (FieldInfo f in Fields(s.GetType(), stop)) f.SetValue(d, Value(f.GetValue(s), map, depth));
		}

		static object Value(object v, Dictionary<Object, Object> map, int depth) {
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Type t = v.GetType();
			if (v is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Value(e, map, depth));
				return l;
			}
			if (!IsClass(t) || depth > 6) return v;
			object c = New(t);
			Copy(v, c, typeof(object), map, depth + 1);
			return c;
		}

		internal static void Fill(object o, Type stop, int depth) {
			foreach (FieldInfo f in Fields(o.GetType(), stop)) {
				Type t = f.FieldType;
				if (f.DeclaringType.Assembly == engine || typeof(Object).IsAssignableFrom(t)) continue;
				object v = f.GetValue(o);
				if (v == null) {
					v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
						: depth < 7 && (t.IsGenericType || IsClass(t)) ? New(t) : null;
					f.SetValue(o, v);
				}
				if (v != null && IsClass(v.GetType())) Fill(v, typeof(object), depth + 1);
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			Attach(tr = new Transform());
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.p == null || tr.p.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Host.SyncTree(this);
		}

		internal void Attach(Component c) {
			c.owner = this;
			comps.Add(c);
			Host.all.Add(c);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour) Ser.Fill(c, typeof(Component), 0);
			c.Sync();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		public T GetComponentInChildren<T>() {
			if (!activeInHierarchy) return default(T);
			T r = GetComponent<T>();
			if (r != null) return r;
			foreach (Transform k in tr.kids)
				if ((r = k.gameObject.GetComponentInChildren<T>()) != null) return r;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool all) {
			if (!all && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T t) l.Add(t);
			foreach (Transform k in tr.kids) k.gameObject.Collect(l, all);
		}

		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			foreach (Component c in comps.ToArray()) if (!c.wasDestroyed) Host.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool awakeSent, enableSent, startSent;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

		internal virtual void Cloned() { }

		internal void Sync() {
			if (Host.building > 0 || beingDestroyed || owner.beingDestroyed) return;
			bool act = owner.activeInHierarchy;
			if (act && !awakeSent) {
				awakeSent = true;
				Host.Call(this, "Awake");
				if (beingDestroyed || owner.beingDestroyed) return;
				act = owner.activeInHierarchy;
			}
			bool want = act && (!(this is Behaviour b) || b.enabled);
			if (want == enableSent) return;
			enableSent = want;
			Host.Call(this, want ? "OnEnable" : "OnDisable");
		}
	}

	public class Behaviour : Component {
		bool en = true;
		public bool enabled {
			get => en;
			set { if (en == value) return; en = value; if (owner != null) Sync(); }
		}
	}

	public class MonoBehaviour : Behaviour { }
}
