/*
 * Static helpers used across the game. They cover horizontal distance, emptiness tests,
 * null-tolerant NGUI label, sprite and button setup, string padding, clip registration, the
 * hierarchy root, and a cached child-component lookup. The cache is a static dictionary keyed by
 * GameObject, shared by every caller for the whole run.
 */
using UnityEngine;
using System.Collections.Generic;

// The project's helpers and extension methods; the Safe... ones skip a null target or source.
public static class JEExtensions
{
	static Dictionary<GameObject, Dictionary<System.Type, Component>> componentCache = new Dictionary<GameObject, Dictionary<System.Type, Component>>();

	public static float DistanceXZ(Vector3 a, Vector3 b)
	{
		float x = a.x - b.x;
		float z = a.z - b.z;
		// Ignores y, so only ground distance counts: (0,5,0) to (3,0,4) gives 5.
		return Mathf.Sqrt(x * x + z * z);
	}

	public static bool IsEmpty(Object obj)
	{
		return obj == null;
	}

	public static bool IsEmpty(JETag.JETagSimple tag)
	{
		return tag == null || tag.idx < 0;
	}

	public static void SafeSetText(this UILabel label, string text)
	{
		if(label != null) label.text = text;
	}

	public static void SafeSetUILabels(this UILabel[] labels, string text)
	{
		if(labels == null)
			return;
		foreach(UILabel label in labels)
			label.SafeSetText(text);
	}

	public static void SafeSetSprite(this UISprite sprite, UISprite source)
	{
		if(sprite == null || source == null)
			return;
		sprite.atlas = source.atlas;
		sprite.spriteName = source.spriteName;
	}

	// With unbindFirst an earlier binding of handler is removed, so it is never called twice.
	public static void SafeBindButtonClicked(this ButtonClicked button, ButtonClicked.NotificationStatus handler, bool unbindFirst)
	{
		if(button == null || handler == null)
			return;
		if(unbindFirst) button.OnFullButtonClick -= handler;
		button.OnFullButtonClick += handler;
	}

	// Right-pads with pad up to length characters.
	public static string ExtendWith(this string str, string pad, int length)
	{
		if(string.IsNullOrEmpty(pad))
			return str;
		// Whole pad strings are appended, so a longer pad can overshoot: "ab" padded with "--" to
		// length 5 gives "ab----".
		while(str.Length < length)
			str += pad;
		return str;
	}

	public static void AddMissingClip(this Animation animation, AnimationClip clip)
	{
		if(animation == null || clip == null)
			return;
		// A clip is added only when no state of that name exists, so an existing state of the same
		// name is never replaced.
		if(animation[clip.name] == null) animation.AddClip(clip, clip.name);
	}

	public static GameObject GetTopParent(this GameObject go)
	{
		if(go == null)
			return null;
		Transform t = go.transform;
		while(t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	// GetComponentInChildren cached per object and type; destroyed entries are dropped.
	public static T GetCachedComponentInChildren<T>(this GameObject go) where T : Component
	{
		if(go == null)
			return null;
		Dictionary<System.Type, Component> cache;
		if(!componentCache.TryGetValue(go, out cache))
		{
			// Past 256 entries, keys whose objects were destroyed (they compare equal to null in
			// Unity) are purged. The keys are copied into a list first so that removal does not
			// break the enumeration.
			if(componentCache.Count > 256)
				foreach(GameObject key in new List<GameObject>(componentCache.Keys))
					if(key == null) componentCache.Remove(key);
			cache = new Dictionary<System.Type, Component>();
			componentCache.Add(go, cache);
		}
		Component found;
		// A cached component that has since been destroyed compares equal to null and is looked up
		// again. A cached null result is also retried on every call.
		if(!cache.TryGetValue(typeof(T), out found) || found == null)
		{
			found = go.GetComponentInChildren<T>();
			cache[typeof(T)] = found;
		}
		return (T)found;
	}
}
