/*
 * Exposes the injected resources warehouse to callers.
 */
using zaltanix.resources;
using Zenject;

namespace zaltanix.buildings
{
    public class BuildingsController
    {
        [Inject] public ResourcesWarehouse resources { get; private set; }
    }
}
