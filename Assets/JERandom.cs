/*
 * Picks one entry uniformly at random when enabled, fires its trigger, then activates its listed
 * objects, skipping null entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// on enable, activates one randomly chosen group of objects and fires its trigger
/// </summary>
public class JERandom : MonoBehaviour
{
	public List<randomObj> randomObjects = new List<randomObj>();

	private void OnEnable()
	{
		if (randomObjects == null || randomObjects.Count == 0)
			return;

		var count = randomObjects.Count;
		// Integer Range excludes the upper bound, so with count 3 the index is 0, 1 or 2.
		var randomIndex = UnityEngine.Random.Range(0, count);
		randomObjects[randomIndex].onActivated.Trigger();
		
		if(randomObjects[randomIndex].activation == null)
			return;
		foreach (var activated in randomObjects[randomIndex].activation)
		{
			if(activated == null)
				continue;

			activated.SetActive(true);
		}	
	}
	
	[Serializable]
	public class randomObj
	{
		public GameObject[] activation;
		public OnTriggerInteraction onActivated;
	}
}
