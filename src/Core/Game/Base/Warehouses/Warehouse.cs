/*
 * In-memory registry of items keyed by string id; it can also be enumerated, which yields the
 * stored items in dictionary order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
    public class Warehouse<T> : IWarehouse<T>, IEnumerable<T> where T : class
    {
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();

        public void Register(string id, T item)
        {
            // The indexer overwrites any item already registered under the same id instead of
            // throwing.
            _items[id] = item;
        }

        public T Find(string id)
        {
            T item;
            // A missing id leaves item at its default, which is null because T is constrained to a
            // class.
            _items.TryGetValue(id, out item);
            return item;
        }

        public void Unregister(string id)
        {
            // Removing an unknown id does nothing.
            _items.Remove(id);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
