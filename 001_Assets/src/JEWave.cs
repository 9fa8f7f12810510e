using UnityEngine;

// One step of JEWaveManager: activated fires when it becomes current, completed when its goals
// are all complete; any completed fail scenario fails the level.
public class JEWave : MonoBehaviour {
	public OnTriggerInteraction activated;
	public OnTriggerInteraction completed;
	public JEWaveManager.WaveGoalBehaviour[] goalScenarios = new JEWaveManager.WaveGoalBehaviour[0];
	public JEWaveManager.WaveGoalBehaviour[] failScenarios = new JEWaveManager.WaveGoalBehaviour[0];
}
