using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The program's view of the user's account. The account service (sign-in, VIP) cannot be
    /// reached from this build: the user is never signed in and never VIP, so everything that
    /// depends on it (watermark, trial limits) stays in force.
    /// </summary>
    public static class Account
    {
        private static ILog log = LogManager.GetLogger(typeof(Account));

        /// <summary>
        /// Raised when the sign-in or registration state may have changed; never, here.
        /// </summary>
        public static event Action RegisterStatusMightChanged;

        /// <summary>
        /// Raised when the user's picture changed; never, here.
        /// </summary>
        public static event Action UserAvatarChanged;

        public static bool IsLogined
        {
            get { return false; }
        }

        public static bool IsVip
        {
            get { return false; }
        }

        /// <summary>
        /// Id and token of the signed-in user; empty when nobody is signed in.
        /// </summary>
        public static string Uid
        {
            get { return ""; }
        }

        public static string UserToken
        {
            get { return ""; }
        }

        /// <summary>
        /// The signed-in user's picture; null when nobody is signed in.
        /// </summary>
        public static Image UserAvatar
        {
            get { return null; }
        }

        /// <summary>
        /// Opens the account window on a page (0 signs in, 1 registers). Without the account
        /// service the user is told that signing in is not available.
        /// </summary>
        public static void DisplayAccount(int page = 0)
        {
            log.InfoFormat("Account window requested (page {0}); the account service is not available.", page);
            MessageBoxForm.Show(null, "Signing in is not available in this version.", App.Name,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
