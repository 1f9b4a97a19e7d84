using System.Collections.Generic;
using TalteRel.common;

namespace Assets.game.common.locale {
    /// <summary>
    /// One selectable language from the "languages_list" section.
    /// </summary>
    public class Language {
        public Language(string code, string name) {
            this.code = code;
            this.name = name;
        }

        public string code { get; private set; }
        public string name { get; private set; }
    }

    /// <summary>
    /// Game texts by key. The "languages" section holds one entry per text key with the text of
    /// each language code ({"key": {"en": "...", "ru": "..."}}). A change of locale is raised as
    /// EVENT_CHANGE_LOCALE with the new code, so the screens redraw their texts.
    /// </summary>
    public static class Locale {
        public static string EVENT_CHANGE_LOCALE = GEvent.GetUniqueCategory();

        /// <summary>
        /// The platform's language; used when no locale was saved.
        /// </summary>
        public static string defaultLocale = "en";

        /// <summary>
        /// Registered languages by code, in the order they were added.
        /// </summary>
        public static Dictionary<string, Language> languages = new Dictionary<string, Language>();

        public static Language currentLanguage { get; private set; }

        public static string currentLanguageCode {
            get { return currentLanguage != null ? currentLanguage.code : defaultLocale; }
        }

        private static RawNode texts = new RawNode(null);

        public static void Init(RawNode node) {
            texts = node;
            languages.Clear();
            currentLanguage = null;
        }

        public static void AddLanguage(string code, int idx, string name, string icon) {
            languages[code] = new Language(code, name);
        }

        /// <summary>
        /// A code that is not registered falls back to the default locale, then to the first
        /// registered language.
        /// </summary>
        public static void SetLocale(string code) {
            Language language;
            if (!languages.TryGetValue(code ?? string.Empty, out language) && !languages.TryGetValue(defaultLocale, out language)) {
                foreach (var item in languages.Values) {
                    language = item;
                    break;
                }
            }
            currentLanguage = language;
            GEvent.Call(EVENT_CHANGE_LOCALE, currentLanguageCode);
        }

        /// <summary>
        /// The text of the key in the current language. A key without a text in that language
        /// comes back as the key itself, so a missing text shows on screen; an empty key gives
        /// an empty string.
        /// </summary>
        public static string GetString(string key) {
            if (string.IsNullOrEmpty(key)) {
                return string.Empty;
            }
            object entry;
            if (!texts.dictionary.TryGetValue(key, out entry)) {
                return key;
            }
            return new RawNode(entry).GetString(currentLanguageCode, key);
        }
    }
}
