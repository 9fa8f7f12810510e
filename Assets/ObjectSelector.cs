/*
 * Lets the player click-select an object, highlight it by swapping shaders, then issue actions
 * with later clicks. Update rebuilds tile highlights each frame, toggles selection, and either
 * lets a building act on its click or arms a target mode whose next click sends the object to a
 * point of interest or terrain point. ShaderSwap toggles on whether meshRenderers is null, so
 * calls must alternate.
 */
using UnityEngine;
using Photon;

public class ObjectSelector : MonoBehaviour 
{
	public Shader hightlightShader;
	/// <summary>
	/// Parallel to originals by index; both stay null while nothing is highlighted.
	/// </summary>
	private Renderer[] meshRenderers;
	private Shader[]   originals;
	private Vector3 lastMousePosition;
	
	//Building Helper
	private ObjectPlacer objPlacer;
	
	
	private GameObject current;
	private bool clickedObject;
	
	void Start()
	{
		objPlacer = gameObject.GetComponent<ObjectPlacer>();
	}
	
	private void ResetShaderSwap()
	{		
		meshRenderers = null;
		originals = null;
	}
	
	/// <summary>
	/// Prefers skinned renderers, including inactive children, and falls back to plain mesh
	/// renderers; returns false if neither exists.
	/// </summary>
	private bool SetMeshRenderers(GameObject obj)
	{
		meshRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);	
		if(meshRenderers.Length == 0)
		{
			meshRenderers = obj.GetComponentsInChildren<MeshRenderer>(true);
		}
		
		return meshRenderers.Length != 0;
	}
	
	/// <summary>
	/// With no cached renderers it caches current's (or its parent's, if current has none) and
	/// applies the highlight; otherwise it restores saved shaders and clears the cache.
	/// </summary>
	public void ShaderSwap()
	{
		bool set = false;
		if(meshRenderers == null)
		{
			set = true;
			if(!SetMeshRenderers(current))
			{
				SetMeshRenderers(current.transform.parent.gameObject);
			}
			originals = new Shader[meshRenderers.Length];
		}
		
		for (int i = 0; i < meshRenderers.Length; i++) 
		{
			Renderer renderer = meshRenderers[i];
			if (renderer == null)
				break;
			
			if(set)
			{
				originals[i] = renderer.material.shader;
				renderer.material.shader = hightlightShader;
			}
			else
			{
				renderer.material.shader = originals[i];
			}
		}
		
		if(!set)
		{
			meshRenderers = null;
			originals = null;
		}
	}
	
	void Update()
	{		
		if(objPlacer.IsPlacing)	
			return;
		// Tile highlights are cleared every frame, so only tiles added below remain shown.
		GridManager.TileSelector.ClearSelected();
		
		if(current != null)
		{
			ActionBase currentAction = current.GetComponent<ActionBase>();
			if(currentAction != null)
			{
				//display grid selected for attack points
				for(int i = 0; i < currentAction.attackLocations.Count; i++)
				{
					GridManager.TileSelector.AddSelectedTile(currentAction.attackLocations[i].Position);
				}
			}
		}
		
		
		if(Input.mousePosition != lastMousePosition)
		{		
			if(clickedObject)
			{
				Vector3 position = new Vector3();
				if(TileSelector.MouseOnGridPosition(out position))
				{
					GridManager.TileSelector.AddSelectedTile(position);
				}
			}
		}
		
		//Select and Deselect....
		if(Input.GetMouseButtonDown(0))
		{
			GameObject clicked = SelectObject(Input.mousePosition);
			// Clicking the selected object deselects and restores its shaders; clicking a
			// different object while one is selected does not switch selection.
			if(current != null && clicked == current)
			{
				clickedObject = false;
				
				ShaderSwap();
				current = null;
				return;
			}
			else if(clicked != null && current == null)
			{
				clickedObject = false;
				current = clicked;				
				ShaderSwap();
			}
			
			// This is set only on clicks, so the hover check above compares against the last click,
			// not the last frame.
			lastMousePosition = Input.mousePosition;
		}
		
		// The selecting click also reaches here, so a building acts at once and other objects arm
		// target mode.
		if(current != null)
		{			
			//Set Public Action Mode
			if(Input.GetMouseButtonDown(0) && clickedObject == false)
			{
				ActionBase action = current.GetComponent<ActionBase>();
				if(action != null)
				{
					if(action is BuildingActions)
					{
						if(action.OnLeftClick())
						{
							ResetShaderSwap();
							current = null;
						}
					}
					else
					{					
						clickedObject = true;
					}
				}
			}
			//Do Public Action
			else if(Input.GetMouseButtonDown(0) && clickedObject == true)
			{
				ActionBase action = current.GetComponent<ActionBase>();
				if(action != null)
				{
					Vector3 attackPosition;
					GameObject targetObject = SelectObject(Input.mousePosition);
					ActionBase targetAction = null;
					
					if(targetObject != null)
					{
						targetAction = targetObject.GetComponent<ActionBase>();
					}
					
					// A target's matching point of interest wins over a terrain point; if neither
					// is found, target mode stays armed.
					ActionBase.POILocation location = null;
					if(targetAction != null && targetAction.FindClosestPOIOfType(action.transform.position, action.interactsWithPOITypes, out location))
					{										
						action.GoToAndUsePOI(location);
					}
					else if(GridManager.MouseOnTerrainPosition(out attackPosition))
					{
						action.GoToPosition(attackPosition);
					}
				}
				else
				{
					clickedObject = false;
				}
			}			
		}
	}
	
	/// <summary>
	/// Returns null while GUIManager.Active or when nothing within 1000 units on the selectable
	/// mask is hit.
	/// </summary>
	public static GameObject SelectObject( Vector3 screenPos, GameObject preSelected = null)
	{
		if(GUIManager.Active)
			return null;

		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		
		LayerMask selectAble = Globals.SelectAbleMask;
		
		RaycastHit[] hits = Physics.RaycastAll(ray, 1000, selectAble);
		
		if(hits.Length > 0)
		{			
			// When a hit belongs to preSelected, that hit's own object is returned, not its
			// holder.
			if(preSelected != null)
			{
				foreach(RaycastHit candidate in hits)
				{
					GameObject hitObject = candidate.collider.gameObject;
					GameObject holder = hitObject;
					
					ReferenceBase hitReference = null;
					if((hitReference = hitObject.GetComponent<ReferenceBase>()) != null)
						holder = hitReference.actionHolder;
					
					if(holder == preSelected)
					{
						return hitObject;
					}
				}
			}
			
			hit = hits[0];
			
			// Picks the hit whose object lies closest to the ray line, not nearest the camera:
			// objects 0.5 and 2 units off the ray yield the 0.5 one.
			float distance = float.MaxValue;
			foreach(RaycastHit h in hits)
			{
				float pointToLine = Globals.DistanceToLine(ray, h.collider.gameObject.transform.position);
			
				if(distance > pointToLine)
				{
					hit = h;
					distance = pointToLine;
				}
			}
			
			GameObject selected = hit.collider.gameObject;
			ReferenceBase selectedReference = null;
			if((selectedReference = selected.GetComponent<ReferenceBase>()) != null)
				selected = selectedReference.actionHolder;
			
			return selected;
		}
				
		return null;
	}
}
