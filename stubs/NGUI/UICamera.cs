// Stand-in for NGUI (UICamera): the event state the scripts read
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public Vector2 pos;
		public Vector2 delta;
	}

	public static RaycastHit lastHit;
	/// <summary>
	/// Nothing in this stub fills this, unlike NGUI, whose UICamera sets it from input.
	/// </summary>
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	public static MouseOrTouch GetTouch(int id) {
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch)) {
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}
}
