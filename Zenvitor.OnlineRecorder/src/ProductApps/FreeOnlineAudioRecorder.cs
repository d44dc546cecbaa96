/*
 * Gives the audio recorder product a display name and a web page address in the application's
 * current language. Both properties switch on the same language string. A caller can use ShowName
 * as link text and Url as its target, and each read reflects the setting at that moment. No state
 * is kept and no call order is required.
 */
using Zenvitor.CommUtilities;

namespace Zenvitor.OnlineRecorder.ProductApps
{
    /// <summary>
    /// Static and fieldless, so the result depends only on the current language string and needs no
    /// setup.
    /// </summary>
    public static class FreeOnlineAudioRecorder
    {
        /// <summary>
        /// Returns the localized product name. Each case label must match the setting's value
        /// exactly, because a C# string switch compares ordinally and case-sensitively.
        /// </summary>
        public static string ShowName
        {
            get
            {
                // The setting is read again on every get, so a language change at runtime shows up
                // on the next read without any cache to clear.
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "免费在线录音";
                    case "ChineseTraditional":
                        return "免費線上錄音";
                    case "Czech":
                        return "Online Záznamník Zvuku Zdarma";
                    case "Danish":
                        return "Gratis Online Lydoptager";
                    case "Dutch":
                        return "Gratis Online Audio Recorder";
                    case "Finnish":
                        return "Ilmainen Online Äänentallennin";
                    case "French":
                        return "Enregistreur Audio Gratuit En Ligne";
                    case "German":
                        return "Kostenloser Online Audio Recorder";
                    case "Greek":
                        return "Δωρεάν Online Εγγραφέας Ήχου";
                    case "Hungarian":
                        return "Ingyenes Online Hangfelvevő";
                    case "Italian":
                        return "Registratore Audio Gratuito Online";
                    case "Japanese":
                        return "オンライン音声録音フリーソフト";
                    case "Norwegian":
                        return "Gratis Online Lydopptaker";
                    case "Polish":
                        return "Darmowy Rejestrator Dźwięku Online";
                    // Both Portuguese settings share one label; for example "PortugueseBrazil"
                    // falls through to the same text as "Portuguese".
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "Gravador de Áudio Online Grátis";
                    case "Spanish":
                        return "Grabador de Audio Online Gratis";
                    case "Swedish":
                        return "Gratis Online Ljudinspelare";
                    case "Turkish":
                        return "Ücretsiz Online Ses Kaydedici";
                    // A null, unrecognised or differently cased value such as "english" ends up
                    // here, since a C# switch on a null string takes the default branch instead of
                    // throwing.
                    case "English":
                    default:
                        return "Free Online Audio Recorder";
                }
            }
        }

        /// <summary>
        /// Returns the page address paired with ShowName. Every language key in ShowName also
        /// appears here, so a new language must be added to both switches or its name and link will
        /// disagree.
        /// </summary>
        public static string Url
        {
            get
            {
                switch (AppConfig.AppLanguage)
                {
                    case "ChineseSimplified":
                        return "http://www.zenvitor.hk/free-audio-recorder-online";
                    case "ChineseTraditional":
                        return "http://www.zenvitor.tw/free-audio-recorder-online";
                    case "Czech":
                        return "http://www.zenvitor.cz/online-zaznamnik-zvuku-zdarma";
                    case "Danish":
                        return "http://www.zenvitor.dk/gratis-online-lydoptager";
                    case "Dutch":
                        return "http://www.zenvitor.nl/gratis-online-audio-recorder";
                    case "Finnish":
                        return "http://www.zenvitor.fi/ilmainen-online-aanentallennin";
                    case "French":
                        return "http://www.zenvitor.fr/enregistreur-audio-en-ligne";
                    case "German":
                        return "http://www.zenvitor.de/online-audio-recorder";
                    case "Greek":
                        return "http://www.zenvitor.gr/free-audio-recorder-online";
                    case "Hungarian":
                        return "http://www.zenvitor.hu/ingyen-hangfelvevo-online";
                    case "Italian":
                        return "http://www.zenvitor.it/registratore-audio-gratuito-online";
                    case "Japanese":
                        return "http://www.zenvitor.jp/free-audio-recorder-online";
                    case "Norwegian":
                        return "http://www.zenvitor-no.com/gratis-online-lydopptaker";
                    case "Polish":
                        return "http://www.zenvitor.pl/darmowy-rejestrator-dzwieku";
                    // One address serves both Portuguese settings, matching the shared label
                    // above.
                    case "Portuguese":
                    case "PortugueseBrazil":
                        return "http://www.zenvitor.com.br/gravador-de-audio-online-gratis";
                    case "Spanish":
                        return "http://www.zenvitor.es/grabador-de-audio-gratis";
                    case "Swedish":
                        return "http://www.zenvitor.se/gratis-online-ljudinspelare";
                    case "Turkish":
                        return "http://www.zenvitor-tr.com/ucretsiz-cevrimici-ses-kaydedici";
                    // Uses the same fallback as ShowName, so an unknown language gets the English
                    // name with the English address, not a mismatched pair.
                    case "English":
                    default:
                        return "http://www.zenvitor.com/free-audio-recorder-online";
                }
            }
        }
    }
}
