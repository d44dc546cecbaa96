using System.Globalization;
using System.Text;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A text drawn over the video from StartTime to EndTime (seconds; EndTime 0 means to the
    /// end). CommonClass.SetDrawTextCMD writes one sendcmd line per text with GetDrawText as the
    /// drawtext reinit argument.
    /// </summary>
    public class VFDrawText
    {
        public double StartTime;
        public double EndTime;
        public string Text;
        public int X;
        public int Y;
        public int FontSize = 24;
        public string FontColor = "white";

        /// <summary>
        /// "text=...:x=..:y=..:fontsize=..:fontcolor=..", with the text escaped for drawtext; null
        /// when there is no text.
        /// </summary>
        public string GetDrawText()
        {
            if (string.IsNullOrEmpty(Text))
                return null;
            var sb = new StringBuilder();
            foreach (char c in Text)
            {
                if (c == '\\' || c == ':' || c == '\'' || c == '%' || c == ',' || c == ';' || c == '[' || c == ']')
                    sb.Append('\\');
                sb.Append(c);
            }
            return string.Format(CultureInfo.InvariantCulture, "text={0}:x={1}:y={2}:fontsize={3}:fontcolor={4}",
                sb, X, Y, FontSize, FontColor);
        }
    }
}
