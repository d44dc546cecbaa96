using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Shared string formats for owner-drawn text. They are shared instances: callers must not
    /// change or dispose them.
    /// </summary>
    public static class StrFormat
    {
        /// <summary>Centred both ways, on one line, ending with an ellipsis when too long.</summary>
        public static readonly StringFormat BothCentered = new StringFormat(StringFormatFlags.NoWrap)
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter
        };

        /// <summary>Centred vertically and starting at the left, on one line.</summary>
        public static readonly StringFormat VCenteredHLeft = new StringFormat(StringFormatFlags.NoWrap)
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter
        };
    }
}
