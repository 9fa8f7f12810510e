using System;
using UnityEngine;

// A HUD weapon slot (0-2): it registers in SniperWeaponSwitcher.weaponSlotsUsed and binds the
// button of autoBoundWeapon.
public class JEHUDWeaponSlot : MonoBehaviour {
	public Globals.Weapons autoBoundWeapon;
	public int weaponSlot;
	public BoundWeapon autoBoundWeaponObject;

	[Serializable]
	public class BoundWeapon {
		public ButtonClicked buttonClicked;
		public OnTriggerInteraction Active;
		public OnTriggerInteraction DeActivate;
	}

	void Awake() {
		SniperWeaponSwitcher.weaponSlotsUsed[weaponSlot] = this;
	}

	void OnDestroy() {
		if (SniperWeaponSwitcher.weaponSlotsUsed[weaponSlot] == this) SniperWeaponSwitcher.weaponSlotsUsed[weaponSlot] = null;
	}

	// Finds the slot's button among its children when none is set; without one the slot stays
	// unbound (null).
	public void WeaponSlotBind() {
		if (autoBoundWeaponObject != null && autoBoundWeaponObject.buttonClicked != null) return;
		ButtonClicked button = GetComponentInChildren<ButtonClicked>();
		if (button == null) {
			autoBoundWeaponObject = null;
			return;
		}
		if (autoBoundWeaponObject == null) autoBoundWeaponObject = new BoundWeapon();
		autoBoundWeaponObject.buttonClicked = button;
	}
}
