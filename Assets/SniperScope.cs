using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base;
using Assets.Scripts.Health;

// The sniper's aim and fire; a predicted kill is followed by the bullet camera, slowed near impact.
public class SniperScope : MonoBehaviour {
	public static SniperScope instance;

	public bool useTouch;
	public bool enableAim;
	public bool hasBeenEnabled;
	public bool enableAimClick;
	public int ammoLevel;
	public FireButton guiFireButton = new FireButton();
	public SniperWeapon CurrentWeapon;
	public float WeaponRecoveryFactor = 1f;
	public float ReloadSpeedFactor = 1f;
	public float DamageFactor = 1f;

	public Camera bulletCamera;
	public float impactSpeed = 0.25f;
	public float speed = 1f;

	List<JEDamageOverTime> damageOverTime = new List<JEDamageOverTime>();

	[Serializable]
	public class FireButton {
		public ButtonClicked button;
		public bool canFire;

		public void CanFire(bool can) {
			canFire = can;
		}
	}

	void Awake() {
		instance = this;
	}

	void Start() {
		guiFireButton.button.SafeBindButtonClicked(Fire, false);
	}

	void Update() {
		if (enableAimClick) {
			enableAimClick = false;
			enableAim = hasBeenEnabled = true;
		}
		damageOverTime.RemoveAll(d => !d.Tick(Time.deltaTime));
	}

	void Fire(ButtonClicked sender, bool clicked) {
		SniperWeapon w = CurrentWeapon;
		if (!guiFireButton.canFire || w == null || !w.weapon.Fire()) return;
		w.bullet.SetOwner(this, w);
		w.bullet.FireBullet(new Ray(transform.position, transform.forward), 1f, w.weapon.DamageFactor, bulletCamera != null);
	}

	static float Damage(SniperTravelBullet.Bullet b, float modifier) {
		return b.weapon.weapon.damage * modifier * b.factorNormalDamage;
	}

	public bool CalculateKillFromBulletOnTarget(GameObject topParent, SniperTravelBullet.Bullet b) {
		HealthBase health = Globals.FindOnObject<HealthBase>(topParent);
		return health != null && !health.IsDead && health.CurrentHealth <= Damage(b, b.damageModifier);
	}

	public void TrackBullet(SniperTravelBullet.Bullet b) {
		Vector3 p = b.projectile.transform.position;
		bulletCamera.gameObject.SetActive(true);
		bulletCamera.transform.position = p - b.ray.direction.normalized * 2f;
		bulletCamera.transform.LookAt(p);
	}

	public void TrackBulletFinished(SniperTravelBullet.Bullet b) {
		speed = 1f;
		bulletCamera.gameObject.SetActive(false);
	}

	public void HitIminent() {
		speed = impactSpeed;
	}

	// Damages each body hit, halving the power after each; false stops the bullet.
	public bool OnBulletHit(RaycastHit[] hits, int hitCount, SniperTravelBullet.Bullet b, float damageModifier, out float newDamageModifier, ref bool detectedHitCount) {
		newDamageModifier = damageModifier;
		for (int i = 0; i < hitCount; i++) {
			GameObject obj = hits[i].collider.gameObject;
			HealthBase health = Globals.FindOnObject<HealthBase>(obj);
			if (health == null) return false;
			detectedHitCount |= obj.GetTopParent().GetCachedComponentInChildren<SniperCountHit>() != null;
			health.Damage(Damage(b, newDamageModifier));
			JEMaterial material = obj.GetComponent<JEMaterial>();
			if (b.damageOverTime != null && material != null && b.damageOverTime.Apply(health, material.material) && !damageOverTime.Contains(b.damageOverTime)) {
				damageOverTime.Add(b.damageOverTime);
			}
			if (b.trackBullet && hits[i].collider == b.trackHit.collider) return false;
			newDamageModifier *= 0.5f;
		}
		return true;
	}
}
