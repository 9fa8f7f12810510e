using UnityEngine;

/// <summary>
/// Empty placeholder behaviour; attaching it adds no runtime effect.
/// </summary>
public class JETDTriggerNew : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
