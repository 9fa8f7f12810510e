// Stand-in for NGUI (UIAnchor)
using UnityEngine;

public class UIAnchor : MonoBehaviour {
	public Camera uiCamera;
}
