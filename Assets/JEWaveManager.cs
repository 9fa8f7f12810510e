/*
 * Runs a list of waves in order: enabling restarts at the first wave, triggers its activated
 * interaction and shows its label text. Every half second Update checks the manager's goal
 * scenarios, the manager's and the current wave's fail scenarios, and the current wave's goals.
 * When a wave's goals are all complete, it triggers that wave's completed interaction, disables
 * the wave and activates the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.System.Common.JERecyclePool;

public class JEWaveManager : MonoBehaviour {

    public UILabel waveLabel;
    public string[] waveText;
    public OnTriggerInteraction waveChanged;

    public OnTriggerInteraction onWavesComplete;
    public WaveGoalBehaviour[] goalScenarios;
    public OnTriggerInteraction onGoalsAchieved;
    public WaveGoalBehaviour[] failScenarios;
    public OnTriggerInteraction onFailed;

    public List<JEWave> wave;
    int currentWave;
    float checkTimer;

    /// <summary>
    /// Null entries are skipped, so an array holding only nulls yields true; any single complete
    /// goal makes the result false.
    /// </summary>
    public static bool AllFailed(WaveGoalBehaviour[] goals, bool trueOnEmpty = false)
    {
        if (goals == null || goals.Length == 0)
            return trueOnEmpty;
        bool allFailed = true;

        for (int i = 0; i < goals.Length; i++)
        {   if (goals[i] != null)
            {
                if (goals[i].IsComplete)
                {
                    allFailed = false;
                }
            }
        }
        return allFailed;
    }

    /// <summary>
    /// With useOr, the first complete goal returns true at once; for example, [incomplete,
    /// complete] gives true with useOr and false without. If every entry is null, the result is
    /// true either way.
    /// </summary>
    public static bool AllComplete(WaveGoalBehaviour[] goals, bool trueOnEmpty = false, bool useOr = false)
    {
        if (goals == null || goals.Length == 0)
            return trueOnEmpty;
        bool allComplete = true;

        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i] != null)
            {
                if (!goals[i].IsComplete)
                {
                    allComplete = false;
                }
                else if (useOr)
                {
                    return true;
                }

            }
        }
        return allComplete;
    }

	// Use this for initialization
    void Start()
    {
	}

    void OnEnable()
    {
        currentWave = 0;
        SetCurrentWave();
    }

    void OnDisable()
    {
        if (waveLabel != null)
        {
            waveLabel.enabled = false;
        }
    }

    void SetWaveText()
    {
        // When no text exists for this index, the label keeps its previous text.
        if (waveLabel != null && waveText != null && currentWave < waveText.Length)
        {
            waveLabel.enabled = true;
            waveLabel.text = waveText[currentWave];
        }
    }

    void SetCurrentWave()
    {
        if (wave == null)
            return;

        if (currentWave < wave.Count)
        {
            wave[currentWave].activated.Trigger();
            SetWaveText();
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // Once past the last wave nothing more is checked, so onWavesComplete fires only in the
        // frame the index moves past the end.
        if (currentWave >= wave.Count)
            return;
		checkTimer += Time.deltaTime;

        if (checkTimer > 0.5f)
        {
            checkTimer = 0;
            if (AllComplete(goalScenarios))
            {
                onGoalsAchieved.Trigger();
                enabled = false;
            }

            // Fail checks pass useOr, so one completed fail scenario in either list is enough.
            // Setting enabled to false does not end this tick, so the wave check below still runs.
            if (AllComplete(failScenarios, false, true) || AllComplete(wave[currentWave].failScenarios, false, true))
            {
                onFailed.Trigger();
                enabled = false;
            }

            if (AllComplete(wave[currentWave].goalScenarios))
            {
                wave[currentWave].completed.Trigger();
                wave[currentWave].enabled = false;
                // SetCurrentWave activates the next wave, or does nothing when none is left.
                currentWave++;

                SetCurrentWave();
            }
        }

        if (currentWave >= wave.Count)
        {
            onWavesComplete.Trigger();
        }
	}

    /// <summary>
    /// Subclasses report completion through IsComplete and must implement ResetMemory.
    /// </summary>
    public abstract class WaveGoalBehaviour : JEResetableMonoObject
    {
        public abstract bool IsComplete
        {
            get;
        }

        public abstract override void ResetMemory(); 
    }
}
