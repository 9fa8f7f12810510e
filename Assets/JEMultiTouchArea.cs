/*
 * Tracks presses on an NGUI area. OnPress records each touch ID in allTouches, follows the
 * earliest still-held touch, and re-anchors the tracked position. While pushed, Update adds that
 * touch's per-frame delta, scaled by sensitivity, to currentTouchPos, and with two touches reports
 * the change in finger spacing through OnZoom. onPress fires on the first press; onRelease fires
 * from Update once no touch remains. OnClick alternates onClick and onSecondClick when both are
 * set. doReset makes each action call ResetTrigger instead of Trigger.
 */
using UnityEngine;
using System;

public class JEMultiTouchArea : MonoBehaviour {

	public delegate void NotificationStatus(JEMultiTouchArea sender, bool Clicked);
	public delegate void ZoomNotificationStatus(JEMultiTouchArea sender, float deltaChange);
	
	public bool doReset = false;
	
	public bool 	isPushed = false;
	public bool 	isClicked = false;
	public Vector2 	firstTouchPosition;
	public Vector2 	currentTouchPos;
	
	public OnTriggerInteraction onClick;
	public OnTriggerInteraction onSecondClick;
	/// <summary>
	/// Set after onClick fires while onSecondClick exists, so the next full click fires
	/// onSecondClick and clears it.
	/// </summary>
	bool _secondClick;
	public OnTriggerInteraction onPress;
	public OnTriggerInteraction onRelease;
	public KeyCode clickTrigger;
	public UILabel keyLabel;
	public GameObject keyboardObject;
	
	public NotificationStatus OnFullButtonClick;
	public NotificationStatus OnInternalClick;
	public ZoomNotificationStatus OnZoom;
	
	//if there is a touch change, set this to true
	public bool changedTouch = false;
	[HideInInspector][System.NonSerialized]
	public UICamera.MouseOrTouch currentTouch;
	[HideInInspector][System.NonSerialized]
	public BetterList<int> allTouches = new BetterList<int>();
	
	public bool centerXAxisOnTouch = false;
	public bool centerYAxisOnTouch = false;
	
	public bool isPinchZooming = false;
	public Vector2 pinchZoomCenter = Vector2.zero;
	Vector2 lastTouchPosZero;
	Vector2 lastTouchPosOne;
	
	/// <summary>
	/// _isPushedInternal stays true while any touch is held; _clickedInternal marks that onPress
	/// fired and onRelease is still due.
	/// </summary>
	bool _isPushedInternal = false;
	bool _clickedInternal = false;

	Vector2 sensitivity = new Vector2(1f,1f);
	
	public void SetSensitivity(Vector2 sens){
		sensitivity = sens;
	}
	
	public void ZeroOffsetOnFirstTouch(bool x, bool y){
		centerXAxisOnTouch = x;
		centerYAxisOnTouch = y;
	}

	void Start(){
	}
	
	void Update () {
		if(isPushed){
			//Needed for the lerp-down function live camera
			currentTouchPos+= new Vector2(currentTouch.delta.x * sensitivity.x, currentTouch.delta.y * sensitivity.y);
			
			PinchZoom();
		}
		
		//When the object is no longer pressed, run any actions
		if(_clickedInternal && !_isPushedInternal){
			_clickedInternal = false;
			
			if(doReset) onRelease.ResetTrigger();				
			else onRelease.Trigger();
			
			if(OnInternalClick != null) OnInternalClick(this, false);
		}
	}
	
	void PinchZoom(){
		
		// Both the device count and the tracked IDs must be two, so a finger pressed outside this
		// area pauses zooming.
		if(Input.touchCount == 2 && allTouches.size == 2){
			Touch t0 = Input.GetTouch(0);
			Touch t1 = Input.GetTouch(1);
			
			//init the pinch
			if(!isPinchZooming){
				isPinchZooming = true;
				lastTouchPosZero = t0.position;
				lastTouchPosOne = t1.position;
			}
			
			pinchZoomCenter = (t0.position + t1.position) /2f;
			
			// On the first pinch frame the stored positions equal the current ones, so change is
			// 0; fingers moving from 100 to 120 apart give -20.
			float oldDistance = (lastTouchPosZero - lastTouchPosOne).magnitude;
			
			float newDistance = (t0.position - t1.position).magnitude;
			
			float change = oldDistance - newDistance;
			
			if(OnZoom != null) OnZoom(this, change);
			
			lastTouchPosZero = t0.position;
			lastTouchPosOne = t1.position;
		}
	}
	
	public void OnPress (bool isPressed)
	{
		// With nothing tracked, the touch UICamera is reporting becomes the followed one.
		if(allTouches.size == 0) currentTouch = UICamera.currentTouch;
		
		//Track all touches
		if(isPressed) allTouches.Add(UICamera.currentTouchID);
		else{
			// Iterating backwards keeps RemoveAt from skipping entries; if the followed first
			// touch lifts while another remains, following moves to the next one.
			for(int i = allTouches.size - 1; i >= 0; --i){
				if(allTouches[i] == UICamera.currentTouchID){
					if(i == 0 && allTouches.size > 1) {
						currentTouch = UICamera.GetTouch(allTouches[1]);
						changedTouch = true;
					}
					allTouches.RemoveAt(i);
				}
			}
		}
		
		// Each press or release restarts the position at the followed touch, and the centering
		// flags zero the chosen axes.
		firstTouchPosition = currentTouchPos = currentTouch.pos;
		
		if(centerXAxisOnTouch) currentTouchPos.x = 0f;
		if(centerYAxisOnTouch) currentTouchPos.y = 0f;
		
		_isPushedInternal = isPressed || allTouches.size > 0;
		
		if(!_clickedInternal && isPressed){
			_clickedInternal = true;
			
			if(doReset) onPress.ResetTrigger();				
			else onPress.Trigger();
			
			if(OnInternalClick != null) OnInternalClick(this, true);
		}
		
		isPushed = isPressed;
		
		// isPushed stays true while any tracked touch remains, even when this event was a release.
		if(allTouches.size > 0) isPushed = true;
		if(allTouches.size < 2) isPinchZooming = false;
	}
									
	public virtual bool OnFullClick(){
		//check any arguements here, override in childrent classes
		return true;
	}
	
	public void OnClick(){
		
		if(OnFullClick()){
			//Run the OnFullClickActions firstly
			if(OnFullButtonClick != null) OnFullButtonClick(this, true);
		
			isClicked = true;

			// With both actions set, clicks fire onClick, onSecondClick, onClick and so on.
			if(onClick != null && !_secondClick){
				if(onSecondClick != null){
					_secondClick = true;	
				}
				
				if(doReset) onClick.ResetTrigger();				
				else onClick.Trigger();
			}else if(onSecondClick != null && _secondClick){
				if(doReset) onSecondClick.ResetTrigger();				
				else onSecondClick.Trigger();
				
				_secondClick = false;
			}
		}
	}
}
