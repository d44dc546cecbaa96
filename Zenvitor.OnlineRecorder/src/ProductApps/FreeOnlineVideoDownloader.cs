/*
 * Turns the current application language into a localized name and page address for the video
 * downloader product. Two getters switch on the same language string with identical case lists,
 * giving a name and address that belong together. The file holds no state and imposes no call
 * order.
 */
using Zenvitor.CommUtilities;

namespace Zenvitor.OnlineRecorder.ProductApps
{
    /// <summary>
    /// Stateless static class; results come only from the language setting at the moment of the
    /// read.
    /// </summary>
    public static class FreeOnlineVideoDownloader
    {

        /// <summary>
        /// Returns the downloader's name in the active language. Unlike most entries, the Danish
        /// and Finnish strings are mostly lower case, so callers should not assume title case.
        /// </summary>
        public static string ShowName
        {
            get
            {
                // Re-evaluates the language on each get; there is no caching, so switching
                // language changes the next result.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "免费在线视频下载";
                    case "ChineseTraditional":
                        return "免費線上影片下載器";
                    case "Czech":
                        return "Bezplatný Stahovač Videí";
                    case "Danish":
                        return "Gratis online videodownloader";
                    case "Dutch":
                        return "Gratis Video downloader";
                    case "Finnish":
                        return "ilmainen videoiden latausohjelma";
                    case "French":
                        return "Téléchargeur Vidéo Gratuit";
                    case "German":
                        return "Video Downloader kostenlos";
                    case "Greek":
                        return "Δωρεάν Λογισμικό Λήψης Βίντεο";
                    case "Hungarian":
                        return "Ingyenes Videóletöltő";
                    case "Italian":
                        return "Video Downloader Online Gratuito";
                    case "Japanese":
                        return "フリービデオダウンロードツール";
                    case "Norwegian":
                        return "Gratis Videonedlaster";
                    case "Polish":
                        return "Darmowy Wideo Downloader";
                    // Portuguese and Brazilian Portuguese fall through to the same label.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "Programa Online para Baixar Videos";
                    case "Spanish":
                        return "Programa Online para Descargar Videos";
                    case "Swedish":
                        return "Gratis Videonedladdare";
                    case "Turkish":
                        return "Ücretsiz Video İndirici";
                    // Default shares the English return, so a null, mistyped or differently cased
                    // value still yields a usable English name.
                    case "English":
                    default:
                        return "Free Online Video Downloader";
                }
            }
        }

        /// <summary>
        /// Returns the localized address paired with ShowName. The two switches must list the same
        /// keys, or a language would show a localized name beside the English link.
        /// </summary>
        public static string Url
        {
            get
            {
                // The exact, case-sensitive string match applies here too, so a key spelled
                // differently from ShowName's would silently fall to the English address.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "http://www.zenvitor.hk/online-video-downloader";
                    case "ChineseTraditional":
                        return "http://www.zenvitor.tw/online-video-downloader";
                    case "Czech":
                        return "http://www.zenvitor.cz/bezplatny-stahovac-videi";
                    case "Danish":
                        return "http://www.zenvitor.dk/gratis-online-videodownloader";
                    case "Dutch":
                        return "http://www.zenvitor.nl/gratis-video-downloader";
                    case "Finnish":
                        return "http://www.zenvitor.fi/ilmainen-videoiden-latausohjelma";
                    case "French":
                        return "http://www.zenvitor.fr/telechargeur-video-gratuit";
                    case "German":
                        return "http://www.zenvitor.de/online-video-downloader-kostenlos";
                    case "Greek":
                        return "http://www.zenvitor.gr/online-video-downloader";
                    case "Hungarian":
                        return "http://www.zenvitor.hu/ingyenes-videoletolto";
                    case "Italian":
                        return "http://www.zenvitor.it/video-downloader-online";
                    case "Japanese":
                        return "http://www.zenvitor.jp/online-video-downloader";
                    case "Norwegian":
                        return "http://www.zenvitor-no.com/gratis-videonedlaster";
                    case "Polish":
                        return "http://www.zenvitor.pl/darmowy-wideo-downloader";
                    // One address serves both Portuguese variants, matching the shared label.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "http://www.zenvitor.com.br/programa-online-para-baixar-videos";
                    case "Spanish":
                        return "http://www.zenvitor.es/descargador-de-videos-gratis";
                    case "Swedish":
                        return "http://www.zenvitor.se/gratis-videonedladdare";
                    case "Turkish":
                        return "http://www.zenvitor-tr.com/ucretsiz-video-indirici";
                    // Falls back to the English address for any unmatched or null language,
                    // consistent with ShowName.
                    case "English":
                    default:
                        return "http://www.zenvitor.com/online-video-downloader";
                }
            }
        }
    }
}
