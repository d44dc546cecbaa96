using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The program's view of the user's account. The account service (sign-in, VIP) cannot be
    /// reached from this build: the user may sign in as the local user for this run, nothing is
    /// sent or stored, and nobody is ever VIP, so everything that depends on that (watermark,
    /// trial limits) stays in force.
    /// </summary>
    public static class Account
    {
        private static ILog log = LogManager.GetLogger(typeof(Account));

        // The signed-in user's name; null while nobody is signed in.
        private static string signedInUser;

        /// <summary>
        /// Raised when the sign-in or registration state may have changed.
        /// </summary>
        public static event Action RegisterStatusMightChanged;

        /// <summary>
        /// Raised when the user's picture changed; never, here.
        /// </summary>
        public static event Action UserAvatarChanged;

        public static bool IsLogined
        {
            get { return signedInUser != null; }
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
            get { return signedInUser ?? ""; }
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
        /// service it says who is signed in, or offers to sign in as the local user.
        /// </summary>
        public static void DisplayAccount(int page = 0)
        {
            log.InfoFormat("Account window requested (page {0}); the account service is not available.", page);
            if (IsLogined)
            {
                MessageBoxForm.Show(null, "Signed in as " + Uid + ".", App.Name,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBoxForm.Show(null, "Sign in as the local user " + Environment.UserName + "?", App.Name,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                signedInUser = Environment.UserName;
                log.InfoFormat("Signed in as {0}.", signedInUser);
                RegisterStatusMightChanged?.Invoke();
            }
        }
    }
}
