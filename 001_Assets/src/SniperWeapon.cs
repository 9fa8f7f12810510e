using UnityEngine;

// One equippable sniper weapon: its model, scope camera, HUD part, bullets and fire model. It
// registers itself in GlobalStatistics.guiBinderWeapons under weaponType; a missing fire model
// or HUD part is added.
public class SniperWeapon : MonoBehaviour {
	public Globals.Weapons weaponType;
	public Weapon weapon;
	public SniperTravelBullet bullet;
	public GameObject zoomCamera;
	public GameObject visuals;
	public WeaponGUI guiInteraction;

	// The weapon's HUD part (ammo, reload display).
	public class WeaponGUI : MonoBehaviour {
		public Weapon weapon;
		public GameObject visuals;

		public bool IsReloading {
			get { return weapon != null && weapon.IsReloading; }
		}

		public void ShowVisuals() {
			if (visuals != null) visuals.SetActive(true);
		}

		public void HideVisuals() {
			if (visuals != null) visuals.SetActive(false);
		}
	}

	void Awake() {
		if (weapon == null) weapon = GetComponent<Weapon>();
		if (weapon == null) weapon = gameObject.AddComponent<Weapon>();
		if (guiInteraction == null) guiInteraction = GetComponent<WeaponGUI>();
		if (guiInteraction == null) guiInteraction = gameObject.AddComponent<WeaponGUI>();
		if (guiInteraction.weapon == null) guiInteraction.weapon = weapon;
		if (weaponType != Globals.Weapons.NONE) GlobalStatistics.guiBinderWeapons[weaponType] = this;
	}

	void OnDestroy() {
		SniperWeapon registered;
		if (GlobalStatistics.guiBinderWeapons.TryGetValue(weaponType, out registered) && registered == this) {
			GlobalStatistics.guiBinderWeapons.Remove(weaponType);
		}
	}

	public void ShowVisuals() {
		if (visuals != null) visuals.SetActive(true);
	}

	public void HideVisuals() {
		if (visuals != null) visuals.SetActive(false);
	}

	public void WeaponActive() {
		if (weapon != null) weapon.enabled = true;
	}

	public void WeaponInActive() {
		if (weapon != null) weapon.enabled = false;
		if (zoomCamera != null) zoomCamera.SetActive(false);
	}
}
