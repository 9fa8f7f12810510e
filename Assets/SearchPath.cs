using UnityEngine;
using System.Collections.Generic;

public class SearchPath : MonoBehaviour {
	public GameObject[] pathObjects; //Node objects are used as the serialiser does not support our classes or generic lists.
	public FollowSearchPath path;
	public FollowSearchPath.Behaviour behaviour;
	public float nodeAcceptanceDistance = Globals.GridSpacing * 2;


    //A reference for building from... This is the paths itself for subsequent tie ins i.e. moving on to the next path seamlessly
    private List<List<GridSquare>> preCalculatedPaths = new List<List<GridSquare>>();

	// Use this for initialization
	void Start () {
		// Rebuilt at Start, so any path set in the inspector is replaced.
		path = new FollowSearchPath();
		
		foreach (GameObject go in pathObjects) {
			if (go == null) { Debug.LogError("Path " + gameObject.name + " has a missing Node!"); continue; }
			SearchPathNode node = go.GetComponent<SearchPathNode>();
			// Adds the component when missing so every path object can be used as a node.
			if (node == null) { 
				go.AddComponent<SearchPathNode>();
				node = go.GetComponent<SearchPathNode>();
			}
			path.pathPositions.Add(node);
		}

		path.behvaiour = this.behaviour;
		// The acceptance distance is never less than one grid spacing.
		path.acceptanceDistance = Mathf.Max(nodeAcceptanceDistance, Globals.GridSpacing);
	}

}
