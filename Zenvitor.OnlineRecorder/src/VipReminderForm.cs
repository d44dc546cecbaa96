/*
 * Main part of the plan-comparison popup. A static entry point shows the popup modally, one at a
 * time. The lifecycle overrides apply styles, then texts and layout, and count each opening.
 * OnPaint draws column separators and benefit bullets, and the three plan buttons all open the
 * same purchase page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Properties;
using Zenvitor.OnlineRecorder.Utilities;
using log4net;

namespace Zenvitor.OnlineRecorder
{
# 	region main

	public partial class VipReminderForm : PopupFrameForm
	{
		private static readonly ILog
			log = LogManager.GetLogger(typeof(VipReminderForm));
		private static readonly Pen seperatorPen = new Pen(Color.FromArgb(238, 238, 238));
		private static readonly Brush dotBrush = new SolidBrush(Color.FromArgb(102, 102, 102));
		/// <summary>
		/// Holds the open form, if any. The FormClosed handler clears it so the next call creates a
		/// new form.
		/// </summary>
		private static VipReminderForm instance;

		public static void ShowReminder(Form caller)
		{
			if (instance != null)
			{
				instance.BringToFront();
				return;
			}

			instance = new VipReminderForm
			{
				Owner = caller,
				TopMost = caller?.TopMost ?? false,
				StartPosition = caller != null && caller.Visible && caller.WindowState != FormWindowState.Minimized
					? FormStartPosition.CenterParent
					: FormStartPosition.CenterScreen
			};
			instance.FormClosed += (o, e) => instance = null;
			// ShowDialog blocks until the form closes, and by then the FormClosed handler has
			// already reset instance.
			instance.ShowDialog();
		}

		public VipReminderForm()
		{
			InitializeComponent();

			// Must follow InitializeComponent, which creates the controls that this call styles.
			LoadVisualStyles();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			OnLanguageChanged();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// 统计打开次数
			BehaviorStatistics.AddCount("times_of_opening_vip_benefits_page", 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Separators at one and two thirds of the width, running from the top of the plan
			// titles to the bottom of the buttons.
			e.Graphics.DrawLine(seperatorPen,
				Width / 3, lblBasic.Top, Width / 3, btnBasic.Bottom);
			e.Graphics.DrawLine(seperatorPen,
				Width * 2 / 3, lblBasic.Top, Width * 2 / 3, btnBasic.Bottom);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			int gap = DpiHelper.GetScaledValue(8, ScaleXY.X);
			// Each bullet is a 5-pixel circle at 96 DPI, scaled, drawn gap pixels left of its
			// benefit label.
			SizeF size = DpiHelper.GetScaledSize(5f, 5f);
			float top = Math.Min(lblBenefitText1.Top +
				(lblBenefitText1.Height - size.Height) / 2,
				lblBenefitText2.Top +
				(lblBenefitText2.Height - size.Height) / 2); // 取较上方的，使两个圆点始终对齐
			e.Graphics.FillEllipse(dotBrush,
				lblBenefitText1.Left - size.Width - gap, top,
				size.Width, size.Height);
			e.Graphics.FillEllipse(dotBrush,
				lblBenefitText2.Left - size.Width - gap, top,
				size.Width, size.Height);
		}

		private void btnBasic_Click(object sender, EventArgs e)
		{
			FileManager.OpenUrl(Urls.Purchase);
		}

		private void btnPlus_Click(object sender, EventArgs e)
		{
			FileManager.OpenUrl(Urls.Purchase);
		}

		private void btnPro_Click(object sender, EventArgs e)
		{
			FileManager.OpenUrl(Urls.Purchase);
		}
	}
	#endregion
}
