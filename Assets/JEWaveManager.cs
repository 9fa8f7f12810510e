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
    int cWave;
    float cTime;

    /// <summary>
    /// Returns true when no non-null goal is complete, so an array holding only nulls also counts
    /// as all failed.
    /// </summary>
    public static bool AllFailed(WaveGoalBehaviour[] goals, bool trueOnEmpty = false)
    {
        if (goals == null || goals.Length == 0)
            return trueOnEmpty;
        bool res = true;

        for (int i = 0; i < goals.Length; i++)
        {   if (goals[i] != null)
            {
                if (goals[i].IsComplete)
                {
                    res = false;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Null entries are skipped; a null or empty array returns trueOnEmpty.
    /// </summary>
    public static bool AllComplete(WaveGoalBehaviour[] goals, bool trueOnEmpty = false, bool useOr = false)
    {
        if (goals == null || goals.Length == 0)
            return trueOnEmpty;
        bool res = true;

        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i] != null)
            {
                if (!goals[i].IsComplete)
                {
                    res = false;
                }
                else if (useOr)
                {
                    return true;
                }

            }
        }
        return res;
    }

	// Use this for initialization
    void Start()
    {
	}

    void OnEnable()
    {
        // Re-enabling restarts from the first wave and triggers its activation again.
        cWave = 0;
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
        if (waveLabel != null && waveText != null && cWave < waveText.Length)
        {
            waveLabel.enabled = true;
            waveLabel.text = waveText[cWave];
        }
    }

    void SetCurrentWave()
    {
        if (wave == null)
            return;

        // Past the last wave nothing is triggered and the label keeps its last text.
        if (cWave < wave.Count)
        {
            wave[cWave].activated.Trigger();
            SetWaveText();
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if (cWave >= wave.Count)
            return;
		cTime += Time.deltaTime;

        // The checks run at most twice a second; leftover time beyond 0.5 is dropped.
        if (cTime > 0.5f)
        {
            cTime = 0;
            if (AllComplete(goalScenarios))
            {
                onGoalsAchieved.Trigger();
                enabled = false;
            }

            // Any one completed fail goal, global or for this wave, fails the level. This is
            // checked even if goals were just achieved in the same tick.
            if (AllComplete(failScenarios, false, true) || AllComplete(wave[cWave].failScenarios, false, true))
            {
                onFailed.Trigger();
                enabled = false;
            }

            if (AllComplete(wave[cWave].goalScenarios))
            {
                wave[cWave].completed.Trigger();
                wave[cWave].enabled = false;
                cWave++;

                SetCurrentWave();
            }
        }

        // This fires once, in the frame the last wave completes; after that the guard at the top
        // returns early.
        if (cWave >= wave.Count)
        {
            onWavesComplete.Trigger();
        }
	}

    public abstract class WaveGoalBehaviour : JEResetableMonoObject
    {
        public abstract bool IsComplete
        {
            get;
        }

        public abstract override void ResetMemory(); 
    }
}
