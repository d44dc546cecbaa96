using System;
using System.Reflection;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Facts about the running program: its name, version and which build it is.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// The name shown in titles, the tray and message boxes; it is also the name the launcher
        /// knows the program by.
        /// </summary>
        public static string Name
        {
            get { return "Online Screen Recorder"; }
        }

        /// <summary>
        /// Major.minor.build of the program's assembly, e.g. "1.2.0"; Urls appends it to store
        /// links.
        /// </summary>
        public static string ShortVersion
        {
            get
            {
                Version v = Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}", v.Major, v.Minor, Math.Max(v.Build, 0));
            }
        }

        /// <summary>
        /// The online (integrated) build is the one a launcher starts: the launcher passes its
        /// window handle (see ArgumentHelper), and the program then talks to it, hides the About
        /// and language items and leaves update checks to it.
        /// </summary>
        public static bool IsOnlineVersion
        {
            get { return !string.IsNullOrEmpty(AppConfig.LauncherHandle); }
        }

        /// <summary>
        /// The RecCloud-branded build (green styles, RecCloud upload service) is chosen with the
        /// app type "reccloud"; any other app type is the ShowMore build.
        /// </summary>
        public static bool IsRecCloudVersion
        {
            get { return string.Equals(AppConfig.AppType, "reccloud", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The cloud service the recordings are published to. This build talks to no web site, so
        /// its addresses are empty.
        /// </summary>
        public static ProductInfo ServiceProductInfo { get; } = new ProductInfo { Name = Name };

        /// <summary>
        /// The product's own pages (home, support, forum); empty for the same reason.
        /// </summary>
        public static ProductInfo CommInfo { get; } = new ProductInfo { Name = Name };
    }
}
