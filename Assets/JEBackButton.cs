/*
 * Invokes OnFullButtonClick with itself when clicked, then calls JEGUIButtonManager.Back and logs
 * the step.
 */
using UnityEngine;

public class JEBackButton : MonoBehaviour {
	
	public delegate void NotificationStatus(JEBackButton sender);
	
	public  NotificationStatus OnFullButtonClick;

	public void OnClick(){
		if(OnFullButtonClick != null) OnFullButtonClick(this);
		JEGUIButtonManager.Back();
		Debug.Log ("Backbutton pressed - stepping back");
	}
}
