// Stand-in for Photon (PUN): the scripts only import the namespace
namespace Photon { }
