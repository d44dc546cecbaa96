/*
 * Collects the format, name and folder for saving a recorded video, and hands them to the caller
 * through the Save event. Setting OriginalFilePath fills the name and folder boxes, preselects the
 * matching format and remembers those parts. UpdateDstFileTitle later uses the remembered parts to
 * swap in a date-time name when the target would be the original file. Save copies the chosen
 * values into the FilePublisher, which is exposed as Publisher, before raising the event. A
 * non-empty FixedFormat replaces the drop-down with a read-only box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Configuration;
using System.Drawing.Text;
using System.Security.Permissions;
using Zenvitor.OnlineRecorder.Controls;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using Zenvitor.CommUtilities.Native;
using System.IO;
using Zenvitor.Utils.Record.Native;


namespace Zenvitor.OnlineRecorder
{
    public partial class VideoToFileForm : NoActivePopupFrameForm
    {
        string originalFilePath = "";
        public string OriginalFilePath
        {
            get { return originalFilePath; }
            // Setting the same path again does nothing, so any name or folder the user has edited
            // is kept.
            set
            {
                if (originalFilePath != value)
                {
                    originalFilePath = value;
                    OnOriginalFilePathChanged();
                }
            }
        }

        FilePublisher publisher = new FilePublisher();
        public VideoPublisher Publisher
        {
            get { return publisher; }
        }

        string fixedFormat = "";
        public string FixedFormat
        {
            get { return fixedFormat; }
            set
            {
                if (fixedFormat != value)
                {
                    fixedFormat = value;
                    // Null or empty brings the drop-down back and clears the fixed box.
                    if (string.IsNullOrEmpty(fixedFormat))
                    {
                        this.rtxtFixedFormat.Visible = false;
                        this.rtxtFixedFormat.Text = "";
                        this.rddFormats.Visible = true;
                    }
                    else
                    {
                        this.rtxtFixedFormat.Text = fixedFormat;
                        this.rtxtFixedFormat.Visible = true;
                        this.rddFormats.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// These three are set only by OnOriginalFilePathChanged, and OriginalFileExt is stored
        /// upper-cased.
        /// </summary>
        string OriginalFileDir { get; set; }
        string OriginalFileTitle { get; set; }
        string OriginalFileExt { get; set; }

        public VideoToFileForm():
            base()
        {
            InitializeComponent();
            this.Font = Fonts.Font14;
            btnBrowse.SetImages(ResMgr.Table.ButtonSelectFolderNormal, ResMgr.Table.ButtonSelectFolderHover, ResMgr.Table.ButtonSelectFolderDown);
            // The designer leaves this box editable, so it is made read-only here.
            rtxtFixedFormat.ReadOnly = true;

            // Formats must be loaded before OriginalFilePath is set, or no matching format can be
            // preselected.
            LoadFormats();
            OnLanguageChanged();
        }



        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = Lang.Get("OptionsChooseOutputFolder");
            fbd.ShowNewFolderButton = true;
            fbd.RootFolder = Environment.SpecialFolder.Desktop;
            // The dialog starts in the auto-save folder only if that folder exists.
            if (Directory.Exists(AppConfig.OutputAutoSaveDir))
            {
                fbd.SelectedPath = AppConfig.OutputAutoSaveDir;
            }

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    rtxtFolder.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            publisher.OrignalFilePath = OriginalFilePath;
            // A fixed format wins. Otherwise the selected item is used, lower-cased, and the
            // remembered original extension is the fallback when nothing is selected.
            if (string.IsNullOrEmpty(FixedFormat))
            {
                publisher.FileFormat = rddFormats.ComboBox.SelectedItem != null ? 
                    rddFormats.ComboBox.SelectedItem.ToString().ToLower() : this.OriginalFileExt;
            }
            else
            {
                publisher.FileFormat = FixedFormat.ToLower();
            }
            publisher.FileTitle = rtxtName.Text;
            publisher.FileDir = rtxtFolder.Text;

            // Raised only after the publisher has been filled, so handlers can read it through
            // Publisher.
            Save(this, EventArgs.Empty);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Back(this, EventArgs.Empty);
        }

        /// <summary>
        /// The empty delegates let the events be raised without subscribers.
        /// </summary>
        public event EventHandler Save = delegate { };
        public event EventHandler Back = delegate { };

        private void LoadFormats()
        {
            rddFormats.ComboBox.Items.Clear();
            foreach (string fm in RecordEnv.VideoFileFormats)
            {
                // GIF is left out in any letter case.
                if (fm.ToUpper() != "GIF")
                {
                    rddFormats.ComboBox.Items.Add(fm);
                }
            }
        }

        private void OnOriginalFilePathChanged()
        {
            string fileDir;
            string fileName;
            FileDirectoryHelper.GetFileDirAndName(OriginalFilePath, out fileDir, out fileName);
            string fileTitle;
            string fileExt;
            FileDirectoryHelper.GetFileTitleAndExt(fileName, out fileTitle, out fileExt);
            string upperExt = fileExt.ToUpper();

            // The upper-cased extension is compared exactly with each item's text. If nothing
            // matches, the previous selection stays.
            for (int i = 0; i < rddFormats.ComboBox.Items.Count; ++i)
            {
                string item = rddFormats.ComboBox.Items[i].ToString();
                if (item == upperExt)
                {
                    rddFormats.ComboBox.SelectedIndex = i;
                    break;
                }
            }

            rtxtName.Text = fileTitle;
            rtxtFolder.Text = fileDir;

            OriginalFileDir = fileDir;
            OriginalFileTitle = fileTitle;
            OriginalFileExt = upperExt;
        }

        public void UpdateDstFileTitle()
        {
            // The name is replaced only when name, folder and format all still match the original,
            // because saving then would target the original file.
            if (OriginalFileTitle == rtxtName.Text && IsOrignalDirChosen())
            {
                string currExt = rddFormats.ComboBox.SelectedItem != null ? 
                    rddFormats.ComboBox.SelectedItem.ToString().ToLower() : this.OriginalFileExt;
                if (currExt.ToUpper() == OriginalFileExt)
                {
                    rtxtName.Text = FileNameHelper.GenerateFileName(FileNameRule.Datetime);
                }
            }
        }

        private bool IsOrignalDirChosen()
        {
            // The folders count as the same when they differ by one trailing backslash, so "C:\v"
            // matches "C:\v\". The comparison is case-sensitive.
            return OriginalFileDir == rtxtFolder.Text
                || rtxtFolder.Text == OriginalFileDir + "\\"
                || OriginalFileDir == rtxtFolder.Text + "\\";
        }


        private void UpdateLayout()
        {
            this.SuspendLayout();

            // The bottom panel's 48 pixels are scaled to the current DPI.
            BottomPanelHeight = DpiHelper.GetScaledValue(48, ScaleXY.Y);

            lblType.Size = lblName.Size = lblFolder.Size = DpiHelper.GetScaledSize(80, 28);
            // The fixed-format box is placed exactly over the drop-down, so the two swap in place.
            rtxtFixedFormat.Bounds = rddFormats.Bounds;

            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            lblType.Text = Lang.Get("OptionsFormat");
            lblName.Text = Lang.Get("Name");
            lblFolder.Text = Lang.Get("Folder");
            btnBack.CustomText = Lang.Get("Back");
            btnSave.CustomText = Lang.Get("ButtonSave");
            UpdateLayout();
        }
    }
}
