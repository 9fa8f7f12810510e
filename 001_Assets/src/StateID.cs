public enum StateID {
	NullStateID = 0,
	Idle,
	Walking,
	Attacking,
	TakingDamage,
	Dead,
	POI
}
