using System;
using System.Linq;
using System.Windows.Forms;
using Zenvitor.CommUtilities.Native;

namespace Zenvitor.OnlineRecorder
{
    public static class Urls
    {
        public static string HomePage { get { return App.CommInfo.ProductUrl; } }

        public static string Support { get { return App.CommInfo.SupportUrl; } }

        public static string Forum { get { return App.CommInfo.ForumUrl; } }

        public static string Purchase { get { return AddVersionAppType(App.ServiceProductInfo.StoreUrl); } }

        public static string PurchaseWithLogin { get { return CommProductInfo.GetUrlWithLoginInfo(Purchase, Account.Uid, Account.UserToken); } }

        public static string RecCloudAbout { get { return OnProductPage("about"); } }

        public static string RecCloudUpload { get { return ProductPageWithSlash + "user/upload/"; } }

        public static string ShowMoreAbout { get { return OnProductPage("about"); } }

        // No trailing slash: callers append "/" and the query.
        public static string ShowMoreUploadManager { get { return OnProductPage("user/upload"); } }

        private static string AddVersionAppType(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            // An existing query string gets the version appended with "&" instead of starting a
            // new one with "?".
            if (str.Contains("?"))
            {
                // apptype is added only when set; for example "store?id=3" becomes "store?id=3&v="
                // plus the short version.
                if (string.IsNullOrEmpty(AppConfig.AppType))
                    return str + "&v=" + App.ShortVersion;
                else
                    return string.Format("{0}&apptype={1}&v={2}", str, AppConfig.AppType, App.ShortVersion);
            }
            else
            {
                if (string.IsNullOrEmpty(AppConfig.AppType))
                    return str + "?v=" + App.ShortVersion;
                else
                    return string.Format("{0}?apptype={1}&v={2}", str, AppConfig.AppType, App.ShortVersion);
            }
        }

        /// <summary>
        /// A page under the product's address, e.g. "about"; "" when the product has no address,
        /// so that nothing is opened.
        /// </summary>
        private static string OnProductPage(string relativePath)
        {
            string page = ProductPageWithSlash;
            return page == "" ? "" : page + relativePath;
        }

        /// <summary>
        /// Guarantees one trailing slash so relative paths like "about" join correctly; an empty
        /// product URL yields "" (there is no page to join to).
        /// </summary>
        private static string ProductPageWithSlash
        {
            get
            {
                string val = App.ServiceProductInfo.ProductUrl;

                if (string.IsNullOrEmpty(val))
                    return "";

                if (!val.EndsWith("/"))
                {
                    val += "/";
                }

                return val;
            }
        }
    }
}
