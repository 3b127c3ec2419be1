/*
 * Minimal contract for looking up and removing items by string id.
 */
namespace Zaltanix.Core.Game.Base.Warehouses
{
    public interface IWarehouse<T>
    {
        T Find(string id);
        void Unregister(string id);
    }
}
