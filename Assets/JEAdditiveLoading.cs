/*
 * Starts loading the named scene additively in the background when enabled, shows the loading
 * screen and sets the slider to the load's starting progress.
 */
using UnityEngine;

public class JEAdditiveLoading : MonoBehaviour {

	public GameObject newSceneParent;
	public string sceneNameToLoad;
	public GameObject loadingScreen;

	public UISlider loadingSlider;

	AsyncOperation currentLoadingOp;

	public string nameOfDoneButtonInMenu = "#Done_Button";
	public string nameOfUIRootInMenu = "UI Root (2D)";
	public string sceneGameObjectName = "GUIScene_Talents";

	void OnEnable () {
		currentLoadingOp = Application.LoadLevelAdditiveAsync(sceneNameToLoad);
		// Lets the scene activate as soon as loading finishes.
		currentLoadingOp.allowSceneActivation = true;
		loadingSlider.value = currentLoadingOp.progress;
		loadingScreen.SetActive(true);
	}
	void Update () {
		if(currentLoadingOp != null) {
		}
	}
}
