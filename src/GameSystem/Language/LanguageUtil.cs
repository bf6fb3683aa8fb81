/*
 * Keeps the chosen language as a Unity SystemLanguage stored in PlayerPrefs under "Lang". From it,
 * it derives LanguageEN, the Xml.EnumLanguage whose name selects string attributes and fonts
 * elsewhere. Every route ends in SetLanguage(SystemLanguage), which does the mapping: the Language
 * property, SetLanguage() at startup and the dropdown-driven SetLanguageWithInt. A language with
 * no SystemLanguage value is stored as SystemLanguage.Unknown plus an EnumLanguage number kept
 * under the "unknown" key, so it survives a restart. Reading Language has side effects: each read
 * reloads both prefs and recomputes LanguageEN.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameSystem.Language
{
    /// <summary>
    /// 言語を扱うユーティリティ
    /// </summary>
    public sealed class LanguageUtil
    {
        private const string LANG_KEY = "Lang";
        private const string UNKNOWNKEY = "unknown";
        /// <summary>
        /// Static copy of the last loaded or set language. Inside SetLanguage(SystemLanguage), the
        /// method's parameter shadows it.
        /// </summary>
        private static SystemLanguage language;
        /// <summary>
        /// EnumLanguage number used when language is Unknown. 0 means none and yields en.
        /// </summary>
        private static int unknownLanguage;
        public static Xml.EnumLanguage LanguageEN { get; private set; }

        public static SystemLanguage Language
        {
            get
            {
                // Falls back to the device language when nothing was saved, so a first-run read
                // maps Application.systemLanguage.
                language = (SystemLanguage)PlayerPrefs.GetInt(LANG_KEY, (int)Application.systemLanguage);
                unknownLanguage = PlayerPrefs.GetInt(UNKNOWNKEY, 0);
                SetLanguage(language); return language;
            }
            set
            {
                language = value;

                SetLanguage(language);

                // Saves only Lang here. The "unknown" value is written inside SetLanguage when the
                // language is Unknown.
                PlayerPrefs.SetInt(LANG_KEY, (int)language);
            }
        }

        /// <summary>
        /// Startup path. If Lang exists it loads both saved prefs; otherwise it uses the device
        /// language and leaves unknownLanguage at its current static value.
        /// </summary>
        public static void SetLanguage()
        {
            if (PlayerPrefs.HasKey(LANG_KEY))
            {
                language = (SystemLanguage)PlayerPrefs.GetInt(LANG_KEY, (int)SystemLanguage.Unknown);
                unknownLanguage = PlayerPrefs.GetInt(UNKNOWNKEY, 0);
            }
            else
            {
                language = Application.systemLanguage;
            }
            SetLanguage(language);
        }

        /// <summary>
        /// Converts a dropdown index to a language. Indices 0 to 17 follow the EnumLanguage order
        /// (0 en, 1 ko, 16 my, 17 pl), which UIManager relies on when it sets the dropdown from
        /// (int)LanguageEN. Any value outside that range becomes English.
        /// </summary>
        public static void SetLanguageWithInt(int value)
        {
            switch (value)
            {                   
                case 0:
                    Language = SystemLanguage.English;
                    break;
                case 1:
                    Language = SystemLanguage.Korean;
                    break;
                case 2:
                    Language = SystemLanguage.ChineseSimplified;
                    break;
                case 3:
                    Language = SystemLanguage.Portuguese;
                    break;
                case 4:
                    Language = SystemLanguage.Vietnamese;
                    break;
                case 5:
                    Language = SystemLanguage.Indonesian;
                    break;
                case 6:
                    Language = SystemLanguage.Arabic;
                    break;
                case 7:
                    Language = SystemLanguage.Russian;
                    break;
                case 8:
                    Language = SystemLanguage.Thai;
                    break;
                case 9:
                    Language = SystemLanguage.Spanish;
                    break;
                case 10:
                    Language = SystemLanguage.Romanian;
                    break;
                case 11:
                    Language = SystemLanguage.Turkish;
                    break;
                case 12:
                    Language = SystemLanguage.Hungarian;
                    break;
                case 13:
                    Language = SystemLanguage.Italian;
                    break;
                case 14:
                    Language = SystemLanguage.French;
                    break;
                case 15:
                    Language = SystemLanguage.German;
                    break;
                case 16:
                    // my has no SystemLanguage, so it is stored as Unknown with unknownLanguage
                    // set to 16. This must be set before the Language setter runs, so that
                    // SetLanguage maps Unknown to (EnumLanguage)16, which is my, and writes 16 to
                    // the "unknown" pref. On the next start, SetLanguage() reads back Unknown and
                    // 16 and gives my again.
                    unknownLanguage = value;
                    Language = SystemLanguage.Unknown;
                    LanguageEN = Xml.EnumLanguage.my;
                    break;
                case 17:
                    Language = SystemLanguage.Polish;
                    break;
                default:
                    Language = SystemLanguage.English;
                    break;
            }

            //Save for next time
            PlayerPrefs.SetInt(LANG_KEY, (int)language);
        }

        /// <summary>
        /// English and any language not listed here, such as Japanese, reach default and map to en.
        /// </summary>
        public static void SetLanguage(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Korean:
                    LanguageEN = Xml.EnumLanguage.ko;
                    break;
                case SystemLanguage.Portuguese:
                    LanguageEN = Xml.EnumLanguage.pt;
                    break;
                case SystemLanguage.Vietnamese:
                    LanguageEN = Xml.EnumLanguage.vn;
                    break;
                case SystemLanguage.Indonesian:
                    LanguageEN = Xml.EnumLanguage.id;
                    break;
                case SystemLanguage.Arabic:
                    LanguageEN = Xml.EnumLanguage.arXA;
                    break;
                case SystemLanguage.Russian:
                    LanguageEN = Xml.EnumLanguage.ru;
                    break;
                case SystemLanguage.Thai:
                    LanguageEN = Xml.EnumLanguage.th;
                    break;
                case SystemLanguage.Spanish:
                    LanguageEN = Xml.EnumLanguage.es;
                    break;
                case SystemLanguage.Romanian:
                    LanguageEN = Xml.EnumLanguage.ro;
                    break;
                case SystemLanguage.Turkish:
                    LanguageEN = Xml.EnumLanguage.tr;
                    break;
                case SystemLanguage.Hungarian:
                    LanguageEN = Xml.EnumLanguage.hu;
                    break;
                case SystemLanguage.Italian:
                    LanguageEN = Xml.EnumLanguage.it;
                    break;
                case SystemLanguage.French:
                    LanguageEN = Xml.EnumLanguage.fr;
                    break;
                case SystemLanguage.German:
                    LanguageEN = Xml.EnumLanguage.de;
                    break;
                case SystemLanguage.ChineseSimplified:
                    LanguageEN = Xml.EnumLanguage.zhchs;
                    break;
                case SystemLanguage.Polish:
                    LanguageEN = Xml.EnumLanguage.pl;
                    break;
                case SystemLanguage.Unknown:
                    // The stored number is cast straight to EnumLanguage, so 16 gives my. The
                    // "unknown" pref is rewritten every time Unknown is mapped.
                    if (unknownLanguage != 0)
                    {
                        LanguageEN = (Xml.EnumLanguage)unknownLanguage;
                    }
                    else
                    {
                        LanguageEN = Xml.EnumLanguage.en;
                    }
                    PlayerPrefs.SetInt(UNKNOWNKEY, unknownLanguage);
                    break;
                default:
                    LanguageEN = Xml.EnumLanguage.en;
                    break;
            }
        }

        /// <summary>
        /// Reads Language, which reloads the prefs. English and Korean run their own action, and
        /// every other language runs _en.
        /// </summary>
        public static void SelectByLanguage(System.Action _en, System.Action _ja, System.Action _ko)
        {
            switch (Language)
            {
                case SystemLanguage.English:
                    _en();
                    break;
                case SystemLanguage.Korean:
                    _ko();
                    break;
                default:
                    _en();
                    break;

            }
        }

        /// <summary>
        /// Same rule for strings: Korean gets _ko and everything else gets _en.
        /// </summary>
        public static string SelectString(string _en, string _ko)
        {
            switch (Language)
            {
                case SystemLanguage.English:
                    return _en;
                case SystemLanguage.Korean:
                    return _ko;
                default:
                    return _en;
            }
        }
    }
}
