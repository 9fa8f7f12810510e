// JEUnitPrefabManager.cs imports this namespace; it holds no types yet.
namespace Assets.Scripts.Helpers
{
}
