using UnityEngine;

/// <summary>
/// An inspector-wired reaction: triggering activates this GameObject, so its components react in
/// OnEnable; resetting deactivates it. It has no timers, so the instant forms act the same. Call it
/// through OnTriggerExtensions, which ignores null.
/// </summary>
public class OnTriggerInteraction : MonoBehaviour
{
	public static readonly OnTriggerInteraction Nothing = null;

	public void InternalTrigger()
	{
		gameObject.SetActive(true);
	}

	public void InternalResetTrigger()
	{
		gameObject.SetActive(false);
	}
}
