using UnityEngine;

//This functions as a temporary fix for the problem where the bots and scripts reference one another and null with each other... we need a way
//  to reference where a script is!
public class ReferenceBase : MonoBehaviour {
	public GameObject actionHolder = null;
	public GameObject healthHolder = null;

	private ActionBase _actions;					//Duck typing would be applicable here...
	public ActionBase Actions { get { return _actions; } }
	private HealthBase _health;
	public HealthBase Health { get { return _health; } }

	// Use this for initialization
	void Start () {
		// Both holders must be set before Start, or these lookups throw; the properties stay null
		// until Start runs.
		_actions = actionHolder.GetComponent<ActionBase>();
		_health = healthHolder.GetComponent<HealthBase>();
    }
	
}
