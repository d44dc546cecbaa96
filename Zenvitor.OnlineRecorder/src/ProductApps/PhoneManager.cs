/*
 * Supplies a localized display name and page address for the phone manager product, chosen by the
 * application's current language string. Its two properties switch over the same language keys,
 * and callers are expected to pair the name with the address. Nothing is stored between calls.
 */
using Zenvitor.CommUtilities;

namespace Zenvitor.OnlineRecorder.ProductApps
{
    /// <summary>
    /// No fields or setup; each result depends only on the language value at read time.
    /// </summary>
    public static class PhoneManager
    {
        /// <summary>
        /// Returns the localized name. Several languages deliberately get the English text "Phone
        /// Manager", so an English result does not by itself mean the fallback was taken.
        /// </summary>
        public static string ShowName
        {
            get
            {
                // The language is read on every get, so results follow runtime changes without a
                // cache.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "手机助手";
                    case "ChineseTraditional":
                        return "手機助手";
                    case "Czech":
                        return "Správce Telefonu";
                    case "Danish":
                        return "Mobiltelefon Manager";
                    case "Dutch":
                        return "Phone Manager";
                    case "Finnish":
                        return "Phone Manager";
                    case "French":
                        return "Gestionnaire de Smartphone";
                    case "German":
                        return "Smartphone Manager";
                    case "Greek":
                        return "Διαχειριστής Τηλεφώνου";
                    case "Hungarian":
                        return "Telefon Kezelő";
                    case "Italian":
                        return "Gestore Cellulari";
                    case "Japanese":
                        return "スマホマネージャー";
                    case "Norwegian":
                        return "Phone Manager";
                    case "Polish":
                        return "Phone Manager";
                    // Both Portuguese keys fall through to the same label.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "Gerenciador de Smartphone";
                    case "Spanish":
                        return "Gestor de Archivos para Móvil";
                    case "Swedish":
                        return "Phone Manager";
                    case "Turkish":
                        return "Telefon Yöneticisi";
                    // A null, unknown or differently cased language value lands on default and
                    // gets the English name.
                    case "English":
                    default:
                        return "Phone Manager";
                }
            }
        }

        /// <summary>
        /// Returns the address paired with ShowName. Keys must stay identical across both switches
        /// so a language never shows a name without its matching link.
        /// </summary>
        public static string Url
        {
            get
            {
                // Exact, case-sensitive matching again; an unlisted value yields the English
                // address.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "http://www.zenvitor.hk/phone-manager";
                    case "ChineseTraditional":
                        return "http://www.zenvitor.tw/phone-manager";
                    case "Czech":
                        return "http://www.zenvitor.cz/spravce-telefonu";
                    case "Danish":
                        return "http://www.zenvitor.dk/mobiltelefon-manager";
                    case "Dutch":
                        return "http://www.zenvitor.nl/phone-manager";
                    case "Finnish":
                        return "http://www.zenvitor.fi/phone-manager";
                    case "French":
                        return "http://www.zenvitor.fr/gestionnaire-smartphone";
                    case "German":
                        return "http://www.zenvitor.de/smartphone-manager";
                    case "Greek":
                        return "http://www.zenvitor.gr/phone-manager";
                    case "Hungarian":
                        return "http://www.zenvitor.hu/telefon-kezelo";
                    case "Italian":
                        return "http://www.zenvitor.it/gestore-cellulari";
                    case "Japanese":
                        return "http://www.zenvitor.jp/smartphone-manager";
                    case "Norwegian":
                        return "http://www.zenvitor-no.com/phone-manager";
                    case "Polish":
                        return "http://www.zenvitor.pl/phone-manager";
                    // Shared address for both Portuguese settings.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "http://www.zenvitor.com.br/gerenciador-smartphone";
                    case "Spanish":
                        return "http://www.zenvitor.es/gestor-archivos-movil";
                    case "Swedish":
                        return "http://www.zenvitor.se/phone-manager";
                    case "Turkish":
                        return "http://www.zenvitor-tr.com/telefon-yoneticisi";
                    // Fallback matches ShowName's, returning the English address for any unmatched
                    // language.
                    case "English":
                    default:
                        return "http://www.zenvitor.com/phone-manager";
                }
            }
        }
    }
}
