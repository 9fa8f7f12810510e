using UnityEngine;

// An inspector-wired reaction: triggering activates this GameObject, resetting deactivates it.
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
