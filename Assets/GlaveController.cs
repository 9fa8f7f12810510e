using UnityEngine;

/// <summary>
/// Holds settings only. Start and Update do nothing.
/// </summary>
public class GlaveController : MonoBehaviour {
	public JEDamageGroup projectileCreator;
	public int bounces;
	public bool returnToAttacker = true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
