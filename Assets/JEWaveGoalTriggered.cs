/// <summary>
/// A wave goal that is complete once its GameObject has been activated by an OnTriggerInteraction.
/// </summary>
public class JEWaveGoalTriggered : JEWaveManager.WaveGoalBehaviour
{
    bool triggered;

    public override bool IsComplete
    {
        get { return triggered; }
    }

    void OnEnable()
    {
        triggered = true;
    }

    public override void ResetMemory()
    {
        triggered = false;
    }
}
