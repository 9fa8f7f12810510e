using UnityEngine;
using System.Collections.Generic;

// Applies the detail level to the registered objects: only that level's reactions are on.
public static class JELevelOfDetailManager
{
	static List<JELevelOfDetailObject> objects = new List<JELevelOfDetailObject>();
	static bool hasLevel;
	static JELevelOfDetailObject.LODLevels level;

	public static void Add(JELevelOfDetailObject lodObject)
	{
		objects.RemoveAll(o => o == null);
		if(lodObject == null || objects.Contains(lodObject))
			return;
		objects.Add(lodObject);
		if(hasLevel) Apply(lodObject);
	}

	public static void SetDetailLevel(JELevelOfDetailObject.LODLevels newLevel)
	{
		hasLevel = true;
		level = newLevel;
		objects.RemoveAll(o => o == null);
		foreach(JELevelOfDetailObject lodObject in objects)
			Apply(lodObject);
	}

	// Returns the current level, or the argument while none is set; nothing is set or applied.
	public static JELevelOfDetailObject.LODLevels GetSetLODLevel(JELevelOfDetailObject.LODLevels defaultLevel)
	{
		return hasLevel ? level : defaultLevel;
	}

	static void Apply(JELevelOfDetailObject lodObject)
	{
		foreach(JELevelOfDetailObject.LevelObjectOrTrigger reaction in lodObject.reactions)
		{
			if(reaction == null)
				continue;
			bool on = reaction.lodLevel == level;
			if(reaction.triggerObject != null) reaction.triggerObject.SetActive(on);
			if(on) reaction.onTrigger.Trigger();
			else reaction.onTrigger.ResetTrigger();
		}
	}
}
