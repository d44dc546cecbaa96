using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Creates the recording of a kind; the caller fills in its options and hands it to
    /// RecordHelper.StartRecording.
    /// </summary>
    static class RecordFactory
    {
        public static IRecord CreateRecord(enumRecType recType)
        {
            switch (recType)
            {
                case enumRecType.WebcamRec:
                    return new WebcamRecord();
                case enumRecType.Fullscreen:
                case enumRecType.FullscreenRec:
                    return new ScreenRecord(true);
                default:
                    return new ScreenRecord(false);
            }
        }
    }
}
