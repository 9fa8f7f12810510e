/*
 * Exercises wave spawning, goal-driven wave progression, builder camera focus and the alive-unit
 * counter by wiring components in code and stepping frames with Frames. Each object is configured
 * before its GameObject is activated, so enable-time logic sees complete data. The first test
 * resets static engine, action-point and AP-rate state because those statics outlive a single
 * test. Later asserts depend on the exact frame counts stepped before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Assets.Scripts.GUI.NGUI;
using Xunit;

public class WaveTests : Scene
{
	// A goal on a reaction object: complete once that reaction is triggered.
	static JEWaveGoalTriggered Goal(string name)
	{
		return Reaction(name).gameObject.AddComponent<JEWaveGoalTriggered>();
	}

	/// <summary>
	/// Filters the shared active-unit list down to entries that are not destroyed and whose object
	/// is active in the hierarchy.
	/// </summary>
	static List<JETDUnit> Alive()
	{
		return JETDUnit.active.FindAll(u => u != null && u.gameObject.activeInHierarchy);
	}

	[Fact]
	public void Two_waves_release_units_on_the_lane_label_advances_early_call_pays_AP_and_level_ends_when_all_killed_or_off_the_lane()
	{
		// Static state persists between tests, so pause, AP rate and action points are set
		// explicitly; an AP rate of 1 is what makes the early call pay exactly 2 AP.
		JEEnginePause.SystemPaused = false;
		Globals.apPerSecondLeft = 1;
		JEBuilderActionPointManager.ActionPoints = 0;
		SniperHealth player = Make<SniperHealth>("Player");
		Make<JEUILogic>("UI");
		Make<JEModalDialogManager>("Modals");

		JETDPath lane = Make<JETDPath>("Lane");
		// Lays out three path points at z = 0, 5 and 10, all at x = 0, which the lane-position
		// asserts below rely on.
		for (int i = 0; i < 3; i++) {
			GameObject point = new GameObject("P" + i);
			point.transform.parent = lane.transform;
			point.transform.position = new Vector3(0, 0, i * 5);
		}
		JETDUnit unit = Off<JETDUnit>("Zombie");
		GameObject zombie = unit.gameObject;
		unit.DisplayName = "Zombie";
		zombie.AddComponent<HealthBase>();

		Make<HUDRoot>("HUD Root").gameObject.AddComponent<UIFollowTarget>();
		JETDWarningDisplay warning = Off<JETDWarningDisplay>("Warning");
		warning.followTarget = warning.gameObject.AddComponent<UIFollowTarget>();
		// The closing reaction starts inactive so its activation can mark the display being
		// closed.
		warning.onDisable = Make<OnTriggerInteraction>("Closing", warning.transform);
		warning.onDisable.gameObject.SetActive(false);
		warning.confDialog = Make<JEConfirmDialog>("Dialog", warning.transform);
		warning.confDialog.confirm = Make<ButtonClicked>("Confirm", warning.confDialog.transform);
		// The confirm dialog starts hidden; the test activates it before clicking confirm, as a
		// player would.
		warning.confDialog.gameObject.SetActive(false);
		warning.waveInfoText = Make<UILabel>("Info", warning.transform);
		warning.timeSlider = Make<UISlider>("Slider", warning.transform);
		warning.apReceived = warning.gameObject.AddComponent<JETextDisplay>();
		warning.apReceived.prefab = Make<HUDText>("AP").gameObject;

		JEBuilderMenu menu = Make<JEBuilderMenu>("Builder");
		menu.playButton = Make<ButtonClicked>("Play", menu.transform);
		JETDSpawnSystemLevelDisplay display = Make<JETDSpawnSystemLevelDisplay>("WaveDisplay");
		UILabel label = Make<UILabel>("Label", display.transform);
		display.labels = new[] { label };

		WarningLocationPathConnector entrance = new WarningLocationPathConnector();
		entrance.warningLocation = lane.gameObject;
		entrance.paths = new[] { lane };
		JETDSpawnSystem.Wave first = new JETDSpawnSystem.Wave();
		JETDSpawnSystem.SpawnOption option = new JETDSpawnSystem.SpawnOption();
		option.paths = new[] { lane };
		// Four units released over a duration of 2 arrive gradually: after 50 frames two or three
		// are out, and all four after 100.
		option.releaseDuration = 2;
		option.units = new[] { new JETDSpawnSystem.UnitNumber { unitPrefab = zombie, number = 4 } };
		first.options = new[] { option };
		first.warningLocationsAndPaths = new[] { entrance };

		JETDSpawnGroup group = Make<JETDSpawnGroup>("Group");
		group.groupWalkSpeed = 3;
		JETDSpawnGroup.PathNode node = new JETDSpawnGroup.PathNode();
		// The group's two units are released at times 0 and 1, walking at speed 3, which
		// distinguishes them from burst units later.
		node.releaseTime.AddRange(new float[] { 0, 1 });
		node.spawnObjects.AddRange(new[] { zombie, zombie });
		group.paths.Add(node);
		JETDSpawnSystem.SpawnGroupList list = new JETDSpawnSystem.SpawnGroupList();
		list.path = lane;
		list.groups.Add(new JETDSpawnSystem.TDSpawnGroupWithTime { group = group });
		JETDSpawnSystem.Wave second = new JETDSpawnSystem.Wave();
		JETDSpawnSystem.SpawnOption burst = new JETDSpawnSystem.SpawnOption();
		burst.paths = new[] { lane };
		burst.units = new[] { new JETDSpawnSystem.UnitNumber { unitPrefab = zombie, number = 2 } };
		second.options = new[] { burst };
		second.spawnGroupLists = new[] { list };
		// The second wave's warning is held back until near the switch, so it is still absent
		// after 95 more frames and present 10 frames later.
		second.showBeforeLevelSwitch = 3;
		second.warningLocationsAndPaths = new[] { entrance };

		OnTriggerInteraction levelDone = Reaction("LevelDone");
		JETDSpawnSystem spawner = Off<JETDSpawnSystem>("Spawner");
		spawner.prefabDefaultWarningDisplay = warning;
		spawner.everythingReleasedAndDead = levelDone;
		spawner.waves = new[] { first, second };
		spawner.gameObject.SetActive(true);

		Frames(1);
		// The label reads wave index over wave count before anything spawns.
		Assert.Equal("1 / 2", label.text);
		Assert.Equal(0, spawner.spawned);
		JETDWarningDisplay shown = first.activeWarningDisplays[0];
		Assert.True(shown.gameObject.activeInHierarchy);
		Assert.Equal(lane.transform, shown.followTarget.target);
		Assert.StartsWith("x4    Zombie", shown.waveInfoText.text);

		// Clicking play starts the first wave and hides its warning.
		menu.playButton.gameObject.SendMessage("OnClick");
		Frames(1);
		Assert.Equal(1, spawner.spawned);
		Assert.False(shown.gameObject.activeSelf);
		Frames(50);
		Assert.InRange(spawner.spawned, 2, 3);
		Frames(50);
		Assert.Equal(4, spawner.spawned);
		// Units spawn near the first lane point and move along z without drifting sideways.
		foreach (JETDUnit u in Alive()) {
			Assert.InRange(u.transform.position.x, -0.11f, 0.11f);
			Assert.InRange(u.transform.position.z, 0.1f, 3.2f);
		}

		Frames(95);
		Assert.Empty(second.activeWarningDisplays);
		Frames(10);
		JETDWarningDisplay next = second.activeWarningDisplays[0];
		// The second wave also shows x4: two burst units plus the group's two units.
		Assert.StartsWith("x4    Zombie", next.waveInfoText.text);
		next.confDialog.gameObject.SetActive(true);
		next.confDialog.confirm.gameObject.SendMessage("OnClick");
		// Confirming early pays AP immediately and shows it as a single HUD entry.
		Assert.Equal(2, JEBuilderActionPointManager.ActionPoints);
		Assert.Equal(new[] { "+2 AP" }, next.apReceived.hudText.entries);
		Frames(1);
		Assert.Equal("2 / 2", label.text);
		// 7 = 4 from the first wave + 2 burst + the group unit released at time 0; the unit at
		// time 1 arrives within 60 frames, giving 8.
		Assert.Equal(7, spawner.spawned);
		Frames(60);
		Assert.Equal(8, spawner.spawned);
		Assert.Equal(2, Alive().FindAll(u => u.walkSpeed == 3).Count);

		// Only the non-group units are killed, leaving the two speed-3 group units alive.
		foreach (JETDUnit u in Alive()) if (u.walkSpeed != 3) u.GetComponent<HealthBase>().Damage(1000);
		Frames(2);
		Assert.Equal(2, spawner.aliveZombies);
		Frames(250);
		Assert.Equal(0, spawner.aliveZombies);
		// The two surviving units walk off the lane end, each costing the player health, and the
		// level-done reaction fires once none remain.
		Assert.Equal(98, player.healthBase.CurrentHealth);
		Assert.True(levelDone.gameObject.activeSelf);
	}

	[Fact]
	public void Goal_waves_activate_in_turn_as_goals_complete_then_waves_complete_and_goals_achieved()
	{
		JEWaveManager manager = Off<JEWaveManager>("Waves");
		manager.waveLabel = Make<UILabel>("Label");
		manager.waveText = new[] { "Hold the gate", "Clear the yard" };
		manager.onGoalsAchieved = Reaction("Won");
		manager.onWavesComplete = Reaction("AllWaves");
		manager.onFailed = Reaction("Lost");
		JEWaveGoalTriggered[] goals = new JEWaveGoalTriggered[2];
		for (int i = 0; i < 2; i++) {
			JEWave wave = Make<JEWave>("Wave" + i);
			wave.activated = Reaction("Activated" + i);
			wave.completed = Reaction("Completed" + i);
			goals[i] = Goal("Goal" + i);
			wave.goalScenarios = new JEWaveManager.WaveGoalBehaviour[] { goals[i] };
			manager.wave.Add(wave);
		}
		// Only the second wave's goal counts toward the manager's own goals, so onGoalsAchieved
		// must stay off until that goal completes.
		manager.goalScenarios = new JEWaveManager.WaveGoalBehaviour[] { goals[1] };
		manager.gameObject.SetActive(true);

		Frames(30);
		Assert.True(manager.wave[0].activated.gameObject.activeSelf);
		Assert.False(manager.wave[1].activated.gameObject.activeSelf);
		Assert.Equal("Hold the gate", manager.waveLabel.text);
		goals[0].GetComponent<OnTriggerInteraction>().Trigger();
		Frames(30);
		Assert.True(manager.wave[0].completed.gameObject.activeSelf);
		// A completed wave is disabled and the next one is activated, with the label switching to
		// its text.
		Assert.False(manager.wave[0].enabled);
		Assert.True(manager.wave[1].activated.gameObject.activeSelf);
		Assert.Equal("Clear the yard", manager.waveLabel.text);
		Assert.False(manager.onGoalsAchieved.gameObject.activeSelf || manager.onWavesComplete.gameObject.activeSelf);
		goals[1].GetComponent<OnTriggerInteraction>().Trigger();
		Frames(30);
		Assert.True(manager.wave[1].completed.gameObject.activeSelf);
		Assert.True(manager.onGoalsAchieved.gameObject.activeSelf && manager.onWavesComplete.gameObject.activeSelf);
		Assert.False(manager.onFailed.gameObject.activeSelf);
	}

	[Fact]
	public void Any_completed_fail_goal_fires_onFailed_whatever_its_place()
	{
		JEWaveManager manager = Off<JEWaveManager>("Waves");
		manager.onFailed = Reaction("Lost");
		JEWave wave = Make<JEWave>("Wave");
		JEWaveGoalTriggered pending = Goal("Pending"), done = Goal("Done");
		// The fail goal is completed before the manager activates, and it sits second in the list,
		// so every fail entry must be checked rather than only the first.
		done.GetComponent<OnTriggerInteraction>().Trigger();
		wave.goalScenarios = new JEWaveManager.WaveGoalBehaviour[] { pending };
		wave.failScenarios = new JEWaveManager.WaveGoalBehaviour[] { pending, done };
		manager.wave.Add(wave);
		manager.gameObject.SetActive(true);

		Frames(30);
		Assert.True(manager.onFailed.gameObject.activeSelf);
		// Failing disables the manager itself.
		Assert.False(manager.enabled);
	}

	[Fact]
	public void Camera_focus_centres_the_builder_camera_without_zoom_once_the_menu_appears_and_gives_zoom_back()
	{
		GameObject tower = new GameObject("Tower");
		tower.transform.position = new Vector3(5, 0, 5);
		JETDCameraLookAtLocation focus = Off<JETDCameraLookAtLocation>("Focus");
		focus.location = tower;
		focus.gameObject.SetActive(true);
		Frames(1);

		// The menu is created after the focus is already enabled, so the focus must still apply to
		// a late-appearing menu.
		JEBuilderMenu menu = Make<JEBuilderMenu>("Builder");
		menu.rtsControls.cameraTransform = new GameObject("Camera").transform;
		// A scroll of 0.25 is fed in while focused; zoom must ignore it and stay 1.
		Host.SetAxis("Mouse ScrollWheel", 0.25f);
		Frames(100);
		Assert.Equal(tower.transform.position, menu.rtsControls.zeroPosition);
		Assert.False(menu.rtsControls.AllowZoom);
		Assert.Equal(1f, menu.rtsControls.zoom);
		// The camera sits at the tower position offset by (0, 10, -10), i.e. (5, 10, -5).
		Assert.True(Vector3.Distance(new Vector3(5, 10, -5), menu.rtsControls.cameraTransform.position) < 0.01f);

		// Disabling the focus returns zoom control, and the next frame applies the pending scroll:
		// 1 - 0.25 = 0.75.
		focus.enabled = false;
		Assert.True(menu.rtsControls.AllowZoom);
		Frames(1);
		Assert.Equal(0.75f, menu.rtsControls.zoom);
	}

	[Fact]
	public void Alive_count_resets_on_enable_loads_the_cap_and_never_goes_below_zero()
	{
		// A stale count of 5 from earlier play must be cleared when the manager is enabled.
		SpawnManager.aliveZombies = 5;
		SpawnManager manager = Off<SpawnManager>("Spawns");
		manager.maxAliveGlobally = 12;
		manager.gameObject.SetActive(true);
		Assert.Equal(0, SpawnManager.aliveZombies);
		Assert.Equal(12, SpawnManager.maxAlive);
		// Decrementing from 0 is clamped, so the count stays 0.
		SpawnManager.aliveZombies--;
		Assert.Equal(0, SpawnManager.aliveZombies);
	}
}
