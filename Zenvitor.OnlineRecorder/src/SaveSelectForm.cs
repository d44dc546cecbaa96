/*
 * Each choice is stored in a property before the popup closes itself, so the caller reads the
 * result once the popup has closed. The two save items set SelectedPublishType, Redo sets
 * RedoSelected, and Cancel only closes. The constructor builds the controls, then sets their
 * images, then stacks them vertically with DPI scaling, and finally sets the localized texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup over the player's save button: save the clip as a video file or as a GIF, redo the
    /// recording, or cancel. The caller reads SelectedPublishType and RedoSelected once the popup
    /// has closed; Cancel leaves both untouched.
    /// </summary>
    public class SaveSelectForm : NoActivePopupFrameForm
    {
        private PublishType selectedPublishType;

        private VideoDstItem dstVideoFile;
        private VideoDstItem dstGifFile;
        private RoundButton btnRedo;
        private RoundButton btnCancel;

        public SaveSelectForm()
        {
            InitializeComponent();
            LoadVisualStyles();
            InitHeight();
            OnLanguageChanged();
        }

        public PublishType SelectedPublishType
        {
            get { return selectedPublishType; }
            set
            {
                // SelectedPublishTypeChanged is raised only on a real change, so choosing the type
                // that is already set raises nothing.
                if (selectedPublishType != value)
                {
                    selectedPublishType = value;
                    SelectedPublishTypeChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool RedoSelected { get; private set; }

        public event EventHandler SelectedPublishTypeChanged = (object b, EventArgs e) => { };

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        private void btnRedo_Click(object sender, EventArgs e)
        {
            // Redo leaves SelectedPublishType as it was, so the caller tells the two outcomes
            // apart by RedoSelected.
            RedoSelected = true;
            DoClose();
        }

        private void dstVideoFile_Click(object sender, EventArgs e)
        {
            // The popup is hidden before the type is set, so it is already gone while handlers of
            // SelectedPublishTypeChanged run.
            Hide();
            SelectedPublishType = PublishType.VideoFile;
            DoClose();
        }

        private void dstGifFile_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.GifFile;
            DoClose();
        }

        private void LoadVisualStyles()
        {
            // Both items use the bottom panel's colour as their selected background.
            dstVideoFile.SelectedBackColor = dstGifFile.SelectedBackColor = ResMgr.Table.PopupBottomPanelBackColor;
            dstVideoFile.SetImages(ResMgr.Table.SaveVideoFileNormal, ResMgr.Table.SaveVideoFileHover);
            dstGifFile.SetImages(ResMgr.Table.SaveGifFileNormal, ResMgr.Table.SaveGifFileHover);
        }

        private void InitHeight()
        {
            // At 100% scale, the video item goes at 28 and the GIF item at 80, each 52 high. The
            // buttons go at 132 + 12 = 144, and the form's height becomes 184, with a 48-high
            // bottom panel.
            int top = DpiHelper.GetScaledValue(28, ScaleXY.Y);
            foreach (Control dst in new Control[] { dstVideoFile, dstGifFile })
            {
                dst.Top = top;
                top += dst.Height;
            }
            btnRedo.Top = btnCancel.Top = top += DpiHelper.GetScaledValue(12, ScaleXY.Y);
            this.Height = btnRedo.Top + DpiHelper.GetScaledValue(40, ScaleXY.Y);
            base.BottomPanelHeight = DpiHelper.GetScaledValue(48, ScaleXY.Y);
        }

        private void OnLanguageChanged()
        {
            btnRedo.CustomText = Lang.Get("RecordRedo", false, false);
            btnCancel.CustomText = Lang.Get("ButtonCancel", false, false);
            dstVideoFile.DescText = dstGifFile.DescText = Lang.Get("SaveAs", false, false);
            dstVideoFile.DestionText = Lang.Get("VideoFile", false, false);
            dstGifFile.DestionText = Lang.Get("GifFile", false, false);
        }

        private void InitializeComponent()
        {
            this.dstVideoFile = new VideoDstItem();
            this.dstGifFile = new VideoDstItem();
            this.btnRedo = new RoundButton();
            this.btnCancel = new RoundButton();
            this.SuspendLayout();
            // 
            // dstVideoFile
            // 
            this.dstVideoFile.BackColor = Color.Transparent;
            this.dstVideoFile.DescText = "Save as";
            this.dstVideoFile.DestionText = "Video File";
            this.dstVideoFile.ImageSize = new Size(33, 33);
            this.dstVideoFile.Location = new Point(0, 28);
            this.dstVideoFile.Name = "dstVideoFile";
            this.dstVideoFile.Selected = false;
            this.dstVideoFile.SelectedBackColor = Color.Gray;
            this.dstVideoFile.Size = new Size(252, 52);
            this.dstVideoFile.TabIndex = 0;
            this.dstVideoFile.Click += new EventHandler(this.dstVideoFile_Click);
            // 
            // dstGifFile
            // 
            this.dstGifFile.BackColor = Color.Transparent;
            this.dstGifFile.DescText = "Save as";
            this.dstGifFile.DestionText = "GIF File";
            this.dstGifFile.ImageSize = new Size(33, 33);
            this.dstGifFile.Location = new Point(0, 80);
            this.dstGifFile.Name = "dstGifFile";
            this.dstGifFile.Selected = false;
            this.dstGifFile.SelectedBackColor = Color.Gray;
            this.dstGifFile.Size = new Size(252, 52);
            this.dstGifFile.TabIndex = 1;
            this.dstGifFile.Click += new EventHandler(this.dstGifFile_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.AutoWidth = false;
            this.btnRedo.BackColor = Color.Transparent;
            this.btnRedo.CustomText = "Redo";
            this.btnRedo.Font = new Font("微软雅黑", 9F);
            this.btnRedo.Location = new Point(26, 144);
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new Size(92, 32);
            this.btnRedo.TabIndex = 2;
            this.btnRedo.Click += new EventHandler(this.btnRedo_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.ColorStyle = RoundButton.ColorStyles.Red;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.Font = new Font("微软雅黑", 9F);
            this.btnCancel.Location = new Point(134, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // SaveSelectForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BottomTail = true;
            this.BottomTailColor = NoActivePopupFrameForm.TailColor.Blue;
            this.ClientSize = new Size(252, 196);
            this.Controls.Add(this.dstVideoFile);
            this.Controls.Add(this.dstGifFile);
            this.Controls.Add(this.btnRedo);
            this.Controls.Add(this.btnCancel);
            this.Name = "SaveSelectForm";
            this.ShowBottomPanel = true;
            this.ShowCloseButton = false;
            this.Text = "SaveSelectForm";
            this.ResumeLayout(false);
        }
    }
}
