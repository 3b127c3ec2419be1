/*
 * Builds a character model from a template and its dynamic state, adding the leveling data and
 * configuration read from the injected game static model and a new, empty inventory map.
 */
using System.Collections.Generic;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zenject;

namespace zaltanix.killshow
{
    public class CharacterFactory : ICharacterFactory<zaltanix.core.model.character.Character, zaltanix.core.model.character.CharacterStaticModel, zaltanix.core.model.character.CharacterDynamicModel>
    {
        /// <summary>
        /// Set by Zenject field injection, so Create needs an instance resolved through the
        /// container.
        /// </summary>
        [Inject] private IGameStaticModel _gameStaticModel;
        public zaltanix.core.model.character.Character Create(zaltanix.core.model.character.CharacterStaticModel template, zaltanix.core.model.character.CharacterDynamicModel dynamicModel)
        {
            // Each character gets its own separate empty map, keyed by string.
            var inventory = new Dictionary<string, Inventory>();

            ConfigurationStaticModel configurationModel = _gameStaticModel.GetConfiguration();

            var character = new CharacterModel(
                (CharacterStaticModel) template,
                (CharacterDynamicModel) dynamicModel, 
                _gameStaticModel.GetLeveling(),
                inventory,
                configurationModel);

            return character;
        }
    }
}
