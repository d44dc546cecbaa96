// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the CommProductInfo
// class of its Native namespace, written from its caller in the recorder (Urls.PurchaseWithLogin:
// GetUrlWithLoginInfo(Purchase, Account.Uid, Account.UserToken)). It only builds the address: the
// user's id and token go into the query string; without them the address stays as it is.
using System;

namespace Zenvitor.CommUtilities.Native
{
    public static class CommProductInfo
    {
        public static string GetUrlWithLoginInfo(string url, string uid, string userToken)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(userToken))
                return url;

            // An existing query string gets the pair appended with "&" instead of a new "?".
            return string.Format("{0}{1}uid={2}&token={3}", url, url.Contains("?") ? "&" : "?",
                Uri.EscapeDataString(uid), Uri.EscapeDataString(userToken));
        }
    }
}
