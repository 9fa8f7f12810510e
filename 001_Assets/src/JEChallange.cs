using UnityEngine;

/// <summary>
/// A level challenge: ValidateRequirement checks it and sets completed.
/// </summary>
public abstract class JEChallange : MonoBehaviour
{
	public bool completed;

	public abstract void ValidateRequirement();
}
