/*
 * Access to player chest state: free chest lookup, and removal of free or player chests by key.
 */
using zaltanix.chests;

namespace zaltanix.corebase
{
    public interface IGameDynamicModel
    {
        ChestDynamicModel GetFreeChest(string id);
        void RemoveFreeChest(string index);
        void RemovePlayerChest(string index);
    }
}
