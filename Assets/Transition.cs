/// <summary>
/// Enumerates transitions; the only member is NullTransition, with the value zero.
/// </summary>
public enum Transition {
	NullTransition = 0
}
