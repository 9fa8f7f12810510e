using System.Collections.Generic;
using UnityEngine;

// One FSMSystem state: its transitions lead to other states; Reason checks them, Act does the work.
public abstract class FSMState {
	protected StateID stateID;
	Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

	public StateID ID {
		get { return stateID; }
	}

	public void AddTransition(Transition t, StateID id) {
		map[t] = id;
	}

	public StateID GetOutputState(Transition t) {
		StateID id;
		return map.TryGetValue(t, out id) ? id : StateID.NullStateID;
	}

	public abstract void Reason(GameObject player, GameObject npc);

	public abstract void Act(GameObject player, GameObject npc);
}
