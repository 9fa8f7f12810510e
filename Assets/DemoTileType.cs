/// <summary>
/// Byte-backed tile kinds numbered 0 to 2: Down, Flat, Up.
/// </summary>
public enum DemoTileType : byte
{
	Down = 0,
	Flat = 1,
	Up = 2,
}
