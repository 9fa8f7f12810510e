/*
 * Keeps one persistent manager that merges the hero, defender and monster unit lists and indexes
 * them by unit type idx for the static GetUnit lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Helpers;

public class JEUnitPrefabManager : MonoBehaviour {
	[ListPrefabs("DefenderPrefabs","Prefab_TD_Defender")]
	public bool loadAllDefenders;
	[ListPrefabs("ZombiePrefabs","Prefab_TD_Monster")]
	public bool loadAllMonsters;
	[ListPrefabs("HeroPrefabs","Prefab_TD_Hero")]
	public bool loadAllHeroes;

	public List<JETDUnit> allHeroUnits = new List<JETDUnit>();
	public List<JETDUnit> allDefenderUnits = new List<JETDUnit>();
	public List<JETDUnit> allZombieUnits = new List<JETDUnit>();

	/// <summary>
	/// Stores them only if needed.
	/// </summary>
	public List<JETDUnit> units = new List<JETDUnit>();									// avoid tons of ugly if statements
	public Dictionary<int,JETDUnit> unitDictionary = new Dictionary<int, JETDUnit>();
	
	static public JEUnitPrefabManager manager = null;

	void Awake() {
		// A later copy destroys its own object, so the first manager and its lists stay the ones
		// indexed.
		if (manager != null) {
			Destroy(this.gameObject);
			return;
		}
		this.transform.parent = null;
		manager = this;
		DontDestroyOnLoad(this.gameObject);

		units.AddRange( allHeroUnits);
		units.AddRange( allDefenderUnits);
		units.AddRange (allZombieUnits);
		foreach (JETDUnit unit in units) {
			if (!JEExtensions.IsEmpty( unit.unitType)) {
				// Dictionary.Add throws on a duplicate idx, which stops indexing the units that
				// follow.
				unitDictionary.Add(unit.unitType.idx, unit);
			}
		}
	}

	/// <summary>
	/// Returns null when no manager exists or no unit has that idx.
	/// </summary>
	static public JETDUnit GetUnit(JETag.JETagSimple unitType) {
        if (manager != null)         {
			JETDUnit unit = null;
			if (manager.unitDictionary.TryGetValue(unitType.idx, out unit)) {
				return unit;
			}
        }
        return null;
	}
}
