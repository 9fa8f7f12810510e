using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The project's helper and extension methods. The Safe... setters skip a null target or source.
/// </summary>
public static class JEExtensions
{
	static Dictionary<GameObject, Dictionary<System.Type, Component>> componentCache = new Dictionary<GameObject, Dictionary<System.Type, Component>>();

	public static float DistanceXZ(Vector3 a, Vector3 b)
	{
		float x = a.x - b.x;
		float z = a.z - b.z;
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

	public static void SafeSetSprite(this UISprite sprite, string spriteName)
	{
		if(sprite != null && spriteName != null) sprite.spriteName = spriteName;
	}

	/// <summary>
	/// Subscribes handler to the button; with unbindFirst an earlier subscription of it is removed,
	/// so binding again does not call it twice.
	/// </summary>
	public static void SafeBindButtonClicked(this ButtonClicked button, ButtonClicked.NotificationStatus handler, bool unbindFirst)
	{
		if(button == null || handler == null)
			return;
		if(unbindFirst) button.OnFullButtonClick -= handler;
		button.OnFullButtonClick += handler;
	}

	/// <summary>
	/// Right-pads with pad up to length characters; a longer string is returned unchanged.
	/// </summary>
	public static string ExtendWith(this string str, string pad, int length)
	{
		if(string.IsNullOrEmpty(pad))
			return str;
		while(str.Length < length)
			str += pad;
		return str;
	}

	public static void AddMissingClip(this Animation animation, AnimationClip clip)
	{
		if(animation == null || clip == null)
			return;
		if(animation[clip.name] == null) animation.AddClip(clip, clip.name);
	}

	/// <summary>
	/// The root-most ancestor of go (go itself when it has no parent).
	/// </summary>
	public static GameObject GetTopParent(this GameObject go)
	{
		if(go == null)
			return null;
		Transform t = go.transform;
		while(t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	/// <summary>
	/// GetComponentInChildren with a cache per object and type; destroyed entries are looked up again.
	/// </summary>
	public static T GetCachedComponentInChildren<T>(this GameObject go) where T : Component
	{
		if(go == null)
			return null;
		Dictionary<System.Type, Component> cache;
		if(!componentCache.TryGetValue(go, out cache))
		{
			if(componentCache.Count > 256)
				foreach(GameObject key in new List<GameObject>(componentCache.Keys))
					if(key == null) componentCache.Remove(key);
			cache = new Dictionary<System.Type, Component>();
			componentCache.Add(go, cache);
		}
		Component found;
		if(!cache.TryGetValue(typeof(T), out found) || found == null)
		{
			found = go.GetComponentInChildren<T>();
			cache[typeof(T)] = found;
		}
		return (T)found;
	}
}
