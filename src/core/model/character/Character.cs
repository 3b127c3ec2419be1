/*
 * Base character types: a factory contract, a template record and a per-player record linked by
 * templateId, and a Character that pairs one template with one player record.
 */
namespace zaltanix.core.model.character
{
    public interface ICharacterFactory<TCharacter, TStatic, TDynamic>
    {
        TCharacter Create(TStatic template, TDynamic dynamicModel);
    }

    public class CharacterStaticModel
    {
        public string id;
    }

    public class CharacterDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
    }

    public class Character
    {
        public CharacterStaticModel template;
        public CharacterDynamicModel data;

        /// <summary>
        /// Stores both references as given; nothing checks that data.templateId matches
        /// template.id.
        /// </summary>
        public Character(CharacterStaticModel template, CharacterDynamicModel data)
        {
            this.template = template;
            this.data = data;
        }
    }
}
