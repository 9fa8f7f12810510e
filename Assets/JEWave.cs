using UnityEngine;

// One step of JEWaveManager, with its goals, fail scenarios and triggers.
public class JEWave : MonoBehaviour {
	public OnTriggerInteraction activated;
	public OnTriggerInteraction completed;
	public JEWaveManager.WaveGoalBehaviour[] goalScenarios = new JEWaveManager.WaveGoalBehaviour[0];
	public JEWaveManager.WaveGoalBehaviour[] failScenarios = new JEWaveManager.WaveGoalBehaviour[0];
}
