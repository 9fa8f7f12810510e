/*
 * Draws a build bar at the bottom-left of the screen that switches tile selection on and off and
 * drives the ObjectPlacer component on the same object. Each OnGUI pass first clears
 * GUIManager.Active. It then sets the flag to whether the mouse is over the drawn bar or button,
 * so other code can tell when a click landed on the GUI.
 */
using UnityEngine;

public class BuildMenu : MonoBehaviour {

	private ObjectPlacer objPlacer;
	private bool open;
	
	// Use this for initialization
	void Start () {
		objPlacer = gameObject.GetComponent<ObjectPlacer>();
		// Starts in the same open state as tile selection, so the menu and the tiles stay in step.
		open = GridManager.TileSelector.tilesActive;
	}
	
	void OnGUI() {
		GUIManager.Active = false;
		
		if(open) {
			if(GUI.Button(new Rect(10, Screen.height - 20 - 30 - 10, 60, 20), "Close")) {
				open = false;
				GridManager.TileSelector.tilesActive = false;
				objPlacer.Cancel();
			}
			
			int width = 0;
	
		   	GUI.BeginGroup(new Rect(10, Screen.height - 20 - 10, 2210, 20));
		   	
		   	int placingButtonsWidth = objPlacer.IsPlacing ? 140 : 0;
		   	// With three names and nothing being placed, width is 10 + 10 + 3 * 70 = 230.
		   	width = 10 + 10 + objPlacer.names.Length * 70 + placingButtonsWidth;
		   	
		   	GUI.Box(new Rect(0, 0, width, 20), string.Empty);
	
			for(int i = 0; i < objPlacer.names.Length; i++) {
				if(GUI.Button(new Rect(10 + i * 70, 0, 60, 20), objPlacer.names[i])) {
					objPlacer.PlaceObject(i);
				}
			}	
				
			if(objPlacer.IsPlacing) {
				if(GUI.Button(new Rect(10 + objPlacer.names.Length * 70, 0, 60, 20), "Rotate")) {
					objPlacer.Rotate();
				}					
				if(GUI.Button(new Rect(10 + (objPlacer.names.Length + 1) * 70, 0, 60, 20), "Cancel")) {
					objPlacer.Cancel();
				}
			}
	
			Rect boundaries = new Rect(10, Screen.height - 20 - 10, width, 20);
		    Matrix4x4 mat = GUI.matrix;
		    Matrix4x4 invMat = mat.inverse;
		    // Input.mousePosition has its origin at the bottom, so y is flipped into GUI space
		    // before any GUI.matrix transform is undone.
		    Vector3 point = invMat.MultiplyPoint3x4(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 1));
		    GUIManager.Active = boundaries.Contains( new Vector2( point.x, point.y ));
			GUI.EndGroup();
		}
		else {
			if(GUI.Button(new Rect(10, Screen.height - 20 - 30 - 10, 60, 20), "Open")) {
				open = true;
				GridManager.TileSelector.tilesActive = true;
			}
			
			Rect boundaries = new Rect(10, Screen.height - 20 - 30 - 10, 60, 20);
		    Matrix4x4 mat = GUI.matrix;
		    Matrix4x4 invMat = mat.inverse;
		    Vector3 point = invMat.MultiplyPoint3x4(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 1));
		    GUIManager.Active = boundaries.Contains( new Vector2( point.x, point.y ));
		}
	}
}
