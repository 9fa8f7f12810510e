// The trigger verbs, ignoring null; without timers the instant forms act the same.
public static class OnTriggerExtensions
{
	public static void Trigger(this OnTriggerInteraction interaction)
	{
		if(interaction == null)
			return;
		interaction.InternalTrigger();
	}

	public static void TriggerInstant(this OnTriggerInteraction interaction)
	{
		interaction.Trigger();
	}

	public static void ResetTrigger(this OnTriggerInteraction interaction)
	{
		if(interaction == null)
			return;
		interaction.InternalResetTrigger();
	}

	public static void ResetTriggerInstant(this OnTriggerInteraction interaction)
	{
		interaction.ResetTrigger();
	}
}
