// The game-wide pause flag, separate from Time.timeScale.
public static class JEEnginePause
{
	public static bool SystemPaused = false;
}
