using System.Collections.Generic;
using UnityEngine;

// Spawn-group lists shared by several spawn systems. Each system that uses it connects itself;
// the main systems then wait for the others to finish (JETDSpawnSystem.connectedSystems).
public class JETDSpawnGroupWave : MonoBehaviour {
	public List<JETDSpawnSystem.SpawnGroupList> spawnGroupList = new List<JETDSpawnSystem.SpawnGroupList>();

	List<JETDSpawnSystem> systems = new List<JETDSpawnSystem>();

	public void SetConnected(JETDSpawnSystem system) {
		systems.RemoveAll(s => s == null);
		if (system == null || systems.Contains(system)) return;
		systems.Add(system);
		foreach (JETDSpawnSystem main in systems) {
			if (!main.mainSystem) continue;
			foreach (JETDSpawnSystem other in systems) {
				if (other != main && !Connected(main, other)) main.connectedSystems.Add(other);
			}
		}
	}

	static bool Connected(JETDSpawnSystem main, JETDSpawnSystem other) {
		for (int i = 0; i < main.connectedSystems.size; i++) {
			if (main.connectedSystems[i] == other) return true;
		}
		return false;
	}
}
