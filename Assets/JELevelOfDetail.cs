/*
 * Defines an empty behaviour and a component listing, per detail level, an object and trigger to
 * react with.
 */
using UnityEngine;
using System.Collections.Generic;

public class JELevelOfDetailGameObject : MonoBehaviour
{
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}

public class JELevelOfDetailObject : MonoBehaviour
{
	public enum LODLevels
	{
		Ultra,
		High,
		Medium,
		Low
	}

	[System.Serializable]
	public class LevelObjectOrTrigger
	{
		public LODLevels lodLevel;
		public GameObject triggerObject;
		public OnTriggerInteraction onTrigger;
	}

	public List<LevelObjectOrTrigger> reactions = new List<LevelObjectOrTrigger>();

	void Start()
	{
		// Registered in Start, so only after the object first becomes active.
		JELevelOfDetailManager.Add(this);
	}
}
