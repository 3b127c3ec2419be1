/*
 * Clones a prefab and returns component T from the clone's root, or null if the root has none; the
 * clone stays in the scene either way.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    public static class Tools
    {
        public static T Instantiate<T>(GameObject prefab) where T : Component
        {
            return Object.Instantiate(prefab).GetComponent<T>();
        }
    }
}
