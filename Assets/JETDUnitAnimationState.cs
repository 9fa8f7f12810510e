/*
 * Pairs an ActionType with the WalkRunCombo that JETDUnitAnimation sets up and swaps in.
 */
using UnityEngine;

public class JETDUnitAnimationState : MonoBehaviour {

	public JETDUnitAnimation.ActionType action;
	public JETDUnitAnimation.WalkRunCombo animationCombo;
}
