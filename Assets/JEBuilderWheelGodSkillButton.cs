/*
 * Skill button for the builder wheel that adds a charge label, a kill slider and hooks for kill
 * and charge changes.
 */
using UnityEngine;

public class JEBuilderWheelGodSkillButton : JEBuilderWheelSkillButton {

	public UILabel charges;
	public UISlider killSlider;

	public OnTriggerInteraction onKillsCollected;
	public OnTriggerInteraction onKillsReset;
	public OnTriggerInteraction onCharges;
	public OnTriggerInteraction onNoCharges;
	public OnTriggerInteraction onChargesRestored;

	/// <summary>
	/// Starts at -1 and is never serialized or shown in the inspector.
	/// </summary>
	[System.NonSerialized][HideInInspector]
	public int lastCharges = -1;

}
