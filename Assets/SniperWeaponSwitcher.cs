/*
 * Manages selection among weapon slots held in static arrays shared by all instances. Start
 * connects each auto-bound slot's button to ClickStatus and, without touch input, assigns keys to
 * the first two slots. Update keeps those keys applied, selects slot 0's button until a selection
 * succeeds, and shows or hides the fire button when aiming changes. ClickStatus activates the
 * clicked slot through UpdateWeaponWithSkills and resets the others through ResetStatus.
 */
using UnityEngine;
using System.Collections.Generic;

public class SniperWeaponSwitcher : MonoBehaviour {
	/// <summary>
	/// Indexed by each slot's weaponSlot value. Awake clears it so buttons from an earlier instance
	/// are not kept.
	/// </summary>
	[HideInInspector] public static ButtonClicked[] weaponButtonSelection = new ButtonClicked[3] ;
	public OnTriggerInteraction fireButtonVisible;
	public OnTriggerInteraction fireButtonHidden;
	private bool firstEnabled = false;
	/// <summary>
	/// -1 means no slot has been selected yet.
	/// </summary>
	private int  selectedItem = -1;
	public List<KeyCode> keys = new List<KeyCode>{KeyCode.A, KeyCode.S};
	public bool aimButtonDefaultState = true;
	
	public static JEHUDWeaponSlot[] weaponSlotsUsed = new JEHUDWeaponSlot[3];

	void Awake ()
	{
		weaponButtonSelection[0] = null;
		weaponButtonSelection[1] = null;
		weaponButtonSelection[2] = null;
		weaponSwitcher = this;
	}

	void Start () {
		for(var i=0;i<weaponSlotsUsed.Length;++i)
		{
			var slot = weaponSlotsUsed[i];

			if(slot != null)
			{
				if(slot.autoBoundWeapon != Globals.Weapons.NONE)
				{
					slot.WeaponSlotBind();
					
					if(slot.autoBoundWeaponObject != null)
					{
						// bind to our internal table weapon switching, then let the weapon switcher handle the events
						slot.autoBoundWeaponObject.buttonClicked.OnFullButtonClick+= ClickStatus;
						
						// The button is stored by weaponSlot, but keys are chosen by array
						// position i. Only positions 0 and 1 get a key, so keys needs at least two
						// entries.
						weaponButtonSelection[slot.weaponSlot] = slot.autoBoundWeaponObject.buttonClicked;
						
						if(!SniperScope.instance.useTouch && i<2)
							weaponButtonSelection[slot.weaponSlot].clickTrigger = keys[i];
					}
				}
			}
		}
	}
	
	void Update () {
		if(JEEnginePause.SystemPaused)
			return;
		
		// aim-based weapons fire status
		
		if(!SniperScope.instance.useTouch)
		{
			for(var i=0;i<weaponSlotsUsed.Length;++i)
			{
				var slot = weaponSlotsUsed[i];

				if(slot != null && slot.autoBoundWeapon != Globals.Weapons.NONE)
				{
					if(slot.autoBoundWeaponObject != null)
					{
						if(!SniperScope.instance.useTouch && i<2)
							weaponButtonSelection[slot.weaponSlot].clickTrigger = keys[i];
					}
				}
			}
		}
		
		// default-select a weapon when the session starts
		if(!firstEnabled)
		{
			// Runs every frame until UpdateWeaponWithSkills sets firstEnabled.
			ClickStatus(weaponButtonSelection[0], true);
		}
		
		// Fires a trigger only when enableAim changes, then stores the new state.
		if(aimButtonDefaultState != SniperScope.instance.enableAim)
		{
			if(!SniperScope.instance.enableAim)
			{
				fireButtonHidden.Trigger();
			}
			else
			{
				fireButtonVisible.Trigger();
			}
			aimButtonDefaultState = SniperScope.instance.enableAim;
		}
	}

