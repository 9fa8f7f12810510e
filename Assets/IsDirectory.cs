using UnityEngine;

/// <summary>
/// Empty component with only stub lifecycle methods.
/// </summary>
public class IsDirectory : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
