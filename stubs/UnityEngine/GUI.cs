// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (clicks and drawn text come from/go to the host).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine {
	public static class GUI {
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;

		internal static void Begin() {
			groups.Clear();
			offset = Vector2.zero;
			matrix = Matrix4x4.identity;
			color = Color.white;
		}

		public static bool Button(Rect position, string text) {
			Host.guiLog.Add(text);
			if (!Host.guiClick.HasValue) return false;
			Vector2 c = Host.guiClick.Value;
			Vector3 q = matrix.inverse.MultiplyPoint3x4(new Vector3(c.x, c.y, 0));
			// A click is only a host-set point, consumed on a hit; Unity answers to real mouse
			// events.
			if (!position.Contains(new Vector2(q.x - offset.x, q.y - offset.y))) return false;
			Host.guiClick = null;
			return true;
		}
		public static void Box(Rect position, string text) => Host.guiLog.Add(text);
		public static void Label(Rect position, string text) => Host.guiLog.Add(text);

		public static void BeginGroup(Rect position) {
			groups.Push(offset);
			offset += new Vector2(position.x, position.y);
		}
		public static void EndGroup() => offset = groups.Count > 0 ? groups.Pop() : Vector2.zero;
	}

	public static class GUILayout {
		public static void Label(string text) => Host.guiLog.Add(text);
	}
}
