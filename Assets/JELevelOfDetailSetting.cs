/*
 * Each enable sets this detail level on the manager; the next Update deactivates the object.
 */
using UnityEngine;

public class JELevelOfDetailSetting : MonoBehaviour
{
	public JELevelOfDetailObject.LODLevels level = JELevelOfDetailObject.LODLevels.Low;

	void OnEnable()
	{
		JELevelOfDetailManager.SetDetailLevel(level);
	}

	public void Update()
	{
		gameObject.SetActive(false);
	}
}
