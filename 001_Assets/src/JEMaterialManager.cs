using System;
using System.Collections.Generic;
using UnityEngine;

// Surface types for bullet impacts and the impact effect of each.
public static class JEMaterialManager {
	public enum MaterialType { Default, Flesh, Metal, Wood, Stone, Glass, Water }

	[Serializable]
	public class MaterialDictionary {
		[Serializable]
		public class Entry {
			public MaterialType material;
			public GameObject impactEffect;
		}

		public List<Entry> entries = new List<Entry>();

		public GameObject GetImpact(MaterialType material) {
			Entry e = entries.Find(x => x != null && x.material == material);
			return e != null ? e.impactEffect : null;
		}
	}
}
