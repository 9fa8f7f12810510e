using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base;
using Assets.Scripts.Health;

// The sniper's aim and fire. A click (mouse mode, while aiming) or the fire button fires the
// current weapon's bullet along the aim ray; hits are damaged by the weapon, lose power through
// each body, spawn impact effects, start damage over time, and a predicted kill on a counted
// target is followed by the bullet camera in slow motion (speed).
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

	public Camera aimCamera;
	public Camera bulletCamera;
	public float bulletCameraDistance = 1.5f;
	public float trackingSpeed = 0.2f;
	public float impactSpeed = 0.05f;
	public float penetrationLoss = 0.5f;
	public float minimumDamageModifier = 0.2f;
	public float shakeTime = 0.2f;
	public float shakeIntensity = 0.1f;
	public float speed = 1f;
	public int kills;

	List<JEDamageOverTime> damageOverTime = new List<JEDamageOverTime>();

	// The touch-mode fire button: CanFire shows or hides its readiness.
	[Serializable]
	public class FireButton {
		public ButtonClicked button;
		public OnTriggerInteraction onCanFire;
		public OnTriggerInteraction onCannotFire;
		public bool canFire;

		public void CanFire(bool can) {
			canFire = can;
			if (can) onCanFire.Trigger();
			else onCannotFire.Trigger();
		}
	}

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) instance = null;
	}

	void Start() {
		if (guiFireButton.button != null) guiFireButton.button.OnFullButtonClick += FireClicked;
	}

	void FireClicked(ButtonClicked sender, bool clicked) {
		Fire();
	}

	void Update() {
		if (enableAimClick) {
			enableAimClick = false;
			enableAim = true;
			hasBeenEnabled = true;
		}
		if (!useTouch && enableAim && Input.GetMouseButtonDown(0)) Fire();
		for (int i = damageOverTime.Count - 1; i >= 0; i--) {
			damageOverTime[i].Update(Time.deltaTime);
			if (!damageOverTime[i].Running) damageOverTime.RemoveAt(i);
		}
	}

	// Fires the current weapon along the aim ray (screen centre in touch mode, else the mouse).
	public SniperTravelBullet.Bullet Fire() {
		if (CurrentWeapon == null || CurrentWeapon.bullet == null) return null;
		Weapon w = CurrentWeapon.weapon;
		if (w != null && !w.Fire()) return null;
		Camera cam = aimCamera != null ? aimCamera : Camera.main;
		if (cam == null) return null;
		Vector3 aim = useTouch ? new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0) : Input.mousePosition;
		CurrentWeapon.bullet.SetOwner(this, CurrentWeapon);
		SniperCameraShake.Shake(shakeTime, shakeIntensity);
		return CurrentWeapon.bullet.FireBullet(cam.ScreenPointToRay(aim), 1f, DamageFactor, SniperTravelBullet.allowBulletTracking);
	}

	static float WeaponDamage(SniperTravelBullet.Bullet b) {
		return b.weapon != null && b.weapon.weapon != null ? b.weapon.weapon.Damage : 100f;
	}

	public bool CalculateKillFromBulletOnTarget(GameObject topParent, SniperTravelBullet.Bullet b) {
		HealthBase health = Globals.FindOnObject<HealthBase>(topParent);
		return health != null && !health.IsDead && health.CurrentHealth <= WeaponDamage(b) * b.damageModifier * b.factorNormalDamage;
	}

	public void TrackBullet(SniperTravelBullet.Bullet b) {
		if (speed > trackingSpeed) speed = trackingSpeed;
		if (bulletCamera == null || b.projectile == null) return;
		bulletCamera.gameObject.SetActive(true);
		Transform p = b.projectile.transform;
		bulletCamera.transform.position = p.position - b.ray.direction * bulletCameraDistance;
		bulletCamera.transform.LookAt(p.position);
	}

	public void TrackBulletFinished(SniperTravelBullet.Bullet b) {
		speed = 1f;
		if (bulletCamera != null) bulletCamera.gameObject.SetActive(false);
	}

	public void HitIminent() {
		speed = impactSpeed;
	}

	// Applies this frame's hits in order. Each body passed takes damage and costs the bullet
	// penetrationLoss of its power; anything without health, or too little power left, stops it.
	public bool OnBulletHit(RaycastHit[] hits, int hitCount, SniperTravelBullet.Bullet b, float damageModifier, out float newDamageModifier, ref bool detectedHitCount) {
		newDamageModifier = damageModifier;
		for (int i = 0; i < hitCount; i++) {
			RaycastHit hit = hits[i];
			GameObject obj = hit.collider.gameObject;
			JEMaterial material = obj.GetComponent<JEMaterial>();
			if (material != null) {
				material.onBulletImpact.Trigger();
				GameObject effect = b.owner != null ? b.owner.MaterialDictionary.GetImpact(material.material) : null;
				if (effect != null) JERecyclePool.Create(effect, hit.point, Quaternion.LookRotation(hit.normal));
			}
			GameObject top = obj.GetTopParent();
			HealthBase health = Globals.FindOnObject<HealthBase>(obj);
			if (health == null || health.IsDead) return false;
			if (top != null && top.GetComponentInChildren<SniperCountHit>() != null) detectedHitCount = true;
			health.Damage(WeaponDamage(b) * newDamageModifier * b.factorNormalDamage, b.action);
			if (health.IsDead) kills++;
			if (b.damageOverTime != null) {
				b.damageOverTime.Apply(health, material);
				if (!damageOverTime.Contains(b.damageOverTime)) damageOverTime.Add(b.damageOverTime);
			}
			if (b.stunTime > 0f) {
				JETDUnit unit = Globals.FindOnObject<JETDUnit>(obj);
				if (unit != null) unit.Stun(b.stunTransition, b.stunTime);
			}
			newDamageModifier *= penetrationLoss;
			if (newDamageModifier < minimumDamageModifier) return false;
		}
		return true;
	}
}
