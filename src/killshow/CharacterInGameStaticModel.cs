/*
 * Holds per-character values that Newtonsoft.Json fills, matching each public field to a JSON
 * property of the same name.
 */
using Newtonsoft.Json;

namespace zaltanix.killshow
{
    public class CharacterInGameStaticModel
    {
        [JsonProperty]
        public string id;

        [JsonProperty]
        public int rarity;

        [JsonProperty]
        public int tokens;

        [JsonProperty]
        public string resource;

        [JsonProperty]
        public int price;
    }
}
