using UnityEngine;

// A weapon's magazine and fire model, scaled by the recovery, reload and ammo factors.
public class Weapon : MonoBehaviour {
	public int maxBulletsInMag = 5;
	public float damage = 100f;
	public float fireInterval = 1f;
	public float reloadTime = 2f;
	public float ammoModifier = 1f;
	public float WeaponRecoveryFactor = 1f;
	public float ReloadSpeedFactor = 1f;
	public float DamageFactor = 1f;

	int shotsFired;
	float recovery;
	float reloading;

	public int internalMaxBullets {
		get { return Mathf.RoundToInt(maxBulletsInMag * ammoModifier); }
	}

	public bool IsReloading {
		get { return reloading > 0f; }
	}

	// Uses a bullet; false while recovering or reloading.
	public bool Fire() {
		if (IsReloading || recovery > 0f) return false;
		recovery = fireInterval / WeaponRecoveryFactor;
		if (++shotsFired >= internalMaxBullets) reloading = reloadTime / ReloadSpeedFactor;
		return true;
	}

	void Update() {
		recovery -= Time.deltaTime;
		if (IsReloading && (reloading -= Time.deltaTime) <= 0f) shotsFired = 0;
	}
}
