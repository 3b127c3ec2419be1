/*
 * Local player state deserialized from JSON, plus warehouses of linked runtime models that
 * GameInstaller fills after loading. Collections start empty, so fields missing from the JSON stay
 * empty rather than null. The user and inbox objects are also bound on their own for injection, so
 * changes made through UserController or CoreInBoxSystem land in this model.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.chests;
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.killshow
{
    public class GameDynamicModel : IGameDynamicModel
    {
        public UserModel user = new UserModel();
        public Dictionary<string, SaleDynamicModel> sales = new Dictionary<string, SaleDynamicModel>();
        /// <summary>
        /// CallIncrementalFlashSalesRefresh replaces this list as a whole after each refresh.
        /// </summary>
        public List<IncrementalFlashSaleDynamicModel> incrementalFlashSales = new List<IncrementalFlashSaleDynamicModel>();
        public Dictionary<string, int> items = new Dictionary<string, int>();
        public Dictionary<string, CardModel> cards = new Dictionary<string, CardModel>();
        public Dictionary<string, CharacterDynamicModel> characters = new Dictionary<string, CharacterDynamicModel>();
        public Dictionary<string, ChestDynamicModel> freeChests = new Dictionary<string, ChestDynamicModel>();
        public Dictionary<string, ChestDynamicModel> chests = new Dictionary<string, ChestDynamicModel>();
        public InBoxModel inbox = new InBoxModel();

        /// <summary>
        /// Excluded from JSON. At startup they are rebuilt from cards, characters and chests, each
        /// item keyed by its own id field.
        /// </summary>
        [JsonIgnore] public readonly Warehouse<CardModel> cardWarehouse = new Warehouse<CardModel>();
        [JsonIgnore] public readonly Warehouse<CharacterModel> characterWarehouse = new Warehouse<CharacterModel>();
        /// <summary>
        /// FillWarehouses registers player chests here, not freeChests.
        /// </summary>
        [JsonIgnore] public readonly Warehouse<ChestModel> chestWarehouse = new Warehouse<ChestModel>();

        [JsonIgnore]
        public IEnumerable<string> Sales
        {
            // A live view of the dictionary keys, so later additions show up in it.
            get { return sales.Keys; }
        }

        public SaleDynamicModel GetSale(string id)
        {
            // Throws KeyNotFoundException for an unknown id.
            return sales[id];
        }

        public IncrementalFlashSaleDynamicModel GetIncrementalFlashSale(int id)
        {
            // One-based: with three sales, id 1 returns element 0 and id 3 returns element 2,
            // while 0 or 4 return null.
            return id >= 1 && id <= incrementalFlashSales.Count ? incrementalFlashSales[id - 1] : null;
        }

        public int GetItemQuantity(string id)
        {
            int quantity;
            // An unknown item yields 0.
            items.TryGetValue(id, out quantity);
            return quantity;
        }

        public ChestDynamicModel GetFreeChest(string id)
        {
            ChestDynamicModel chest;
            // Returns null when no free chest has this id.
            freeChests.TryGetValue(id, out chest);
            return chest;
        }

        public void RemoveFreeChest(string index)
        {
            // Removing an absent key does nothing, and no warehouse is touched.
            freeChests.Remove(index);
        }

        public void RemovePlayerChest(string index)
        {
            chests.Remove(index);
        }
    }
}
