using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Applies the detail level to every registered object: reactions of that level are activated and
/// triggered, the others deactivated and reset. Objects added later get the current level at once.
/// </summary>
public static class JELevelOfDetailManager
{
	static List<JELevelOfDetailObject> objects = new List<JELevelOfDetailObject>();
	static bool hasLevel;
	static bool applied;
	static JELevelOfDetailObject.LODLevels level;

	public static void Add(JELevelOfDetailObject obj)
	{
		objects.RemoveAll(o => o == null);
		if(obj == null || objects.Contains(obj))
			return;
		objects.Add(obj);
		if(applied) Apply(obj);
	}

	public static void SetDetailLevel(JELevelOfDetailObject.LODLevels newLevel)
	{
		hasLevel = applied = true;
		level = newLevel;
		objects.RemoveAll(o => o == null);
		foreach(JELevelOfDetailObject obj in objects)
			Apply(obj);
	}

	/// <summary>
	/// Returns the current level; the argument only becomes the level if none is set yet (it is not
	/// applied).
	/// </summary>
	public static JELevelOfDetailObject.LODLevels GetSetLODLevel(JELevelOfDetailObject.LODLevels defaultLevel)
	{
		if(!hasLevel)
		{
			hasLevel = true;
			level = defaultLevel;
		}
		return level;
	}

	static void Apply(JELevelOfDetailObject obj)
	{
		foreach(JELevelOfDetailObject.LevelObjectOrTrigger r in obj.reactions)
		{
			if(r == null)
				continue;
			bool on = r.lodLevel == level;
			if(r.triggerObject != null) r.triggerObject.SetActive(on);
			if(on) r.onTrigger.Trigger();
			else r.onTrigger.ResetTrigger();
		}
	}
}
