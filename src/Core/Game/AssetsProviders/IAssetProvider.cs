/*
 * Contract for loading a Unity asset of type T by name.
 */
namespace Zaltanix.Core.Game.AssetsProviders
{
    public interface IAssetProvider
    {
        T ProvideResourceByName<T>(string name) where T : UnityEngine.Object;
    }
}
