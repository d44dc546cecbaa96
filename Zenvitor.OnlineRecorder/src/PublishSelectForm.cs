/*
 * Lets the user choose where a finished recording goes: edit it, upload it to one of several
 * services, redo the recording, or cancel. The constructor builds the controls, applies images and
 * colours, stacks the enabled destination items, and then loads localized text, in that order.
 * Each destination click hides the form, stores the choice in SelectedPublishType (raising
 * SelectedPublishTypeChanged), and then calls DoClose. Redo and Cancel leave the selection
 * unchanged; Redo also sets RedoSelected so the caller can tell the two apart.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public partial class PublishSelectForm : NoActivePopupFrameForm
    {
        private PublishType selectedPublishType;

        /// <summary>
        /// The change event fires only when the value actually changes, so assigning the current
        /// value again raises nothing.
        /// </summary>
        public PublishType SelectedPublishType
        {
            get { return selectedPublishType; }
            set
            {
                if (selectedPublishType != value)
                {
                    selectedPublishType = value;
                    SelectedPublishTypeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set only by the Redo button, never reset inside this form.
        /// </summary>
        public bool RedoSelected { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event EventHandler SelectedPublishTypeChanged = (object b, EventArgs e) => { };

        public PublishSelectForm()
        {
            // The later setup steps change designer-created controls, so InitializeComponent must
            // run first.
            InitializeComponent();
            LoadVisualStyles();
            // Runs before the language text is set, so stacking depends on control heights and
            // Enabled flags, not on text.
            InitHeight();

            OnLanguageChanged();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        private void btnRedo_Click(object sender, EventArgs e)
        {
            RedoSelected = true;
            DoClose();
        }

        private void dstGifFile_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.GifFile;
            DoClose();
        }

        private void dstEdit_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.Editor;
            DoClose();
        }

        private void dstVideoFile_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.VideoFile;
            DoClose();
        }

        private void dstShowmore_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.Showmore;
            DoClose();
        }

        private void dstYouTube_Click(object sender, EventArgs e)
        {
            // Hiding first means handlers of SelectedPublishTypeChanged run while this popup is
            // already off screen.
            Hide();
            SelectedPublishType = PublishType.YouTube;
            DoClose();
        }

        private void dstVimeo_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.Vimeo;
            DoClose();
        }

        private void dstGoogleDrive_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.GoogleDrive;
            DoClose();
        }

        private void dstDropbox_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.Dropbox;
            DoClose();
        }

        private void dstQGen_Click(object sender, EventArgs e)
        {
            Hide();
            SelectedPublishType = PublishType.QGen;
            DoClose();
        }

        private void LoadVisualStyles()
        {
            // The QGen item gets a larger icon than the designer's 33x33, to match its taller
            // 64-pixel item.
            dstQGen.ImageSize = DpiHelper.GetScaledSize(48, 48);
            dstEdit.SelectedBackColor = dstQGen.SelectedBackColor = dstDropbox.SelectedBackColor = dstGoogleDrive.SelectedBackColor = dstYouTube.SelectedBackColor = dstShowmore.SelectedBackColor = dstVimeo.SelectedBackColor = ResMgr.Table.PopupBottomPanelBackColor;
            dstEdit.SetImages(ResMgr.Table.ToEditorNormal, ResMgr.Table.ToEditorHover);
            dstShowmore.SetImages(ResMgr.Table.UploadToShowmoreNormal, ResMgr.Table.UploadToShowmoreHover);
            dstVimeo.SetImages(ResMgr.Table.UploadToVimeoNormal, ResMgr.Table.UploadToVimeoHover);
            dstYouTube.SetImages(ResMgr.Table.UploadToYouTubeNormal, ResMgr.Table.UploadToYouTubeHover);
            dstGoogleDrive.SetImages(ResMgr.Table.UploadToGoogleDriveNormal, ResMgr.Table.UploadToGoogleDriveHover);
            dstDropbox.SetImages(ResMgr.Table.UploadToDropoxNormal, ResMgr.Table.UploadToDropoxHover);
            dstQGen.SetImages(ResMgr.Table.UploadToQGenNormal, ResMgr.Table.UploadToQGenHover);
        }
        private void InitHeight()
        {
            List<Control> dsts = new List<Control>()
            {
                dstQGen,
                dstEdit,
                dstYouTube,
                dstVimeo,
                dstGoogleDrive,
                dstDropbox
            };
            // QGen is shown only for the "qgen" app type, and setting Enabled here is what lets
            // the loop below include it.
            dstQGen.Visible = dstQGen.Enabled = AppConfig.AppType == "qgen";

            // At 1:1 scaling, for a non-qgen app: Edit is disabled in the designer, so YouTube,
            // Vimeo, Google Drive and Dropbox stack from 28 down to 236. The buttons then sit at
            // 248, and the form is 288 high.
            int top = DpiHelper.GetScaledValue(28, ScaleXY.Y);

            foreach (var dst in dsts)
            {
                // Disabled items keep their designer positions. Show more is not in the list at
                // all, so it is never moved.
                if (dst.Enabled)
                {
                    dst.Top = top;
                    top += dst.Height;
                }
            }

            // The buttons are placed below the last stacked item plus a 12-unit gap, so a taller
            // or shorter list moves them with it.
            btnRedo.Top = btnCancel.Top = top += DpiHelper.GetScaledValue(12, ScaleXY.Y);
            this.Height = btnRedo.Top + DpiHelper.GetScaledValue(40, ScaleXY.Y);
            base.BottomPanelHeight = DpiHelper.GetScaledValue(48, ScaleXY.Y);
        }
        private void OnLanguageChanged()
        {
            btnRedo.CustomText = Lang.Get("RecordRedo", false, false);
            btnCancel.CustomText = Lang.Get("ButtonCancel", false, false);

            dstEdit.DescText = Lang.Get("RecordVideoEdit", false, false);
            dstEdit.DestionText = Lang.Get("VideoFile", false, false);

            // Only the "Upload to" captions are localized; the service names keep their designer
            // text.
            dstDropbox.DescText = dstQGen.DescText = dstGoogleDrive.DescText = dstYouTube.DescText = dstVimeo.DescText = dstShowmore.DescText = Lang.Get("UploadTo", false, false);
        }
    }
}
