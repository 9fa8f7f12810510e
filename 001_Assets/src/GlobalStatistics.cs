using System.Collections.Generic;
using Assets.Scripts.System.Level;

/// <summary>
/// Session-wide statistics and registries: the current level's statistics, the levels known by
/// their tags and the weapons bound to the GUI.
/// </summary>
public static class GlobalStatistics
{
	public class LevelStatistics
	{
		public float completionTime;
	}

	public class LevelList
	{
		public List<JELevelData.JELevelRelationData> levels = new List<JELevelData.JELevelRelationData>();

		/// <summary>
		/// The level whose tagName is the tag's name, or null.
		/// </summary>
		public JELevelData.JELevelRelationData GetCurrentLevel(JETag.JETagSimple tag)
		{
			if(tag == null)
				return null;
			return levels.Find(l => l != null && l.tagName == tag.name);
		}
	}

	public static LevelStatistics CurrentLevel = new LevelStatistics();
	public static LevelList levelList = new LevelList();
	public static Dictionary<Globals.Weapons, SniperWeapon> guiBinderWeapons = new Dictionary<Globals.Weapons, SniperWeapon>();
}
