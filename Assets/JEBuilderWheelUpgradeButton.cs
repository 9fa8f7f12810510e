/*
 * Builder-wheel button that shows upgrade costs and levels, and always counts as an Upgrade button
 * with its own sub type.
 */
using UnityEngine;

public class JEBuilderWheelUpgradeButton : JEBuilderWheelButton {

	public UILabel[] upgradeCost;
	public UILabel[] upgradeLVL;
	public OnTriggerInteraction maxUpgrade;
	public UILabel title;
	public UILabel descripton;
	public UISprite icon;
	/// <summary>
	/// Text put before the level number in the level labels.
	/// </summary>
	public string upgradeLVLPreText = "LVL";
	public JETDUpgradeSelectionButton.UpgradeButtonSubType buttonSubType;

	/// <summary>
	/// Exposes the enum sub type as an int.
	/// </summary>
	public override int ButtonSubType() {
		return (int)buttonSubType;
	}

	public override bool ForceMainButtonType(out JEBuilderWheelButton.ButtonTypes bType) {
		bType = JEBuilderWheelButton.ButtonTypes.Upgrade;
		return true;
	}
}
