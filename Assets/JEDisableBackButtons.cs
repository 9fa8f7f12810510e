/*
 * Sets a shared static flag while enabled and clears it when disabled.
 */
using UnityEngine;

public class JEDisableBackButtons : MonoBehaviour {

	public static bool BackButtonsDisabled = false;
	
	void OnEnable(){
		BackButtonsDisabled = true;
	}
	
	void OnDisable(){
		BackButtonsDisabled = false;
	}
}
