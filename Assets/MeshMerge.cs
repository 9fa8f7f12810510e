/*
 * Component requiring a MeshFilter and MeshRenderer; Start does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshMerge : MonoBehaviour {
	void Start() {
	
	}
}
