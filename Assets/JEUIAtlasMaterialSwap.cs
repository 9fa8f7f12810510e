/*
 * On each enable, replaces the atlas's sprite material with swapMaterial.
 */
using UnityEngine;

public class JEUIAtlasMaterialSwap : MonoBehaviour {
	public UIAtlas atlas;
	public Material swapMaterial;
	
	void OnEnable()
	{
		atlas.spriteMaterial = swapMaterial;
	}
}
