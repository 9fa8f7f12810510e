/*
 * Tests tower-defence units, turrets and hero skills in a simulated scene. It covers unit
 * animation blending and layered actions, attack switching, distance-triggered reactions, turret
 * hand-over and upgrade statistics, builder-wheel buttons, a selection tutorial and the
 * skill-upgrade screen. Components are created inactive with Off, wired, then activated so that
 * their setup sees the references. Frames then advances time until fades, switch durations and
 * no-target delays have run, and On reads a reaction's activeSelf to see whether it fired.
 */
using UnityEngine;
using Xunit;
using Range = JETDUnitTargetDistanceAction.TargetRange;

public class UnitTests : Scene
{
	/// <summary>
	/// Creates a named clip of the given length and passes it to AddMissingClip on anim.
	/// </summary>
	static AnimationClip Clip(string name, float length, Animation anim = null)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		anim.AddMissingClip(clip);
		return clip;
	}

	static void Click(Component c) => c.gameObject.SendMessage("OnClick");

	static bool On(Component c) => c.gameObject.activeSelf;

	/// <summary>
	/// Idle settles at weight 1. At speed 1, idle fades out over the frames while the idle, walk
	/// and run weights always sum to 1; it ends with idle set to WrapMode.Once, walk and run at 0.5
	/// each, and walk playing at 0.75. Negative speed selects the backward combo. Attack plays on
	/// layer 5 over the still-enabled back clip, and death plays on layer 12 clamped forever. The
	/// head turns toward the target at (5,0,0), so its forward x is 1.
	/// </summary>
	[Fact]
	public void Unit_animation_fades_combos_by_speed_plays_actions_on_layers_clamps_death_and_looks_at_target()
	{
		JETDUnitAnimation ua = Off<JETDUnitAnimation>("Unit");
		Animation anim = ua.gameObject.AddComponent<Animation>();
		ua.idleCombo.walk = Clip("idle", 1);
		ua.walkRunCombo.walk = Clip("walk", 1);
		ua.walkRunCombo.run = Clip("run", 1);
		ua.walkRunCombo.animationDistanceRun = 2;
		ua.backWalkRunCombo.walk = Clip("back", 1);
		ua.deathAction = ua.gameObject.AddComponent<JETDUnitAnimationAction>();
		ua.deathAction.action = Clip("death", 2);
		ua.attackAction = ua.gameObject.AddComponent<JETDUnitAnimationAction>();
		ua.attackAction.action = Clip("attack", 1);
		ua.head = new GameObject("Head");
		ua.head.transform.parent = ua.transform;
		ua.target = new Vector3(5, 0, 0);
		ua.lookingAtTarget = true;
		ua.gameObject.SetActive(true);

		Frames(60);
		Assert.Equal(1f, anim["idle"].weight, 3);

		ua.speed = 1;
		Frames(25);
		Assert.InRange(anim["idle"].weight, 0.3f, 0.7f);
		Assert.Equal(1f, anim["idle"].weight + anim["walk"].weight + anim["run"].weight, 3);
		Frames(40);
		Assert.Equal(WrapMode.Once, anim["idle"].wrapMode);
		Assert.Equal((0.5f, 0.5f, 0.75f), (anim["walk"].weight, anim["run"].weight, anim["walk"].speed));

		ua.speed = -1;
		Frames(60);
		Assert.True(anim["back"].weight == 1 && anim["walk"].wrapMode == WrapMode.Once);

		ua.attack = true;
		Frames(1);
		Assert.True(anim["attack"].enabled && anim["back"].enabled && anim["attack"].layer == 5);

		ua.dead = true;
		Frames(150);
		Assert.Equal((true, 12, WrapMode.ClampForever), (anim["death"].enabled, anim["death"].layer, anim["death"].wrapMode));
		Assert.Equal(1f, ua.head.transform.forward.x, 3);
	}

	/// <summary>
	/// With only a walk clip and a looping aim action, the damage flag is still consumed within a
	/// few frames, walking takes full weight, and setting dead must not throw.
	/// </summary>
	[Fact]
	public void Unit_without_idle_clip_death_damage_or_attack_actions_walks_and_dies_without_errors()
	{
		JETDUnitAnimation ua = Off<JETDUnitAnimation>("Bare");
		Animation anim = ua.gameObject.AddComponent<Animation>();
		ua.walkRunCombo.walk = Clip("walk", 1);
		ua.aimAction = ua.gameObject.AddComponent<JETDUnitAnimationAction>();
		ua.aimAction.looping = true;
		ua.gameObject.SetActive(true);
		ua.damage = ua.attack = true;
		Frames(5);
		Assert.False(ua.damage);

		ua.speed = 1;
		Frames(60);
		Assert.Equal(1f, anim["walk"].weight, 3);
		ua.dead = true;
		Frames(1);
	}

	/// <summary>
	/// Activating the unit applies the walk switch: walkSpeed becomes 3 and idle2 plays at 0.5,
	/// matching its length of 1 over idleClip.time of 2. Distance reactions fire on entering a
	/// band: Far always, Mid inside 5, and Near by attacks[0]'s reading. Each fires once per entry.
	/// </summary>
	[Fact]
	public void Unit_switches_set_walk_and_clips_swap_the_attack_after_switch_time_queue_and_fire_distance_entries_once()
	{
		JETDUnit unit = Off<JETDUnit>("Unit");
		Animation anim = unit.gameObject.AddComponent<Animation>();
		AnimationClip walk2 = Clip("walk2", 1, anim), idle2 = Clip("idle2", 1, anim), swap = Clip("swap", 1, anim);
		JETDUnitAttack[] attacks = new JETDUnitAttack[3];
		for (int i = 0; i < 3; i++) {
			attacks[i] = Make<JETDUnitAttack>("Attack" + i, unit.transform);
			attacks[i].unit = unit;
			attacks[i].sightRange = 10;
			attacks[i].damage = 10 * (i + 1);
		}
		unit.attackSystem = attacks[0];
		JETDUnitSwitch walkSwitch = Make<JETDUnitSwitch>("WalkSwitch", unit.transform);
		walkSwitch.unit = unit;
		walkSwitch.forceWalkAnimation = walk2;
		walkSwitch.idleClip.clip = idle2;
		walkSwitch.idleClip.time = 2;
		JETDUnitSwitchAttack[] switches = new JETDUnitSwitchAttack[2];
		for (int i = 0; i < 2; i++) {
			switches[i] = Off<JETDUnitSwitchAttack>("Switch" + i, unit.transform);
			switches[i].unit = unit;
			switches[i].newAttack = attacks[i + 1];
			switches[i].forceSwitchAnimation = swap;
			switches[i].switchDuration = 0.5f;
		}
		JETDUnitTargetDistanceAction distance = Make<JETDUnitTargetDistanceAction>("Distance", unit.transform);
		distance.user = unit;
		distance.delayOnNoTarget = 1;
		distance.noTarget = Reaction("NoTarget");
		OnTriggerInteraction far = Reaction("Far"), mid = Reaction("Mid"), near = Reaction("Near");
		distance.limits.AddRange(new[] { new Range { op = JETDUnitTargetDistanceAction.LogicalOp.Always, action = far },
			new Range { distance = 5, action = mid }, new Range { distanceReader = attacks[0], action = near } });
		JETDUnit enemy = Off<JETDUnit>("Enemy");
		enemy.team = 1;
		HealthBase health = enemy.gameObject.AddComponent<HealthBase>();
		enemy.transform.position = new Vector3(8, 0, 0);
		enemy.gameObject.SetActive(true);
		unit.gameObject.SetActive(true);

		Assert.Equal((3f, true, 0.5f), (unit.walkSpeed, anim["idle2"].enabled, anim["idle2"].speed));
		Frames(2);
		Assert.True(On(far) && !On(mid) && !On(near));
		enemy.transform.position = new Vector3(4, 0, 0);
		Frames(2);
		Assert.True(On(mid) && !On(near));

		// Switch0 installs attacks[1] and plays swap. Switch1, activated during that switch, is
		// held inactive until the 0.5 switch time passes; it then installs attacks[2] and turns
		// Switch0 off.
		switches[0].gameObject.SetActive(true);
		enemy.transform.position = new Vector3(1.5f, 0, 0);
		Frames(1);
		switches[1].gameObject.SetActive(true);
		Assert.True(!On(switches[1]) && unit.attackSystem == attacks[1] && anim["swap"].enabled);
		Frames(29);
		Assert.True(unit.attackSystem == attacks[2] && On(switches[1]) && !On(switches[0]) && !On(near));
		// attacks[2] deals 10 × (2 + 1) = 30, so the enemy's starting 100 health drops to 70
		// within the next 30 frames.
		Assert.Equal(100f, health.CurrentHealth);
		Frames(30);
		Assert.Equal(70f, health.CurrentHealth);
		Assert.True(unit.activeSwitch == null && On(near) && anim["idle2"].enabled);
		// Deactivating Near while the enemy stays in range shows it is not triggered again on each
		// frame.
		near.gameObject.SetActive(false);
		Frames(5);
		Assert.False(On(near));

		// At 20 the enemy is beyond sightRange 10. The target is dropped within 30 frames, but
		// noTarget waits for delayOnNoTarget before firing.
		enemy.transform.position = new Vector3(20, 0, 0);
		Frames(30);
		Assert.True(attacks[2].myTarget == null && !On(distance.noTarget));
		Frames(30);
		Assert.True(On(distance.noTarget));
		// Moving the unit plays the walk switch's forced walk2 clip.
		unit.GoToPosition(new Vector3(0, 0, -5));
		Frames(1);
		Assert.True(anim["walk2"].enabled);
	}

	/// <summary>
	/// With copyState set, the switch gives Level2 the very TargetTypes array of Level1, along with
	/// its tag, zone-damage flag and pan rotation of 90°. It then triggers Level2's onBirth and
	/// disables itself. OnValidate on the upgrade computes per-level figures, such as DPS 6 from
	/// damage 6 over reload 1. It applies each level's stats, plus the shared TargetTypes and
	/// useZoneDamage, to that level's turret; Level1, given no values, ends with damage 4.5.
	/// </summary>
	[Fact]
	public void Turret_switch_hands_settings_over_and_upgrade_computes_stats_and_DPS_and_applies_them()
	{
		Turret t1 = Make<Turret>("Level1"), t2 = Make<Turret>("Level2");
		t1.TargetTypes = new[] { Globals.TargetType.Air };
		t1.TriggerOnTag = "Flyer";
		t1.useZoneDamage = true;
		t1.pivot_Pan = new GameObject("Pan1").transform;
		t1.pivot_Pan.rotation = Quaternion.Euler(0, 90, 0);
		t2.pivot_Pan = new GameObject("Pan2").transform;
		t2.onBirth = Reaction("Birth");
		JETurretSwitch sw = Off<JETurretSwitch>("Switch");
		sw.lastActive = t1;
		sw.newActive = t2;
		sw.copyState = true;
		sw.gameObject.SetActive(true);
		Assert.True(t2.TargetTypes == t1.TargetTypes && t2.TriggerOnTag == "Flyer" && t2.useZoneDamage && On(t2.onBirth) && !sw.enabled);
		Assert.Equal(90f, t2.pivot_Pan.eulerAngles.y, 2);

		JETurretUpgrade up = Make<JETurretUpgrade>("Upgrade");
		up.TargetTypes = new[] { Globals.TargetType.Ground };
		up.useZoneDamage = false;
		up.infos = new[] {
			new JETurretUpgrade.LevelInfo { turret = t1 },
			new JETurretUpgrade.LevelInfo { turret = t2, damage = 6, reloadTime = 1, sightRange = 12, turnSpeed = 2 }
		};
		up.gameObject.SendMessage("OnValidate");
		JETurretUpgrade.LevelInfo i0 = up.infos[0], i1 = up.infos[1];
		Assert.Equal(new[] { 25f, -10f, 6f, 51.84f, 0f, 4.09f }, new[] { i1.damageIncrease, i1.reloadDecrease, i1.DPS, i1.standardDamage,
			i0.damageIncrease, i0.DPS }, (a, b) => Mathf.Abs(a - b) < 0.01f);
		Assert.Equal(new[] { 6f, 1f, 12f, 2f, 4.5f }, new[] { t2.damage, t2.reloadTime, t2.sightRange, t2.turnSpeed, t1.damage });
		Assert.True(t2.TargetTypes == up.TargetTypes && !t2.useZoneDamage && !t1.useZoneDamage);
	}

	/// <summary>
	/// When the tower activates, the upgrade and sell button types impose their own buttonType,
	/// overriding None, while a plain button keeps the Upgrade set on it. ButtonSubType returns the
	/// upgrade subtype as an int: 2 for ReloadSpeed and 0 for the sell button.
	/// </summary>
	[Fact]
	public void Builder_wheel_forces_sell_and_upgrade_types_and_gives_the_upgrade_subtype_as_int()
	{
		JETDBuilding tower = Off<JETDBuilding>("Tower");
		JEBuilderWheelUpgradeButton upgrade = Make<JEBuilderWheelUpgradeButton>("Upgrade", tower.transform);
		upgrade.buttonSubType = JETDUpgradeSelectionButton.UpgradeButtonSubType.ReloadSpeed;
		JEBuilderWheelButton sell = Make<JEBuilderWheelSellButton>("Sell", tower.transform);
		JEBuilderWheelButton plain = Make<JEBuilderWheelButton>("Plain", tower.transform);
		plain.buttonType = JEBuilderWheelButton.ButtonTypes.Upgrade;
		sell.buttonType = upgrade.buttonType = JEBuilderWheelButton.ButtonTypes.None;
		tower.buttons = new[] { upgrade, sell, plain };
		tower.gameObject.SetActive(true);
		Assert.Equal("Upgrade Sell Upgrade", upgrade.buttonType + " " + sell.buttonType + " " + plain.buttonType);
		Assert.Equal((2, 0), (tower.buttons[0].ButtonSubType(), sell.ButtonSubType()));
	}

	/// <summary>
	/// Clicking the tower selects it, firing Selected and UnClicked. Clicking Upgrade fires Clicked
	/// once: after it is hidden, three frames pass without Clicked or UnClicked firing again.
	/// OnSelect(false) on the button fires UnClicked, and clicking the tower again deselects it.
	/// </summary>
	[Fact]
	public void Tutorial_triggers_on_select_and_deselect_and_once_per_upgrade_focus_change()
	{
		JETDBuilding tower = Make<JETDBuilding>("Tower");
		JEBuilderWheelButton upgrade = Make<JEBuilderWheelUpgradeButton>("Upgrade", tower.transform);
		tower.buttons = new[] { upgrade };
		TDTutorialSelectAndUpgrade tut = Off<TDTutorialSelectAndUpgrade>("Tutorial");
		tut.building = tower;
		OnTriggerInteraction sel = tut.buildingSelected = Reaction("Selected"), desel = tut.buildingDeselected = Reaction("Deselected");
		OnTriggerInteraction focus = tut.buildingUpgradeClicked = Reaction("Clicked"), unfocus = tut.buildingUpgradeUnClicked = Reaction("UnClicked");
		tut.gameObject.SetActive(true);

		Click(tower);
		Frames(1);
		Assert.True(On(sel) && On(unfocus));
		unfocus.gameObject.SetActive(false);
		Click(upgrade);
		Frames(1);
		Assert.True(On(focus));
		focus.gameObject.SetActive(false);
		Frames(3);
		Assert.False(On(focus) || On(unfocus));
		upgrade.gameObject.SendMessage("OnSelect", false);
		Frames(1);
		Assert.True(On(unfocus) && !On(focus));
		Click(tower);
		Assert.True(On(desel));
	}

	/// <summary>
	/// Builds a level whose description is its title plus "!", which is why the Volley description
	/// later reads "Volley!".
	/// </summary>
	static JETDHero.SkillLevelData Level(string title, int cost) =>
		new JETDHero.SkillLevelData { title = new JETDHero.Text { text = title }, description = new JETDHero.Text { text = title + "!" }, cost = cost };

	/// <summary>
	/// Clicking the upgrade button activates dialog 0 through its onClick reaction. A frame lets
	/// the dialog start before its Yes button is clicked.
	/// </summary>
	static void Confirm(JETDUnitSkillUpgradeGUI gui)
	{
		Click(gui.upgradeConfirmActivation);
		Frames(1);
		Click(gui.upgradeConfirm.confirm);
	}

	/// <summary>
	/// Hero level 5 gives 5 points. Bow costs 0 and is the current level, so Arrow at 2 is next,
	/// and the bars read 0 and 1/3 of three upgrades. Buying Arrow leaves 5 − 2 = 3 points, but
	/// Volley needs level 7, shown in red markup, so CannotAfford fires and a further confirm
	/// changes nothing. At level 12, Arrow, Volley and Rain cost 2 + 2 + 3 = 7, which leaves 5
	/// points and reaches Max. The reset dialog then returns the skill to Bow with all 12 points.
	/// </summary>
	[Fact]
	public void Skill_GUI_shows_levels_and_cost_spends_points_within_level_limit_triggers_once_per_change_and_resets()
	{
		Make<JEModalDialogManager>("Modals");
		JETDHero hero = new JETDHero(JETDHero.Heroes.VidaTheArcher) { Level = 5 };
		UISprite arrow = Make<UISprite>("ArrowIcon");
		arrow.spriteName = "arrow";
		hero.skills.Add(new JETDHero.Skill { skill = JETDHero.Skills.Primary, icon = arrow,
			levels = new[] { Level("Bow", 0), Level("Arrow", 2), Level("Volley", 2), Level("Rain", 3) } });
		Make<JETDHeroManagerLogic>("Heroes").heroes.Add(hero);

		JETDUnitSkillUpgradeGUI gui = Off<JETDUnitSkillUpgradeGUI>("SkillGUI");
		JEConfirmDialog[] dialogs = new JEConfirmDialog[2];
		for (int i = 0; i < 2; i++) {
			dialogs[i] = Off<JEConfirmDialog>("Dialog" + i);
			dialogs[i].confirm = Make<ButtonClicked>("Yes" + i);
		}
		gui.upgradeConfirm = dialogs[0];
		gui.confirmResetAllSkills = dialogs[1];
		gui.infoActivation = Make<ButtonClicked>("Info");
		gui.upgradeConfirmActivation = Make<ButtonClicked>("Upgrade");
		// The upgrade button's onClick reaction lives on dialog 0's GameObject, so triggering it
		// opens that dialog.
		gui.upgradeConfirmActivation.onClick = dialogs[0].gameObject.AddComponent<OnTriggerInteraction>();
		gui.upgradeCost = new[] { Make<UILabel>("L") };
		gui.upgradeTitle = Make<UILabel>("L");
		gui.upgradeDescription = Make<UILabel>("L");
		gui.currentTitle = Make<UILabel>("L");
		gui.currentIcon = Make<UISprite>("Icon");
		gui.totalSkillPoints = Make<UILabel>("L");
		gui.totalSkillPointsLeft = Make<UILabel>("L");
		gui.currentLevel = Make<UISlider>("S");
		gui.newLevel = Make<UISlider>("S");
		OnTriggerInteraction max = gui.maxLevel = Reaction("Max"), reset = gui.onReset = Reaction("Reset");
		OnTriggerInteraction afford = gui.onAfford = Reaction("Afford"), cannot = gui.onCannotAfford = Reaction("CannotAfford");
		gui.gameObject.SetActive(true);

		Assert.Equal("Bow|Arrow|2|5|5|arrow", string.Join("|", gui.currentTitle.text, gui.upgradeTitle.text, gui.upgradeCost[0].text,
			gui.totalSkillPoints.text, gui.totalSkillPointsLeft.text, gui.currentIcon.spriteName));
		Assert.Equal((0f, 1 / 3f), (gui.currentLevel.value, gui.newLevel.value));
		Frames(1);
		Assert.True(On(afford) && !On(cannot));

		Confirm(gui);
		Assert.Equal("1|Arrow|3|Volley!\n[ff2800]Requires Level 7[-]", string.Join("|", hero.SkillLevel(0), gui.currentTitle.text,
			gui.totalSkillPointsLeft.text, gui.upgradeDescription.text));
		Assert.False(On(dialogs[0]));
		Frames(1);
		Assert.True(On(cannot));
		cannot.gameObject.SetActive(false);
		afford.gameObject.SetActive(false);
		Confirm(gui);
		Frames(2);
		Assert.True(hero.SkillLevel(0) == 1 && !On(cannot));

		hero.Level = 12;
		Frames(1);
		Assert.True(On(afford));
		Confirm(gui);
		Confirm(gui);
		Frames(1);
		Assert.True(On(max));
		Assert.Equal("Rain|Rain|5", string.Join("|", gui.currentTitle.text, gui.upgradeTitle.text, gui.totalSkillPointsLeft.text));

		dialogs[1].gameObject.SetActive(true);
		Frames(1);
		Click(dialogs[1].confirm);
		Assert.True(On(reset) && gui.currentTitle.text == "Bow" && gui.totalSkillPointsLeft.text == "12");
	}
}
