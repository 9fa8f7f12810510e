/*
 * Marks the challenge completed when the current level's completion time is at or under
 * levelCompletionTime.
 */
using Assets.Scripts.System.Common;

public class JEChallangeTime : JEChallange
{
    public float levelCompletionTime;

    public override void ValidateRequirement()
    {
        if (GlobalStatistics.CurrentLevel.completionTime <= levelCompletionTime)
            completed = true;
    }
}
