/*
 * Builds one level by hand: a player, a three-point lane, an inactive zombie template, a menu with
 * a play button, a wave label and a hidden end trigger. Two waves feed the spawn system: the first
 * releases three zombies over two seconds through a spawn option, and the second releases a
 * two-unit group at walk speed 3. Main then drives the frame loop and presses play. It lets time
 * run, kills whatever is still alive and waits for the end trigger. The report closure prints only
 * changes: a new label text, each unit on its first frame, and the trigger once it is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

// Plays the engine's part for one tower-defence level built from the game's classes.
public static class Program
{
	/// <summary>
	/// Creates a new GameObject, optionally parents it, and returns the single component added, so
	/// callers reach the object through that component.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	public static void Main()
	{
		SniperHealth player = Make<SniperHealth>("Player");

		JETDPath path = Make<JETDPath>("Lane");
		for (int i = 0; i < 3; i++) {
			GameObject point = new GameObject("Waypoint" + i);
			point.transform.parent = path.transform;
			// The waypoints sit at z = 0, 5 and 10 along the lane.
			point.transform.position = new Vector3(0, 0, i * 5);
		}

		GameObject unitPrefab = new GameObject("Zombie");
		// Deactivated before its components are added, so the template itself never starts or
		// updates as a live unit.
		unitPrefab.SetActive(false);
		JETDUnit unitType = unitPrefab.AddComponent<JETDUnit>();
		unitType.DisplayName = "Zombie";
		unitPrefab.AddComponent<HealthBase>();

		JEBuilderMenu menu = Make<JEBuilderMenu>("BuilderMenu");
		menu.playButton = Make<ButtonClicked>("PlayButton", menu.transform);

		JETDSpawnSystemLevelDisplay display = Make<JETDSpawnSystemLevelDisplay>("WaveDisplay");
		UILabel label = Make<UILabel>("WaveLabel", display.transform);
		display.labels = new[] { label };

		OnTriggerInteraction levelDone = Make<OnTriggerInteraction>("LevelDone");
		// Kept inactive; the last loop treats its becoming active as the sign that the level is
		// finished.
		levelDone.gameObject.SetActive(false);

		JETDSpawnSystem.Wave first = new JETDSpawnSystem.Wave();
		first.additonalOutroTime = 1;
		first.warningLocationsAndPaths = new WarningLocationPathConnector[0];
		JETDSpawnSystem.SpawnOption option = new JETDSpawnSystem.SpawnOption();
		option.paths = new[] { path };
		option.releaseDuration = 2;
		JETDSpawnSystem.UnitNumber units = new JETDSpawnSystem.UnitNumber();
		units.unitPrefab = unitPrefab;
		units.number = 3;
		option.units = new[] { units };
		first.options = new[] { option };

		JETDSpawnGroup group = Make<JETDSpawnGroup>("Runners");
		group.groupWalkSpeed = 3;
		JETDSpawnGroup.PathNode node = new JETDSpawnGroup.PathNode();
		// Two release times and two objects are added in matching order, 0 s and 0.5 s.
		node.releaseTime.AddRange(new float[] { 0, 0.5f });
		node.spawnObjects.AddRange(new[] { unitPrefab, unitPrefab });
		group.paths.Add(node);
		JETDSpawnSystem.SpawnGroupList groups = new JETDSpawnSystem.SpawnGroupList();
		groups.path = path;
		groups.groups.Add(new JETDSpawnSystem.TDSpawnGroupWithTime { group = group });
		JETDSpawnSystem.Wave second = new JETDSpawnSystem.Wave();
		second.additonalOutroTime = 1;
		second.warningLocationsAndPaths = new WarningLocationPathConnector[0];
		second.options = new JETDSpawnSystem.SpawnOption[0];
		second.spawnGroupLists = new[] { groups };

		GameObject system = new GameObject("SpawnSystem");
		// The object stays inactive while its component is configured, and it is switched on only
		// after waves and trigger are set, so the spawner's start-up callbacks already see them.
		system.SetActive(false);
		JETDSpawnSystem spawner = system.AddComponent<JETDSpawnSystem>();
		spawner.everythingReleasedAndDead = levelDone;
		spawner.waves = new[] { first, second };
		system.SetActive(true);

		string shown = null;
		HashSet<JETDUnit> seen = new HashSet<JETDUnit>();
		Action report = () => {
			string t = "t=" + Time.time.ToString("0.00") + "s  ";
			if (label.text != shown) {
				shown = label.text;
				Console.WriteLine(t + "wave label \"" + shown + "\"");
			}
			foreach (JETDUnit unit in JETDUnit.active) {
				// HashSet.Add returns false for a unit already printed, so each unit is reported
				// once, on the first frame it appears in JETDUnit.active.
				if (!seen.Add(unit)) continue;
				Vector3 p = unit.transform.position;
				Console.WriteLine(t + "spawned " + unit.DisplayName + " on " + unit.lane.name + " at ("
					+ p.x.ToString("0.00") + ", " + p.z.ToString("0.00") + "), speed " + unit.walkSpeed.ToString("0.0"));
			}
			if (levelDone.gameObject.activeSelf) Console.WriteLine(t + "end trigger " + levelDone.name + " active");
		};

		// One frame before the click lets components run Start, and report then shows the initial
		// label.
		Host.Frame();
		report();
		Console.WriteLine("play clicked");
		menu.playButton.gameObject.SendMessage("OnClick");
		// 200 frames of 0.02 s advance Time.time by 4 s at the default timeScale.
		for (int i = 0; i < 200; i++) {
			Host.Frame(0.02f);
			report();
		}
		// Iterates over a copy, so the loop is not disturbed if dying units leave JETDUnit.active.
		foreach (JETDUnit unit in JETDUnit.active.ToArray()) {
			Console.WriteLine("  " + unit.DisplayName + " at z=" + unit.transform.position.z.ToString("0.0") + ", killed");
			unit.GetComponent<HealthBase>().Damage(1000);
		}
		// Stops as soon as the end trigger turns on, or after 100 frames (2 s) if it never does.
		for (int i = 0; i < 100 && !levelDone.gameObject.activeSelf; i++) {
			Host.Frame(0.02f);
			report();
		}
		Console.WriteLine("alive " + spawner.aliveZombies + ", player health " + player.healthBase.CurrentHealth
			+ ", level complete: " + levelDone.gameObject.activeSelf);
	}
}
