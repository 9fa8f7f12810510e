/*
 * Turns a building's selection events and its first button's focus into tutorial triggers.
 * Selection fires the selected or deselected trigger and resets the focus state. Update then fires
 * clicked or unclicked only when focus changes, so each fires once per transition.
 */
using UnityEngine;

public class TDTutorialSelectAndUpgrade : MonoBehaviour {

	public JETDBuilding building;
	
	public OnTriggerInteraction buildingSelected;
	public OnTriggerInteraction buildingDeselected;
	public OnTriggerInteraction buildingUpgradeClicked;
	public OnTriggerInteraction buildingUpgradeUnClicked;
	
	
	private bool selected;
	

	public enum state
	{
		NotSet,
		UpgradeHasFocus,
		UpgradeNotFocus
	}
	
	state current;

	// Use this for initialization
	void OnEnable () {
		building.SelectionEvent+=TurretSelected;
	}

	private  void OnDisable()
	{
		building.SelectionEvent-=TurretSelected;
	}

	private void TurretSelected(bool selected)
	{

		this.selected = selected;
		
		// Resetting to NotSet makes the next Update fire one focus trigger right after selection.
		current = state.NotSet;
		
		if(selected)
			buildingSelected.Trigger();
		else
			buildingDeselected.Trigger();
	
	}
	
	// Update is called once per frame
	void Update () {

		if(selected)
		{
			if(building.buttons[0].hasFocus && current != state.UpgradeHasFocus)
			{
				buildingUpgradeClicked.Trigger();
				current = state.UpgradeHasFocus;
			}
			else if(!building.buttons[0].hasFocus && current != state.UpgradeNotFocus)
			{
				buildingUpgradeUnClicked.Trigger();
				current = state.UpgradeNotFocus;
			}
		}
	}
}
