/*
 * Abstract MonoBehaviour with a public isEnabled flag, whose subclasses supply Enable and Disable.
 * This base never sets the flag itself.
 */
using UnityEngine;

namespace zaltanix.killshow
{
    public abstract class PhotonViewSyncObserver : MonoBehaviour
    {
        public bool isEnabled;

        public abstract void Enable();
        public abstract void Disable();
    }
}
