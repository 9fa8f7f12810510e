using UnityEngine;
using System.Collections.Generic;

// Applies the detail level to the registered objects: only that level's reactions are on.
public static class JELevelOfDetailManager
{
	static List<JELevelOfDetailObject> objects = new List<JELevelOfDetailObject>();
	static bool hasLevel;
	static JELevelOfDetailObject.LODLevels level;

	public static void Add(JELevelOfDetailObject obj)
	{
		objects.RemoveAll(o => o == null);
		if(obj == null || objects.Contains(obj))
			return;
		objects.Add(obj);
		if(hasLevel) Apply(obj);
	}

	public static void SetDetailLevel(JELevelOfDetailObject.LODLevels newLevel)
	{
		hasLevel = true;
		level = newLevel;
		objects.RemoveAll(o => o == null);
		foreach(JELevelOfDetailObject obj in objects)
			Apply(obj);
	}

	// Returns the current level, or the argument while none is set; nothing is set or applied.
	public static JELevelOfDetailObject.LODLevels GetSetLODLevel(JELevelOfDetailObject.LODLevels defaultLevel)
	{
		return hasLevel ? level : defaultLevel;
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
