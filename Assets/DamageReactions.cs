/*
 * Serializable pairing of a damage type, onlyOnNew flag and reaction.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageReactions {
	public Globals.DamageType damageType;
	public bool onlyOnNew;
	public OnTriggerInteraction reaction;
}
