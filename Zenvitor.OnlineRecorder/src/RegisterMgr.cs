/*
 * Reports that no trial limit applies, since IsTrialLimited always returns false, and holds a
 * logger for this class.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.CommUtilities.BackInfo;
using System.Windows;
using Zenvitor.WpfCommUtilities.Dialog;
using log4net;
using Zenvitor.CommUtilities;
using Zenvitor.CommUtilities.Utils;

namespace Zenvitor.OnlineRecorder
{
    static class RegisterMgr
    {
        public static bool IsTrialLimited { get { return false; } }
        private static ILog log = LogManager.GetLogger(typeof(RegisterMgr));
    }
}
