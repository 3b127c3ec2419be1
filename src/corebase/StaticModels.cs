/*
 * Template and configuration records loaded from static game data.
 */
using System;
using System.Collections.Generic;

namespace zaltanix.corebase
{
    public class ChestStaticModel
    {
        public string id;
        public string view;
        /// <summary>
        /// Seconds; ChestModel adds this to the start of opening, halved while a booster is active.
        /// </summary>
        public int time_to_open;
    }

    public class GachaSpinStaticModel
    {
        public string id;
        public bool active;
        public DateTime start_date;
        public DateTime end_date;
        public string resource;
        public int amount;
    }

    public class ConfigurationStaticModel
    {
        public string premium_resource;
        /// <summary>
        /// Maps resource ids to float factors. It stays empty when the data gives none, instead of
        /// being null.
        /// </summary>
        public Dictionary<string, float> conversion_to_premium = new Dictionary<string, float>();
    }

    public class LevelingStaticModel
    {
        public int[] experience;
    }

    public class Inventory
    {
        public string id;
        public int quantity;
    }
}
