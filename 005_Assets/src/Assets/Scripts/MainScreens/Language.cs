using System;
using System.Collections.Generic;
using System.Globalization;
using Common.Types;
using UnityEngine;

namespace Common
{
    // The game's text: one key=value file per language in Resources/Language/<code> (TextAsset).
    // A key is "Sheet:Key" or a bare "Key" (the default sheet); a key the chosen language lacks takes the default
    // language's text, and a key neither has shows the key itself.
    // The chosen language is kept in PlayerPrefs for the next start.
    public static class Language
    {
        public const string DefaultSheet = "Default";
        private const string ResourcesFolder = "Language/";
        private const string PrefsKey = "Language";
        private const LanguageCode DefaultLanguage = LanguageCode.en;

        public static event OnLanguageChange onLanguageChange;

        private static LanguageCode currentLanguage;
        private static bool loaded;
        private static readonly Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();
        private static readonly Dictionary<string, Dictionary<string, string>> defaultSheets = new Dictionary<string, Dictionary<string, string>>();
        private static LanguageCode[] languageCodes;

        public static string Get(string key)
        {
            string sheet;
            string name;
            SplitKey(key, out sheet, out name);
            return Get(name, sheet);
        }

        public static string Get(string key, string sheet)
        {
            string value;
            if (TryGet(key, sheet, out value))
                return value;
            return key;
        }

        public static string GetFormatted(string key, params object[] args)
        {
            return Format(Get(key), args);
        }

        public static string GetFormattedFromSheet(string key, string sheet, params object[] args)
        {
            return Format(Get(key, sheet), args);
        }

        public static bool Has(string key)
        {
            string sheet;
            string name;
            SplitKey(key, out sheet, out name);
            return Has(name, sheet);
        }

        public static bool Has(string key, string sheet)
        {
            string value;
            return TryGet(key, sheet, out value);
        }

        public static LanguageCode CurrentLanguage()
        {
            EnsureLoaded();
            return currentLanguage;
        }

        public static string[] GetLanguages()
        {
            LanguageCode[] codes = GetLanguageCodes();
            string[] names = new string[codes.Length];
            for (int i = 0; i < codes.Length; i++)
                names[i] = CodeName(codes[i]);
            return names;
        }

        // the languages that have a text file
        public static LanguageCode[] GetLanguageCodes()
        {
            if (languageCodes == null)
            {
                List<LanguageCode> codes = new List<LanguageCode>();
                foreach (LanguageCode code in Enum.GetValues(typeof(LanguageCode)))
                {
                    if (!codes.Contains(code) && UnityEngine.Resources.Load<TextAsset>(ResourcesFolder + CodeName(code)) != null)
                        codes.Add(code);
                }
                languageCodes = codes.ToArray();
            }
            return (LanguageCode[])languageCodes.Clone();
        }

        public static void SwitchLanguage(string language)
        {
            LanguageCode code;
            if (TryParse(language, out code))
                SwitchLanguage(code);
            else
                Obravel.Logger.Log.w("Language: unknown language " + language);
        }

        public static void SwitchLanguage(LanguageCode language)
        {
            if (IsLanguageBanned(language))
            {
                Obravel.Logger.Log.w("Language: " + CodeName(language) + " has no text");
                return;
            }
            Load(language);
            PlayerPrefs.SetString(PrefsKey, CodeName(language));
            PlayerPrefs.Save();
            Obravel.Logger.Log.i("Language: switched to " + CodeName(language));
            if (onLanguageChange != null)
                onLanguageChange();
        }

        // a language the game has no text for cannot be chosen
        public static bool IsLanguageBanned(LanguageCode language)
        {
            return Array.IndexOf(GetLanguageCodes(), language) < 0;
        }

        public static bool IsLanguageBanned(string language)
        {
            LanguageCode code;
            return !TryParse(language, out code) || IsLanguageBanned(code);
        }

        private static bool TryGet(string key, string sheet, out string value)
        {
            EnsureLoaded();
            value = null;
            if (key == null)
                return false;
            return TryGet(sheets, key, sheet, out value) || TryGet(defaultSheets, key, sheet, out value);
        }

        private static bool TryGet(Dictionary<string, Dictionary<string, string>> texts, string key, string sheet, out string value)
        {
            value = null;
            Dictionary<string, string> entries;
            if (!texts.TryGetValue(string.IsNullOrEmpty(sheet) ? DefaultSheet : sheet, out entries))
                return false;
            return entries.TryGetValue(key, out value);
        }

        private static void SplitKey(string key, out string sheet, out string name)
        {
            int colon = key == null ? -1 : key.IndexOf(':');
            if (colon > 0)
            {
                sheet = key.Substring(0, colon);
                name = key.Substring(colon + 1);
            }
            else
            {
                sheet = DefaultSheet;
                name = key;
            }
        }

        private static string Format(string text, object[] args)
        {
            if (args == null || args.Length == 0)
                return text;
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        private static void EnsureLoaded()
        {
            if (loaded)
                return;
            LanguageCode code;
            if (!TryParse(PlayerPrefs.GetString(PrefsKey, string.Empty), out code) || IsLanguageBanned(code))
                code = DefaultLanguage;
            Load(code);
        }

        private static void Load(LanguageCode language)
        {
            loaded = true;
            currentLanguage = language;
            Read(language, sheets);
            defaultSheets.Clear();
            if (language != DefaultLanguage)
                Read(DefaultLanguage, defaultSheets);
        }

        private static void Read(LanguageCode language, Dictionary<string, Dictionary<string, string>> texts)
        {
            texts.Clear();
            TextAsset asset = UnityEngine.Resources.Load<TextAsset>(ResourcesFolder + CodeName(language));
            if (asset == null)
            {
                Obravel.Logger.Log.w("Language: no text for " + CodeName(language));
                return;
            }
            foreach (string rawLine in asset.text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                if (line.Length == 0 || line[0] == '#')
                    continue;
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string sheet;
                string name;
                SplitKey(line.Substring(0, eq).Trim(), out sheet, out name);
                Dictionary<string, string> entries;
                if (!texts.TryGetValue(sheet, out entries))
                {
                    entries = new Dictionary<string, string>();
                    texts[sheet] = entries;
                }
                entries[name] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
        }

        // the short lower-case name of a code ("en", "ru"), also the name of its text file
        private static string CodeName(LanguageCode code)
        {
            foreach (string name in Enum.GetNames(typeof(LanguageCode)))
            {
                if (name == name.ToLower(CultureInfo.InvariantCulture) && (LanguageCode)Enum.Parse(typeof(LanguageCode), name) == code)
                    return name;
            }
            return code.ToString().ToLower(CultureInfo.InvariantCulture);
        }

        private static bool TryParse(string language, out LanguageCode code)
        {
            code = DefaultLanguage;
            if (string.IsNullOrEmpty(language))
                return false;
            foreach (string name in Enum.GetNames(typeof(LanguageCode)))
            {
                if (string.Equals(name, language, StringComparison.OrdinalIgnoreCase))
                {
                    code = (LanguageCode)Enum.Parse(typeof(LanguageCode), name);
                    return true;
                }
            }
            return false;
        }
    }
}

