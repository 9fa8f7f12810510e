using UnityEngine;

// A tower-defence turret: MissileTurret with the stats JETurretUpgrade sets per level.
public class Turret : MissileTurret {
	public Globals.TargetType[] TargetTypes = new Globals.TargetType[0];
	public bool useZoneDamage;
	public float damage = 4.5f;
	public float sightRange = 10f;
	public OnTriggerInteraction onBirth;

	// On an upgrade: takes the targeting settings (copyState: the aim too).
	public void UseSettingsFrom(Turret other, bool copyState, bool useBirth) {
		if (other != null) {
			TargetTypes = other.TargetTypes;
			useZoneDamage = other.useZoneDamage;
			TriggerOnTag = other.TriggerOnTag;
			if (copyState) {
				if (pivot_Pan != null && other.pivot_Pan != null) pivot_Pan.rotation = other.pivot_Pan.rotation;
				if (pivot_Tilt != null && other.pivot_Tilt != null) pivot_Tilt.rotation = other.pivot_Tilt.rotation;
			}
		}
		if (useBirth) onBirth.Trigger();
	}
}
