/*
 * Shows the current and total wave numbers on UI labels and fires events when a wave starts. The
 * instance registered in Start serves the static calls from the spawn system, and those calls do
 * nothing while no instance is registered.
 */
using UnityEngine;

public class JETDSpawnSystemLevelDisplay : MonoBehaviour {

	public UILabel[] labels;

	static JETDSpawnSystemLevelDisplay display = null;

	public OnTriggerInteraction newWaveStarted;
	public OnTriggerInteraction firstWaveStarted;
	public OnTriggerInteraction lastWaveStarted;
	public UILabel[] currentWave;
	public UILabel[] totalWaves;

	public static void StartWave(int current, int total) {
		if (display == null) return;
		display.internalWaveStart(current, total);
	}

	public void internalWaveStart(int current, int total) {
		// The last wave takes priority, so with a total of 1 only lastWaveStarted fires.
		if (current == total) {
			// final wave
			lastWaveStarted.Trigger();
		} else if (current == 1) {
			firstWaveStarted.Trigger();
		} else if (current > 1) { 
			newWaveStarted.Trigger();
		}
	}

	int lastCurrent = -1;
	int lastTotal = -1;

	/// <summary>
	/// Sets the current wave.
	/// </summary>
	/// <param name="current">Current.</param>
	/// <param name="total">Total.</param>
	public static void SetCurrentWave(int current, int total) {
		// Returns without touching the labels when the numbers are unchanged, which is the usual
		// case on most Update frames.
		if (display == null || (current == display.lastCurrent && total == display.lastTotal)) return;
		string str = current.ToString() + " / " + total;
		foreach (UILabel label in display.labels) {
			label.SafeSetText(str);
		}

		display.currentWave.SafeSetUILabels(current.ToString());
		display.totalWaves.SafeSetUILabels(total.ToString());

		display.lastCurrent = current;
		display.lastTotal = total;
	}

	void Start() {
		display = this;
	}

	void OnDestroy() {
		display = null;
	}

}
