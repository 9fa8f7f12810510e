/*
 * Builder-wheel button that shows a sell value, title, description and icon, and always counts as
 * a Sell button.
 */
using UnityEngine;

public class JEBuilderWheelSellButton : JEBuilderWheelButton {
	
	public UILabel[] sellValue;
	public UILabel title;
	public UILabel descripton;
	public UISprite icon;

	public override bool ForceMainButtonType(out JEBuilderWheelButton.ButtonTypes bType) {
		bType = JEBuilderWheelButton.ButtonTypes.Sell;
		return true;
	}
}
