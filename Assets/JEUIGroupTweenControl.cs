/*
 * Drives a group of tweens by hand. Start gathers them (all child tweeners, inactive included, if
 * useAllChildTweens), disables them, samples them at tweenFactor and hides the object. AddTime
 * shows it and takes the direction from the sign of time.
 */
using UnityEngine;

public class JEUIGroupTweenControl : MonoBehaviour {
	public UITweener[] fadeTweens;
	public float tweenFactor = 0;
	public bool useAllChildTweens = true;
	bool forward = true;
	
	void Start(){
		if(useAllChildTweens){
			fadeTweens = GetComponentsInChildren<UITweener>(true);
		}
		
		for (int n = 0; n < fadeTweens.Length; n++) {
			fadeTweens[n].Reset();
			fadeTweens[n].enabled = false;
			fadeTweens[n].Sample(tweenFactor, false);
			fadeTweens[n].tweenFactor = tweenFactor;
		}
		
		gameObject.SetActive(false);
	}
	
	void Update(){

	}
	
	public void AddTime(float time){
		gameObject.SetActive(true);
		
		forward = time > 0;
		// Clamped to 0..1: 0.8 plus 0.5 gives 1.
		tweenFactor = Mathf.Max(0,Mathf.Min(1,tweenFactor + time));
	}
	
	public void SetAlphaTo(float to){
		for (int n = 0; n < fadeTweens.Length; n++) {
			if(fadeTweens[n] as TweenAlpha){
				(fadeTweens[n] as TweenAlpha).to = to;
			}
		}
	}
	
	public void UpdateTweens(){
		// Each tween advances its own factor by amountPerDelta times frame time, clamped to 0..1.
		for (int n = 0; n < fadeTweens.Length; n++) {
			
			float factor = fadeTweens[n].tweenFactor;
			if(forward){
				factor += fadeTweens[n].amountPerDelta * Time.deltaTime;
				factor = Mathf.Min(1,factor);
			}else{
				factor -= fadeTweens[n].amountPerDelta * Time.deltaTime;
				factor = Mathf.Max(0,factor);
			}
			
			fadeTweens[n].Sample(factor, false);
			fadeTweens[n].tweenFactor = factor;
		}
	}
}
