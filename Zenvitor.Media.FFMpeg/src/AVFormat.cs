using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The libavformat flag values the player tests and sets (avformat.h, FFmpeg 5.1). They are
    /// plain ints because they are or-ed into the int flag fields of AVFormatContext,
    /// AVInputFormat and AVStream.
    /// </summary>
    public static class AVFormat
    {
        /// <summary>AVFormatContext.flags: generate missing pts even if it requires parsing future frames.</summary>
        public const int AVFMT_FLAG_GENPTS = 0x0001;

        /// <summary>AVInputFormat.flags: the format allows timestamp discontinuities.</summary>
        public const int AVFMT_TS_DISCONT = 0x0200;

        /// <summary>Seek flag: the timestamps are byte positions.</summary>
        public const int AVSEEK_FLAG_BYTE = 2;

        /// <summary>AVStream.disposition: the stream is a cover picture held in attached_pic.</summary>
        public const int AV_DISPOSITION_ATTACHED_PIC = 1 << 10;
    }
}
