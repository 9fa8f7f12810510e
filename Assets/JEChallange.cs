using UnityEngine;

// A level challenge: ValidateRequirement checks it and sets completed.
public abstract class JEChallange : MonoBehaviour
{
	public bool completed;

	public abstract void ValidateRequirement();
}
