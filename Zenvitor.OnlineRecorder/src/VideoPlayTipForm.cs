using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// First-use guide over the player: points out the save button (TargetRect1) and the
    /// upload-to-cloud button (TargetRect2), both in the player's client coordinates.
    /// </summary>
    public class VideoPlayTipForm : TipMaskForm
    {
        public Rectangle TargetRect1 { get; set; }

        public Rectangle TargetRect2 { get; set; }

        public VideoPlayTipForm()
        {
            Text = "VideoPlayTipForm";
        }

        protected override void PaintTips(Graphics g)
        {
            DrawHighlight(g, TargetRect1);
            DrawHighlight(g, TargetRect2);
            int gap = DpiHelper.GetScaledValue(12, ScaleXY.Y);
            if (!TargetRect1.IsEmpty)
            {
                DrawTip(g, Lang.Get("SaveVideoFileTip"), new Point(TargetRect1.Left + TargetRect1.Width / 2, TargetRect1.Top - gap), true);
            }
            if (!TargetRect2.IsEmpty)
            {
                DrawTip(g, Lang.Get("UploadToCloud"), new Point(TargetRect2.Left + TargetRect2.Width / 2, TargetRect2.Top - gap * 4), true);
            }
        }
    }
}
