/*
 * Loads per-language pricing texts from an embedded JSON resource once per process and applies
 * them to the three-column plan comparison built in the designer part. The constructor in the main
 * part calls LoadVisualStyles to set fonts, colours and wrap widths. OnLoad then calls
 * OnLanguageChanged, which fills the labels for the current language and ends with UpdateLayout.
 * Layout must come after the texts because auto-sized labels only get their final width and height
 * once their text is set. All horizontal positions derive from the form Width, split into thirds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Properties;
using Zenvitor.OnlineRecorder.Utilities;
using log4net;
using Newtonsoft.Json;

namespace Zenvitor.OnlineRecorder
{
	public partial class VipReminderForm : PopupFrameForm
	{
		/// <summary>
		/// Maps a language code, as returned by Lang.GetLangCode, to that language's texts. It
		/// stays null if the resource could not be read or parsed.
		/// </summary>
		private static Dictionary<string, Texts> texts;

		/// <summary>
		/// Runs once before the type is first used, so every form instance shares the same parsed
		/// texts.
		/// </summary>
		static VipReminderForm()
		{
			try
			{
				// A missing resource gives a null stream, so the StreamReader constructor throws
				// and the catch below handles it the same way as a parse error.
				using (Stream stream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream("Zenvitor.OnlineRecorder.JsonData.vips.json"))
				{
					using (StreamReader sr = new StreamReader(stream))
					{
						texts = JsonConvert.DeserializeObject<Dictionary<string, Texts>>(sr.ReadToEnd());
					}
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged. The form still opens with its designer texts,
				// because OnLanguageChanged checks texts for null.
				log.ErrorFormat("Error in loading texts: {0}", ex.Message);
			}
		}

		#region texts
		/// <summary>
		/// Shape of one language entry in the JSON. Json.NET fills each property from the key with
		/// the matching name and leaves absent keys null.
		/// </summary>
		private class Texts
		{
			/// <summary>
			/// Price strings are shown as they are in the large price labels and are never parsed
			/// as numbers.
			/// </summary>
			public string priceYVip { get; set; }
			public string priceYPlusVip { get; set; }
			public string priceYProVip { get; set; }

			public string titleVipText { get; set; }
			public string titlePlusVipText { get; set; }
			public string titleProVipText { get; set; }
			/// <summary>
			/// These three formats take a {0} placeholder: the weekly amount as a number (5, 20,
			/// 100), the storage size as a string such as "50GB", and the member count (3 or 10).
			/// </summary>
			public string flowRateText { get; set; }
			public string storageSizeText { get; set; }
			public string teamNumberText { get; set; }
			/// <summary>
			/// In every column, priceText1 goes before the price and priceText2 after it.
			/// </summary>
			public string priceText1 { get; set; }
			public string priceText2 { get; set; }
			public string billedText { get; set; }

			public string btnVipText { get; set; }
			public string btnPlusVipText { get; set; }
			public string btnProVipText { get; set; }

			public string enjoyMoreText { get; set; }
			/// <summary>
			/// winBenefitText2, like enjoyMoreText, takes the product name in {0}.
			/// </summary>
			public string winBenefitText1 { get; set; }
			public string winBenefitText2 { get; set; }
		}
		#endregion

		/// <summary>
		/// Called from the constructor before any text is known, so it sets only fonts, colours and
		/// size limits. Each colour ternary chooses between the two product editions.
		/// </summary>
		private void LoadVisualStyles()
		{
			Font = Fonts.Font14;
			lblTitle.Font = Fonts.Font18;
			lblBasic.Font = lblPro.Font = Fonts.Font16Bold;
			lblPlus.Font = Fonts.Font20Bold;
			lblBasicBill.Font = lblPlusBill.Font = lblProBill.Font = Fonts.Font12;
			lblBasicPrice.Font = lblPlusPrice.Font = lblProPrice.Font = Fonts.Font36;
			btnBasic.Font = btnPlus.Font = btnPro.Font = Fonts.Font16;

			lblTitle.ForeColor = App.IsRecCloudVersion
				? Color.FromArgb(48, 170, 48)
				: Color.FromArgb(89, 126, 250);

			lblBasicPrice.BackColor = lblPlusPrice.BackColor = lblProPrice.BackColor = Color.Transparent;
			picHot.Image = ResMgr.Table.HotFire;

			btnBasic.MinWidth = btnPlus.MinWidth
				= btnPro.MinWidth = DpiHelper.GetScaledValue(152, ScaleXY.X);

			btnBasic.SpecialForeColor =
				btnPlus.SpecialForeColor = btnPro.SpecialForeColor = Color.White;
			btnBasic.SpecialNormalBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(89, 126, 250)
				: Color.FromArgb(66, 198, 101);
			btnBasic.SpecialHoverBackColor = btnBasic.SpecialDownBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(64, 107, 249)
				: Color.FromArgb(55, 183, 89);
			btnPlus.SpecialNormalBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(70, 105, 221)
				: Color.FromArgb(48, 170, 48);
			btnPlus.SpecialHoverBackColor = btnPlus.SpecialDownBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(48, 88, 217)
				: Color.FromArgb(42, 150, 42);
			btnPro.SpecialNormalBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(44, 77, 186)
				: Color.FromArgb(26, 142, 26);
			btnPro.SpecialHoverBackColor = btnPro.SpecialDownBackColor = !App.IsRecCloudVersion
				? Color.FromArgb(39, 68, 165)
				: Color.FromArgb(22, 120, 22);

			// Wrap width for each feature label is a third of the form width minus 20 scaled
			// pixels on each side. With Width 804 at 96 DPI that is 268 - 40 = 228. A MaximumSize
			// height of 0 leaves height unlimited, so these auto-sized labels wrap onto more lines
			// instead of growing wider.
			int w = Width / 3 - DpiHelper.GetScaledValue(20, ScaleXY.X) * 2;
			lblBasicTeamWork.MaximumSize = lblBasicStorage.MaximumSize
				= lblBasicFlow.MaximumSize = lblPlusTeamWork.MaximumSize
				= lblPlusStorage.MaximumSize = lblPlusFlow.MaximumSize
				= lblProTeamWork.MaximumSize = lblProStorage.MaximumSize
				= lblProFlow.MaximumSize
				= new Size(w, 0);
			// With Width 804, 804 * 3 / 7 = 344 in integer division, and 344 - 40 = 304 is each
			// benefit line's wrap width.
			lblBenefitText1.MaximumSize = lblBenefitText2.MaximumSize
				= new Size(Width * 3 / 7 - DpiHelper.GetScaledValue(20, ScaleXY.X) * 2, 0);
		}

		/// <summary>
		/// Places controls from their current sizes, top to bottom, so each label must already hold
		/// its final text and font. Later rows hang off the Bottom of earlier ones, which makes the
		/// order of statements within each column matter.
		/// </summary>
		private void UpdateLayout()
		{
			// Suspended so that the many moves below cause a single layout pass at ResumeLayout.
			SuspendLayout();

			lblTitle.Left = (Width - lblTitle.Width) / 2;

			picHot.Size = DpiHelper.GetScaledSize(20, 28);
			int spacing = DpiHelper.GetScaledValue(16, ScaleXY.Y);
			// Overlap used to tuck the small currency and period texts against the large price
			// digits.
			int gap = DpiHelper.GetScaledValue(8, ScaleXY.X);

			// basic
			int x = Width / 6;
			// Each column is centred on its x: Width/6, Width*3/6 and Width*5/6, the middles of
			// the three thirds. With Width 804 these are 134, 402 and 670. Only Left is set for
			// the header and flow labels; their Top comes from the designer.
			lblBasic.Left = x - lblBasic.Width / 2;
			lblBasicFlow.Left = x - lblBasicFlow.Width / 2;
			lblBasicStorage.Location = new Point(x - lblBasicStorage.Width / 2, lblBasicFlow.Bottom + spacing);
			lblBasicTeamWork.Location = new Point(x - lblBasicTeamWork.Width / 2, lblBasicStorage.Bottom + spacing);
			lblBasicPrice.Location = new Point(x - lblBasicPrice.Width / 2, lblBasicTeamWork.Bottom + DpiHelper.GetScaledValue(48, ScaleXY.Y));
			// The sign sits left of the price, overlapping it by gap, with its bottom gap pixels
			// above the price's bottom.
			lblBasicPriceText1.Location = new Point(lblBasicPrice.Left - lblBasicPriceText1.Width + gap, lblBasicPrice.Bottom - lblBasicPriceText1.Height - gap);
			// Uses the sign label's height for the vertical position, so the texts before and
			// after the price share one line.
			lblBasicPriceText2.Location = new Point(lblBasicPrice.Right - gap, lblBasicPrice.Bottom - lblBasicPriceText1.Height - gap);
			lblBasicBill.Location = new Point(x - lblBasicBill.Width / 2, lblBasicPrice.Bottom);

			// plus
			x = Width * 3 / 6;
			lblPlus.Left = x - lblPlus.Width / 2;
			lblPlusFlow.Left = x - lblPlusFlow.Width / 2;
			lblPlusStorage.Location = new Point(x - lblPlusStorage.Width / 2, lblPlusFlow.Bottom + spacing);
			lblPlusTeamWork.Location = new Point(x - lblPlusTeamWork.Width / 2, lblPlusStorage.Bottom + spacing);
			lblPlusPrice.Location = new Point(x - lblPlusPrice.Width / 2, lblPlusTeamWork.Bottom + DpiHelper.GetScaledValue(48, ScaleXY.Y));
			lblPlusPriceText1.Location = new Point(lblPlusPrice.Left - lblPlusPriceText1.Width + gap, lblPlusPrice.Bottom - lblPlusPriceText1.Height - gap);
			lblPlusPriceText2.Location = new Point(lblPlusPrice.Right - gap, lblPlusPrice.Bottom - lblPlusPriceText1.Height - gap);
			lblPlusBill.Location = new Point(x - lblPlusBill.Width / 2, lblPlusPrice.Bottom);

			// pro
			x = Width * 5 / 6;
			lblPro.Left = x - lblPro.Width / 2;
			lblProFlow.Left = x - lblProFlow.Width / 2;
			lblProStorage.Location = new Point(x - lblProStorage.Width / 2, lblProFlow.Bottom + spacing);
			lblProTeamWork.Location = new Point(x - lblProTeamWork.Width / 2, lblProStorage.Bottom + spacing);
			lblProPrice.Location = new Point(x - lblProPrice.Width / 2, lblProTeamWork.Bottom + DpiHelper.GetScaledValue(48, ScaleXY.Y));
			lblProPriceText1.Location = new Point(lblProPrice.Left - lblProPriceText1.Width + gap, lblProPrice.Bottom - lblProPriceText1.Height - gap);
			lblProPriceText2.Location = new Point(lblProPrice.Right - gap, lblProPrice.Bottom - lblProPriceText1.Height - gap);
			lblProBill.Location = new Point(x - lblProBill.Width / 2, lblProPrice.Bottom);

			// Plus uses a larger font than Basic and Pro, so it is centred vertically on Basic's
			// row instead of sharing its Top.
			lblPlus.Top = lblBasic.Top + (lblBasic.Height - lblPlus.Height) / 2;
			// The icon overlaps the right edge of the Plus title by a third of its own width, and
			// its bottom sits at the title's vertical middle.
			picHot.Location = new Point(lblPlus.Right - picHot.Width / 3, lblPlus.Top + lblPlus.Height / 2 - picHot.Height);

			// UpdateWidth runs before centring because OnLanguageChanged may have just changed the
			// caption.
			btnBasic.UpdateWidth();
			btnBasic.Left = Width / 6 - btnBasic.Width / 2;
			btnPlus.UpdateWidth();
			btnPlus.Left = Width / 2 - btnPlus.Width / 2;
			btnPro.UpdateWidth();
			btnPro.Left = Width * 5 / 6 - btnPro.Width / 2;

			int y = DpiHelper.GetScaledValue(12, ScaleXY.Y);
			// All three buttons share one row, 12 scaled pixels below the lowest bill label. A
			// column whose features wrap onto extra lines therefore pushes every button down
			// together.
			btnPro.Top = btnPlus.Top = btnBasic.Top = Math.Max(lblBasicBill.Bottom + y,
				Math.Max(lblPlusBill.Bottom + y, lblProBill.Bottom + y));

			y = DpiHelper.GetScaledValue(32, ScaleXY.Y);
			int x2 = DpiHelper.GetScaledValue(12, ScaleXY.X);
			// Benefit lines are centred on the first and third quarter of the width (7/28 and
			// 21/28). Adding x2 before halving moves each line left by x2/2, offsetting the bullet
			// that OnPaint draws to its left.
			lblBenefitText1.Location = new Point(Width * 7 / 28 - (lblBenefitText1.Width + x2) / 2, btnBasic.Bottom + y);
			lblBenefitText2.Location = new Point(Width * 21 / 28 - (lblBenefitText2.Width + x2) / 2, btnPro.Bottom + y);

			ResumeLayout();
		}

		/// <summary>
		/// Fills every label from the current language's texts and then lays out. If the texts
		/// failed to load, lack this language, or hold a null entry, it only lays out, so the
		/// designer texts stay in place.
		/// </summary>
		private void OnLanguageChanged()
		{
			string code = Lang.GetLangCode(AppConfig.AppLanguage);
			if (texts == null || !texts.ContainsKey(code))
			{
				UpdateLayout();
				return;
			}

			Texts values = texts[code];
			if (values == null)
			{
				UpdateLayout();
				return;
			}

			// The product name fills {0} in both the title and the second benefit line.
			string userName = App.ServiceProductInfo.Name;

			lblTitle.Text = string.Format(values.enjoyMoreText, userName);
			lblBasic.Text = values.titleVipText;
			// Plan figures are fixed here; only their wording comes from the JSON. Every format
			// string used must exist for the language, because string.Format throws on a null
			// format.
			lblBasicFlow.Text = string.Format(values.flowRateText, 5);
			lblBasicStorage.Text = string.Format(values.storageSizeText, "50GB");
			// Basic gets no team line, but its empty label still takes part in layout.
			lblBasicTeamWork.Text = "";
			lblBasicPriceText1.Text = values.priceText1;
			lblBasicPriceText2.Text = values.priceText2;
			lblBasicPrice.Text = values.priceYVip;
			lblBasicBill.Text = values.billedText;

			lblPlus.Text = values.titlePlusVipText;
			lblPlusFlow.Text = string.Format(values.flowRateText, 20);
			lblPlusStorage.Text = string.Format(values.storageSizeText, "150GB");
			lblPlusTeamWork.Text = string.Format(values.teamNumberText, 3);
			lblPlusPriceText1.Text = values.priceText1;
			lblPlusPriceText2.Text = values.priceText2;
			lblPlusPrice.Text = values.priceYPlusVip;
			lblPlusBill.Text = values.billedText;

			lblPro.Text = values.titleProVipText;
			lblProFlow.Text = string.Format(values.flowRateText, 100);
			lblProStorage.Text = string.Format(values.storageSizeText, "500GB");
			lblProTeamWork.Text = string.Format(values.teamNumberText, 10);
			lblProPriceText1.Text = values.priceText1;
			lblProPriceText2.Text = values.priceText2;
			lblProPrice.Text = values.priceYProVip;
			lblProBill.Text = values.billedText;

			btnBasic.CustomText = values.btnVipText;
			btnPlus.CustomText = values.btnPlusVipText;
			btnPro.CustomText = values.btnProVipText;

			lblBenefitText1.Text = values.winBenefitText1;
			lblBenefitText2.Text = string.Format(values.winBenefitText2, userName);

			// Runs last because the new texts change the auto-sized widths and heights that layout
			// depends on.
			UpdateLayout();
		}
	}
}
