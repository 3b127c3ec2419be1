/*
 * Plain data records for static catalog entries (sale infos, in-app products, arenas and cards)
 * that GameStaticModel stores by id.
 */
namespace zaltanix.killshow
{
    public class KillshowSaleInfoStaticModel
    {
        public string id;
        public string title_key;
        public string subtitle_key;
        public string xvalue;
        public string background_color_library_name;
        public string background_fx_name;
        public int gold_bonus;
    }

    public class InAppStaticModel
    {
        public string id;
        /// <summary>
        /// SalesSystem passes this value to the native store and then to the server's
        /// CallPurchaseSale.
        /// </summary>
        public string sku;
        public int pseudoprice;
        /// <summary>
        /// Each in-app product can grant up to two resources, each with its own amount.
        /// </summary>
        public string resource1;
        public int amount1;
        public string resource2;
        public int amount2;
        public string token_hero;
        public int token_amount;
        public string gacha;
        public string chest;
    }

    public class ArenaStaticModel
    {
        public string id;
        public string icon;
        public int gold;
        public int gems;
        public int tokens;
        public int epic_tokens;
        public int rare_tokens;
    }

    public class CardStaticModel
    {
        public string id;
        public bool is_test;
        public string[] evolution_items;
        public int[] evolution_quantity;
    }
}
