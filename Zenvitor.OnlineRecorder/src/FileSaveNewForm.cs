/*
 * Shows a modal dialog that moves a finished recording from the temporary record directory into
 * the configured output directory. When no clip, watermark or trim is needed it copies the file;
 * otherwise it runs the file through VideoConverter. OnShown starts two background tasks.
 * FileSaving polls the static GetClipTime callback for clip times and then copies or converts,
 * while WaitTwoSeconds holds the "saving" view for at least two seconds. The finished view appears
 * only when Saved and TimeIsOut are both true and the user has not canceled, and a cancel deletes
 * whatever output has already been written.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.WXFFMPEG;
using log4net;

namespace Zenvitor.OnlineRecorder
{
	public class FileSaveNewForm : PopupWindowForm
	{
		/// <summary>
		/// MakeSureGetRightClipTime always passes false for all and treats a returned time of zero
		/// as not ready yet.
		/// </summary>
		public delegate void ClipTimeHandler(out long start, out long duration, bool all, out double time);

		private ILog log = LogManager.GetLogger(typeof(FileSaveNewForm));

		private string srcFilePath = "";

		private string dstFilePath = "";

		private string fileName;

		private long clipStartTime;

		private long clipDuration;

		private VideoConverter videoConverter;

		private bool addWatermark;

		private VideoInfo videoInfo;

		private bool saved;

		private bool timeIsOut;

		private IContainer components;

		private PictureBox picSave;

		private ImageLabel lblPreview;

		private ImageLabel lblOpenFolder;

		private ImageLabel lblUpload;

		private Label lblPromt;

		private CustomButton btnClose;

		/// <summary>
		/// The save task polls this callback until it reports a non-zero time, so it has to be
		/// assigned before the dialog is shown.
		/// </summary>
		public static ClipTimeHandler GetClipTime;

		/// <summary>
		/// The setter is reached from background tasks and from the UI thread. It acts only when
		/// the value actually changes, and it marshals the layout change to the UI thread.
		/// Whichever of Saved and TimeIsOut turns true second is the one that triggers
		/// SaveFinishedShow.
		/// </summary>
		private bool Saved
		{
			get
			{
				return saved;
			}
			set
			{
				if (saved != value)
				{
					saved = value;
					if (saved && TimeIsOut && !UserCanceled)
					{
						this.SafeBeginInvokeCallback(delegate
						{
							SaveFinishedShow();
						});
					}
				}
			}
		}

		/// <summary>
		/// Mirrors the Saved setter so the finished view waits for both the save and the two-second
		/// delay.
		/// </summary>
		private bool TimeIsOut
		{
			get
			{
				return timeIsOut;
			}
			set
			{
				if (timeIsOut != value)
				{
					timeIsOut = value;
					if (saved && timeIsOut && !UserCanceled)
					{
						this.SafeBeginInvokeCallback(delegate
						{
							SaveFinishedShow();
						});
					}
				}
			}
		}

		private int VideoWidth { get; set; }

		private int VideoHeight { get; set; }

		private bool UserCanceled { get; set; }

		public bool IsShowUpload { get; private set; }

		private FileSaveNewForm()
		{
			InitializeComponent();
			btnClose.IsCancel = true;
			LoadVisualStyles();
		}

		/// <summary>
		/// Source and destination share the file name from outFilePath: the source sits in the
		/// temporary record directory and the destination in the output directory. Anyone not
		/// logged in as a VIP gets a watermark. The video size read here is used for both the
		/// converter and the watermark bitmap.
		/// </summary>
		private FileSaveNewForm(string outFilePath, bool isShowUpload)
			: this()
		{
			IsShowUpload = isShowUpload;
			FileDirectoryHelper.GetFileDirAndName(outFilePath, out string dir, out fileName);
			srcFilePath = GetSrcFilePath(fileName);
			dstFilePath = GetDstFilePath(fileName);
			addWatermark = !Account.IsLogined || !Account.IsVip;
			videoInfo?.Dispose();
			videoInfo = new VideoInfo(srcFilePath);
			videoInfo.Initialize();
			VideoWidth = videoInfo.VideoImageWidth;
			VideoHeight = videoInfo.VideoImageHeight;
		}

		public static void ShowUploadVideo(Form owner, string filePath, bool isShowUpload = false)
		{
			FileSaveNewForm fileSaveNewForm = new FileSaveNewForm(filePath, isShowUpload);
			// CenterParent needs a visible parent, so a missing, hidden or minimized owner falls
			// back to centering on the screen.
			fileSaveNewForm.StartPosition = ((owner == null || !owner.Visible || owner.WindowState == FormWindowState.Minimized) ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent);
			fileSaveNewForm.Owner = owner;
			fileSaveNewForm.ShowDialog();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			LanguageHelper.LanguageChanged += OnLanguageChanged;
			OnLanguageChanged();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The two tasks run concurrently. A save that ends in under two seconds still waits
			// for TimeIsOut before the finished view is shown.
			Task.Factory.StartNew(FileSaving);
			Task.Factory.StartNew(WaitTwoSeconds);
		}

		/// <summary>
		/// Handlers are detached before StopConvert so that later converter events do not reach
		/// this closing form. The delete on cancel here also removes output written after
		/// WhenUnSavedDoCancel's earlier delete.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (!e.Cancel && videoConverter != null)
			{
				videoConverter.ConvertTick -= OnConvertTick;
				videoConverter.ConvertStateChanged -= OnConvertStateChanged;
				videoConverter?.StopConvert();
				videoConverter = null;
				if (UserCanceled)
				{
					DeleteSavedFile();
				}
			}
		}

		/// <summary>
		/// Before saving finishes, the close button acts as a cancel rather than a plain close.
		/// </summary>
		protected override void OnCloseButtonClick()
		{
			if (Saved)
			{
				DoClose();
			}
			else
			{
				WhenUnSavedDoCancel();
			}
		}

		/// <summary>
		/// Progress hook, reached only from OnConvertTick with a positive duration; empty here.
		/// </summary>
		protected virtual void OnVideoConvertProcessing(long curTime, long duration)
		{
		}

		/// <summary>
		/// Setting DialogResult on the UI thread closes the modal dialog after the message box is
		/// dismissed.
		/// </summary>
		protected virtual void OnVideoConvertError()
		{
			this.SafeBeginInvokeCallback(delegate
			{
				MessageBoxForm.Show(this, LangEx.Get("ConvertFailed"), LangEx.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				base.DialogResult = DialogResult.Cancel;
			});
		}

		protected virtual void OnVideoConvertFinished()
		{
			this.SafeBeginInvokeCallback(delegate
			{
				log.InfoFormat("Video convert Finished: UserCanceled: {0}.", UserCanceled.ToString());
				if (UserCanceled)
				{
					base.DialogResult = DialogResult.Cancel;
				}
				else
				{
					Saved = true;
				}
			});
		}

		/// <summary>
		/// Avoids doubling the separator, so "out\" and "out" both produce "out\name.mp4" on
		/// Windows.
		/// </summary>
		private string GetDstFilePath(string fileName)
		{
			string outputAutoSaveDir = AppConfig.OutputAutoSaveDir;
			if (outputAutoSaveDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				return outputAutoSaveDir + fileName;
			}
			return outputAutoSaveDir + Path.DirectorySeparatorChar + fileName;
		}

		private string GetSrcFilePath(string fileName)
		{
			return RecordHelper.RecordFileSavedTempDir + Path.DirectorySeparatorChar + fileName;
		}

		private void WaitTwoSeconds()
		{
			Thread.Sleep(2000);
			TimeIsOut = true;
		}

		private void WhenUnSavedDoCancel()
		{
			log.Info("User canceling converting.");
			UserCanceled = true;
			// Removes any output already written; output still being written is removed once the
			// work stops.
			DeleteSavedFile();
			base.DialogResult = DialogResult.Cancel;
		}

		private void DeleteSavedFile()
		{
			try
			{
				if (File.Exists(dstFilePath))
				{
					File.Delete(dstFilePath);
				}
			}
			catch (Exception ex)
			{
				log.Info("Delete dstFile Fail:" + ex.Message);
			}
		}

		/// <summary>
		/// A plain copy is taken only for the whole recording starting at zero without a watermark.
		/// Any watermark forces a full conversion, even when no trimming is needed.
		/// </summary>
		private void FileSaving()
		{
			double clipTime = MakeSureGetRightClipTime();
			if (clipStartTime == 0L && clipDuration < 0 && !addWatermark)
			{
				StartCopy();
				return;
			}
			// -1 means the whole recording. The time is scaled before truncation, so 12.7 becomes
			// 12700 ms.
			if (clipDuration == -1)
			{
				clipDuration = (long)(clipTime * 1000.0);
			}
			StartConvert();
		}

		/// <summary>
		/// Runs on a background task, so sleeping 100 ms between polls does not block the UI. The
		/// clip start and duration are overwritten on each call, so the values from the final call
		/// are the ones used.
		/// </summary>
		private double MakeSureGetRightClipTime()
		{
			double time = 0.0;
			GetClipTime?.Invoke(out clipStartTime, out clipDuration, false, out time);
			log.InfoFormat("FileSaveNewForm OnShown: start time value: {0}.", time.ToString());
			while (time == 0.0)
			{
				Thread.Sleep(100);
				GetClipTime?.Invoke(out clipStartTime, out clipDuration, false, out time);
			}
			log.InfoFormat("FileSaveNewForm OnShown: end time value: {0}.", time.ToString());
			return time;
		}

		/// <summary>
		/// The action labels share one left edge, centered on the widest visible label. For
		/// example, a form width of 600 and a widest label of 160 give a left edge of 220. When
		/// upload is shown it sits first and preview moves below it.
		/// </summary>
		private void SaveFinishedShow()
		{
			SuspendLayout();
			picSave.Size = DpiHelper.GetScaledSize(81, 81);
			picSave.Image = ResMgr.Table.VideoSaveOK;
			picSave.Location = new Point((base.Width - picSave.Width) / 2, DpiHelper.GetScaledValue(78, ScaleXY.Y));
			lblPromt.Text = LangEx.Get("FinishVideoSave");
			lblPromt.Location = new Point((base.Width - lblPromt.Width) / 2, DpiHelper.GetScaledValue(20, ScaleXY.Y) + picSave.Bottom);
			int widestLabel = Math.Max(lblPreview.Width, lblOpenFolder.Width);
			if (IsShowUpload)
			{
				widestLabel = Math.Max(widestLabel, lblUpload.Width);
			}
			lblUpload.Left = lblOpenFolder.Left = lblPreview.Left = (base.Width - widestLabel) / 2;
			lblUpload.Top = lblPromt.Bottom + DpiHelper.GetScaledValue(50, ScaleXY.Y);
			lblPreview.Top = (IsShowUpload ? (lblUpload.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y)) : (lblPromt.Bottom + DpiHelper.GetScaledValue(50, ScaleXY.Y)));
			lblOpenFolder.Top = lblPreview.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y);
			lblUpload.Visible = IsShowUpload;
			btnClose.Visible = lblOpenFolder.Visible = lblPreview.Visible = true;
			ResumeLayout();
		}

		/// <summary>
		/// An empty path cancels the dialog. Otherwise the copy itself runs on a further task.
		/// </summary>
		private void StartCopy()
		{
			log.InfoFormat("Begin copy file, {0}, {1}.", srcFilePath, dstFilePath);
			if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFilePath))
			{
				log.ErrorFormat("Empty file path dectived, {0}, {1}.", srcFilePath, dstFilePath);
				base.DialogResult = DialogResult.Cancel;
			}
			else
			{
				Task.Factory.StartNew(DoingCopy);
			}
		}

		/// <summary>
		/// An existing destination is left untouched and still counts as saved. A cancel that
		/// arrives during File.Copy removes the fresh copy and skips the finished view. Copy
		/// failures are reported through the same error path as conversion failures.
		/// </summary>
		private void DoingCopy()
		{
			try
			{
				if (!File.Exists(dstFilePath))
				{
					File.Copy(srcFilePath, dstFilePath);
					if (UserCanceled)
					{
						DeleteSavedFile();
						return;
					}
					FileDirectoryHelper.SetFileUnHidden(dstFilePath);
				}
				Saved = true;
				log.InfoFormat("Begin show finish,isSaved: {0}, {1},{2}.", Saved.ToString(), srcFilePath, dstFilePath);
			}
			catch (Exception ex)
			{
				log.ErrorFormat("Error while copy file: {0}.", ex.Message);
				OnVideoConvertError();
			}
		}

		/// <summary>
		/// EndTime is absolute, so a start of 2000 and a duration of 5000 give an EndTime of 7000.
		/// </summary>
		private void StartConvert()
		{
			log.InfoFormat("Begin converting file, {0}, {1}, {2}, {3}.", srcFilePath, dstFilePath, clipStartTime, clipDuration);
			if (string.IsNullOrEmpty(srcFilePath) || string.IsNullOrEmpty(dstFilePath))
			{
				log.ErrorFormat("Empty file path dectived, {0}, {1}.", srcFilePath, dstFilePath);
				base.DialogResult = DialogResult.Cancel;
				return;
			}
			videoConverter = new VideoConverter
			{
				SrcFile = srcFilePath,
				DstFile = dstFilePath,
				StartTime = clipStartTime,
				EndTime = clipStartTime + clipDuration,
				VideoBitrate = AppConfig.RecVideoBitrate,
				VideoWidth = VideoWidth,
				VideoHeight = VideoHeight
			};
			SetVideoConverterWatermarkAttribute();
			videoConverter.ConvertTick += OnConvertTick;
			videoConverter.ConvertStateChanged += OnConvertStateChanged;
			videoConverter.StartConvert();
		}

		/// <summary>
		/// The logo is drawn onto a full-frame bitmap at the bounds WatermarkHelper computes; the
		/// rest of a new Bitmap stays transparent. The watermark is skipped when the video size is
		/// unknown, that is, zero.
		/// </summary>
		private void SetVideoConverterWatermarkAttribute()
		{
			if (addWatermark && VideoWidth > 0 && VideoHeight > 0)
			{
				Rectangle bounds = WatermarkHelper.CalcWatermarkImageBounds(new Size(VideoWidth, VideoHeight), ResMgr.Table.LogoPrint);
				Bitmap bitmap = new Bitmap(VideoWidth, VideoHeight);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.DrawImage(ResMgr.Table.LogoPrint, bounds);
				}
				videoConverter.WatermarkImage = bitmap;
			}
		}

		/// <summary>
		/// Guards against null because OnClosing clears videoConverter while events may still
		/// arrive. Every state except Coverting is logged along with the converter's last error.
		/// </summary>
		private void OnConvertStateChanged()
		{
			if (videoConverter == null)
			{
				return;
			}
			VideoConverter.ConvertState state = videoConverter.State;
			if (state != VideoConverter.ConvertState.Coverting)
			{
				log.InfoFormat("Video convert state: {0}, {1}.", state.ToString(), videoConverter.LastError);
			}
			if (state == VideoConverter.ConvertState.Completed)
			{
				OnVideoConvertFinished();
			}
			else if (state == VideoConverter.ConvertState.Errored)
			{
				OnVideoConvertError();
			}
		}

		private void OnConvertTick(long curTime, long duration)
		{
			if (duration > 0)
			{
				OnVideoConvertProcessing(curTime, duration);
			}
		}

		/// <summary>
		/// The error message includes the expected path so a missing file can be located.
		/// </summary>
		private void OpenFolder()
		{
			if (File.Exists(dstFilePath))
			{
				FileDirectoryHelper.OpenDirectory("", dstFilePath);
			}
			else
			{
				MessageBoxForm.Show(this, LangEx.Get("RecordFileNotFound") + "\n" + dstFilePath, LangEx.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void ViewFile()
		{
			if (File.Exists(dstFilePath))
			{
				FileManager.OpenFile(dstFilePath);
			}
			else
			{
				MessageBoxForm.Show(this, LangEx.Get("RecordFileNotFound") + "\n" + dstFilePath, LangEx.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// The upload form is owned by this dialog, so this dialog is hidden rather than closed
		/// until the upload form returns.
		/// </summary>
		private void DoUpload()
		{
			Hide();
			VideoUploadingForm.ShowVideoUploadingForm(this, dstFilePath, false);
			DoClose();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			DoClose();
		}

		/// <summary>
		/// The statistics key depends on IsShowUpload, which tells the local-save flow apart from
		/// the save after an upload.
		/// </summary>
		private void lblOpenFolder_Click(object sender, EventArgs e)
		{
			if (IsShowUpload)
			{
				BehaviorStatistics.AddCount("clicks_of_open_folder_after_saving_the_video");
			}
			else
			{
				BehaviorStatistics.AddCount("clicks_of_save_to_local_storage_open_folder_after_uploading_the_video");
			}
			OpenFolder();
		}

		private void lblUpload_Click(object sender, EventArgs e)
		{
			BehaviorStatistics.AddCount("clicks_of_upload_after_saving_the_video");
			DoUpload();
		}

		private void lblPreview_Click(object sender, EventArgs e)
		{
			if (IsShowUpload)
			{
				BehaviorStatistics.AddCount("clicks_of_preview_video_after_saving_the_video");
			}
			else
			{
				BehaviorStatistics.AddCount("clicks_of_save_to_local_storage_preview_video_after_uploading_the_video");
			}
			ViewFile();
		}

		/// <summary>
		/// Sets fonts and the three-state images; label widths are recalculated later in
		/// UpdateLayout once their text is set.
		/// </summary>
		private void LoadVisualStyles()
		{
			lblPreview.Font = (lblUpload.Font = (lblOpenFolder.Font = Fonts.Font16));
			lblPromt.Font = Fonts.Font20Bold;
			TitleIcon = ResMgr.Table.TopIconSave;
			picSave.Image = ResMgr.Table.Saving;
			lblUpload.SetImages(ResMgr.Table.Upload, ResMgr.Table.Uploadhover, ResMgr.Table.Uploaddown);
			lblPreview.SetImages(ResMgr.Table.ViewVideo, ResMgr.Table.ViewVideohover, ResMgr.Table.ViewVideodown);
			lblOpenFolder.SetImages(ResMgr.Table.OpenFolder, ResMgr.Table.OpenFolderhover, ResMgr.Table.OpenFolderdown);
			lblUpload.ImageSize = lblOpenFolder.ImageSize = lblPreview.ImageSize = DpiHelper.GetScaledSize(28, 28);
		}

		/// <summary>
		/// Label widths depend on their localized text, so this runs after every text change, and
		/// the prompt is re-centered to match.
		/// </summary>
		private void UpdateLayout()
		{
			lblUpload.UpdateWidth();
			lblPreview.UpdateWidth();
			lblOpenFolder.UpdateWidth();
			lblPromt.Left = (base.Width - lblPromt.Width) / 2;
		}

		/// <summary>
		/// The prompt uses the same three-way condition as the finished view, so a language change
		/// after saving keeps the finished text.
		/// </summary>
		private void OnLanguageChanged()
		{
			Text = LangEx.Get("ButtonSave");
			lblPromt.Text = ((saved && timeIsOut && !UserCanceled) ? LangEx.Get("FinishVideoSave") : LangEx.Get("SaveToLocation"));
			lblUpload.CustomText = LangEx.Get("ButtonUpload");
			lblOpenFolder.CustomText = LangEx.Get("ButtonOpenFolder");
			lblPreview.CustomText = LangEx.Get("ButtonPreviewVideo");
			btnClose.Text = LangEx.Get("ButtonClose");
			UpdateLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the action labels and the close button start hidden and are revealed
		/// only by SaveFinishedShow.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new Zenvitor.OnlineRecorder.Controls.CustomButton();
			this.lblPromt = new System.Windows.Forms.Label();
			this.lblUpload = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
			this.lblOpenFolder = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
			this.lblPreview = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
			this.picSave = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picSave)).BeginInit();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DownColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(87)))), ((int)(((byte)(189)))));
			this.btnClose.ForeColor = System.Drawing.Color.White;
			this.btnClose.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(123)))), ((int)(((byte)(244)))));
			this.btnClose.IsCancel = false;
			this.btnClose.Location = new System.Drawing.Point(460, 500);
			this.btnClose.Name = "btnClose";
			this.btnClose.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(156)))), ((int)(((byte)(255)))));
			this.btnClose.Size = new System.Drawing.Size(120, 40);
			this.btnClose.TabIndex = 12;
			this.btnClose.ToolTipText = "";
			this.btnClose.UsingForeColor = false;
			this.btnClose.Visible = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblPromt
			// 
			this.lblPromt.AutoSize = true;
			this.lblPromt.Location = new System.Drawing.Point(239, 297);
			this.lblPromt.Name = "lblPromt";
			this.lblPromt.Size = new System.Drawing.Size(45, 16);
			this.lblPromt.TabIndex = 11;
			this.lblPromt.Text = "Promt";
			// 
			// lblUpload
			// 
			this.lblUpload.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblUpload.CustomText = "Upload";
			this.lblUpload.DownImage = null;
			this.lblUpload.Font = new System.Drawing.Font("Arial", 10.5F);
			this.lblUpload.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(126)))), ((int)(((byte)(250)))));
			this.lblUpload.HoverImage = null;
			this.lblUpload.ImageSize = new System.Drawing.Size(30, 30);
			this.lblUpload.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
			this.lblUpload.Location = new System.Drawing.Point(223, 436);
			this.lblUpload.Name = "lblUpload";
			this.lblUpload.NoHover = false;
			this.lblUpload.NormalImage = null;
			this.lblUpload.Size = new System.Drawing.Size(152, 32);
			this.lblUpload.TabIndex = 5;
			this.lblUpload.Visible = false;
			this.lblUpload.Click += new System.EventHandler(this.lblUpload_Click);
			// 
			// lblOpenFolder
			// 
			this.lblOpenFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblOpenFolder.CustomText = "Open Folder";
			this.lblOpenFolder.DownImage = null;
			this.lblOpenFolder.Font = new System.Drawing.Font("Arial", 10.5F);
			this.lblOpenFolder.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(126)))), ((int)(((byte)(250)))));
			this.lblOpenFolder.HoverImage = null;
			this.lblOpenFolder.ImageSize = new System.Drawing.Size(30, 30);
			this.lblOpenFolder.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
			this.lblOpenFolder.Location = new System.Drawing.Point(223, 398);
			this.lblOpenFolder.Name = "lblOpenFolder";
			this.lblOpenFolder.NoHover = false;
			this.lblOpenFolder.NormalImage = null;
			this.lblOpenFolder.Size = new System.Drawing.Size(152, 32);
			this.lblOpenFolder.TabIndex = 4;
			this.lblOpenFolder.Visible = false;
			this.lblOpenFolder.Click += new System.EventHandler(this.lblOpenFolder_Click);
			// 
			// lblPreview
			// 
			this.lblPreview.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblPreview.CustomText = "Preview";
			this.lblPreview.DownImage = null;
			this.lblPreview.Font = new System.Drawing.Font("Arial", 10.5F);
			this.lblPreview.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(126)))), ((int)(((byte)(250)))));
			this.lblPreview.HoverImage = null;
			this.lblPreview.ImageSize = new System.Drawing.Size(30, 30);
			this.lblPreview.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
			this.lblPreview.Location = new System.Drawing.Point(223, 349);
			this.lblPreview.Name = "lblPreview";
			this.lblPreview.NoHover = false;
			this.lblPreview.NormalImage = null;
			this.lblPreview.Size = new System.Drawing.Size(152, 32);
			this.lblPreview.TabIndex = 1;
			this.lblPreview.Visible = false;
			this.lblPreview.Click += new System.EventHandler(this.lblPreview_Click);
			// 
			// picSave
			// 
			this.picSave.Location = new System.Drawing.Point(256, 197);
			this.picSave.Name = "picSave";
			this.picSave.Size = new System.Drawing.Size(90, 90);
			this.picSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picSave.TabIndex = 0;
			this.picSave.TabStop = false;
			// 
			// FileSaveNewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(600, 560);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblPromt);
			this.Controls.Add(this.lblUpload);
			this.Controls.Add(this.lblOpenFolder);
			this.Controls.Add(this.lblPreview);
			this.Controls.Add(this.picSave);
			this.Name = "FileSaveNewForm";
			this.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
			this.Text = "FileSaveNewForm";
			this.TopMost = false;
			((System.ComponentModel.ISupportInitialize)(this.picSave)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
