/*
 * Schedules waves of units: each wave releases units onto paths, either as counts spread over time
 * (spawn options) or as timed spawn groups, and shows warning displays before the next wave.
 * ResetAllGroups works out each wave's length and when its warning appears. Update then advances
 * wave timers, opens warnings, spawns units through Spawn and marks waves finished. A wave is
 * started by the play button, by autoStart or by a confirm on a warning display, and a confirm
 * also grants action points for the time skipped. notFinishedWaves, currentWaveId and nextWaveId
 * bound the waves being worked on. aliveZombies counts this system's live units, so the end event
 * fires only once everything is released and dead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.System.Common;

public class JETDSpawnSystem : MonoBehaviour {

	public bool disablePlayButtonOnStart;
	public bool enablePlayButtonOnStart;

	/// <summary>
	/// When true, Init subscribes WaveStartTriggered to the builder menu's play button, so a click
	/// starts the first wave.
	/// </summary>
	public bool connectWithPlayButton = true;

	public bool autoStart;
	public int preLevels;
	public int postLevels;

	/// <summary>
	/// Fired from Update after every wave is finished, no units of this system are alive and all
	/// connected systems have triggered, and only if the sniper's health is above zero.
	/// </summary>
	public OnTriggerInteraction everythingReleasedAndDead;

	/// <summary>
	/// When true, Spawn keeps the spawned object's own X and Z rotation and only turns it around Y
	/// to face along the path.
	/// </summary>
	public bool onlyRotationAroundYAxis = true;
	/// <summary>
	/// Only the main system updates the level display, triggers the play-started event on the first
	/// confirm and registers itself as ActiveMainSystem.
	/// </summary>
	public bool mainSystem = true;

	/// <summary>
	/// Radius of the random horizontal offset that Spawn adds to each unit's start position.
	/// </summary>
	public float randomPathOffset = 0.1f;

	public Wave[] waves;

	public JETDWarningDisplay prefabDefaultWarningDisplay;
	/// <summary>
	/// Warning displays now shown. CreateActiveTargets fills it, RemainingTime updates it and
	/// CloseActiveTargets empties it.
	/// </summary>
	private BetterList<JETDWarningDisplay> activeTargets = new BetterList<JETDWarningDisplay>();
	public OnTriggerInteraction onWaveStartedCommon;

	#region Editor Helper Methods

	[Serializable]
	public class Wave {

		public JETDSpawnGroupWave wave;

		public SpawnGroupList[] spawnGroupLists;

		[NonSerialized]
		private SpawnGroupList[] groupsFound;

		/// <summary>
		/// Combines the wave's own lists with those of the referenced JETDSpawnGroupWave. The
		/// result is cached only while playing; in the editor it is rebuilt on every read so
		/// inspector edits show up.
		/// </summary>
		public SpawnGroupList[] _spawnGroupLists {
			get {
				if (groupsFound == null || !Application.isPlaying) {
					List<SpawnGroupList> list = new List<SpawnGroupList>();
					if (spawnGroupLists != null && spawnGroupLists.Length > 0) {
						list.AddRange(spawnGroupLists);
					}
					if (wave != null && wave.spawnGroupList != null) {
						list.AddRange(wave.spawnGroupList);
					}
					groupsFound = list.ToArray();
				}
				return groupsFound;
			}
		}

		public SpawnOption[] options;

		/// <summary>
		/// Seconds since the wave was first updated in the spawn loop; compared with each option's
		/// and list's start time and with totalWaveLength.
		/// </summary>
		[HideInInspector]
		public float waveActiveTime;

		[HideInInspector]
		public bool createdTargets;

		public WarningLocationPathConnector[] warningLocationsAndPaths;

		public bool hideSpawnedObjects;
		/// <summary>
		/// Seconds before the previous wave ends that this wave's warning appears; ResetAllGroups
		/// clamps it between 0 and 49% of the previous wave's length.
		/// </summary>
		public float showBeforeLevelSwitch;
		[ShowOnly]
		public float timeUntilDisplay;
		[HideInInspector]
		public List<JETDWarningDisplay> activeWarningDisplays = new List<JETDWarningDisplay>();

		[HideInInspector]	
		public bool triggered;
	
		[Multiline]
		public string hideSpawnedObjectsText = "unknown";

		[ShowOnly("0.0")]
		public float totalWaveLength;

		[ShowOnly("0.0")]
		public float totalSystemLength;

		public float additonalOutroTime = 5;

		[ShowOnly]
		public bool waveStarted;
		public OnTriggerInteraction onWaveStarted;
		public OnTriggerInteraction onWaveEnded;

		private Dictionary<string, int> spawnNumberInfo = new Dictionary<string, int>();

		public JETDWarningDisplay prefabWarningDisplay;

		/// <summary>
		/// Adds nbr to the count stored under name, creating the entry if missing, so units with
		/// one display name merge into one line.
		/// </summary>
		public void AddSpawn(string name, int nbr) {
			int foundNbr;
			if (spawnNumberInfo.TryGetValue(name, out foundNbr)) {
				nbr += foundNbr;
				spawnNumberInfo.Remove(name);
			}
			spawnNumberInfo.Add(name, nbr);
		}

		/// <summary>
		/// Builds the warning text for one location. It counts units from options whose paths the
		/// location contains and, for spawn groups, each unit whose lane maps to a contained path.
		/// Lane i of a group maps to allPaths[i], which is the list's path followed by its lane
		/// siblings; SpawnGroupList.Spawn uses the same mapping.
		/// </summary>
		public string GetAllSpawnAsText(WarningLocationPathConnector locationPath) {
			spawnNumberInfo = new Dictionary<string, int>();
			foreach (SpawnOption option in options) {
				if (locationPath.ContainsPaths(option.paths)) {
					foreach (UnitNumber unitNbr in option.units) {
						AddSpawn(unitNbr.unitPrefab.GetComponent<JETDUnit>().DisplayName, unitNbr.number);
					}
				}
			}

			foreach (SpawnGroupList groupList in _spawnGroupLists) {
				// Init fills allPaths, which the lane check below needs.
				groupList.Init();
				foreach (TDSpawnGroupWithTime timedGroup in groupList.groups) {
					JETDSpawnGroup group = timedGroup.group;
					for (int pathIndex = 0; pathIndex < group.paths.Count; pathIndex++) {
						JETDSpawnGroup.PathNode node = group.paths[pathIndex];
						for (int unitIndex = 0; unitIndex < node.releaseTime.Count; unitIndex++) {
							// Group lanes beyond the list's paths have no path to map to.
							if (pathIndex >= groupList.allPaths.Count) break;
							if (!locationPath.ContainsPaths(new JETDPath[] { groupList.allPaths[pathIndex] })) continue;
							if (node.spawnObjects[unitIndex] == null) continue;
							AddSpawn(node.spawnObjects[unitIndex].GetComponent<JETDUnit>().DisplayName, 1);
						}
					}
				}
			}

			string str = string.Empty;
			int extendWith = 17;

			List<string> keys = new List<string>(spawnNumberInfo.Keys);
			List<int> amounts = new List<int>(spawnNumberInfo.Values);

			// When nothing was counted, or spawns are hidden, the fixed text is shown instead of
			// counts.
			if (keys.Count <= 0 || hideSpawnedObjects) {
				str = hideSpawnedObjectsText;
				str = str.ExtendWith(" ", extendWith);
				str += "\n\r";
			} else {
				for(int i = 0; i < keys.Count; i++) {
					// Each line is the count, such as "x3", passed through ExtendWith with width
					// 6, then the display name; only the first line is extended again, to width
					// 17.
					string amountText = "x" + amounts[i];
					amountText = amountText.ExtendWith(" ", 6);
					str += amountText + keys[i];
					if (i == 0) str = str.ExtendWith(" ", extendWith);
					str += "\n\r";
				}
			}
			// A trailing line break closes the text.
			str += "\n\r";
			return str;
		}

		public override string ToString() {
			return "Wave";
		}
	}

	[Serializable]
	public class TDSpawnGroupWithTime {
		public JETDSpawnGroup group;
		public float offsetTime;	// Time in seconds
	}

	[Serializable]
	public class SpawnGroupList {
		[Header("Lane(all siblings are used)")]
		public JETDPath path;	// referenced from playing area
		[HideInInspector]
		public List<JETDPath> allPaths;
		public float startTimeFromWaveStart = 0;
		[HideInInspector]
		public float releaseDuration = 0;
		[ShowOnly]
		public float totalTime;
		[HideInInspector]
		public float activeTime;
		[HideInInspector]
		public bool completed;

		public List< TDSpawnGroupWithTime > groups = new List< TDSpawnGroupWithTime >();
		
		/// <summary>
		/// currentGroup indexes groups, and lastCurrentGroup differs from it while a switch still
		/// has to be set up. groupActiveTime is the activeTime at which the current group's release
		/// times start. activePathNode holds, per lane, the index of the next unit to release.
		/// </summary>
		private int currentGroup = 0;
		private int lastCurrentGroup = -1;
		private float groupActiveTime;
		private BetterList<int> activePathNode = new BetterList<int>();

		private bool initalized;

		/// <summary>
		/// Setting lastCurrentGroup to -1 makes the next Spawn call set up group 0 again; the
		/// caller resets activeTime and completed.
		/// </summary>
		public void ResetGroup() {
			currentGroup = 0;
			lastCurrentGroup = -1;
			groupActiveTime = 0;
		}

		/// <summary>
		/// Builds allPaths once: the lane path first, then its siblings.
		/// </summary>
		public void Init() {
			if (initalized) return;

			allPaths = new List<JETDPath>();
			if (path == null) {
				Debug.LogError("Missing paths in spawngroup");
				Debug.Break();
			}
			allPaths.Add(path);
			allPaths.AddRange(path.laneSiblings);

			initalized = true;
		}

		/// <summary>
		/// On a group switch, records the group's start time and rewinds the per-lane positions.
		/// Example: switching at activeTime 3 to a group with offsetTime 1 gives groupActiveTime 4,
		/// so a unit with releaseTime 2 leaves at activeTime 6. Past the last group it only records
		/// the switch.
		/// </summary>
		void CheckAndSetGroup() {
			Init();
			// first switch active group
			if (currentGroup != lastCurrentGroup) {
				if (currentGroup >= groups.Count) {
					lastCurrentGroup = currentGroup;
					return;
				}
				groupActiveTime = activeTime;
				JETDSpawnGroup group = groups[currentGroup].group;
				groupActiveTime += groups[currentGroup].offsetTime;
				// reset the active pathNode, let the size be determined on the group not on the current size
				while (activePathNode.size < group.paths.Count ) {
					activePathNode.Add(0);
				}
				for (int i = 0; i < activePathNode.size; i++) {
					activePathNode[i] = 0;
				}
				lastCurrentGroup = currentGroup;
			}
		}

		/// <summary>
		/// Spawns available TD Group units of the predefined time
		/// </summary>
		/// <returns><c>true</c>, if all group path nodes in the current group have been released., <c>false</c> otherwise.</returns>
		public bool Spawn(JETDSpawnSystem spawnSystem) {

			CheckAndSetGroup();
			// Returns true only after the last group is done; on the frame a group finishes it
			// returns false, and the next call moves past it.
			if (currentGroup >= groups.Count) return true;

			JETDSpawnGroup group = groups[currentGroup].group;

			bool allCompleted = true;
			for (int i = 0; i < group.paths.Count; i++) {
				// Group lanes without a matching path are skipped and do not hold back completion.
				if (i >= allPaths.Count) break;

				JETDSpawnGroup.PathNode node = group.paths[i];

				// Releases every due unit on this lane in order, resuming where the previous call
				// stopped.
				for (int n = activePathNode[i]; n < node.releaseTime.Count; n++) {

					if (node.releaseTime[n] <= activeTime - groupActiveTime) {
						if (node.spawnObjects[n] != null) {
							spawnSystem.Spawn(node.spawnObjects[n], allPaths[i], group.groupWalkSpeed);
						} else {
							Debug.LogError("There is a null element in spawngroup " + group.name + 
							               " at path " + i + 
							               " on element " + n);
						}
						// A null entry also advances the position, so it is reported only once.
						activePathNode[i] = n + 1;
					} else {
						// exit the loop so we don't release everything at ones.
						break;
					}
				}
				if (activePathNode[i] < node.releaseTime.Count) {
					allCompleted = false;
				}
			}

			if (allCompleted) {
				currentGroup++;
			}

			return false;
		}

		/// <summary>
		/// Sums each non-null group's release duration plus its offset; totalTime also adds the
		/// list's start offset. The return value leaves out that offset, which callers add
		/// themselves.
		/// </summary>
		public float CalculateWaveTime() {
			releaseDuration = 0;
			foreach (TDSpawnGroupWithTime timingAndReference in groups) {
				JETDSpawnGroup group = timingAndReference.group;
				if (group != null) {
					releaseDuration += group.CalculateReleaseDuration() + timingAndReference.offsetTime;
				}
			}
			totalTime = releaseDuration + startTimeFromWaveStart;
			return releaseDuration;
		}
	}
	
	[Serializable]
	public class SpawnOption {
		public JETDPath[] paths;

		public float startTimeFromWaveStart;
		public float releaseDuration;
		[HideInInspector]
		public float activeTime;

		public UnitNumber[] units;
		[HideInInspector]
		public bool completed;
		[HideInInspector]
		public int selectPath;

		public override string ToString() {
			return "Option";
		}
	}

	[Serializable]
	public class UnitNumber {
		public GameObject unitPrefab;
		
		[Range(0, 250)]
		public int number = 1;

		[HideInInspector]
		public int actualReleased;
	}

	public enum PathNames {
		Path1 = 0,
		Path2 = 1,
		Path3 = 2,
		Path4 = 3,
		Path5 = 4,
		Path6 = 5,
		Path7 = 6,
	}

	#endregion
	#region Script variables
	
	[HideInInspector]
	public BetterList< JETDSpawnSystem > connectedSystems = new BetterList<JETDSpawnSystem>();

	
	private bool initalized;

	/// <summary>
	/// Set by Init on the main system.
	/// </summary>
	public static JETDSpawnSystem ActiveMainSystem = null;

	#endregion
	#region Active usage without editor values
	
	/// <summary>
	/// Shared by all systems; counts the live units spawned by any of them.
	/// </summary>
	public static int totalAlive;
	[ShowOnly]
	public int aliveZombies = 0;
	[ShowOnly]
	public int spawned = 0;
	[ShowOnly]
	public int currentWaveId;
	[ShowOnly]
	public int notFinishedWaves;
	[ShowOnly]
	public int nextWaveId;
	[ShowOnly("0.0")]
	public float totalSystemTime;
	
	/// <summary>
	/// Set once the end has been handled and while disabled; connected systems read it.
	/// </summary>
	private bool triggered;
	
	/// <summary>
	/// Delays the end event by one more frame after its conditions first hold.
	/// </summary>
	private int counter = 1;

	#endregion

	/// <summary>
	/// Replaces the shown warnings with one display per warning location of the wave, taken from
	/// the recycle pool and parented under the UI spawn location. Each display's confirm dialog is
	/// hidden and bound to ActivateNextWaveConfirm, and its text lists the units that location will
	/// see.
	/// </summary>
	private void CreateActiveTargets(Wave wave) {
		CloseActiveTargets();
		foreach (WarningLocationPathConnector locationAndPaths in wave.warningLocationsAndPaths) {
			GameObject warningLocation = locationAndPaths.warningLocation;
			// A wave without its own prefab keeps the default one for later calls.
			if (wave.prefabWarningDisplay == null) wave.prefabWarningDisplay = prefabDefaultWarningDisplay;
			GameObject goWarning = JERecyclePool.Create(wave.prefabWarningDisplay.gameObject, Vector3.zero, Quaternion.identity, -1f, true);
			JETDWarningDisplay warning = goWarning.GetComponent<JETDWarningDisplay>();
			wave.activeWarningDisplays.Add(warning);
			warning.followTarget.gameObject.SetActive(false);
			warning.followTarget.target = warningLocation.transform;

			if (warning.apReceived != null) {
				warning.apReceived.textWorldLocation = warningLocation;
				warning.apReceived.Create();
			}

			//show it up
			warning.gameObject.transform.parent = JEUILogic.logic.uiSpawnLocation.transform;
			warning.gameObject.transform.localScale = Vector3.one;
			activeTargets.Add(warning);

			warning.confDialog.gameObject.SetActive(false);
			warning.confDialog.confirmEvent = ActivateNextWaveConfirm;
			warning.confDialog.ReBind();

			warning.waveInfoText.SafeSetText(wave.GetAllSpawnAsText(locationAndPaths));

			warning.timeSlider.value = 1;

			warning.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fires each display's onDisable event, then empties the list.
	/// </summary>
	private void CloseActiveTargets() {
		foreach(JETDWarningDisplay target in activeTargets) {

			target.onDisable.Trigger();

			//cancel early
			if (target.onDisable == null) {
				target.gameObject.SetActive(false);
			}
		}
		activeTargets.Clear();
	}

	/// <summary>
	/// Sets the slider of every shown warning; Update passes a fraction from 0 to 1.
	/// </summary>
	public void RemainingTime(float time) {
		foreach (JETDWarningDisplay target in activeTargets) {
			target.timeSlider.value = time;
		}
	}

	/// <summary>
	/// Points every option and every spawn group list of every wave at path; options also get its
	/// lane siblings.
	/// </summary>
	public void SetAllLanes(JETDPath path) {
		foreach (Wave w in waves) {
			foreach (SpawnOption o in w.options) {
				List<JETDPath> paths = new List<JETDPath>();
				paths.Add(path);
				paths.AddRange(path.laneSiblings);
				o.paths = paths.ToArray();
			}

			foreach (SpawnGroupList groupList in w._spawnGroupLists) {
				if (groupList == null) continue;
				groupList.path = path;
			}
		}
	}
	
	/// <summary>
	/// Starts the next wave early. When called from a dialog (sender not null), it does nothing
	/// while that wave's warning is not yet due. Time left in the previous wave becomes action
	/// points: length 60 and active time 45 give 15 * Globals.apPerSecondLeft, truncated, which is
	/// also shown on the next wave's displays.
	/// </summary>
	private void ActivateNextWaveConfirm(JEModalDialog sender) {

		if (mainSystem && currentWaveId == 0 && JEBuilderMenu.Active != null) {
			JEBuilderMenu.Active.onPlayStarted.Trigger();
		}

		if (sender != null) {
			if (nextWaveId < waves.Length && waves[nextWaveId].timeUntilDisplay > 0) {
				return;
            }
		}

		int amountReceived = 0;
		//Increase player AP
		if (nextWaveId < waves.Length) {

			if (nextWaveId > 0) {
				amountReceived = (int)(Mathf.Max(waves[nextWaveId - 1].totalWaveLength - waves[nextWaveId-1].waveActiveTime, 0) * Globals.apPerSecondLeft);

				if (waves[nextWaveId] != null && waves[nextWaveId].activeWarningDisplays != null) {
					foreach (var display in waves[nextWaveId].activeWarningDisplays) {
						display.ExtraAP(amountReceived);
					}
				}
			}

			JEBuilderActionPointManager.AddActionPoints(amountReceived);

			Debug.Log(gameObject.name + " Fast Foward AP'S Received " + amountReceived);

			//update the ID's
			if (nextWaveId < waves.Length) {
				waves[nextWaveId].triggered = true;
				// For the first wave only nextWaveId moves, since currentWaveId already points at
				// wave 0; later confirms move both, so several waves can spawn at once.
				if (nextWaveId != 0)
					currentWaveId++;
				nextWaveId++;
			}
		}

		//close all the active targets
		CloseActiveTargets();
	}

	/// <summary>
	/// Recomputes every wave's length and warning timing and clears all runtime progress. Example:
	/// if the previous wave lasts 60 s and showBeforeLevelSwitch is 40, it is clamped to 29.4, and
	/// timeUntilDisplay becomes 30.6. totalSystemTime sums lengths in seconds and is converted to
	/// minutes at the end.
	/// </summary>
	private void ResetAllGroups() {
		Wave lastWave = null;
		totalSystemTime = 0;
		foreach (Wave w in waves) {
			// fix hard references
			if (w.wave != null) {
				w.wave.SetConnected(this);
			}

			if (lastWave != null) {
				// legacy fix
				w.showBeforeLevelSwitch = Mathf.Max(0, Mathf.Min(w.showBeforeLevelSwitch, lastWave.totalWaveLength * 0.49f));
				w.timeUntilDisplay = lastWave.totalWaveLength - w.showBeforeLevelSwitch;
			} else {
				w.showBeforeLevelSwitch = 0;
			}

			float waveDuration = 0.0f;

			if (w.options != null) {
				foreach (SpawnOption wOption in w.options) {
					// The wave's length is the latest end time of any option or list, before the
					// outro is added.
					waveDuration = Mathf.Max(waveDuration, wOption.startTimeFromWaveStart + wOption.releaseDuration);

					wOption.activeTime = 0;
					wOption.completed = false;
					foreach (UnitNumber uN in wOption.units) {
						uN.actualReleased = 0;
					}
				}
			}

			foreach (SpawnGroupList sGL in w._spawnGroupLists) {
				if (sGL == null) continue;
				sGL.CalculateWaveTime();
				waveDuration = Mathf.Max(waveDuration, sGL.startTimeFromWaveStart + sGL.releaseDuration);
				sGL.activeTime = 0;
				sGL.completed = false;
				sGL.ResetGroup();
			}

			w.createdTargets = false;
			w.triggered = false;
			w.waveStarted = false;
			w.waveActiveTime = 0;
			w.totalWaveLength = waveDuration + w.additonalOutroTime;
			totalSystemTime += w.totalWaveLength;
			w.totalSystemLength = totalSystemTime / 60f;
			lastWave = w;
		}

		totalSystemTime /= 60f;
	}

	public void RunValidate() {
		OnValidate();
	}

	/// <summary>
	/// Recalculates only outside play mode; while playing, a reset would wipe spawn progress.
	/// </summary>
	void OnValidate() {
		if (!Application.isPlaying) {
			ResetAllGroups();
		}
	}

	/// <summary>
	/// Acts only while currentWaveId is 0.
	/// </summary>
	void WaveStartTriggered(ButtonClicked sender, bool Clicked) {
		if (currentWaveId == 0) {
			ActivateNextWaveConfirm(null);
		}
	}

	/// <summary>
	/// Clears all counters, including the shared totalAlive, then runs Init and ResetAllGroups;
	/// with autoStart the first wave begins at once.
	/// </summary>
	void OnEnable() {
		triggered = false;

		totalAlive = 0;

		aliveZombies = 0;
		spawned = 0;
		currentWaveId = 0;
		notFinishedWaves = 0;
		nextWaveId = 0;
		counter = 1;

		Init();
		currentWaveId = 0;
		ResetAllGroups();

		if (autoStart) {
			WaveStartTriggered(null, true);
		}

	}

	void OnDisable() {
		triggered = true;
	}

	/// <summary>
	/// Does its work only once the builder menu exists, so Update retries it each frame until then;
	/// after one successful run it does nothing.
	/// </summary>
	void Init() {
		if (JEBuilderMenu.Active != null && !initalized) {
			if (connectWithPlayButton && !initalized) {
				JEBuilderMenu.Active.playButton.OnFullButtonClick += WaveStartTriggered;
            }
			
			initalized = true;

			if (disablePlayButtonOnStart) {
				JEBuilderMenu.Active.onPlayStarted.Trigger();
			} else if (enablePlayButtonOnStart) {
				JEBuilderMenu.Active.onPlayReset.Trigger();
			}

			if (mainSystem) {
				ActiveMainSystem = this;
			}

		}
	}

	void Update() {
		Init();
		if (JEEnginePause.SystemPaused) {
			return;
		}
		//reverse
		if (!triggered && notFinishedWaves >= waves.Length && aliveZombies <= 0) {
			for (int i = connectedSystems.size - 1; i >= 0; i--) {
				JETDSpawnSystem system = connectedSystems[i];
				// An untriggered connected system ends this frame's Update early, before any
				// spawning.
				if (!system.triggered) return;
				connectedSystems.RemoveAt(i);
			}
			//counter to wait for update
			if (counter <= 0) {
				if (SniperHealth.Current.healthBase.CurrentHealth > 0)
					everythingReleasedAndDead.Trigger();
				triggered = true;
			}
			counter--;
		}

		// Warning phase, from the oldest unfinished wave through nextWaveId.
		for (int i = notFinishedWaves; i <= nextWaveId && i < waves.Length; i++) {

			Wave checkWave = waves[i];

			if (i < waves.Length) {
				if ( !checkWave.createdTargets && checkWave.timeUntilDisplay <= 0) {
					CreateActiveTargets(checkWave);
					checkWave.createdTargets = true;
				}
				checkWave.timeUntilDisplay -= Time.deltaTime;
				if (checkWave.showBeforeLevelSwitch > 0.01f) {
					// The slider shows how far the wave is into its display window:
					// showBeforeLevelSwitch 10 and timeUntilDisplay -4 give 0.4.
					RemainingTime(Mathf.Clamp01((-checkWave.timeUntilDisplay)/ checkWave.showBeforeLevelSwitch));
				} else {
					RemainingTime(1);
				}

				// Until the first wave is confirmed, only the level display is set and nothing
				// spawns.
				if (nextWaveId == 0 && !waves[0].triggered) {
					if (mainSystem) {
						JETDSpawnSystemLevelDisplay.SetCurrentWave(1 + preLevels, waves.Length + preLevels + postLevels);
					}
					return;
				}
			}
		}

		if (mainSystem)
      JETDSpawnSystemLevelDisplay.SetCurrentWave(Mathf.Min(waves.Length, currentWaveId + 1) + preLevels, waves.Length + preLevels + postLevels);

		// Spawn phase for every active wave.
		for ( int waveIter = notFinishedWaves; waveIter <= currentWaveId && waveIter < waves.Length; waveIter++ ) {
			Wave wave = waves[waveIter];
			
			bool completeWave = true;
			
			foreach ( SpawnOption option in wave.options ) {
				if ( option.completed == true) continue;
				completeWave = false;
				if ( wave.waveActiveTime < option.startTimeFromWaveStart ) continue;
				
				// Progress is read before activeTime advances, so the first active frame releases
				// one unit of each type. Example: number 10, releaseDuration 5, activeTime 2.5
				// gives progress 0.5 and a running total of min(10, 6) = 6. A zero duration releases all
				// at once.
				float progress = option.releaseDuration > 0 ? option.activeTime / option.releaseDuration : 1f;
				option.activeTime += Time.deltaTime;
				
				bool optionComplete = true;				
				foreach (UnitNumber unitNumber in option.units) {
					
					if (unitNumber.actualReleased >= unitNumber.number) continue; // hit max off spawns skip
					
					optionComplete = false;
					int spawnAmountTotal = Mathf.Min(unitNumber.number, (int)(progress * unitNumber.number + 1f ) );

					// Releases only the difference from what was already released, cycling through
					// the option's paths.
					int spawnAmount = spawnAmountTotal - unitNumber.actualReleased;
					for (int i = 0; i < spawnAmount; i++) {
						Spawn(unitNumber.unitPrefab, option.paths[option.selectPath]);
						option.selectPath++;
						if(option.selectPath >= option.paths.Length) {
							option.selectPath = 0;
						}
					}
					
					unitNumber.actualReleased += spawnAmount;
				}
				if (optionComplete) {
					option.completed = true;
				}
			}

			foreach (SpawnGroupList spawnGroupList in wave._spawnGroupLists) {
				if(spawnGroupList.completed == true) continue;
				completeWave = false;
				if(wave.waveActiveTime < spawnGroupList.startTimeFromWaveStart) continue;
				
				float progress = spawnGroupList.activeTime / spawnGroupList.releaseDuration;
				spawnGroupList.activeTime += Time.deltaTime;
				bool listCompleted = spawnGroupList.Spawn(this);

				if(listCompleted){
					spawnGroupList.completed = true;
				}
				
			}
			// A wave ends once all its options and lists have completed and its full length,
			// including the outro, has passed.
			if ( completeWave && wave.waveActiveTime >= wave.totalWaveLength ) {
				// notFinishedWaves moves past the oldest wave only, so the range of active waves
				// stays contiguous.
				if (waveIter == notFinishedWaves) {
					notFinishedWaves++;
				}
				if (waveIter == currentWaveId) {
					waves[currentWaveId].triggered = true;

					currentWaveId++;

					// Keeps nextWaveId ahead of currentWaveId.
					if (nextWaveId <= currentWaveId)
						nextWaveId++;

					CloseActiveTargets();
				}
				wave.onWaveEnded.Trigger();
			}

			// The start events fire on the wave's first update in this loop.
			if (!wave.waveStarted) {
				if (mainSystem)
					JETDSpawnSystemLevelDisplay.StartWave(Mathf.Min(waves.Length, currentWaveId + 1) + preLevels, waves.Length + preLevels + postLevels);
				wave.onWaveStarted.Trigger();
				onWaveStartedCommon.Trigger();
				wave.waveStarted = true;
			}
			
			wave.waveActiveTime += Time.deltaTime;
		}
		
	}

	public bool Completed {
		get {
			if (currentWaveId >= waves.Length) return true;
			return false;
		}
	}

	/// <summary>
	/// Unsubscribes from the unit's death event and decrements both alive counters.
	/// </summary>
	public void OnZombieDestroy(GameObject zombie) {

		//Zombie should be a child but that could potential change in the future
		ActionBase action;
		Globals.GetActionOnObject(zombie, out action);

		action.OnDeathEventDestroy -= OnZombieDestroy;

		GameObject obj = Globals.GetTopParent(zombie);

		aliveZombies--;
		totalAlive--;
	}

	/// <summary>
	/// Takes a unit from the recycle pool at path point 0, facing point 1, inactive until it is set
	/// up. A speed above zero sets both walk speed bounds while the unit is activated, then puts
	/// the prior values back.
	/// </summary>
	public void Spawn(GameObject unitPrefab, JETDPath path, float speed = 0) {

		Vector3 spawnPos = path.GetCurrent(0);
		GameObject go = JERecyclePool.Create(unitPrefab, spawnPos, Quaternion.identity, -1f, false);
		go.SetActive(false);
		
		Quaternion spawnRot = Quaternion.LookRotation(path.GetCurrent(1) - path.GetCurrent(0), Vector3.up);
		if (onlyRotationAroundYAxis) { 
			spawnRot = Quaternion.Euler(
				go.transform.rotation.eulerAngles.x,
				spawnRot.eulerAngles.y,
				go.transform.rotation.eulerAngles.z
			);
		}

		// wanted to spawn the unit properly position & rotated, only then call SetActive(true).
		go.transform.rotation = spawnRot;
		JETDUnit goUnit = go.GetComponent<JETDUnit>();
		goUnit.lane = path;
		Vector2 goRandomOffset =  UnityEngine.Random.insideUnitCircle * randomPathOffset;
		// The offset lies in the XZ plane, within randomPathOffset of the path start; it is stored
		// on the unit as well as applied.
		goUnit.randomOffset = new Vector3(goRandomOffset.x,0,goRandomOffset.y);
		go.transform.position += goUnit.randomOffset;

		//overwrite as well
		if (speed > 0) {
			Vector2 storeSpeed = goUnit.minMaxWalkSpeed;
			goUnit.minMaxWalkSpeed.x = speed;
			goUnit.minMaxWalkSpeed.y = speed;
			go.SetActive(true);

			goUnit.minMaxWalkSpeed = storeSpeed;
		} else {
			go.SetActive(true);
		}

		spawned++;
		aliveZombies++;
		totalAlive++;

		//Zombie should be a child but that could potential change in the future
		ActionBase action;
		Globals.GetActionOnObject(go, out action);

		// Removing before adding keeps exactly one subscription of this handler on a reused unit.
		action.OnDeathEventDestroy -= OnZombieDestroy;
		action.OnDeathEventDestroy += OnZombieDestroy;
		
	}
}
