// Stand-in for Photon (PUN): the scripts only import the namespace, which needs a type to exist
namespace Photon {
	internal static class Marker { }
}
