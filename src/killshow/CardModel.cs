/*
 * Player card. staticModel is excluded from JSON and is linked from templateId at startup by
 * GameInstaller.
 */
using Newtonsoft.Json;

namespace zaltanix.killshow
{
    public class CardModel
    {
        public string id;
        public string templateId;
        public int level;
        [JsonIgnore] public CardStaticModel staticModel;
    }
}
