// Stand-in for the SmartLocalization plug-in: a LanguageManager reading the key=value text files in
// Languages/ (one per language code) that ship beside the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization {
    public class LanguageManager {
        static LanguageManager instance;

        /// <summary>
        /// Made on first use, with English loaded.
        /// </summary>
        public static LanguageManager Instance {
            get {
                if (instance == null) {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        public string defaultLanguage = "en";

        Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Loads Languages/{languageCode}.txt: one key=value a line, split at the first '='.
        /// </summary>
        public void ChangeLanguage(string languageCode) {
            texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", languageCode + ".txt"))) {
                int i = line.IndexOf('=');
                if (i > 0)
                    texts[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        public string GetTextValue(string key) {
            texts.TryGetValue(key, out string value);
            return value;
        }
    }
}
