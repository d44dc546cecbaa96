// Stand-in for the maker's Zenvitor.Infrastructure.Utility library (not available): its Log
// class, written from its callers, hands every message on to log4net.
using System;
using log4net;

namespace Zenvitor.Infrastructure.Utility
{
    public static class Log
    {
        static readonly ILog logger = LogManager.GetLogger("Zenvitor");

        public static void E(string message) { logger.Error(message); }

        public static void E(string format, params object[] args) { logger.Error(string.Format(format, args)); }

        public static void E(Exception ex) { logger.Error(ex.Message, ex); }

        public static void W(string message) { logger.Warn(message); }
    }
}
