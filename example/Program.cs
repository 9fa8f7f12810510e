using System;
using UnityEngine;
using UnityEngine.StandIn;

// The start: plays the engine's part for one tower-defence level built from the game's classes.
public static class Program
{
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
			point.transform.position = new Vector3(0, 0, i * 5);
		}

		GameObject unitPrefab = new GameObject("Zombie");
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
		levelDone.gameObject.SetActive(false);

		JETDSpawnSystem spawner = Make<JETDSpawnSystem>("SpawnSystem");
		spawner.everythingReleasedAndDead = levelDone;
		JETDSpawnSystem.Wave wave = new JETDSpawnSystem.Wave();
		wave.additonalOutroTime = 1;
		wave.warningLocationsAndPaths = new WarningLocationPathConnector[0];
		JETDSpawnSystem.SpawnOption option = new JETDSpawnSystem.SpawnOption();
		option.paths = new[] { path };
		option.releaseDuration = 2;
		JETDSpawnSystem.UnitNumber units = new JETDSpawnSystem.UnitNumber();
		units.unitPrefab = unitPrefab;
		units.number = 4;
		option.units = new[] { units };
		wave.options = new[] { option };
		spawner.waves = new[] { wave };
		spawner.RunValidate();
		spawner.enabled = false;
		spawner.enabled = true;

		string shown = null;
		Action report = () => {
			if (label.text == shown) return;
			shown = label.text;
			Console.WriteLine("t=" + Time.time.ToString("0.00") + "s  wave label \"" + shown + "\"  spawned " + spawner.spawned + ", alive " + spawner.aliveZombies);
		};

		Host.Frame();
		report();
		Console.WriteLine("play clicked");
		menu.playButton.gameObject.SendMessage("OnClick");
		for (int i = 0; i < 150; i++) {
			Host.Frame(0.02f);
			report();
		}
		Console.WriteLine("after 3s: spawned " + spawner.spawned + ", alive " + spawner.aliveZombies);
		foreach (JETDUnit unit in JETDUnit.active.ToArray()) {
			Console.WriteLine("  " + unit.DisplayName + " at z=" + unit.transform.position.z.ToString("0.0") + ", killed");
			unit.GetComponent<HealthBase>().Damage(1000);
		}
		for (int i = 0; i < 10; i++) Host.Frame(0.02f);
		Console.WriteLine("alive " + spawner.aliveZombies + ", player health " + player.healthBase.CurrentHealth
			+ ", level complete: " + levelDone.gameObject.activeSelf);
	}
}
