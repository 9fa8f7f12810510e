/// <summary>
/// Finite-state identifiers: NullStateID is 0 and Attacking follows as 1.
/// </summary>
public enum StateID {
	NullStateID = 0,
	Attacking
}
