/*
 * A settings panel for recording options: check boxes for the basic switches and drop-downs for
 * mouse style, audio quality, video format, codec, bitrate, frame rate and priority mode, all
 * backed by AppConfig. Outside the designer, OnLoad runs InitialControls to fill the lists and
 * normalize stored values, then LoadConfigs to copy stored values into the controls, then
 * OnLanguageChanged to set label texts and layout. Edits go back to AppConfig only when the owner
 * calls SaveConfigs. A PropertyChanged handler attached in OnLoad and removed in CleanUp keeps
 * some controls in step with changes from the settings dialogs. Choosing a video format refills
 * the codec list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Zenvitor.Utils.Record;
using Zenvitor.CommUtilities.Native;
using System.Collections.Generic;

namespace Zenvitor.OnlineRecorder.Controls
{
    public class RecordSetCtrl : UserControl
    {
        /// <summary>
        /// Never assigned, so it is 0 and the lower bound accepts 0, the Auto value.
        /// </summary>
        readonly int MIN_BITRATE;
        /// <summary>
        /// Checked in two places: InitialControls resets a stored value above it to 0 before
        /// display, and SaveAdvancedConfigs stores 0 for a typed value above it.
        /// </summary>
        readonly int MAX_BITRATE = 100000;
        /// <summary>
        /// Like MIN_BITRATE it is never assigned, so it is 0: Auto passes the lower check and only
        /// negative numbers fail it.
        /// </summary>
        readonly int MIN_FRAMERATE;
        /// <summary>
        /// Inclusive bound: 60 is kept, while 61 is stored as 0 (Auto).
        /// </summary>
        readonly int MAX_FRAMERATE = 60;
        /// <summary>
        /// These strings, not the localized names, are stored in RecPriority. Their order must
        /// match modeNames in InitialControls, because the selected index picks the entry.
        /// </summary>
        readonly string[] videoPrioritys = new string[] { "Performance", "Quality", "Balance" };

        private IContainer components;
        private Label lblBasic;
        private CustomCheckBox chkShowCountDown;
        private CustomCheckBox chkBeepOnStart;
        private CustomCheckBox chkShowRecBounds;
        private CustomCheckBox chkShowRecToolbar;
        private CustomCheckBox chkIncludeCursor;
        private Label lblShowCountDown;
        private Label lblBeepOnStart;
        private Label lblShowRecBounds;
        private Label lblShowRecToolbar;
        private Label lblIncludeCursor;
        private Label lblVideoFormat;
        private RoundDropDownList rddVideoFormats;
        private Label lblAdvanced;
        private Label lblVideoSet;
        private RoundDropDownList rddMouseStyle;
        private Label lblMouseStyle;
        private RoundDropDownList rddAudioQuality;
        private Label lblAudioQuality;
        private RoundDropDown rddBitrate;
        private Label lblBitrate;
        private RoundDropDown rddFramerate;
        private Label lblFrameRate;
        private ImageButton btnMouseSet;
        private ImageButton btnAudioSet;
        private ImageButton btnVideoSet;
        private Label lblCodec;
        private RoundDropDownList rddCodec;
        private RoundDropDownList rddPerfMode;
        private Label lblPerfMode;

        public RecordSetCtrl()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because it sets fonts and images on the
            // created controls.
            LoadVisualStyles();
        }

        /// <summary>
        /// Nothing in this control calls it when a value changes, so edits reach AppConfig only
        /// when the owner calls this method.
        /// </summary>
        public void SaveConfigs()
        {
            AppConfig.RecShowCountdown = chkShowCountDown.IsChecked;
            AppConfig.RecBeepOnStartStop = this.chkBeepOnStart.IsChecked;
            AppConfig.RecShowBoundary = this.chkShowRecBounds.IsChecked;
            AppConfig.RecShowRecordingToolbar = this.chkShowRecToolbar.IsChecked;
            AppConfig.RecIncludeMouse = this.chkIncludeCursor.IsChecked;

            // With no format selected, both the stored format and the codec preference stay
            // unchanged.
            if (this.rddVideoFormats.ComboBox.SelectedItem != null)
            {
                AppConfig.OutputVideoFileFormat = this.rddVideoFormats.ComboBox.SelectedItem.ToString();
                // A codec is saved only together with a format, because the codec list depends on
                // the chosen format.
                if (this.rddCodec.ComboBox.SelectedItem != null)
                {
                    CodecHelper.SetPreferredCodec(AppConfig.OutputVideoFileFormat, this.rddCodec.ComboBox.SelectedItem.ToString());
                }
            }

            // Runs whether or not a format was selected.
            SaveAdvancedConfigs();
        }

        /// <summary>
        /// Dispose does not remove the handler. Without this call AppConfig keeps a reference to
        /// the control, and later config changes still run its handler.
        /// </summary>
        public void CleanUp()
        {
            AppConfig.PropertyChanged -= OnAppConfigChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Config and language loading are skipped in the designer.
            if (!DesignMode)
            {
                // Must come before LoadConfigs. Setting SelectedIndex to 1 or 2 on a list that is
                // still empty would throw.
                InitialControls();
                LoadConfigs();
                // Runs last because UpdateLayout places the video settings button from the label's
                // Right edge, which depends on the text set here.
                OnLanguageChanged();
            }
            // This runs even in design mode, and the handler stays attached until CleanUp removes
            // it.
            AppConfig.PropertyChanged += OnAppConfigChanged;
        }

        /// <summary>
        /// The 12, 300 and 238 are unscaled 96-DPI coordinates, scaled to the current DPI on every
        /// paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x1 = DpiHelper.GetScaledValue(12, ScaleXY.X);
            int x2 = DpiHelper.GetScaledValue(300, ScaleXY.X);
            // The separator line sits between the Include cursor row, which ends at 224, and the
            // video format row at 268, before scaling.
            int y = DpiHelper.GetScaledValue(238, ScaleXY.Y);
            // The pen is created and disposed on each paint.
            using (Pen linePen = new Pen(ResMgr.Table.SeperatorColor))
            {
                e.Graphics.DrawLine(linePen, x1, y, x2, y);
            }
        }

        private void btnMouseSet_Click(object sender, EventArgs e)
        {
            // Modal, owned by the containing form, and disposed once closed. Setting changes made
            // in the dialog reach this control only through OnAppConfigChanged.
            using (var dlg = new MouseSettingForm())
            {
                dlg.ShowDialog(this.FindForm());
            }
        }

        private void btnAudioSet_Click(object sender, EventArgs e)
        {
            // Same pattern as the mouse dialog. A change to RecAudioQuality made here moves the
            // audio quality list through OnAppConfigChanged.
            using (var dlg = new AudioInputSettingForm())
            {
                dlg.ShowDialog(this.FindForm());
            }
        }

        private void btnVideoSet_Click(object sender, EventArgs e)
        {
            // Same modal pattern. OnAppConfigChanged does not watch any of the video settings, so
            // this dialog's changes do not refresh the bitrate, frame rate or codec lists.
            using (var dlg = new VideoSettingForm())
            {
                dlg.ShowDialog(this.FindForm());
            }
        }

        /// <summary>
        /// Each update runs only through the parent form's SafeInvokeCallback, and it is skipped
        /// while the control is not on a form. Property names other than these three are ignored.
        /// </summary>
        void OnAppConfigChanged(object sender, PropertyChangedEventArgs e)
        {
            // The Mouse and Audio settings dialogs write these too; the boxes follow, so that OK
            // saves the dialogs' choices.
            if (e.PropertyName == nameof(AppConfig.RecIncludeMouse))
            {
                this.FindForm()?.SafeInvokeCallback(() => chkIncludeCursor.IsChecked = AppConfig.RecIncludeMouse);
            }
            if (e.PropertyName == nameof(AppConfig.RecAudioQuality))
            {
                // Same High 0, Low 2, otherwise Standard 1 mapping as LoadConfigs.
                this.FindForm()?.SafeInvokeCallback(() => this.rddAudioQuality.ComboBox.SelectedIndex =
                    AppConfig.RecAudioQuality == enumAudioQuality.High.ToString() ? 0
                    : AppConfig.RecAudioQuality == enumAudioQuality.Low.ToString() ? 2 : 1);
            }
            if (e.PropertyName == nameof(AppConfig.RecHotspotEnabled))
            {
                Form form = this.FindForm();
                // The update goes through the form's SafeInvokeCallback. With no parent form yet,
                // it is skipped.
                form?.SafeInvokeCallback(() =>
                {
                    // Index 1 exists only after InitialControls has filled the list. Without this
                    // check, a config change arriving earlier would set an invalid index.
                    if (this.rddMouseStyle.ComboBox.Items.Count > 1)
                    {
                        this.rddMouseStyle.ComboBox.SelectedIndex = AppConfig.RecHotspotEnabled ? 0 : 1;
                    }
                });
            }
        }

        /// <summary>
        /// Assumes InitialControls has already filled the mouse style and audio quality lists,
        /// because it selects entries by index.
        /// </summary>
        void LoadConfigs()
        {
            chkShowCountDown.IsChecked = AppConfig.RecShowCountdown;
            chkBeepOnStart.IsChecked = AppConfig.RecBeepOnStartStop;
            chkShowRecBounds.IsChecked = AppConfig.RecShowBoundary;
            chkShowRecToolbar.IsChecked = AppConfig.RecShowRecordingToolbar;
            chkIncludeCursor.IsChecked = AppConfig.RecIncludeMouse;

            // Index 0 is ShowHotSpot and 1 is HideHotSpot, matching the order in InitialControls.
            this.rddMouseStyle.ComboBox.SelectedIndex = AppConfig.RecHotspotEnabled ? 0 : 1;
            // High maps to 0 and Low to 2; any other stored text, including an unknown one, maps
            // to Standard at 1.
            this.rddAudioQuality.ComboBox.SelectedIndex = 
                    AppConfig.RecAudioQuality == enumAudioQuality.High.ToString() ? 0
                    : AppConfig.RecAudioQuality == enumAudioQuality.Low.ToString() ? 2 : 1;
        }

        void SaveAdvancedConfigs()
        {
            // Only index 0 means hotspot on, so index 1 and an empty selection (-1) both store
            // false.
            AppConfig.RecHotspotEnabled = this.rddMouseStyle.ComboBox.SelectedIndex == 0;
            // Inverse of the mapping in LoadConfigs; an index of -1 saves Standard.
            AppConfig.RecAudioQuality = this.rddAudioQuality.ComboBox.SelectedIndex == 0 ? enumAudioQuality.High.ToString()
                : this.rddAudioQuality.ComboBox.SelectedIndex == 2 ? enumAudioQuality.Low.ToString() : enumAudioQuality.Standard.ToString();

            int bitrate = 0;
            // Index 0 counts as Auto without parsing, so bitrate stays 0. Text that does not parse
            // leaves the stored bitrate unchanged. A value outside MIN_BITRATE..MAX_BITRATE is
            // saved as 0, so 150000 becomes Auto.
            if (rddBitrate.ListBox.SelectedIndex == 0 || int.TryParse(rddBitrate.Text, out bitrate))
            {
                // Only negative numbers fail the lower check. Typed text such as "-5" parses and
                // is stored as 0.
                if (bitrate < MIN_BITRATE || bitrate > MAX_BITRATE)
                {
                    bitrate = 0;
                }
                // Reached only when index 0 is selected or the text parsed as a number.
                AppConfig.RecVideoBitrate = bitrate;
            }

            int framerate = 0;
            // Same rule as bitrate: index 0 or an out-of-range number such as 75 is stored as 0,
            // and unparseable text changes nothing.
            if (rddFramerate.ListBox.SelectedIndex == 0 || int.TryParse(rddFramerate.Text, out framerate))
            {
                if (framerate < MIN_FRAMERATE || framerate > MAX_FRAMERATE)
                {
                    framerate = 0;
                }
                AppConfig.RecVideoFrameRate = framerate;
            }

            // For example, index 2 stores "Balance". A selection of -1 leaves RecPriority
            // unchanged.
            var prioritySelect = rddPerfMode.ComboBox;
            if (prioritySelect.SelectedIndex >= 0 && prioritySelect.SelectedIndex < videoPrioritys.Length)
            {
                AppConfig.RecPriority = videoPrioritys[prioritySelect.SelectedIndex];
            }
        }

        /// <summary>
        /// Items are appended rather than replaced, so a second call would duplicate every entry.
        /// It also writes normalized values back into AppConfig before anything is saved.
        /// </summary>
        void InitialControls()
        {
            //鼠标样式
            this.rddMouseStyle.ComboBox.Items.Add(Lang.Get("ShowHotSpot"));
            // This order gives index 0 to show and 1 to hide, which LoadConfigs,
            // SaveAdvancedConfigs and OnAppConfigChanged rely on.
            this.rddMouseStyle.ComboBox.Items.Add(Lang.Get("HideHotSpot"));

            //音频质量
            this.rddAudioQuality.ComboBox.Items.Add(Lang.Get("RecordAudioQualityHigh"));
            // This order gives High 0, Standard 1 and Low 2, the indices used by every audio
            // quality mapping in this control.
            this.rddAudioQuality.ComboBox.Items.Add(Lang.Get("RecordAudioQualityStandard"));
            this.rddAudioQuality.ComboBox.Items.Add(Lang.Get("RecordAudioQualityLow"));

            //视频格式
            ComboBox combo = this.rddVideoFormats.ComboBox;
            // Attached before the formats are loaded, so a selection made while loading also fills
            // the codec list.
            combo.SelectedIndexChanged += OnVideoFormatChanged;
            // Names are upper-cased before the GIF check, so "gif" is excluded as well and "mp4"
            // is listed as "MP4".
            List<string> videoFormats = new List<string>();
            foreach (var vf in RecordEnv.VideoFileFormats)
            {
                string upperVf = vf.ToUpper();
                if (upperVf != "GIF")       //不支持GIF录制
                {
                    videoFormats.Add(upperVf);
                }
            }
            // The chosen format is written back, so the config holds what the list shows, with MP4
            // as the fallback.
            AppConfig.OutputVideoFileFormat = OptionsForm.LoadItemsWithFix(ref combo, videoFormats.ToArray(),
                  AppConfig.OutputVideoFileFormat, "MP4");

            // A 0 entry is shown as the localized Auto text. SaveAdvancedConfigs treats list index
            // 0 as Auto without parsing, which matches when the first entry is 0.
            var bitrateStrs = RecordEnv.Bitrates.Select(b => b == 0 ? Lang.Get("Auto") : b.ToString()).ToArray();
            // Stored values outside the range are reset before display, so 200000 is shown as
            // Auto.
            if (AppConfig.RecVideoBitrate < MIN_BITRATE || AppConfig.RecVideoBitrate > MAX_BITRATE)
            {
                AppConfig.RecVideoBitrate = 0;
            }
            this.rddBitrate.ListBox.Items.AddRange(bitrateStrs);
            // The box is editable, so a stored value missing from the list, such as 3500, is shown
            // as typed. When saving with an index other than 0, the Auto text fails int.TryParse
            // and the stored 0 is left in place.
            this.rddBitrate.Text = AppConfig.RecVideoBitrate == 0 ? Lang.Get("Auto") : $"{AppConfig.RecVideoBitrate}";

            // Same scheme as bitrate, with FrameRates and the frame rate bounds.
            var framerateStrs = RecordEnv.FrameRates.Select(b => b == 0 ? Lang.Get("Auto") : b.ToString()).ToArray();
            if (AppConfig.RecVideoFrameRate < MIN_FRAMERATE || AppConfig.RecVideoFrameRate > MAX_FRAMERATE)
            {
                AppConfig.RecVideoFrameRate = 0;
            }
            this.rddFramerate.ListBox.Items.AddRange(framerateStrs);
            this.rddFramerate.Text = AppConfig.RecVideoFrameRate == 0 ? Lang.Get("Auto") : $"{AppConfig.RecVideoFrameRate}";

            var combo2 = rddPerfMode.ComboBox;
            // Display names in the same order as videoPrioritys. The list shows these names, while
            // the config keeps the matching entry from videoPrioritys.
            var modeNames = new string[] {
                Lang.Get("PerformancePriority"),
                Lang.Get("QualityPriority"),
                Lang.Get("Balance")
            };
            // A stored priority that matches no entry falls back to "Balance", and the result is
            // written back to RecPriority.
            AppConfig.RecPriority = OptionsForm.LoadItemsWithFix(ref combo2, videoPrioritys,
                AppConfig.RecPriority, "Balance", modeNames);
        }

        /// <summary>
        /// Fires on every format change, including selections made while InitialControls loads the
        /// formats, and rebuilds the codec list each time.
        /// </summary>
        private void OnVideoFormatChanged(object sender, EventArgs e)
        {
            var codecsCombo = rddCodec.ComboBox;
            // The list is cleared and disabled first, so a format with no codecs leaves it empty
            // and disabled.
            codecsCombo.Items.Clear();
            rddCodec.Enabled = false;
            var combo = rddVideoFormats.ComboBox;
            if (combo.SelectedIndex == -1) {
                return;
            }
            // The preference is looked up under the upper-case name, for example "MP4", the same
            // key SaveConfigs uses. Only the codec lookup gets "mp4".
            var vf = combo.SelectedItem.ToString();
            // Entries were upper-cased for display; the codec lookup gets the lower-case name.
            var codecs = Zenvitor.Utils.Record.RecVideo.GetVideoCodecs(vf.ToLower());
            if (codecs != null && codecs.Length > 0) {
                // The first codec returned is the fallback when no usable preference is stored.
                var defaultCodec = codecs[0];
                var preferredCodec = CodecHelper.GetPreferredCodec(vf);
                var loadedCodec = OptionsForm.LoadItemsWithFix(ref codecsCombo, codecs, preferredCodec, defaultCodec);
                // A preference that could not be used is replaced by the codec actually shown,
                // keeping the saved preference in step with the list.
                if (loadedCodec != preferredCodec) {
                    CodecHelper.SetPreferredCodec(vf, loadedCodec);
                }
                // Reached only when the lookup returned at least one codec. Otherwise the list
                // stays empty and disabled.
                rddCodec.Enabled = true;
            }
        }

        /// <summary>
        /// The loop covers only the direct children in Controls, which is where InitializeComponent
        /// adds every field control.
        /// </summary>
        void LoadVisualStyles()
        {
            Font = Fonts.Font13;
            foreach (Control ctl in Controls)
            {
                ctl.Font = Fonts.Font13;
            }
            // Set after the loop, which would otherwise give the headings the normal font.
            lblBasic.Font = lblAdvanced.Font = lblVideoSet.Font = Fonts.Font16Bold;
            // All three buttons share the same normal, hover and pressed images.
            btnAudioSet.SetImages(ResMgr.Table.OptionsSetNormal, ResMgr.Table.OptionsSetHover,
                ResMgr.Table.OptionsSetDown);
            btnMouseSet.SetImages(ResMgr.Table.OptionsSetNormal, ResMgr.Table.OptionsSetHover,
                ResMgr.Table.OptionsSetDown);
            btnVideoSet.SetImages(ResMgr.Table.OptionsSetNormal, ResMgr.Table.OptionsSetHover,
                ResMgr.Table.OptionsSetDown);
        }

        /// <summary>
        /// The video settings label auto-sizes to its text, so this must run after every text
        /// change to keep the button beside it.
        /// </summary>
        void UpdateLayout()
        {
            SuspendLayout();
            // Example at 100% scale: a label Right of 473 plus a gap of 4 places the button at
            // 477.
            btnVideoSet.Left = this.lblVideoSet.Right + DpiHelper.GetScaledValue(4, ScaleXY.X);
            // Centres the button on the label: a label height of 28 and a button height of 20 give
            // an offset of 4.
            btnVideoSet.Top = this.lblVideoSet.Top + (lblVideoSet.PreferredHeight - btnVideoSet.Height) /2;
            // The drop-down is 20% wider than the box, for example 144 becomes 172.
            rddMouseStyle.ComboBox.DropDownWidth = (int)(rddMouseStyle.Width * 1.2);
            ResumeLayout();
        }

        /// <summary>
        /// Sets the text of each of the fifteen labels. Drop-down entries are not refreshed here;
        /// their localized text is set once in InitialControls.
        /// </summary>
        void OnLanguageChanged()
        {
            lblBasic.Text = Lang.Get("Basic");
            lblAdvanced.Text = Lang.Get("OptionsAdvanced");
            lblShowCountDown.Text = Lang.Get("OptionsShowCountdown");
            lblBeepOnStart.Text = Lang.Get("OptionsBeep");
            lblShowRecBounds.Text = Lang.Get("OptionsShowBoundary");
            lblShowRecToolbar.Text = Lang.Get("OptionsShowToolbar");
            lblIncludeCursor.Text = Lang.Get("OptionsIncludeCursor");
            lblVideoFormat.Text = Lang.Get("OptionsVideoFormat");
            lblMouseStyle.Text = Lang.Get("MouseStyle");
            lblAudioQuality.Text = Lang.Get("OptionsAudioQuality");
            lblVideoSet.Text = Lang.Get("VideoSettings");

            lblBitrate.Text = Lang.Get("OptionsBitrate");
            lblFrameRate.Text = Lang.Get("OptionsFrameRate");
            lblCodec.Text = Lang.Get("OptionsCodec");
            lblPerfMode.Text = Lang.Get("PriorityMode");
            // Comes after the texts so that it measures the new label width.
            UpdateLayout();
        }

        /// <summary>
        /// Disposes only the designer container. Removing the AppConfig handler is left to CleanUp.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and sizes are in 96-DPI units. AutoScaleMode.Dpi scales them to the display,
        /// while OnPaint and UpdateLayout scale their own numbers through DpiHelper.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblBasic = new Label();
            this.lblShowCountDown = new Label();
            this.lblBeepOnStart = new Label();
            this.lblShowRecBounds = new Label();
            this.lblShowRecToolbar = new Label();
            this.lblIncludeCursor = new Label();
            this.lblVideoFormat = new Label();
            this.lblAdvanced = new Label();
            this.lblVideoSet = new Label();
            this.lblMouseStyle = new Label();
            this.lblAudioQuality = new Label();
            this.lblBitrate = new Label();
            this.lblFrameRate = new Label();
            this.lblCodec = new Label();
            this.lblPerfMode = new Label();
            this.rddPerfMode = new RoundDropDownList();
            this.rddCodec = new RoundDropDownList();
            this.btnVideoSet = new ImageButton();
            this.btnAudioSet = new ImageButton();
            this.btnMouseSet = new ImageButton();
            this.rddFramerate = new RoundDropDown();
            this.rddBitrate = new RoundDropDown();
            this.rddAudioQuality = new RoundDropDownList();
            this.rddMouseStyle = new RoundDropDownList();
            this.rddVideoFormats = new RoundDropDownList();
            this.chkIncludeCursor = new CustomCheckBox();
            this.chkShowRecToolbar = new CustomCheckBox();
            this.chkShowRecBounds = new CustomCheckBox();
            this.chkBeepOnStart = new CustomCheckBox();
            this.chkShowCountDown = new CustomCheckBox();
            this.SuspendLayout();
            // 
            // lblBasic
            // 
            this.lblBasic.AutoSize = true;
            this.lblBasic.Location = new Point(12, 12);
            this.lblBasic.Name = "lblBasic";
            this.lblBasic.Size = new Size(35, 12);
            this.lblBasic.TabIndex = 0;
            this.lblBasic.Text = "Basic";
            // 
            // lblShowCountDown
            // 
            this.lblShowCountDown.AutoEllipsis = true;
            this.lblShowCountDown.Location = new Point(32, 44);
            this.lblShowCountDown.Name = "lblShowCountDown";
            this.lblShowCountDown.Size = new Size(300, 28);
            this.lblShowCountDown.TabIndex = 6;
            this.lblShowCountDown.Text = "Show count down before recording";
            this.lblShowCountDown.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBeepOnStart
            // 
            this.lblBeepOnStart.AutoEllipsis = true;
            this.lblBeepOnStart.Location = new Point(32, 80);
            this.lblBeepOnStart.Name = "lblBeepOnStart";
            this.lblBeepOnStart.Size = new Size(300, 28);
            this.lblBeepOnStart.TabIndex = 7;
            this.lblBeepOnStart.Text = "Beep on start recording";
            this.lblBeepOnStart.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblShowRecBounds
            // 
            this.lblShowRecBounds.AutoEllipsis = true;
            this.lblShowRecBounds.Location = new Point(32, 120);
            this.lblShowRecBounds.Name = "lblShowRecBounds";
            this.lblShowRecBounds.Size = new Size(300, 28);
            this.lblShowRecBounds.TabIndex = 8;
            this.lblShowRecBounds.Text = "Show recording boundary";
            this.lblShowRecBounds.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblShowRecToolbar
            // 
            this.lblShowRecToolbar.AutoEllipsis = true;
            this.lblShowRecToolbar.Location = new Point(32, 160);
            this.lblShowRecToolbar.Name = "lblShowRecToolbar";
            this.lblShowRecToolbar.Size = new Size(300, 28);
            this.lblShowRecToolbar.TabIndex = 9;
            this.lblShowRecToolbar.Text = "Show recording toolbar";
            this.lblShowRecToolbar.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblIncludeCursor
            // 
            this.lblIncludeCursor.AutoEllipsis = true;
            this.lblIncludeCursor.Location = new Point(32, 196);
            this.lblIncludeCursor.Name = "lblIncludeCursor";
            this.lblIncludeCursor.Size = new Size(300, 28);
            this.lblIncludeCursor.TabIndex = 10;
            this.lblIncludeCursor.Text = "Include cursor in recording";
            this.lblIncludeCursor.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblVideoFormat
            // 
            this.lblVideoFormat.AutoEllipsis = true;
            this.lblVideoFormat.Location = new Point(20, 268);
            this.lblVideoFormat.Name = "lblVideoFormat";
            this.lblVideoFormat.Size = new Size(120, 28);
            this.lblVideoFormat.TabIndex = 11;
            this.lblVideoFormat.Text = "Video format";
            this.lblVideoFormat.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblAdvanced
            // 
            this.lblAdvanced.AutoSize = true;
            this.lblAdvanced.Location = new Point(384, 12);
            this.lblAdvanced.Name = "lblAdvanced";
            this.lblAdvanced.Size = new Size(53, 12);
            this.lblAdvanced.TabIndex = 13;
            this.lblAdvanced.Text = "Advanced";
            // 
            // lblVideoSet
            // 
            this.lblVideoSet.AutoSize = true;
            this.lblVideoSet.Location = new Point(384, 124);
            this.lblVideoSet.Name = "lblVideoSet";
            this.lblVideoSet.Size = new Size(89, 12);
            this.lblVideoSet.TabIndex = 14;
            this.lblVideoSet.Text = "Video settings";
            // 
            // lblMouseStyle
            // 
            this.lblMouseStyle.AutoEllipsis = true;
            this.lblMouseStyle.Location = new Point(384, 44);
            this.lblMouseStyle.Name = "lblMouseStyle";
            this.lblMouseStyle.Size = new Size(136, 28);
            this.lblMouseStyle.TabIndex = 15;
            this.lblMouseStyle.Text = "Mouse style";
            this.lblMouseStyle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblAudioQuality
            // 
            this.lblAudioQuality.AutoEllipsis = true;
            this.lblAudioQuality.Location = new Point(384, 80);
            this.lblAudioQuality.Name = "lblAudioQuality";
            this.lblAudioQuality.Size = new Size(136, 28);
            this.lblAudioQuality.TabIndex = 17;
            this.lblAudioQuality.Text = "Audio quality";
            this.lblAudioQuality.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBitrate
            // 
            this.lblBitrate.AutoEllipsis = true;
            this.lblBitrate.Location = new Point(384, 160);
            this.lblBitrate.Name = "lblBitrate";
            this.lblBitrate.Size = new Size(136, 28);
            this.lblBitrate.TabIndex = 21;
            this.lblBitrate.Text = "Bitrate";
            this.lblBitrate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFrameRate
            // 
            this.lblFrameRate.AutoEllipsis = true;
            this.lblFrameRate.Location = new Point(384, 196);
            this.lblFrameRate.Name = "lblFrameRate";
            this.lblFrameRate.Size = new Size(136, 28);
            this.lblFrameRate.TabIndex = 23;
            this.lblFrameRate.Text = "Frame rate";
            this.lblFrameRate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCodec
            // 
            this.lblCodec.AutoEllipsis = true;
            this.lblCodec.Location = new Point(384, 232);
            this.lblCodec.Name = "lblCodec";
            this.lblCodec.Size = new Size(136, 28);
            this.lblCodec.TabIndex = 28;
            this.lblCodec.Text = "Codec";
            this.lblCodec.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPerfMode
            // 
            this.lblPerfMode.AutoEllipsis = true;
            this.lblPerfMode.Location = new Point(384, 268);
            this.lblPerfMode.Name = "lblPerfMode";
            this.lblPerfMode.Size = new Size(136, 28);
            this.lblPerfMode.TabIndex = 30;
            this.lblPerfMode.Text = "Mode";
            this.lblPerfMode.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rddPerfMode
            // 
            this.rddPerfMode.AdjustDropDownWidth = true;
            this.rddPerfMode.BackColor = Color.White;
            this.rddPerfMode.Font = new Font("微软雅黑", 9f);
            this.rddPerfMode.Location = new Point(532, 268);
            this.rddPerfMode.Name = "rddPerfMode";
            this.rddPerfMode.Size = new Size(144, 32);
            this.rddPerfMode.TabIndex = 31;
            // 
            // rddCodec
            // 
            this.rddCodec.BackColor = Color.White;
            this.rddCodec.Font = new Font("微软雅黑", 9f);
            this.rddCodec.Location = new Point(532, 232);
            this.rddCodec.Name = "rddCodec";
            this.rddCodec.Size = new Size(144, 32);
            this.rddCodec.TabIndex = 29;
            // 
            // btnVideoSet
            // 
            this.btnVideoSet.Location = new Point(532, 124);
            this.btnVideoSet.Name = "btnVideoSet";
            this.btnVideoSet.Size = new Size(20, 20);
            this.btnVideoSet.TabIndex = 27;
            this.btnVideoSet.TooltipText = "";
            this.btnVideoSet.Click += new EventHandler(this.btnVideoSet_Click);
            // 
            // btnAudioSet
            // 
            this.btnAudioSet.Location = new Point(684, 86);
            this.btnAudioSet.Name = "btnAudioSet";
            this.btnAudioSet.Size = new Size(20, 20);
            this.btnAudioSet.TabIndex = 26;
            this.btnAudioSet.TooltipText = "";
            this.btnAudioSet.Click += new EventHandler(this.btnAudioSet_Click);
            // 
            // btnMouseSet
            // 
            this.btnMouseSet.Location = new Point(684, 50);
            this.btnMouseSet.Name = "btnMouseSet";
            this.btnMouseSet.Size = new Size(20, 20);
            this.btnMouseSet.TabIndex = 25;
            this.btnMouseSet.TooltipText = "";
            this.btnMouseSet.Click += new EventHandler(this.btnMouseSet_Click);
            // 
            // rddFramerate
            // 
            this.rddFramerate.BackColor = Color.White;
            this.rddFramerate.Font = new Font("微软雅黑", 9f);
            this.rddFramerate.Location = new Point(532, 196);
            this.rddFramerate.Name = "rddFramerate";
            this.rddFramerate.ReadOnly = false;
            this.rddFramerate.Size = new Size(144, 32);
            this.rddFramerate.TabIndex = 24;
            // 
            // rddBitrate
            // 
            this.rddBitrate.BackColor = Color.White;
            this.rddBitrate.Font = new Font("微软雅黑", 9f);
            this.rddBitrate.Location = new Point(532, 160);
            this.rddBitrate.Name = "rddBitrate";
            this.rddBitrate.ReadOnly = false;
            this.rddBitrate.Size = new Size(144, 32);
            this.rddBitrate.TabIndex = 22;
            // 
            // rddAudioQuality
            // 
            this.rddAudioQuality.BackColor = Color.White;
            this.rddAudioQuality.Font = new Font("微软雅黑", 9f);
            this.rddAudioQuality.Location = new Point(532, 80);
            this.rddAudioQuality.Name = "rddAudioQuality";
            this.rddAudioQuality.Size = new Size(144, 32);
            this.rddAudioQuality.TabIndex = 18;
            // 
            // rddMouseStyle
            // 
            this.rddMouseStyle.BackColor = Color.White;
            this.rddMouseStyle.Font = new Font("微软雅黑", 9f);
            this.rddMouseStyle.Location = new Point(532, 44);
            this.rddMouseStyle.Name = "rddMouseStyle";
            this.rddMouseStyle.Size = new Size(144, 32);
            this.rddMouseStyle.TabIndex = 16;
            // 
            // rddVideoFormats
            // 
            this.rddVideoFormats.BackColor = Color.White;
            this.rddVideoFormats.Font = new Font("微软雅黑", 9f);
            this.rddVideoFormats.Location = new Point(156, 268);
            this.rddVideoFormats.Name = "rddVideoFormats";
            this.rddVideoFormats.Size = new Size(144, 32);
            this.rddVideoFormats.TabIndex = 12;
            // 
            // chkIncludeCursor
            // 
            this.chkIncludeCursor.BackColor = Color.Transparent;
            this.chkIncludeCursor.CustomText = "";
            this.chkIncludeCursor.Font = new Font("微软雅黑", 10.5f);
            this.chkIncludeCursor.IsChecked = false;
            this.chkIncludeCursor.Location = new Point(8, 196);
            this.chkIncludeCursor.Name = "chkIncludeCursor";
            this.chkIncludeCursor.Size = new Size(24, 28);
            this.chkIncludeCursor.TabIndex = 5;
            this.chkIncludeCursor.TooltipText = "";
            // 
            // chkShowRecToolbar
            // 
            this.chkShowRecToolbar.BackColor = Color.Transparent;
            this.chkShowRecToolbar.CustomText = "";
            this.chkShowRecToolbar.Font = new Font("微软雅黑", 10.5f);
            this.chkShowRecToolbar.IsChecked = false;
            this.chkShowRecToolbar.Location = new Point(8, 160);
            this.chkShowRecToolbar.Name = "chkShowRecToolbar";
            this.chkShowRecToolbar.Size = new Size(24, 28);
            this.chkShowRecToolbar.TabIndex = 4;
            this.chkShowRecToolbar.TooltipText = "";
            // 
            // chkShowRecBounds
            // 
            this.chkShowRecBounds.BackColor = Color.Transparent;
            this.chkShowRecBounds.CustomText = "";
            this.chkShowRecBounds.Font = new Font("微软雅黑", 10.5f);
            this.chkShowRecBounds.IsChecked = false;
            this.chkShowRecBounds.Location = new Point(8, 120);
            this.chkShowRecBounds.Name = "chkShowRecBounds";
            this.chkShowRecBounds.Size = new Size(24, 28);
            this.chkShowRecBounds.TabIndex = 3;
            this.chkShowRecBounds.TooltipText = "";
            // 
            // chkBeepOnStart
            // 
            this.chkBeepOnStart.BackColor = Color.Transparent;
            this.chkBeepOnStart.CustomText = "";
            this.chkBeepOnStart.Font = new Font("微软雅黑", 10.5f);
            this.chkBeepOnStart.IsChecked = false;
            this.chkBeepOnStart.Location = new Point(8, 80);
            this.chkBeepOnStart.Name = "chkBeepOnStart";
            this.chkBeepOnStart.Size = new Size(24, 28);
            this.chkBeepOnStart.TabIndex = 2;
            this.chkBeepOnStart.TooltipText = "";
            // 
            // chkShowCountDown
            // 
            this.chkShowCountDown.BackColor = Color.Transparent;
            this.chkShowCountDown.CustomText = "";
            this.chkShowCountDown.Font = new Font("微软雅黑", 10.5f);
            this.chkShowCountDown.IsChecked = false;
            this.chkShowCountDown.Location = new Point(8, 44);
            this.chkShowCountDown.Name = "chkShowCountDown";
            this.chkShowCountDown.Size = new Size(24, 28);
            this.chkShowCountDown.TabIndex = 1;
            this.chkShowCountDown.TooltipText = "";
            // 
            // RecordSetCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.rddPerfMode);
            this.Controls.Add(this.lblPerfMode);
            this.Controls.Add(this.rddCodec);
            this.Controls.Add(this.lblCodec);
            this.Controls.Add(this.btnVideoSet);
            this.Controls.Add(this.btnAudioSet);
            this.Controls.Add(this.btnMouseSet);
            this.Controls.Add(this.rddFramerate);
            this.Controls.Add(this.lblFrameRate);
            this.Controls.Add(this.rddBitrate);
            this.Controls.Add(this.lblBitrate);
            this.Controls.Add(this.rddAudioQuality);
            this.Controls.Add(this.lblAudioQuality);
            this.Controls.Add(this.rddMouseStyle);
            this.Controls.Add(this.lblMouseStyle);
            this.Controls.Add(this.lblVideoSet);
            this.Controls.Add(this.lblAdvanced);
            this.Controls.Add(this.rddVideoFormats);
            this.Controls.Add(this.lblVideoFormat);
            this.Controls.Add(this.lblIncludeCursor);
            this.Controls.Add(this.lblShowRecToolbar);
            this.Controls.Add(this.lblShowRecBounds);
            this.Controls.Add(this.lblBeepOnStart);
            this.Controls.Add(this.lblShowCountDown);
            this.Controls.Add(this.chkIncludeCursor);
            this.Controls.Add(this.chkShowRecToolbar);
            this.Controls.Add(this.chkShowRecBounds);
            this.Controls.Add(this.chkBeepOnStart);
            this.Controls.Add(this.chkShowCountDown);
            this.Controls.Add(this.lblBasic);
            this.Name = "RecordSetCtrl";
            this.Size = new Size(732, 304);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
