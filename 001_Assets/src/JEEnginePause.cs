using UnityEngine;

/// <summary>
/// The game-wide pause flag, separate from Time.timeScale. The game is paused while a
/// JEEnginePause component is enabled.
/// </summary>
public class JEEnginePause : MonoBehaviour
{
	public static bool SystemPaused = false;

	void OnEnable()
	{
		SystemPaused = true;
	}

	void OnDisable()
	{
		SystemPaused = false;
	}
}
