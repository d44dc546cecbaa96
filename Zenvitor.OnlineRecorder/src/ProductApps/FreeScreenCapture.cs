/*
 * Resolves a localized display name and page address for the screen capture product from the
 * application's language setting. ShowName and Url use matching switches over the same keys, so
 * their results form a consistent label-and-link pair. No state is held and the properties can be
 * read in any order.
 */
using Zenvitor.CommUtilities;

namespace Zenvitor.OnlineRecorder.ProductApps
{
   /// <summary>
   /// Has no fields; every result is computed fresh from the language string.
   /// </summary>
   public static class FreeScreenCapture
    {
        /// <summary>
        /// Returns the localized screen capture name. Case labels match only exact, case-sensitive
        /// values of the setting.
        /// </summary>
        public static string ShowName
        {
            get
            {
                // Reading the setting inside the getter means a runtime language change affects
                // the very next call.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "免费截屏王";
                    case "ChineseTraditional":
                        return "免費螢幕擷取王";
                    case "Czech":
                        return "Snímání Obrazovky Zdarma";
                    case "Danish":
                        return "Gratis Skærmbillede Fangst";
                    case "Dutch":
                        return "Gratis Schermopname";
                    case "Finnish":
                        return "Ilmainen Ruutukaappaus";
                    case "French":
                        return "Capture d'écran Gratuit";
                    case "German":
                        return "Kostenloser Screen Capture";
                    case "Greek":
                        return "Δωρεάν Καταγραφή Οθόνης";
                    case "Hungarian":
                        return "Ingyenes Képlopó";
                    case "Italian":
                        return "Istantanea Schermo Gratis";
                    case "Japanese":
                        return "画面キャプチャ無料";
                    case "Norwegian":
                        return "Gratis Skjermfangst";
                    case "Polish":
                        return "Darmowy Program do Przechwytywania Ekranu";
                    // Portuguese falls through alongside PortugueseBrazil, so both get one shared
                    // label.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "Captura de tela grátis";
                    case "Spanish":
                        return "Captura de pantalla gratis";
                    case "Swedish":
                        return "Gratis Skärmdump";
                    case "Turkish":
                        return "Ücretsiz Ekran Görüntüsü Alma";
                    // An unmatched or null language value reaches default, since a C# string
                    // switch does not throw on null, and receives the English name.
                    case "English":
                    default:
                        return "Free Screen Capture";
                }
            }
        }

        /// <summary>
        /// Returns the page address matching ShowName. Any language added to one switch must be
        /// added to the other to keep name and link consistent.
        /// </summary>
        public static string Url
        {
            get
            {
                // Evaluated on each access with the same exact-match rule, so an unlisted value
                // gives the English address.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "http://www.zenvitor.hk/free-screen-capture";
                    case "ChineseTraditional":
                        return "http://www.zenvitor.tw/free-screen-capture";
                    case "Czech":
                        return "http://www.zenvitor.cz/snimani-obrazovky-zdarma";
                    case "Danish":
                        return "http://www.zenvitor.dk/gratis-skaermbillede-fangst";
                    case "Dutch":
                        return "http://www.zenvitor.nl/gratis-schermopname";
                    case "Finnish":
                        return "http://www.zenvitor.fi/ilmainen-kuvakaappaus";
                    case "French":
                        return "http://www.zenvitor.fr/capture-decran-gratuit";
                    case "German":
                        return "http://www.zenvitor.de/kostenloser-screen-capture";
                    case "Greek":
                        return "http://www.zenvitor.gr/free-screen-capture";
                    case "Hungarian":
                        return "http://www.zenvitor.hu/ingyenes-keplopo";
                    case "Italian":
                        return "http://www.zenvitor.it/istantanea-schermo-gratis";
                    case "Japanese":
                        return "http://www.zenvitor.jp/free-screen-capture";
                    case "Norwegian":
                        return "http://www.zenvitor-no.com/gratis-skjermfangst";
                    case "Polish":
                        return "http://www.zenvitor.pl/darmowy-program-do-przechwytywania-ekranu";
                    // Both Portuguese settings map to one address.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "http://www.zenvitor.com.br/captura-de-tela-gratis";
                    case "Spanish":
                        return "http://www.zenvitor.es/captura-de-pantalla-gratis";
                    case "Swedish":
                        return "http://www.zenvitor.se/gratis-skarmdump";
                    case "Turkish":
                        return "http://www.zenvitor-tr.com/ucretsiz-ekran-goruntusu-alma";
                    // The English case is redundant with default but keeps English visible as a
                    // supported key; either way the English address is returned.
                    case "English":
                    default:
                        return "http://www.zenvitor.com/free-screen-capture";
                }
            }
        }
    }
}
