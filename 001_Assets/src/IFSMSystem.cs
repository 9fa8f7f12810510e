public interface IFSMSystem {
	void SetTransition(Transition t);
	void TransitionBack();
}
