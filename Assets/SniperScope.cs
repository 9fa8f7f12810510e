/*
 * Fires the current sniper weapon when the bound fire button is clicked, and answers the bullet's
 * callbacks: kill prediction, bullet camera placement, slow-down near impact, and damage per hit.
 * Damage-over-time effects started by hits are ticked every frame and dropped once Tick returns
 * false. enableAimClick is a one-frame request that switches aiming on.
 */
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
		// A null button is skipped, and no earlier binding is removed.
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
		SniperWeapon weapon = CurrentWeapon;
		// Firing needs canFire, a weapon, and the weapon's own Fire to succeed. The bullet leaves
		// along this transform's forward axis.
		if (!guiFireButton.canFire || weapon == null || !weapon.weapon.Fire()) return;
		weapon.bullet.SetOwner(this, weapon);
		weapon.bullet.FireBullet(new Ray(transform.position, transform.forward), 1f, weapon.weapon.DamageFactor, bulletCamera != null);
	}

	static float Damage(SniperTravelBullet.Bullet bullet, float modifier) {
		// Example: weapon damage 100, modifier 0.5 and factor 1 give 50.
		return bullet.weapon.weapon.damage * modifier * bullet.factorNormalDamage;
	}

	public bool CalculateKillFromBulletOnTarget(GameObject topParent, SniperTravelBullet.Bullet bullet) {
		HealthBase health = Globals.FindOnObject<HealthBase>(topParent);
		// Predicts a kill when this hit would remove all remaining health.
		return health != null && !health.IsDead && health.CurrentHealth <= Damage(bullet, bullet.damageModifier);
	}

	public void TrackBullet(SniperTravelBullet.Bullet bullet) {
		Vector3 p = bullet.projectile.transform.position;
		bulletCamera.gameObject.SetActive(true);
		// Places the camera 2 units behind the projectile along its flight direction, looking at
		// it.
		bulletCamera.transform.position = p - bullet.ray.direction.normalized * 2f;
		bulletCamera.transform.LookAt(p);
	}

	public void TrackBulletFinished(SniperTravelBullet.Bullet bullet) {
		speed = 1f;
		bulletCamera.gameObject.SetActive(false);
	}

	public void HitIminent() {
		speed = impactSpeed;
	}

	// Damages each body hit, halving the power after each; false stops the bullet.
	public bool OnBulletHit(RaycastHit[] hits, int hitCount, SniperTravelBullet.Bullet bullet, float damageModifier, out float newDamageModifier, ref bool detectedHitCount) {
		newDamageModifier = damageModifier;
		for (int i = 0; i < hitCount; i++) {
			GameObject hitObject = hits[i].collider.gameObject;
			HealthBase health = Globals.FindOnObject<HealthBase>(hitObject);
			// A body without a HealthBase stops the bullet at that point.
			if (health == null) return false;
			detectedHitCount |= hitObject.GetTopParent().GetCachedComponentInChildren<SniperCountHit>() != null;
			health.Damage(Damage(bullet, newDamageModifier));
			JEMaterial material = hitObject.GetComponent<JEMaterial>();
			// A shared effect is added to the ticking list once, however many targets it enrols.
			if (bullet.damageOverTime != null && material != null && bullet.damageOverTime.Apply(health, material.material) && !damageOverTime.Contains(bullet.damageOverTime)) {
				damageOverTime.Add(bullet.damageOverTime);
			}
			// Reaching the tracked hit's collider stops the bullet there.
			if (bullet.trackBullet && hits[i].collider == bullet.trackHit.collider) return false;
			// Each body passed through halves the next hit: 100, then 50, then 25.
			newDamageModifier *= 0.5f;
		}
		return true;
	}
}
