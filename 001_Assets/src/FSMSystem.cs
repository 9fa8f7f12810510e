using System.Collections.Generic;

// Holds the states; the first added is current. PerformTransition moves to the state the current
// one maps the transition to.
public class FSMSystem {
	List<FSMState> states = new List<FSMState>();
	FSMState currentState;

	public FSMState CurrentState {
		get { return currentState; }
	}

	public StateID CurrentStateID {
		get { return currentState == null ? StateID.NullStateID : currentState.ID; }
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
		if (next == null) return;
		currentState.DoBeforeLeaving();
		currentState = next;
		currentState.DoBeforeEntering();
	}
}
