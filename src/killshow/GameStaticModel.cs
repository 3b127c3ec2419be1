/*
 * Holds the game's catalog data: sale infos, in-app products, characters, cards, chests and gacha
 * spins in dictionaries keyed by id, plus arenas and seasons in lists, and one configuration and
 * one leveling record. Each getter looks an entry up by id and returns null when the id is absent
 * instead of throwing. Arenas are found by scanning the list for a matching id field, not by a
 * key. All collections start out empty, so a freshly built model answers null to every lookup.
 * ResourcesWarehouse reads the configuration through the IGameStaticModel interface, and
 * SalesSystem takes this concrete type to map in-app ids to SKUs.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Seasons;
using zaltanix.corebase;

namespace zaltanix.killshow
{
    public class GameStaticModel : IGameStaticModel
    {
        public Dictionary<string, KillshowSaleInfoStaticModel> sale_infos = new Dictionary<string, KillshowSaleInfoStaticModel>();
        public Dictionary<string, InAppStaticModel> in_apps = new Dictionary<string, InAppStaticModel>();
        public Dictionary<string, CharacterStaticModel> characters = new Dictionary<string, CharacterStaticModel>();
        public Dictionary<string, CardStaticModel> cards = new Dictionary<string, CardStaticModel>();
        public Dictionary<string, ChestStaticModel> chests = new Dictionary<string, ChestStaticModel>();
        public Dictionary<string, GachaSpinStaticModel> gacha_spins = new Dictionary<string, GachaSpinStaticModel>();
        public List<ArenaStaticModel> arenas = new List<ArenaStaticModel>();
        public List<Season> seasons = new List<Season>();
        public ConfigurationStaticModel configuration = new ConfigurationStaticModel();
        public LevelingStaticModel leveling = new LevelingStaticModel();

        public ConfigurationStaticModel GetConfiguration()
        {
            return configuration;
        }

        public LevelingStaticModel GetLeveling()
        {
            return leveling;
        }

        public ChestStaticModel GetChest(string id)
        {
            return Find(chests, id);
        }

        public GachaSpinStaticModel GetGachaSpin(string id)
        {
            return Find(gacha_spins, id);
        }

        public KillshowSaleInfoStaticModel GetSaleInfo(string id)
        {
            return Find(sale_infos, id);
        }

        public InAppStaticModel GetInApp(string id)
        {
            return Find(in_apps, id);
        }

        public zaltanix.core.model.character.CharacterStaticModel GetCharacter(string id)
        {
            return Find(characters, id);
        }

        public ArenaStaticModel GetArena(string id)
        {
            // Scans the list in order and returns the first arena whose id matches, or null when
            // none does.
            return arenas.Find(arena => arena.id == id);
        }

        /// <summary>
        /// Shared lookup for the dictionary getters: TryGetValue leaves model at its default, null
        /// for these reference types, when the id is missing. A null id makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        private static T Find<T>(Dictionary<string, T> models, string id) where T : class
        {
            T model;
            models.TryGetValue(id, out model);
            return model;
        }
    }
}
