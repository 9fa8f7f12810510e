// Stand-in for NGUI HUD Text (HUDRoot)
using UnityEngine;

public class HUDRoot : MonoBehaviour {
	public static GameObject go;

	void Awake() { go = gameObject; }

	void OnDestroy() {
		if (go == gameObject) go = null;
	}
}
