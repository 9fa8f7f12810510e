using UnityEngine;

public class JECrashFixerOnGUI : MonoBehaviour {

	void Start(){
	}

	void OnGUI(){
		// Saves the caller's GUI tint so the dot is drawn white and the tint is restored for later
		// OnGUI code.
		Color currentColor = GUI.color;
		GUI.color = Color.white;
		GUI.Label(new Rect(0, 0, 25, 25), ".");
		GUI.color = currentColor;
	}

	// Update is called once per frame
	void Update () {
	}
}
