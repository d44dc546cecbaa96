/*
 * A floating, always-on-top recording toolbar. Its buttons send pause, resume and stop requests to
 * RecordHelper, and it updates itself from the static Rec events, whose handlers run their control
 * updates through SafeInvokeCallback. The webcam and edit buttons are checkable and exclude each
 * other. Each owns a popup form that is created on first use; unchecking the button closes its
 * popup, and closing the popup unchecks the button. The volume slider reads and writes the
 * microphone or playback device volume, chosen by RecordEnv.UsingAudioInput. While audio is
 * recorded, a timer polls wave data every 250 ms and repaints a small bar meter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Edit;
using Zenvitor.Utils.Record;
using log4net;

namespace Zenvitor.OnlineRecorder
{
	public class RecordControlForm : MovableToolForm
	{
		#region Private fields
		/// <summary>
		/// The left panel is filled and outlined in the same colour, so its anti-aliased border
		/// blends into the fill.
		/// </summary>
		private static Brush leftBackBrush = new SolidBrush(ResMgr.Table.RecCtrlLeftBackColor);
		private static Pen leftBorderPen = new Pen(ResMgr.Table.RecCtrlLeftBackColor);
		private static Pen seperatorPen = new Pen(Color.FromArgb(229, 229, 229), DpiHelper.GetScaledValue(1F, ScaleXY.X));

		/// <summary>
		/// Created with the form and passed to RecEditControlForm. It is not in the components
		/// container, so OnClosed closes it explicitly.
		/// </summary>
		private RecEditBkgForm editBkgForm = new RecEditBkgForm();
		/// <summary>
		/// These popups are created on demand. The FormClosed handlers reset camSelFrm and
		/// editCtrlFrm to null, so the next click builds a fresh one.
		/// </summary>
		private CameraSelectForm camSelFrm;
		private RecEditControlForm editCtrlFrm;
		private DeleteConfirForm delConfirFrm;

		private ILog log = LogManager.GetLogger(typeof(RecordControlForm));
		/// <summary>
		/// Backing fields for Editing and Paused. Their setters run the change handlers only on a
		/// real change.
		/// </summary>
		private bool editing;
		private bool paused;
		private Rectangle editRegion = Rectangle.Empty;
		private WebCamDevice selectedWebcam;
		/// <summary>
		/// Stays Screen when the parameterless constructor is used; OnLoad decides which buttons
		/// are shown from this value.
		/// </summary>
		private RecordMode recMode = RecordMode.Screen;
		private WebcamPreviewForm webcamPreviewForm;

		private IContainer components;
		private RecStatusCtrl recCtrl;
		private ImageButton btnPauseRec;
		private ImageButton btnWebcam;
		private ImageButton btnEdit;
		private VolumeHCtrl volumeHCtrl;
		private PictureBox picVuMeter;
		private ImageButton btnCamSettings;
		private ImageButton btnHideCam;
		private ImageButton btnStopRec;
		private Timer waveDataTimer;
		#endregion

		#region Constructors
		/// <summary>
		/// InitializeComponent must run first, because LoadVisualStyles sets images on the buttons
		/// it creates. The Rec subscriptions made here are removed only in OnRecStopping.
		/// </summary>
		public RecordControlForm()
		{
			InitializeComponent();
			SetDoubleBuffer(true);
			RoundStyle = RoundStyle.All;
			// Sets the region through the setter, which forwards Rectangle.Empty to editBkgForm.
			EditRegion = Rectangle.Empty;
			BindRecEvents();
			LoadVisualStyles();
		}

		/// <summary>
		/// The mode and preview form are set after the base constructor has run, but before OnLoad
		/// reads them, provided the form is not shown in between.
		/// </summary>
		public RecordControlForm(RecordMode mode, WebcamPreviewForm camPreviewFrm)
			: this()
		{
			recMode = mode;
			webcamPreviewForm = camPreviewFrm;
		}
		#endregion

		#region Protected methods
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InitVolume();
			// Forces the height to 54 scaled pixels, although the designer size is 108 tall.
			Height = DpiHelper.GetScaledValue(54, ScaleXY.Y);
			if (!DesignMode)
			{
				// Fills the tooltips once before subscribing to later language changes; OnClosed
				// removes the subscription.
				OnLanguageChanged();
				LanguageHelper.LanguageChanged += OnLanguageChanged;
			}

			// The camera buttons are designed at y 59, below the 54-pixel strip. Moving them to
			// btnEdit.Top puts them in the same row and at the same X positions as the webcam and
			// edit pair.
			btnHideCam.Top = btnCamSettings.Top = btnEdit.Top;
			if (recMode == RecordMode.Screen)
			{
				btnEdit.Enabled = btnEdit.Visible = true;
				btnWebcam.Visible = true;
				// The webcam button is clickable only when at least one camera device exists.
				btnWebcam.Enabled = RecordEnv.WebCamDevices.Length > 0;
				btnHideCam.Visible = btnCamSettings.Visible = false;
			}
			else
			{
				btnWebcam.Visible = btnEdit.Visible = false;
				btnHideCam.Visible = (btnHideCam.Enabled = true);
				btnCamSettings.Visible = btnCamSettings.Enabled = true;
			}
			// The same audio check is repeated in InitVolume and OnRecStart.
			volumeHCtrl.Enabled = RecordEnv.UsingAudioInput !=
				enumAudioInput.NoAudioInput;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Any show or hide unchecks both popup buttons, which closes their popups.
			UnCheckOtherButton(null);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			editBkgForm.DoClose();
			LanguageHelper.LanguageChanged -= OnLanguageChanged;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The left background path runs along the top edge to rightChop, bulges right to
			// `right` through a Bezier with control points at one third and two thirds of the
			// height, then returns along the bottom. At 96 DPI, right is 126, offset is 12 and
			// rightChop is 114; with Height 54 the Bezier points are (114,0), (126,18), (126,36)
			// and (114,54).
			using (GraphicsPath leftBackPath = new GraphicsPath())
			{
				int right = DpiHelper.GetScaledValue(126, ScaleXY.X);
				int offset = DpiHelper.GetScaledValue(12, ScaleXY.X);
				int rightChop = right - offset;
				leftBackPath.AddLine(0, 0, rightChop, 0);
				leftBackPath.AddBeziers(
					new[]
					{
						new PointF(rightChop, 0),
						new PointF(right, Height / 3),
						new PointF(right, Height * 2 / 3),
						new PointF(rightChop, Height)
					});
				leftBackPath.AddLine(rightChop, Height, 0, Height);
				leftBackPath.AddLine(0, Height, 0, 0);
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (Region leftBackReg = new Region(leftBackPath))
				{
					e.Graphics.FillRegion(leftBackBrush, leftBackReg);
				}
				e.Graphics.DrawPath(leftBorderPen, leftBackPath);
			}
			// Drawn after the background so the gripper sits on top of it.
			DrawGripper(e.Graphics);
		}

		protected override void OnMouseDownGripperChanged()
		{
			base.OnMouseDownGripperChanged();
			// Starting a drag closes the popups, because they are placed relative to the buttons.
			if (MouseDownGripper)
			{
				UnCheckOtherButton(null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Delegate methods
		/// <summary>
		/// A click on a checked button only unchecks it; CheckedChanged then closes the popup. If a
		/// camera is already attached, the click removes it instead of opening the selector,
		/// matching the remove-camera icon.
		/// </summary>
		private void btnWebcam_Click(object sender, EventArgs e)
		{
			UnCheckOtherButton(btnWebcam);
			if (btnWebcam.Checked)
			{
				btnWebcam.Checked = false;
				return;
			}

			if (recMode != RecordMode.Screen ||
				RecordEnv.WebCamDevices.Length < 1)
			{
				return;
			}

			if (SelectedWebcam != null)
			{
				SelectedWebcam = null;
				return;
			}

			if (camSelFrm == null)
			{
				camSelFrm = new CameraSelectForm();
				camSelFrm.TopTail = true;
				camSelFrm.BottomTail = false;
				// Picking a camera sets SelectedWebcam, which swaps the icon and raises
				// SelectedWebcamChanged.
				camSelFrm.SelectedWebCamChanged +=
					delegate (object o, EventArgs args)
					{
						SelectedWebcam = camSelFrm.SelectedWebCam;
					};
				// camSelFrm is nulled before unchecking, so btnWebcam_CheckedChanged sees null and
				// does not close the form a second time.
				camSelFrm.FormClosed +=
					delegate(object o, FormClosedEventArgs args)
					{
						camSelFrm = null;
						btnWebcam.Checked = false;
					};
			}

			// The anchor is the button's horizontal centre, one pixel below its bottom edge,
			// converted to screen coordinates for TopCenter placement.
			Point pt = new Point(btnWebcam.Width / 2, btnWebcam.Height + 1);
			pt = btnWebcam.PointToScreen(pt);
			camSelFrm.ShowAt(NoActiveShadowedForm.LocationReference.TopCenter,
				pt, this);
			btnWebcam.Checked = true;
		}

		private void btnWebcam_CheckedChanged(object sender, EventArgs e)
		{
			// Covers every uncheck path: a second click, UnCheckOtherButton, and the popup's own
			// FormClosed handler.
			if (!btnWebcam.Checked && camSelFrm != null)
			{
				camSelFrm.DoClose();
			}
		}

		private void volumeHCtrl_ValueChanged(object sender, EventArgs e)
		{
			SetAudioVolume(volumeHCtrl.Value);
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			UnCheckOtherButton(btnEdit);
			if (btnEdit.Checked)
			{
				btnEdit.Checked = false;
				return;
			}

			if (recMode != RecordMode.Screen)
			{
				return;
			}

			Point logoPt = new Point(btnEdit.Width / 2, btnEdit.Height + 1);
			logoPt = btnEdit.PointToScreen(logoPt);
			if (editCtrlFrm == null)
			{
				editCtrlFrm = new RecEditControlForm(editBkgForm);
				editCtrlFrm.FormClosed += delegate(object o, FormClosedEventArgs args)
				{
					editCtrlFrm = null;
					btnEdit.Checked = false;
				};
			}
			// Checked is set before ShowAt, so Editing turns true and the edit background is shown
			// before the popup appears.
			btnEdit.Checked = true;
			editCtrlFrm.ShowAt(NoActiveShadowedForm.LocationReference.TopCenter, logoPt, this);
		}

		private void btnEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (!btnEdit.Checked && editCtrlFrm != null)
			{
				editCtrlFrm.Close();
			}
			Editing = btnEdit.Checked;
		}

		private void btnPauseRec_Click(object sender, EventArgs e)
		{
			// The button stays disabled until OnRecPaused or OnRecResumed re-enables it, which
			// blocks repeated requests. The branch reads recCtrl.RecPaused, which OnPausedChanged
			// keeps equal to Paused.
			btnPauseRec.Enabled = false;
			if (recCtrl.RecPaused)
			{
				RecordHelper.ResumeRecording();
			}
			else
			{
				RecordHelper.PauseRecording();
			}
		}

		private void btnStopRec_Click(object sender, EventArgs e)
		{
			// Only OnRecStart enables this button again.
			btnStopRec.Enabled = false;
			RecordHelper.StopRecording();
		}

		private void btnCamSettings_Click(object sender, EventArgs e)
		{
			if (recMode == RecordMode.Webcam && SelectedWebcam != null)
			{
				// Opens the device's own property page, owned by this window's handle.
				SelectedWebcam.DisplayPropertyPage(Handle);
			}
		}

		private void btnHideCam_Click(object sender, EventArgs e)
		{
			if (recMode == RecordMode.Webcam && webcamPreviewForm != null)
			{
				// Toggles the preview window. The icon then shows the action the next click will
				// perform.
				webcamPreviewForm.Visible = !webcamPreviewForm.Visible;
				if (webcamPreviewForm.Visible)
				{
					btnHideCam.SetImages(ResMgr.Table.RecHideCamNormal,
										 ResMgr.Table.RecHideCamHover,
										 ResMgr.Table.RecHideCamDown, null);
				}
				else
				{
					btnHideCam.SetImages(ResMgr.Table.RecShowCamNormal,
                                         ResMgr.Table.RecShowCamHover,
                                         ResMgr.Table.RecShowCamDown, null);
				}
			}
		}
		#endregion

		#region Rec status change events
		/// <summary>
		/// The events are static, so they keep this instance referenced until UnBindRecEvents runs.
		/// </summary>
		private void BindRecEvents()
		{
			Rec.onStart += OnRecStart;
			Rec.onRecording += OnRecRecording;
			Rec.onPaused += OnRecPaused;
			Rec.onResume += OnRecResumed;
			Rec.onStopping += OnRecStopping;
		}

		private void UnBindRecEvents()
		{
			Rec.onStart -= OnRecStart;
			Rec.onRecording -= OnRecRecording;
			Rec.onPaused -= OnRecPaused;
			Rec.onResume -= OnRecResumed;
			Rec.onStopping -= OnRecStopping;
		}

		private void OnRecStart(string sessionID)
		{
			this.SafeInvokeCallback(() =>
			{
				btnPauseRec.Enabled = btnStopRec.Enabled = true;
				volumeHCtrl.Enabled = RecordEnv.UsingAudioInput !=
					enumAudioInput.NoAudioInput;
				// The meter decides from Rec.Options.AudioInput, while the slider uses
				// RecordEnv.UsingAudioInput. With no audio, the timer is not started and
				// picVuMeter_Paint returns early, so the NoSound image stays visible.
				if (Rec.Options.AudioInput == enumAudioInput.NoAudioInput)
				{
					picVuMeter.Image = ResMgr.Table.NoSound;
					noAudio = true;
				}
				else
				{
					picVuMeter.Image = null;
					noAudio = false;
					waveDataTimer.Start();
				}
			});
		}

		private void OnRecRecording(string sessionID, long millisecond, long dataSize)
		{
			this.SafeInvokeCallback(() =>
			{
				// Elapsed milliseconds go to recCtrl, which displays them.
				recCtrl.LastUpdateTime = millisecond;
			});
		}

		private void OnRecPaused(string sessionID, long millisecond)
		{
			this.SafeInvokeCallback(() =>
			{
				Paused = true;
				btnPauseRec.Enabled = true;
				// Pausing resets the edit background to EditMode.None.
				editBkgForm.EditMode = EditMode.None;
			});
		}

		private void OnRecResumed(string sessionID)
		{
			this.SafeInvokeCallback(() =>
			{
				Paused = false;
				btnPauseRec.Enabled = true;
			});
		}

		private void OnRecStopping(string sessionID, enumRecStopType stopType,
			string outputFile, long millisecond)
		{
			// Unsubscribing happens on the calling thread before the marshalled block, so no later
			// Rec callbacks reach this form.
			UnBindRecEvents();
			this.SafeInvokeCallback(() =>
			{
				waveDataTimer.Stop();
				//Close edit form.
				if (editCtrlFrm != null)
				{
					editCtrlFrm.DoClose();
				}
			});
		}
		#endregion

		#region About Volume
		/// <summary>
		/// Clamps the device volume into the slider range (0 to 100 from the designer). For
		/// example, a reading of 120 becomes 100 and logs a warning.
		/// </summary>
		private void InitVolume()
		{
			volumeHCtrl.Enabled = RecordEnv.UsingAudioInput !=
				enumAudioInput.NoAudioInput;
			if (volumeHCtrl.Visible)
			{
				int vol = GetAudioVolume();
				if (vol < volumeHCtrl.Minimum)
				{
					log.WarnFormat("Volume got is smaller than min, {0}, {1}.",
						vol, volumeHCtrl.Minimum);
					volumeHCtrl.Value = volumeHCtrl.Minimum;
				}
				else if (vol > volumeHCtrl.Maximum)
				{
					log.WarnFormat("Volume got is larger than min, {0}, {1}.",
						vol, volumeHCtrl.Maximum);
					volumeHCtrl.Value = volumeHCtrl.Maximum;
				}
				else
				{
					volumeHCtrl.Value = vol;
				}
			}
		}

		/// <summary>
		/// Returns 0 when no audio input is used. The microphone setting maps to the Recording
		/// device and any other input to Playback. Reading also unmutes that device if it was
		/// muted.
		/// </summary>
		private int GetAudioVolume()
		{
			int volume = 0;
			if (RecordEnv.UsingAudioInput == enumAudioInput.NoAudioInput)
			{
				return volume;
			}

			bool micPres = RecordEnv.UsingAudioInput ==
				enumAudioInput.UseMicrophoneAudio;
			enumAudioDeviceType audioType = micPres ?
				enumAudioDeviceType.Recording :
				enumAudioDeviceType.Playback;

			if (RecAudio.MuteGet(audioType))
			{
				RecAudio.MuteSet(audioType, false);
			}
			volume = RecAudio.VolumeGet(audioType);
			return volume;
		}

		private void SetAudioVolume(long volume)
		{
			// Values outside 0 to 100 are ignored silently, matching the slider's range.
			if (volume < 0 || volume > 100)
			{
				return;
			}

			if (RecordEnv.UsingAudioInput == enumAudioInput.NoAudioInput)
			{
				return;
			}
			bool micPres = RecordEnv.UsingAudioInput ==
				enumAudioInput.UseMicrophoneAudio;
			// Failures are logged and not rethrown, so moving the slider never raises an error.
			try
			{
				if (micPres)
				{
					RecAudio.VolumeSet(enumAudioDeviceType.Recording, (int)volume);
				}
				else
				{
					RecAudio.VolumeSet(enumAudioDeviceType.Playback, (int)volume);
				}
			}
			catch (Exception e)
			{
				log.ErrorFormat("Error in setting volume, {0}.", e.Message);
			}
		}
		#endregion

		#region Private methods
		private void OnPausedChanged()
		{
			// Swaps the icon to the next action and pushes the state to recCtrl. OnLanguageChanged
			// then runs last because the pause tooltip text depends on Paused.
			UnCheckOtherButton(null);

			if (Paused)
			{
				btnPauseRec.SetImages(ResMgr.Table.RecResumeNormal, ResMgr.Table.RecResumeHover,
					ResMgr.Table.RecResumeDown, null);
			}
			else
			{
				btnPauseRec.SetImages(ResMgr.Table.RecPauseNormal, ResMgr.Table.RecPauseHover,
					ResMgr.Table.RecPauseDown, null);
			}
			recCtrl.RecPaused = Paused;
			Refresh();
			OnLanguageChanged();
		}

		private void OnEditingChanged()
		{
			// Gives the background form the current edit region and this toolbar's rectangle. Only
			// the true transition shows it, while the event is raised on every change.
			if (Editing && editBkgForm != null)
			{
				editBkgForm.EditRegion = EditRegion;
				editBkgForm.ControlRegion1 = new Rectangle(Location, Size);
				editBkgForm.Show();
			}
			EditingStateChanged(this, EventArgs.Empty);
		}

		private void OnSelectedWebcamChanged(WebCamDevice oldDevice, WebCamDevice newDevice)
		{
			if (SelectedWebcam != null)
			{
				btnWebcam.SetImages(ResMgr.Table.RecRemoveCamNormal,
					ResMgr.Table.RecRemoveCamHover, ResMgr.Table.RecRemoveCamDown, null);
			}
			else
			{
				btnWebcam.SetImages(ResMgr.Table.RecAddCamNormal,
					ResMgr.Table.RecAddCamHover, ResMgr.Table.RecAddCamDown, null);
			}
			log.InfoFormat("SelectedWebcam changed to: {0}",
				selectedWebcam == null ? "null" :
				string.IsNullOrEmpty(selectedWebcam.Name) ? "Unnamed webcam" : selectedWebcam.Name);

			// Both events start with an empty delegate, so raising them without subscribers does
			// not throw.
			SelectedWebcamChanged(this, new SelectedWebcamChangedEventArgs(
				oldDevice, newDevice));
		}
		#endregion

		#region Delete confirmation
		/// <summary>
		/// Cancel does nothing. StartOver and Delete set their RecordHelper flag before calling
		/// CancelRecording.
		/// </summary>
		private void OnDeleteResultSet(object sender, EventArgs e)
		{
			if (delConfirFrm != null)
			{
				switch (delConfirFrm.Result)
				{
					case DeleteConfirForm.DeleteResult.Cancel:
						{
							break;
						}
					case DeleteConfirForm.DeleteResult.StartOver:
						{
							RecordHelper.StartOverOnRecFinished = true;
							RecordHelper.CancelRecording();
							break;
						}
					case DeleteConfirForm.DeleteResult.Delete:
						{
							RecordHelper.DeleteFileOnRecFinished = true;
							RecordHelper.CancelRecording();
							break;
						}
				}
			}
		}
		#endregion

		#region Public methods
		public void UncheckButtons()
		{
			UnCheckOtherButton(null);
		}

		public void UpdateEditingShow()
		{
			if (editBkgForm != null)
			{
				editBkgForm.UpdateShow();
			}
		}

		/// <summary>
		/// Centres the toolbar under recRegion with a 12-pixel scaled gap, adding the background's
		/// Left and Top to get screen coordinates. If there is no room below, it goes above with an
		/// unscaled gap of 12. Failing that, it is placed three heights above the screen bottom,
		/// and X is then clamped to the screen. Example: recRegion (100,100,800,600), Width 492,
		/// Height 54, background at the origin, 1080-tall screen: curX = 254, curY = 712, 766 ≤
		/// 1080, so the toolbar lands at (254,712).
		/// </summary>
		public void UpdateLocationInRecording(Rectangle recRegion,
			Rectangle rectBackgroudBounds, Rectangle screenBounds)
		{
			Point pt = Point.Empty;
			int curX = recRegion.Left + (recRegion.Width - Width) / 2;
			int curY = recRegion.Bottom + DpiHelper.GetScaledValue(12, ScaleXY.Y);
			if (curY + Height + rectBackgroudBounds.Top <= screenBounds.Bottom)
			{
				pt = new Point(curX + rectBackgroudBounds.Left,
						curY + rectBackgroudBounds.Top);
			}
			else
			{
				curY = recRegion.Top - 12 - Height;
				if (curY + rectBackgroudBounds.Top >= screenBounds.Top)
				{
					pt = new Point(curX + rectBackgroudBounds.Left,
						curY + rectBackgroudBounds.Top);
				}
				else
				{
					pt.X = curX + rectBackgroudBounds.Left;
					pt.Y = screenBounds.Bottom - (Height * 3);
				}
			}

			if (pt.X < screenBounds.X)
			{
				pt.X = screenBounds.X;
			}
			else if (pt.X + Width > screenBounds.Right)
			{
				pt.X = screenBounds.Right - Width;
			}
			Location = pt;
		}
		#endregion

		#region Other methods
		/// <summary>
		/// Unchecks btnWebcam and btnEdit except operBtn; passing null unchecks both, and each
		/// uncheck closes its popup through CheckedChanged.
		/// </summary>
		private void UnCheckOtherButton(ImageButton operBtn)
		{
			ImageButton[] opbuttons = new[] { btnWebcam, btnEdit };
			foreach (ImageButton opbutton in opbuttons)
			{
				if (opbutton != operBtn)
				{
					opbutton.Checked = false;
				}
			}
		}

		private void LoadVisualStyles()
		{
			btnStopRec.SetImages(ResMgr.Table.RecStopNormal, ResMgr.Table.RecStopHover,
				ResMgr.Table.RecStopDown, null);
			btnPauseRec.SetImages(ResMgr.Table.RecPauseNormal, ResMgr.Table.RecPauseHover,
				ResMgr.Table.RecPauseDown, null);
			btnWebcam.SetImages(ResMgr.Table.RecAddCamNormal, ResMgr.Table.RecAddCamHover,
				ResMgr.Table.RecAddCamDown, null);
			btnEdit.SetImages(ResMgr.Table.RecEditNormal, ResMgr.Table.RecEditHover,
				ResMgr.Table.RecEditDown, null);
			btnHideCam.SetImages(ResMgr.Table.RecHideCamNormal, ResMgr.Table.RecHideCamHover,
				ResMgr.Table.RecHideCamDown, null);
			btnCamSettings.SetImages(ResMgr.Table.RecSetNormal, ResMgr.Table.RecSetHover,
				ResMgr.Table.RecSetDown, null);
		}

		/// <summary>
		/// Also called from OnPausedChanged so the pause or resume tooltip follows the state.
		/// </summary>
		private void OnLanguageChanged()
		{
			recCtrl.UpdateStatusText();
			btnStopRec.TooltipText = Lang.Get("RecordStop");
			btnPauseRec.TooltipText = Paused ? Lang.Get("RecordResume") :
				Lang.Get("RecordPause");
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Hidden from the designer's property grid, like the properties below it.
		/// </summary>
		[Browsable(false)]
		public bool Editing
		{
			get { return editing; }
			set
			{
				if (editing != value)
				{
					editing = value;
					OnEditingChanged();
				}
			}
		}

		[Browsable(false)]
		public bool Paused
		{
			get { return paused; }
			set
			{
				if (paused != value)
				{
					paused = value;
					OnPausedChanged();
				}
			}
		}

		[Browsable(false)]
		public WebCamDevice SelectedWebcam
		{
			get { return selectedWebcam; }
			set
			{
				if (selectedWebcam != value)
				{
					WebCamDevice oldDevice = selectedWebcam;
					selectedWebcam = value;
					OnSelectedWebcamChanged(oldDevice, value);
				}
			}
		}

		/// <summary>
		/// Unlike the other properties, this setter forwards the value even when it has not
		/// changed.
		/// </summary>
		public Rectangle EditRegion
		{
			get { return editRegion; }
			set
			{
				editRegion = value;
				if (editBkgForm != null)
				{
					editBkgForm.EditRegion = editRegion;
				}
			}
		}
		#endregion

		#region Events
		public event EventHandler EditingStateChanged = delegate { };
		public event SelectedWebcamChangedEventHandler SelectedWebcamChanged =
			delegate { };
		#endregion

		#region Volume wave data handling
		/// <summary>
		/// Holds the latest samples from the wave timer. noAudio is set in OnRecStart.
		/// </summary>
		private int[] waveData;
		private readonly static Brush waveBrush = new SolidBrush(
			Color.FromArgb(12, 145, 212));
		private bool noAudio;

		/// <summary>
		/// Requests 8 values per tick, at the designer interval of 250 ms.
		/// </summary>
		private void waveDataTimer_Tick(object sender, EventArgs e)
		{
			waveData = RecAudio.GetWaveData(8);
			picVuMeter.Refresh();
		}

		/// <summary>
		/// Draws up to five bars, each 2 px wide with a 2 px gap, scaled by value / Int16.MaxValue
		/// to the box height, with a minimum of 1 px. Example: height 24, value 16384 gives
		/// 16384/32767*24 ≈ 12.0, so a 12 px bar starting at y 12.
		/// </summary>
		private void picVuMeter_Paint(object sender, PaintEventArgs e)
		{
			if (noAudio)
			{
				return;
			}

			e.Graphics.Clear(Color.White);
			if (waveData != null && waveData.Length > 0)
			{
				int barWidth = 2;
				for (int i = 0; i < 5 && i < waveData.Length; ++i)
				{
					int height = (int)(waveData[i] / (float)Int16.MaxValue *
						picVuMeter.Height);
					if (height == 0)
					{
						height = 1;
					}
					e.Graphics.FillRectangle(waveBrush, new Rectangle(
						i * (barWidth + 2), picVuMeter.Height - height,
						barWidth, height));
				}
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Every button starts disabled; OnLoad and the Rec handlers enable them. AutoScaleMode.Dpi
		/// scales the 96-DPI layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.picVuMeter = new PictureBox();
			this.btnStopRec = new ImageButton();
			this.btnCamSettings = new ImageButton();
			this.btnHideCam = new ImageButton();
			this.volumeHCtrl = new VolumeHCtrl();
			this.btnEdit = new ImageButton();
			this.btnWebcam = new ImageButton();
			this.btnPauseRec = new ImageButton();
			this.recCtrl = new RecStatusCtrl();
			this.waveDataTimer = new Timer(this.components);
			((ISupportInitialize)(this.picVuMeter)).BeginInit();
			this.SuspendLayout();
			// 
			// picVuMeter
			// 
			this.picVuMeter.Location = new Point(286, 15);
			this.picVuMeter.Name = "picVuMeter";
			this.picVuMeter.Size = new Size(24, 24);
			this.picVuMeter.SizeMode = PictureBoxSizeMode.Zoom;
			this.picVuMeter.TabIndex = 7;
			this.picVuMeter.TabStop = false;
			this.picVuMeter.Paint += new PaintEventHandler(this.picVuMeter_Paint);
			// 
			// btnStopRec
			// 
			this.btnStopRec.BackColor = Color.Transparent;
			this.btnStopRec.Enabled = false;
			this.btnStopRec.Location = new Point(16, 8);
			this.btnStopRec.Name = "btnStopRec";
			this.btnStopRec.Size = new Size(40, 39);
			this.btnStopRec.TabIndex = 10;
			this.btnStopRec.TooltipText = "";
			this.btnStopRec.Click += new EventHandler(this.btnStopRec_Click);
			// 
			// btnCamSettings
			// 
			this.btnCamSettings.Checkable = true;
			this.btnCamSettings.Enabled = false;
			this.btnCamSettings.Location = new Point(442, 59);
			this.btnCamSettings.Name = "btnCamSettings";
			this.btnCamSettings.Size = new Size(26, 26);
			this.btnCamSettings.TabIndex = 9;
			this.btnCamSettings.TooltipText = "";
			this.btnCamSettings.Visible = false;
			this.btnCamSettings.Click += new EventHandler(this.btnCamSettings_Click);
			// 
			// btnHideCam
			// 
			this.btnHideCam.Checkable = true;
			this.btnHideCam.Enabled = false;
			this.btnHideCam.Location = new Point(402, 59);
			this.btnHideCam.Name = "btnHideCam";
			this.btnHideCam.Size = new Size(26, 26);
			this.btnHideCam.TabIndex = 8;
			this.btnHideCam.TooltipText = "";
			this.btnHideCam.Visible = false;
			this.btnHideCam.Click += new EventHandler(this.btnHideCam_Click);
			// 
			// volumeHCtrl
			// 
			this.volumeHCtrl.Enabled = false;
			this.volumeHCtrl.Location = new Point(322, 21);
			this.volumeHCtrl.Maximum = 100L;
			this.volumeHCtrl.Minimum = 0L;
			this.volumeHCtrl.Name = "volumeHCtrl";
			this.volumeHCtrl.Size = new Size(68, 18);
			this.volumeHCtrl.TabIndex = 6;
			this.volumeHCtrl.Value = 50L;
			this.volumeHCtrl.ValueChanged += new EventHandler(this.volumeHCtrl_ValueChanged);
			// 
			// btnEdit
			// 
			this.btnEdit.Checkable = true;
			this.btnEdit.Enabled = false;
			this.btnEdit.Location = new Point(442, 14);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new Size(26, 26);
			this.btnEdit.TabIndex = 3;
			this.btnEdit.TooltipText = "";
			this.btnEdit.CheckedChanged += new EventHandler(this.btnEdit_CheckedChanged);
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			// 
			// btnWebcam
			// 
			this.btnWebcam.Checkable = true;
			this.btnWebcam.Enabled = false;
			this.btnWebcam.Location = new Point(402, 14);
			this.btnWebcam.Name = "btnWebcam";
			this.btnWebcam.Size = new Size(26, 26);
			this.btnWebcam.TabIndex = 2;
			this.btnWebcam.TooltipText = "";
			this.btnWebcam.CheckedChanged += new EventHandler(this.btnWebcam_CheckedChanged);
			this.btnWebcam.Click += new EventHandler(this.btnWebcam_Click);
			// 
			// btnPauseRec
			// 
			this.btnPauseRec.BackColor = Color.Transparent;
			this.btnPauseRec.Enabled = false;
			this.btnPauseRec.Location = new Point(68, 8);
			this.btnPauseRec.Name = "btnPauseRec";
			this.btnPauseRec.Size = new Size(40, 39);
			this.btnPauseRec.TabIndex = 1;
			this.btnPauseRec.TooltipText = "";
			this.btnPauseRec.Click += new EventHandler(this.btnPauseRec_Click);
			// 
			// recCtrl
			// 
			this.recCtrl.BackColor = Color.Transparent;
			this.recCtrl.Font = new Font("微软雅黑", 9F);
			this.recCtrl.LastUpdateTime = -1L;
			this.recCtrl.Location = new Point(152, 5);
			this.recCtrl.Name = "recCtrl";
			this.recCtrl.RecPaused = false;
			this.recCtrl.Size = new Size(120, 44);
			this.recCtrl.TabIndex = 0;
			// 
			// waveDataTimer
			// 
			this.waveDataTimer.Interval = 250;
			this.waveDataTimer.Tick += new EventHandler(this.waveDataTimer_Tick);
			// 
			// RecordControlForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.ClientSize = new Size(492, 108);
			this.Controls.Add(this.btnStopRec);
			this.Controls.Add(this.btnCamSettings);
			this.Controls.Add(this.btnHideCam);
			this.Controls.Add(this.picVuMeter);
			this.Controls.Add(this.volumeHCtrl);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnWebcam);
			this.Controls.Add(this.btnPauseRec);
			this.Controls.Add(this.recCtrl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordControlForm";
			this.ShowInTaskbar = false;
			this.Text = "RecordControlForm";
			this.TopMost = true;
			((ISupportInitialize)(this.picVuMeter)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
