using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Second guide over the player: points out the two grippers of the progress bar
    /// (TargetPoint1 and TargetPoint2, player client coordinates) that trim the clip.
    /// </summary>
    public class VideoPlayTipForm2 : TipMaskForm
    {
        public Point TargetPoint1 { get; set; }

        public Point TargetPoint2 { get; set; }

        public VideoPlayTipForm2()
        {
            Text = "VideoPlayTipForm2";
        }

        protected override void PaintTips(Graphics g)
        {
            int half = DpiHelper.GetScaledValue(10, ScaleXY.X);
            Rectangle r1 = new Rectangle(TargetPoint1.X - half, TargetPoint1.Y - half, half * 2, half * 2);
            Rectangle r2 = new Rectangle(TargetPoint2.X - half, TargetPoint2.Y - half, half * 2, half * 2);
            DrawHighlight(g, r1);
            DrawHighlight(g, r2);
            int gap = DpiHelper.GetScaledValue(16, ScaleXY.Y);
            DrawTip(g, Lang.Get("PlayerTrimTip"), new Point((TargetPoint1.X + TargetPoint2.X) / 2, r1.Top - gap), true);
        }
    }
}
