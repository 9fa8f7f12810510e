/*
 * Declares an Unlock method and Unity callbacks, all with empty bodies.
 */
using UnityEngine;

public class SniperUnlockables : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Unlock()
	{
	}
}
