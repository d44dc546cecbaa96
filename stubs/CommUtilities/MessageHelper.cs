// Stand-in for the maker's Zenvitor.CommUtilities library (not available): its MessageHelper class,
// written from its caller in the recorder (AppMainForm.cs: Send(launcherHandle, json), which tells the
// launcher program, by the handle of its window, that the recorder is shown or is recording).
// A message to a window of another program is a Windows message that Windows Forms under Mono
// cannot deliver, so Send sends nothing; it only logs what it was given.
using log4net;

namespace Zenvitor.CommUtilities
{
    public static class MessageHelper
    {
        static readonly ILog log = LogManager.GetLogger(typeof(MessageHelper));

        public static void Send(int windowHandle, string message)
        {
            log.DebugFormat("Message to window {0} not sent (no such messages here): {1}", windowHandle, message);
        }
    }
}
