using System.Collections.Generic;

// The states, the first added current; PerformTransition moves to the state the current one maps t to.
public class FSMSystem {
	List<FSMState> states = new List<FSMState>();
	FSMState currentState;

	public FSMState CurrentState {
		get { return currentState; }
	}

	public void AddState(FSMState s) {
		if (s == null || states.Exists(x => x.ID == s.ID)) return;
		states.Add(s);
		if (currentState == null) currentState = s;
	}

	public void PerformTransition(Transition t) {
		if (currentState == null) return;
		StateID id = currentState.GetOutputState(t);
		FSMState next = states.Find(x => x.ID == id);
		if (next != null) currentState = next;
	}
}
