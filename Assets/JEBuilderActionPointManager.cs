// The action-point bank, the tower-defence build currency.
public static class JEBuilderActionPointManager {
	public static int ActionPoints;

	public static void AddActionPoints(int amount) {
		ActionPoints += amount;
	}
}
