using System;
using UnityEngine;

// A HUD weapon slot (0-2), registered in SniperWeaponSwitcher.weaponSlotsUsed.
public class JEHUDWeaponSlot : MonoBehaviour {
	public Globals.Weapons autoBoundWeapon;
	public int weaponSlot;
	public BoundWeapon autoBoundWeaponObject = new BoundWeapon();

	[Serializable]
	public class BoundWeapon {
		public ButtonClicked buttonClicked;
		public OnTriggerInteraction Active;
		public OnTriggerInteraction DeActivate;
	}

	void Awake() {
		SniperWeaponSwitcher.weaponSlotsUsed[weaponSlot] = this;
	}

	// Without a button (set or in its children) the slot stays unbound (null).
	public void WeaponSlotBind() {
		if (autoBoundWeaponObject.buttonClicked == null) autoBoundWeaponObject.buttonClicked = GetComponentInChildren<ButtonClicked>();
		if (autoBoundWeaponObject.buttonClicked == null) autoBoundWeaponObject = null;
	}
}
