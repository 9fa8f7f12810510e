/*
 * Awake registers the weapon by weaponType, so a later weapon of the same type overwrites the
 * entry. The weapon shows or hides its visuals and enables or disables its Weapon component.
 * Deactivating it also hides the zoom camera.
 */
using UnityEngine;

// An equippable sniper weapon, registered in GlobalStatistics.guiBinderWeapons under weaponType.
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
			get { return weapon.IsReloading; }
		}

		public void ShowVisuals() {
			visuals.SetActive(true);
		}

		public void HideVisuals() {
			visuals.SetActive(false);
		}
	}

	void Awake() {
		GlobalStatistics.guiBinderWeapons[weaponType] = this;
	}

	public void ShowVisuals() {
		visuals.SetActive(true);
	}

	public void HideVisuals() {
		visuals.SetActive(false);
	}

	public void WeaponActive() {
		weapon.enabled = true;
	}

	public void WeaponInActive() {
		weapon.enabled = false;
		zoomCamera.SetActive(false);
	}
}
