using UnityEngine;

public class GUIManager : MonoBehaviour {

	/// <summary>
	/// Shared flag read through the class, not through an instance.
	/// </summary>
	public static bool Active = false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate() {
	}
}
