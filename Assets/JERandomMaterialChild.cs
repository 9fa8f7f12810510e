using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// finds the mesh renderer of this object and holds materials for it
/// </summary>
public class JERandomMaterialChild : MonoBehaviour
{
	//**********************************************
	//*
	//* Instance Variables
	//*
	//*********************************************

	public Renderer renderer;
    public List<Material> materialsForRenderer = new List<Material>();

	private void Awake()
	{
		// A MeshRenderer is preferred; the SkinnedMeshRenderer is only looked up when none exists,
		// and the field stays null if neither is present.
		renderer = gameObject.GetComponent<MeshRenderer>();	
		
        if( renderer == null)
        {
			renderer = gameObject.GetComponent<SkinnedMeshRenderer>();	
        }
	}
}
