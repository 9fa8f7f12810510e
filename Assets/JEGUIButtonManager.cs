using System.Collections.Generic;

// GUI navigation history: Back resets the top step and shows the one before.
public static class JEGUIButtonManager
{
	static List<OnTriggerInteraction> steps = new List<OnTriggerInteraction>();

	// With hidePrevious the step it covers is reset until Back shows it again.
	public static void Step(OnTriggerInteraction step, bool hidePrevious)
	{
		if(Last(step)) return;
		if(hidePrevious && steps.Count > 0) steps[steps.Count - 1].ResetTrigger();
		steps.Add(step);
	}

	public static bool Last(OnTriggerInteraction step)
	{
		return steps.Count > 0 && steps[steps.Count - 1] == step;
	}

	public static void Back()
	{
		if(JEDisableBackButtons.BackButtonsDisabled || steps.Count == 0)
			return;

		OnTriggerInteraction top = steps[steps.Count - 1];
		steps.RemoveAt(steps.Count - 1);
		top.ResetTrigger();

		if(steps.Count > 0) steps[steps.Count - 1].Trigger();
	}
}
