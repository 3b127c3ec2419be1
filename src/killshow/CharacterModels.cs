/*
 * Game-specific character types built on the base ones: a template with name and evolution data, a
 * player record, a fake player record built from ids, and CharacterModel, which adds leveling,
 * inventory and configuration.
 */
using System.Collections.Generic;
using zaltanix.corebase;

namespace zaltanix.killshow
{
    public class CharacterStaticModel : zaltanix.core.model.character.CharacterStaticModel
    {
        public string name;
        public string[] EvolutionItems;
        public int[] EvolutionQuantity;
    }

    public class CharacterDynamicModel : zaltanix.core.model.character.CharacterDynamicModel
    {
    }

    /// <summary>
    /// Sets only id and templateId; level keeps its default of 0.
    /// </summary>
    public class CharacterDynamicModelFake : CharacterDynamicModel
    {
        public CharacterDynamicModelFake(string id, string templateId)
        {
            this.id = id;
            this.templateId = templateId;
        }
    }

    public class CharacterModel : zaltanix.core.model.character.Character
    {
        /// <summary>
        /// The same object as the base template, kept with its derived type so name and the
        /// evolution fields can be read without a cast.
        /// </summary>
        public readonly CharacterStaticModel staticModel;
        public readonly LevelingStaticModel leveling;
        public readonly Dictionary<string, Inventory> inventory;
        public readonly ConfigurationStaticModel configuration;

        public CharacterModel(CharacterStaticModel staticModel, CharacterDynamicModel dynamicModel,
            LevelingStaticModel leveling, Dictionary<string, Inventory> inventory, ConfigurationStaticModel configuration)
            : base(staticModel, dynamicModel)
        {
            this.staticModel = staticModel;
            this.leveling = leveling;
            this.inventory = inventory;
            this.configuration = configuration;
        }

        /// <summary>
        /// Id and Level read straight from the player record, so they follow any later change to
        /// it.
        /// </summary>
        public string Id
        {
            get { return data.id; }
        }

        public int Level
        {
            get { return data.level; }
        }
    }
}
