using UnityEngine;

// A weapon's magazine and fire model. The magazine holds maxBulletsInMag scaled by ammoModifier;
// a shot waits fireInterval / WeaponRecoveryFactor, a reload reloadTime / ReloadSpeedFactor, and
// hits for damage * DamageFactor. attackInfo, when set, supplies the base stats.
public class Weapon : MonoBehaviour {
	public JESniperWeaponAttackInfo attackInfo;
	public int maxBulletsInMag = 5;
	public float damage = 100f;
	public float fireInterval = 1f;
	public float reloadTime = 2f;

	public float ammoModifier = 1f;
	public float WeaponRecoveryFactor = 1f;
	public float ReloadSpeedFactor = 1f;
	public float DamageFactor = 1f;

	public int bulletsInMag;
	float recovery;
	float reloading;

	public int internalMaxBullets {
		get { return Mathf.Max(1, (int)(maxBulletsInMag * ammoModifier + 0.5f)); }
	}

	public bool IsReloading {
		get { return reloading > 0f; }
	}

	public bool CanFire {
		get { return !IsReloading && recovery <= 0f && bulletsInMag > 0; }
	}

	public float Damage {
		get { return damage * DamageFactor; }
	}

	void Awake() {
		if (attackInfo != null) {
			damage = attackInfo.damage;
			if (attackInfo.clipSize > 0) maxBulletsInMag = attackInfo.clipSize;
			if (attackInfo.fireRate > 0f) fireInterval = 1f / attackInfo.fireRate;
			if (attackInfo.reload > 0f) reloadTime = attackInfo.reload;
		}
		bulletsInMag = internalMaxBullets;
	}

	// Uses a bullet; false when the weapon cannot fire now. An empty magazine starts a reload.
	public bool Fire() {
		if (!CanFire) return false;
		bulletsInMag--;
		recovery = fireInterval / Mathf.Max(WeaponRecoveryFactor, 0.01f);
		if (bulletsInMag <= 0) Reload();
		return true;
	}

	public void Reload() {
		if (!IsReloading) reloading = reloadTime / Mathf.Max(ReloadSpeedFactor, 0.01f);
	}

	void Update() {
		recovery -= Time.deltaTime;
		if (reloading > 0f) {
			reloading -= Time.deltaTime;
			if (reloading <= 0f) bulletsInMag = internalMaxBullets;
		}
	}
}
