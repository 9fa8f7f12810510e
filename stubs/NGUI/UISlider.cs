// Stand-in for NGUI (UISlider)
using UnityEngine;

public class UISlider : MonoBehaviour {
	[SerializeField] float mValue = 1f;

	public float value {
		get { return mValue; }
		// Only clamps to 0..1 in this stub, unlike NGUI, which also redraws and raises onChange.
		set { mValue = Mathf.Clamp01(value); }
	}
}
