using System.Collections.Generic;
using UnityEngine;

// Spawn-group lists shared by spawn systems; main systems wait for the others connected to it.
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
				if (other != main && main.connectedSystems.IndexOf(other) < 0) main.connectedSystems.Add(other);
			}
		}
	}
}