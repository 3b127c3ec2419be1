/*
 * Loads assets through Unity's Resources.Load, which returns null when no asset of type T matches
 * the name.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
    public class ResourcesAssetProvider : IAssetProvider
    {
        public T ProvideResourceByName<T>(string name) where T : Object
        {
            return Resources.Load<T>(name);
        }
    }
}
