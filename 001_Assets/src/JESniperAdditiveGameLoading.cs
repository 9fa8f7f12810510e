using UnityEngine;

/// <summary>
/// Loads a game level additively behind a loading screen, with fresh level statistics. gameIsActive
/// is true from the load until this loader is disabled again (back in the menus).
/// </summary>
public class JESniperAdditiveGameLoading : MonoBehaviour
{
	public static bool gameIsActive = false;

	public string sceneNameToLoad;
	public GameObject loadingScreen;
	public UISlider loadingSlider;

	AsyncOperation currentLoadingOp;

	void OnEnable()
	{
		JEAtlasSwitcher.RunBeforeLevelSwitch();
		GlobalStatistics.CurrentLevel = new GlobalStatistics.LevelStatistics();
		currentLoadingOp = Application.LoadLevelAdditiveAsync(sceneNameToLoad);
		gameIsActive = true;
		if(loadingScreen != null) loadingScreen.SetActive(true);
		if(loadingSlider != null) loadingSlider.value = currentLoadingOp.progress;
	}

	/// <summary>
	/// Shows the load progress; once loaded, the level's play time counts as its completion time.
	/// </summary>
	void Update()
	{
		if(currentLoadingOp != null)
		{
			if(loadingSlider != null) loadingSlider.value = currentLoadingOp.progress;
			if(!currentLoadingOp.isDone)
				return;
			currentLoadingOp = null;
			if(loadingScreen != null) loadingScreen.SetActive(false);
		}
		if(!JEEnginePause.SystemPaused) GlobalStatistics.CurrentLevel.completionTime += Time.deltaTime;
	}

	void OnDisable()
	{
		gameIsActive = false;
	}
}
