public enum Transition {
	NullTransition = 0,
	SawPlayer,
	LostPlayer,
	ReachedPlayer,
	TookDamage,
	Died
}
