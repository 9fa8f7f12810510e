using UnityEngine;

// Loads a game level additively; gameIsActive until disabled (back in the menus).
public class JESniperAdditiveGameLoading : MonoBehaviour
{
	public static bool gameIsActive = false;

	public string sceneNameToLoad;

	void OnEnable()
	{
		JEAtlasSwitcher.RunBeforeLevelSwitch();
		GlobalStatistics.CurrentLevel = new GlobalStatistics.LevelStatistics();
		Application.LoadLevelAdditiveAsync(sceneNameToLoad);
		gameIsActive = true;
	}

	// The level's play time is its completion time.
	void Update()
	{
		if(!JEEnginePause.SystemPaused) GlobalStatistics.CurrentLevel.completionTime += Time.deltaTime;
	}

	void OnDisable()
	{
		gameIsActive = false;
	}
}
