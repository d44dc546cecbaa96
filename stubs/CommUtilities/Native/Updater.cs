// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the Updater class of
// its Native namespace, written from its caller in the recorder (AppMainForm.CheckUpdate: CheckSilent
// without a prompt, Check with the prompt that is shown when a new version exists). There is no
// update service here: both checks find no update, so there is never anything to show.
using log4net;

namespace Zenvitor.CommUtilities.Native
{
    public static class Updater
    {
        static readonly ILog log = LogManager.GetLogger(typeof(Updater));

        public static void Check()
        {
            log.Info("Update check: no update found (no update service here).");
        }

        public static void CheckSilent()
        {
            log.Info("Silent update check: no update found (no update service here).");
        }
    }
}
