/*
 * Holds inspector-assigned labels for progress, progress type and reward text.
 */
using UnityEngine;

public class JELevelCounterBinder : MonoBehaviour {

	public UILabel labelProgress;
	public UILabel labelTypeOfProgress;
	public UILabel rewardLabel;

}
