/// <summary>
/// Three shape kinds with implicit values: Circle 0, Diamond 1, Square 2.
/// </summary>
public enum VisibilityType
{
	Circle,
	Diamond,
	Square
}
