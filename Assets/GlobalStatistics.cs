using System.Collections.Generic;
using Assets.Scripts.System.Level;

// Session-wide statistics: the current level, the levels known by their tags, the GUI's weapons.
public static class GlobalStatistics
{
	public class LevelStatistics
	{
		public float completionTime;
	}

	public class LevelList
	{
		public List<JELevelData.JELevelRelationData> levels = new List<JELevelData.JELevelRelationData>();

		// The level whose tagName is the tag's name, or null.
		public JELevelData.JELevelRelationData GetCurrentLevel(JETag.JETagSimple tag)
		{
			return levels.Find(l => l != null && l.tagName == tag.name);
		}
	}

	public static LevelStatistics CurrentLevel = new LevelStatistics();
	public static LevelList levelList = new LevelList();
	public static Dictionary<Globals.Weapons, SniperWeapon> guiBinderWeapons = new Dictionary<Globals.Weapons, SniperWeapon>();
}
