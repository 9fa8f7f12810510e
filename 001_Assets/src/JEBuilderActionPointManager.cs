// The action-point bank, the tower-defence build currency.
public static class JEBuilderActionPointManager {
	public static int ActionPoints;

	public static void AddActionPoints(int amount) {
		ActionPoints += amount;
	}

	// Pays amount if the bank holds it.
	public static bool SpendActionPoints(int amount) {
		if (amount > ActionPoints) return false;
		ActionPoints -= amount;
		return true;
	}
}
