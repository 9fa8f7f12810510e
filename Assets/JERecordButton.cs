/*
 * Records onClick in JEGUIButtonManager on each full click; with OnlyBackIfLastRecorded it first
 * steps back, and stops there returning false when onClick is already last.
 */
using UnityEngine;

public class JERecordButton : ButtonClicked
{
	public bool OnlyBackIfLastRecorded = false;
	
	public override bool OnFullClick(){
		
		if(OnlyBackIfLastRecorded && JEGUIButtonManager.Last(onClick)){
			JEGUIButtonManager.Back();
			return false;
		}
		
		if(OnlyBackIfLastRecorded) JEGUIButtonManager.Back();
		
		Debug.Log ("RecordedClickActions");
		//then regardless, record 
		JEGUIButtonManager.Step(onClick,true);
		return true;
	}
}
