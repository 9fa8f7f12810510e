/// <summary>
/// Wraps one nested enum of unit action codes with explicit values 0 to 36, each one apart, where
/// None is 0; item actions come in PickUp, Carry and Drop triples for two items, numbered 29 to 34.
/// </summary>
public static class LocalEnums {
	public enum JETDUnitActions {
		None = 0,
		Jump = 1,
		Sit = 2,
		Flying = 3,
		Land = 4,
		Running = 5,
		ClimbStart = 6,
		Climbing = 7,
		ClimbEnded = 8,
		Special1 = 9,
		Special2 = 10,
		Special3 = 11,
		DisableAttackAgainstTarget = 12,
		EnableAttackAgainstTarget = 13,
		Idle1 = 14,
		Idle2 = 15,
		Idle3 = 16,
		Idle4 = 17,
		Idle5 = 18,
		ChannelingStart = 19,
		ChannelingActive = 20,
		ChannelingEnded = 21,
		PlaceHolderForExitAnimations = 22,
		HideShadow = 23,
		ShowShadow = 24,
		EnterCover = 25,
		LeaveCover = 26,
		CoverIdle = 27,
		CoverRun = 28,
		PickUp_Item1 = 29,
		Carry_Item1 = 30,
		Drop_Item1 = 31,
		PickUp_Item2 = 32,
		Carry_Item2 = 33,
		Drop_Item2 = 34,
		NewWeapon = 35,
		NewBody = 36
	}
}
