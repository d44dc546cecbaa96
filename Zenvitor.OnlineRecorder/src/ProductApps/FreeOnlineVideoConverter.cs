/*
 * Localizes the video converter product's display name and web page address from the application
 * language setting. ShowName and Url run parallel switches over the same set of language keys, so
 * they are meant to be read together as one label-and-link pair. Nothing is cached or stored; the
 * current setting decides each result.
 */
using Zenvitor.CommUtilities;
using System;

namespace Zenvitor.OnlineRecorder.ProductApps
{
    /// <summary>
    /// Holds no fields; each property is a pure lookup on the current language string.
    /// </summary>
    public static class FreeOnlineVideoConverter
    {
        /// <summary>
        /// Returns the localized converter name. Matching is exact and case-sensitive, so "german"
        /// would not select the German text.
        /// </summary>
        public static string ShowName
        {
            get
            {
                // The language value is fetched on each access, so the name follows runtime
                // language switches immediately.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "免费在线音视频转换";
                    case "ChineseTraditional":
                        return "免費線上影音轉檔器";
                    case "Czech":
                        return "Online Video a Audio Konvertor Zdarma";
                    case "Danish":
                        return "Gratis Online Video Lyd Konverter";
                    case "Dutch":
                        return "Gratis Online Video Audio Converter";
                    case "Finnish":
                        return "Ilmainen Video ja Audio Konvertteri";
                    case "French":
                        return "Convertisseur Vidéo En ligne Gratuit";
                    case "German":
                        return "Online Video Konverter";
                    case "Greek":
                        return "Δωρεάν Online Μετατροπέας Βίντεο Ήχου";
                    case "Hungarian":
                        return "Ingyenes Online Videó-Audio Konvertáló";
                    case "Italian":
                        return "Convertitore Video gratuito";
                    case "Japanese":
                        return "フリーオンライン動画兼音声変換ツール";
                    case "Norwegian":
                        return "Gratis Online Video-og Lydomformer";
                    case "Polish":
                        return "Darmowy Online Video Konwerter";
                    // The Portuguese and Brazilian Portuguese keys fall through to a single shared
                    // label.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "Conversor de Vídeo Gratis";
                    case "Spanish":
                        return "Convertidor de Videos Gratis";
                    case "Swedish":
                        return "Gratis Online Video och Ljudomvandlare";
                    case "Turkish":
                        return "Ücretsiz Online Video Ses Dönüştürücü";
                    // The English case is listed explicitly, but default returns the same string.
                    // A null or unmatched setting therefore yields the English name instead of an
                    // exception.
                    case "English":
                    default:
                        return "Free Online Video Converter";
                }
            }
        }

        /// <summary>
        /// Returns the localized page address for the converter. Its case list mirrors ShowName key
        /// for key, and both must stay aligned when a language is added or renamed.
        /// </summary>
        public static string Url
        {
            get
            {
                // Read per access, like ShowName, so a name and address fetched one after the
                // other agree unless the setting changes between the two reads.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "http://www.zenvitor.hk/free-online-video-converter";
                    case "ChineseTraditional":
                        return "http://www.zenvitor.tw/free-online-video-converter";
                    case "Czech":
                        return "http://www.zenvitor.cz/online-video-a-audio-konvertor-zdarma";
                    case "Danish":
                        return "http://www.zenvitor.dk/online-video-lyd-konverter";
                    case "Dutch":
                        return "http://www.zenvitor.nl/gratis-online-video-audio-converter";
                    case "Finnish":
                        return "http://www.zenvitor.fi/ilmainen-video-ja-audio-konvertteri";
                    case "French":
                        return "http://www.zenvitor.fr/convertisseur-video-en-ligne";
                    case "German":
                        return "http://www.zenvitor.de/online-video-konverter-kostenlos";
                    case "Greek":
                        return "http://www.zenvitor.gr/free-online-video-audio-converter";
                    case "Hungarian":
                        return "http://www.zenvitor.hu/ingyenes-video-audio-konvertalo";
                    case "Italian":
                        return "http://www.zenvitor.it/convertitore-video-gratuito";
                    case "Japanese":
                        return "http://www.zenvitor.jp/free-online-video-converter";
                    case "Norwegian":
                        return "http://www.zenvitor-no.com/gratis-online-video-lydomformer";
                    case "Polish":
                        return "http://www.zenvitor.pl/darmowy-online-video-konwerter";
                    // Both Portuguese keys resolve to one address, in step with their shared name.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "http://www.zenvitor.com.br/conversor-de-video-gratis";
                    case "Spanish":
                        return "http://www.zenvitor.es/convertidor-de-video-gratis";
                    case "Swedish":
                        return "http://www.zenvitor.se/gratis-online-video-ljudomvandlare";
                    case "Turkish":
                        return "http://www.zenvitor-tr.com/ucretsiz-online-video-ses-donusturucu";
                    // A null or unrecognised language falls back to the English address, matching
                    // ShowName's English fallback.
                    case "English":
                    default:
                        return "http://www.zenvitor.com/free-online-video-converter";
                }
            }
        }
    }
}
