/// <summary>
/// Byte-backed tile states numbered 0 to 3, from Unknown to Visible.
/// </summary>
public enum FoWTileState : byte
{
    Unknown = 0,
    Hidden = 1,
    Explored = 2,
    Visible = 3
}
