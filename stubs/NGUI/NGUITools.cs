// Stand-in for NGUI (NGUITools)
using UnityEngine;

public static class NGUITools {
	/// <summary>
	/// A plain field in this stub, unlike NGUI, whose soundVolume property is saved in PlayerPrefs.
	/// </summary>
	public static float soundVolume = 1f;
	public static float musicVolume = 1f;

	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static Camera FindCameraForLayer(int layer) {
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}
}
