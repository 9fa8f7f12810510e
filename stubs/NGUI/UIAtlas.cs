// Stand-in for NGUI (UIAtlas)
using UnityEngine;

public class UIAtlas : MonoBehaviour {
	[SerializeField] Material material;
	[SerializeField] UIAtlas mReplacement;

	public UIAtlas replacement {
		get { return mReplacement; }
		// Unlike NGUI, a loop with the other atlas is not broken and nothing is marked changed.
		set { mReplacement = value == this ? null : value; }
	}

	public Material spriteMaterial {
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set {
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else material = value;
		}
	}
}
