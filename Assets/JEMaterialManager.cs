using System;
using System.Collections.Generic;
using UnityEngine;

// Surface types for bullet impacts and the impact effect of each.
public static class JEMaterialManager {
	public enum MaterialType { Default, Flesh, Metal, Wood, Stone, Glass, Water }

	[Serializable]
	public class MaterialDictionary : Dictionary<MaterialType, GameObject> {
	}
}
