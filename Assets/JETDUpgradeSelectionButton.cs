using UnityEngine;

// Picks which stat a tower upgrade improves.
public class JETDUpgradeSelectionButton : MonoBehaviour {
	public enum UpgradeButtonSubType { Damage, Range, ReloadSpeed }
}
