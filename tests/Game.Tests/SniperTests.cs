/*
 * Exercises the sniper weapon stack in a simulated scene. A scope fires the current weapon's
 * travelling bullet when its fire button is clicked, a switcher picks weapons from HUD slots, and
 * a buy crate spawns weapon models. The helpers build components on inactive GameObjects so that
 * public fields are wired before activation runs their setup. Each test then advances time with
 * Frames and checks health, camera and reaction state. Static state such as
 * GlobalStatistics.guiBinderWeapons and JEEnginePause.SystemPaused is set explicitly because it
 * persists across tests.
 */
using Assets.Scripts.Health;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SniperTests : Scene
{
	/// <summary>
	/// Keeps the GameObject inactive until every reference is assigned, so Unity holds back Awake
	/// and OnEnable of the added components until SetActive(true). The zoom camera starts inactive
	/// so the tests can see the switcher turn it on.
	/// </summary>
	static SniperWeapon Gun(Globals.Weapons type)
	{
		GameObject go = new GameObject(type.ToString());
		go.SetActive(false);
		SniperWeapon w = go.AddComponent<SniperWeapon>();
		w.weaponType = type;
		w.weapon = go.AddComponent<Weapon>();
		w.guiInteraction = go.AddComponent<SniperWeapon.WeaponGUI>();
		w.guiInteraction.weapon = w.weapon;
		w.guiInteraction.visuals = new GameObject("Hud");
		w.visuals = new GameObject("Model");
		w.zoomCamera = new GameObject("Zoom");
		w.zoomCamera.SetActive(false);
		go.SetActive(true);
		return w;
	}

	/// <summary>
	/// Attaches a ButtonClicked to the scope's fire button; the tests fire by sending OnClick to
	/// that button's GameObject.
	/// </summary>
	static SniperScope Scope()
	{
		SniperScope scope = Make<SniperScope>("Scope");
		scope.guiFireButton.button = Make<ButtonClicked>("FireButton");
		return scope;
	}

	static T At<T>(string name, float z, Transform parent = null) where T : Component
	{
		T c = Make<T>(name, parent);
		c.transform.position = new Vector3(0, 0, z);
		return c;
	}

	/// <summary>
	/// Gives the rifle a fire interval of 0.1 and a travelling bullet whose projectile template
	/// stays inactive.
	/// </summary>
	static SniperWeapon Rifle()
	{
		SniperWeapon rifle = Gun(Globals.Weapons.SniperRifle);
		rifle.weapon.fireInterval = 0.1f;
		rifle.bullet = rifle.gameObject.AddComponent<SniperTravelBullet>();
		rifle.bullet.projectile = new GameObject("Shell");
		rifle.bullet.projectile.SetActive(false);
		return rifle;
	}

	/// <summary>
	/// Toggling enabled makes OnEnable run again after maxHealth is set; the assertions expect
	/// CurrentHealth to start at that value (300, or 100 for the zombie). The collider gives the
	/// bullet something to hit.
	/// </summary>
	static HealthBase Target(string name, float z, float hp = 300)
	{
		HealthBase h = At<HealthBase>(name, z);
		h.maxHealth = hp;
		h.enabled = false;
		h.enabled = true;
		h.gameObject.AddComponent<SphereCollider>();
		return h;
	}

	/// <summary>
	/// Targets lie along +z: glass at 3, A at 6 with head and chest colliders at 6 and 7.2, B at
	/// 19, C at 21 and Far at 130. One frame after the shot, A has lost 100 and B 50 while C is
	/// untouched; the next frame C loses 25. A is hit only once despite having two colliders, and
	/// each later target loses less: 100, 50, then 25.
	/// </summary>
	[Fact]
	public void Bullet_moves_speed_times_100_per_second_damages_each_target_once_and_retires_at_range_or_wall()
	{
		SniperScope scope = Scope();
		scope.guiFireButton.CanFire(true);
		scope.CurrentWeapon = Rifle();

		SphereCollider glass = At<SphereCollider>("Glass", 3);
		glass.gameObject.AddComponent<JECollisionInteractionActivation>();
		HealthBase a = At<HealthBase>("A", 6);
		a.maxHealth = 300;
		a.enabled = false;
		a.enabled = true;
		At<SphereCollider>("Head", 6, a.transform);
		At<SphereCollider>("Chest", 7.2f, a.transform);
		HealthBase b = Target("B", 19), c = Target("C", 21), far = Target("Far", 130);
		// One frame lets the new components run their startup before the shot.
		Frames(1);

		scope.guiFireButton.button.gameObject.SendMessage("OnClick");
		Frames(1);
		Assert.Equal(new[] { 200f, 250f, 300f }, new[] { a.CurrentHealth, b.CurrentHealth, c.CurrentHealth });
		Assert.True(glass.enabled);
		Frames(1);
		Assert.Equal(275f, c.CurrentHealth);
		// Ten more frames give the bullet ample travel time; Far at 130 must still be untouched,
		// so the bullet retires before reaching it.
		Frames(10);
		Assert.Equal(300f, far.CurrentHealth);

		// The wall is a plain collider with no health. The second shot must end there, sparing
		// Behind at 65, while A, B and C take the same losses as before.
		At<SphereCollider>("Wall", 50);
		HealthBase behind = Target("Behind", 65);
		scope.guiFireButton.button.gameObject.SendMessage("OnClick");
		Frames(5);
		Assert.Equal(new[] { 100f, 200f, 250f, 300f }, new[] { a.CurrentHealth, b.CurrentHealth, c.CurrentHealth, behind.CurrentHealth });
	}

	/// <summary>
	/// A 100-health zombie at 30 is a kill shot, so the bullet camera turns on and scope.speed
	/// drops to impactSpeed as the bullet nears. Once the zombie is hit, the camera turns off and
	/// speed returns to 1.
	/// </summary>
	[Fact]
	public void Predicted_kill_is_followed_by_the_bullet_camera_slowed_near_impact_until_the_target_is_hit()
	{
		SniperScope scope = Scope();
		scope.guiFireButton.CanFire(true);
		scope.CurrentWeapon = Rifle();
		scope.bulletCamera = Make<Camera>("BulletCam");
		scope.bulletCamera.gameObject.SetActive(false);
		HealthBase zombie = Target("Zombie", 30, 100);
		zombie.gameObject.AddComponent<SniperCountHit>();
		Frames(1);

		scope.guiFireButton.button.gameObject.SendMessage("OnClick");
		Frames(60);
		Assert.True(scope.bulletCamera.gameObject.activeSelf);
		Assert.Equal(scope.impactSpeed, scope.speed);
		Assert.False(zombie.IsDead);
		Frames(90);
		Assert.True(zombie.IsDead);
		Assert.False(scope.bulletCamera.gameObject.activeSelf);
		Assert.Equal(1f, scope.speed);
	}

	/// <summary>
	/// SniperRifle is removed from the static guiBinderWeapons, so slot 0 has no weapon until the
	/// rifle is created after the first frame; two frames later the switcher has selected it. Slots
	/// get keys A and S by index. ammoLevel 2 shows as 7 internal bullets, and the scope's
	/// DamageFactor of 2 is carried to whichever weapon is active. Clicking slot 1 switches to the
	/// shotgun at once, with no frame needed.
	/// </summary>
	[Fact]
	public void Switcher_selects_first_slot_once_its_weapon_is_known_binds_A_S_switches_weapon_on_click_and_fire_button_follows_aim()
	{
		JEEnginePause.SystemPaused = false;
		SniperScope scope = Scope();
		scope.ammoLevel = 2;
		scope.DamageFactor = 2;
		SniperWeaponSwitcher switcher = Make<SniperWeaponSwitcher>("Switcher");
		switcher.fireButtonVisible = Reaction("Visible");
		switcher.fireButtonHidden = Reaction("Hidden");
		SniperWeapon shotgun = Gun(Globals.Weapons.Shotgun);
		GlobalStatistics.guiBinderWeapons.Remove(Globals.Weapons.SniperRifle);
		JEHUDWeaponSlot[] slots = new JEHUDWeaponSlot[2];
		for (int i = 0; i < 2; i++) {
			GameObject go = new GameObject("Slot" + i);
			go.SetActive(false);
			slots[i] = go.AddComponent<JEHUDWeaponSlot>();
			slots[i].weaponSlot = i;
			slots[i].autoBoundWeapon = i == 0 ? Globals.Weapons.SniperRifle : Globals.Weapons.Shotgun;
			slots[i].autoBoundWeaponObject.Active = Reaction("Active" + i);
			slots[i].autoBoundWeaponObject.DeActivate = Reaction("DeActivate" + i);
			Make<ButtonClicked>("Button", go.transform);
			go.SetActive(true);
		}
		Frames(1);
		SniperWeapon rifle = Gun(Globals.Weapons.SniperRifle);
		Frames(2);

		Assert.Same(rifle, scope.CurrentWeapon);
		Assert.True(rifle.zoomCamera.activeSelf && rifle.visuals.activeSelf && rifle.guiInteraction.visuals.activeSelf);
		Assert.False(shotgun.zoomCamera.activeSelf || shotgun.visuals.activeSelf || shotgun.weapon.enabled);
		Assert.True(slots[0].autoBoundWeaponObject.Active.gameObject.activeSelf && slots[1].autoBoundWeaponObject.DeActivate.gameObject.activeSelf);
		Assert.Equal(new[] { KeyCode.A, KeyCode.S }, new[] { slots[0].autoBoundWeaponObject.buttonClicked.clickTrigger, slots[1].autoBoundWeaponObject.buttonClicked.clickTrigger });
		Assert.Equal(7, rifle.weapon.internalMaxBullets);
		Assert.Equal(2f, rifle.weapon.DamageFactor);
		Assert.True(scope.enableAim && scope.hasBeenEnabled && scope.guiFireButton.canFire);

		slots[1].autoBoundWeaponObject.buttonClicked.gameObject.SendMessage("OnClick");
		Assert.Same(shotgun, scope.CurrentWeapon);
		Assert.True(shotgun.zoomCamera.activeSelf && shotgun.visuals.activeSelf && shotgun.weapon.enabled);
		Assert.False(rifle.zoomCamera.activeSelf || rifle.visuals.activeSelf || rifle.guiInteraction.visuals.activeSelf || rifle.weapon.enabled);
		Assert.Equal(2f, shotgun.weapon.DamageFactor);

		// The visible reaction is already active from startup, so it is reset first; only then can
		// its active state show the re-trigger when aim returns.
		switcher.fireButtonVisible.ResetTrigger();
		scope.enableAim = false;
		Frames(1);
		Assert.True(switcher.fireButtonHidden.gameObject.activeSelf);
		scope.enableAim = true;
		Frames(1);
		Assert.True(switcher.fireButtonVisible.gameObject.activeSelf);
	}

	/// <summary>
	/// The prefab is scaled by 3, yet its instance under location has scale one and sits at
	/// location's position. Activate with a new model hides the previous instance but keeps it as
	/// child 0, and adds the new clone as child 1.
	/// </summary>
	[Fact]
	public void Crate_makes_item_under_location_hides_old_one_and_collect_triggers_onCollected()
	{
		GameObject go = new GameObject("Crate");
		go.SetActive(false);
		JESniperWeaponBuyCrate crate = go.AddComponent<JESniperWeaponBuyCrate>();
		crate.createPrefab = new GameObject("Rifle");
		crate.createPrefab.transform.localScale = Vector3.one * 3;
		crate.location = new GameObject("Location");
		crate.location.transform.position = new Vector3(0, 0, 4);
		crate.onActivated = Reaction("Activated");
		crate.onCollected = Reaction("Collected");
		crate.collect = Make<ButtonClicked>("Collect");
		go.SetActive(true);
		Frames(1);

		Transform first = crate.location.transform.GetChild(0);
		Assert.Equal(new Vector3(0, 0, 4), first.position);
		Assert.Equal(Vector3.one, first.localScale);
		Assert.True(first.gameObject.activeSelf && crate.onActivated.gameObject.activeSelf);

		// Reset so that the assert after Activate proves onActivated fires again.
		crate.onActivated.ResetTrigger();
		crate.Activate(new GameObject("Shotgun"), "Shotgun");
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal("Shotgun(Clone)", crate.location.transform.GetChild(1).name);
		Assert.True(crate.onActivated.gameObject.activeSelf);

		crate.collect.gameObject.SendMessage("OnClick");
		Assert.True(crate.onCollected.gameObject.activeSelf);
	}
}