	public void UpdateWeaponWithSkills(int i)
	{
		selectedItem = i;

		var ammoLevel = SniperScope.instance.ammoLevel;
		
		SniperWeapon activeWeaponSnip;
		
		// Returns before firstEnabled is set, so Update keeps retrying the default selection.
		if(!GlobalStatistics.guiBinderWeapons.TryGetValue(weaponSlotsUsed[i].autoBoundWeapon, out activeWeaponSnip))
		{
			return;
		}
		
		activeWeaponSnip.guiInteraction.enabled = true;
		
		if(!activeWeaponSnip.guiInteraction.IsReloading)
		{
			SniperScope.instance.guiFireButton.CanFire(true);
		}
		else
		{
			
		}
		
		activeWeaponSnip.guiInteraction.ShowVisuals();
		
		SniperScope.instance.CurrentWeapon = activeWeaponSnip;
		activeWeaponSnip.zoomCamera.SetActive(true);
		
		if(!activeWeaponSnip.guiInteraction.IsReloading)
		{
			activeWeaponSnip.ShowVisuals();
		}
		
		activeWeaponSnip.WeaponActive();

		var activeWeapon = SniperScope.instance.CurrentWeapon.weapon;
			
		// Example: a 5-round magazine with ammoLevel 2 gives ammoModifier 7/5 = 1.4, but only
		// while internalMaxBullets is below 7.
		if(activeWeapon.internalMaxBullets < activeWeapon.maxBulletsInMag + ammoLevel)
		{
			activeWeapon.ammoModifier = ((float)(activeWeapon.maxBulletsInMag + ammoLevel))/activeWeapon.maxBulletsInMag;
		}
		
		UpdateWeaponFactors(activeWeapon);
		firstEnabled = true;
	}

	/// <summary>
	/// Copies the scope's current recovery, reload and damage factors onto the weapon; a null
	/// weapon is ignored.
	/// </summary>
	public static void UpdateWeaponFactors(Weapon activeWeapon)
	{
		if(activeWeapon == null)
			return;

		activeWeapon.WeaponRecoveryFactor = SniperScope.instance.WeaponRecoveryFactor;
		
		activeWeapon.ReloadSpeedFactor = SniperScope.instance.ReloadSpeedFactor;
		
		activeWeapon.DamageFactor = SniperScope.instance.DamageFactor;
	}
	
	private static SniperWeaponSwitcher weaponSwitcher = null;
	
	public static void WeaponFactorsUpdate()
	{
	}
	
	public void ClickStatus(ButtonClicked sender, bool clicked)
	{
		for(var i=0;i<weaponButtonSelection.Length;++i)
		{
			if(weaponButtonSelection[i] == null)
				continue;
			
			if(weaponButtonSelection[i] == sender)
			{
				// Clicking the slot that is already selected does nothing once a weapon is enabled;
				// every other slot is reset.
				if(selectedItem != i || !firstEnabled)
				{
					selectedItem = i;
					UpdateWeaponWithSkills(i);

					this.fireButtonVisible.Trigger();
					weaponSlotsUsed[i].autoBoundWeaponObject.Active.Trigger();

					// Requests the aim click only when aiming is off and has never been enabled.
					if(!SniperScope.instance.enableAim && !SniperScope.instance.hasBeenEnabled)
					{
						SniperScope.instance.enableAimClick = true;
					}

				}


			}
			
			else
			{
				ResetStatus(i);
			}
		}
		
		
	}
	
	/// <summary>
	/// Skips slots with no bound weapon, no button object or no registered SniperWeapon. Otherwise
	/// it deactivates the button, clears its clicked flag, hides visuals and marks the weapon
	/// inactive.
	/// </summary>
	void ResetStatus(int i)
	{
		if(weaponSlotsUsed[i].autoBoundWeapon == Globals.Weapons.NONE || weaponSlotsUsed[i].autoBoundWeaponObject == null)
		{
			return;
		}

		SniperWeapon slotWeapon;
		
		if(!GlobalStatistics.guiBinderWeapons.TryGetValue(weaponSlotsUsed[i].autoBoundWeapon, out slotWeapon))
		{
			return;
		}

		weaponSlotsUsed[i].autoBoundWeaponObject.DeActivate.Trigger();
		
		weaponButtonSelection[i].isClicked = false;
		
		slotWeapon.guiInteraction.HideVisuals();
		
		slotWeapon.HideVisuals();
		slotWeapon.WeaponInActive();
	}
}
