/*
 * After InitializeComponent, the constructor calls AddApp once per program. AddApp places each
 * entry from the appCount counter and then grows the client height to end below that entry. The
 * call order therefore sets the display order, and the form's height follows the number of
 * entries.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.ProductApps;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Note shown after a recording (at most once a day) that recommends the maker's other
    /// free programs; a click on one opens its page.
    /// </summary>
    public class RecAdsForm : PopupFrameForm
    {
        private Label lblTitle;

        public RecAdsForm()
        {
            InitializeComponent();
            AddApp(FreeScreenCapture.ShowName, FreeScreenCapture.Url, ResMgr.Table.FreeScreenCaptureNormal, ResMgr.Table.FreeScreenCaptureHover);
            AddApp(FreeOnlineAudioRecorder.ShowName, FreeOnlineAudioRecorder.Url, ResMgr.Table.FreeOnlineAudioRecorderNormal, ResMgr.Table.FreeOnlineAudioRecorderHover);
            AddApp(FreeOnlineVideoDownloader.ShowName, FreeOnlineVideoDownloader.Url, ResMgr.Table.FreeOnlineVideoDownloaderNormal, ResMgr.Table.FreeOnlineVideoDownloaderHover);
            AddApp(FreeOnlineVideoConverter.ShowName, FreeOnlineVideoConverter.Url, ResMgr.Table.FreeOnlineVideoConverterNormal, ResMgr.Table.FreeOnlineVideoConverterHover);
            AddApp(PhoneManager.ShowName, PhoneManager.Url, ResMgr.Table.PhoneManagerNormal, ResMgr.Table.PhoneManagerHover);
            lblTitle.Text = Lang.Get("RecommendedApps");
        }

        /// <summary>
        /// This counts the entries added so far. It gives the next entry's row and its control name
        /// (app0, app1 and so on).
        /// </summary>
        private int appCount;

        private void AddApp(string name, string url, Image normal, Image hover)
        {
            // Rows start 80 scaled pixels down, below the title, and step by 44. With a scale
            // factor of 1, the third entry (appCount 2) gets top 80 + 2 * 44 = 168.
            int top = DpiHelper.GetScaledValue(80, ScaleXY.Y) + appCount * DpiHelper.GetScaledValue(44, ScaleXY.Y);
            ImageLabel item = new ImageLabel
            {
                BackColor = Color.Transparent,
                CustomText = name,
                Font = Fonts.Font14,
                ImageSize = DpiHelper.GetScaledSize(32, 32),
                ImageTextAlignment = ImageLabel.HorizonAlign.Left,
                Location = new Point(DpiHelper.GetScaledValue(24, ScaleXY.X), top),
                Size = new Size(ClientSize.Width - DpiHelper.GetScaledValue(48, ScaleXY.X), DpiHelper.GetScaledValue(40, ScaleXY.Y)),
                Name = "app" + appCount
            };
            item.SetImages(normal, hover);
            // The lambda captures this call's url, so each entry opens its own page.
            item.Click += (s, e) => FileManager.OpenUrl(url);
            Controls.Add(item);
            appCount++;
            // After each entry the height is reset to that entry's bottom plus a 24-pixel scaled
            // margin, so the last call decides the final size.
            ClientSize = new Size(ClientSize.Width, item.Bottom + DpiHelper.GetScaledValue(24, ScaleXY.Y));
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Location = new Point(24, 40);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(332, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Recommended";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // RecAdsForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(380, 320);
            this.Controls.Add(this.lblTitle);
            this.Name = "RecAdsForm";
            this.ShowInTaskbar = false;
            this.TopMost = false;
            this.ResumeLayout(false);
        }
    }
}
