// A node the path search can cross: GridSquare.
public interface IPathNode {
}
