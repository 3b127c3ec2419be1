/*
 * Looks up localized text by category and key in Data/language.json under the application base
 * directory. The file is loaded once, on first use, and the key itself is the fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.Utils
{
    public static class Language
    {
        private static Dictionary<string, Dictionary<string, string>> _texts;

        public static string Get(string key, string category)
        {
            // If reading or parsing throws, _texts stays null and the next call tries again.
            if (_texts == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Data", "language.json");
                // Outer keys are categories such as ARENAS or OFFERS; inner keys are text keys.
                _texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
            }

            Dictionary<string, string> texts;
            string text;
            if (_texts.TryGetValue(category, out texts) && texts.TryGetValue(key, out text))
            {
                return text;
            }

            // A missing category or key returns the key unchanged, so untranslated entries show
            // their key.
            return key;
        }
    }
}
