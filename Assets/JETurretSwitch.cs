/*
 * On enable, passes lastActive's settings to newActive when set, then disables itself to run once.
 */
using UnityEngine;

public class JETurretSwitch : MonoBehaviour {

	public Turret lastActive;
	public Turret newActive;
	public bool copyState;
	public bool useBirth = true;

	private void OnEnable()
	{
		if(newActive != null)
		{
			newActive.UseSettingsFrom(lastActive, copyState, useBirth);
		}
		enabled = false;

	}

}
