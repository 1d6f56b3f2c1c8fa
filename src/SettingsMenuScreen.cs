/*
 * Settings menu in which four items each cycle one property of a settings object with Left and
 * Right. They are followed by Save, Test, Cancel and Get items that carry the same object for the
 * controller's commands. Show rebuilds every item from the object held at that moment, so a new
 * object set through Settings shows its values on the next Show.
 */
using System.Collections;
using System.Windows.Forms;

using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for SettingsMenuScreen.
	/// </summary>
	public class SettingsMenuScreen : MenuScreen
	{
		protected IList m_items=new ArrayList();
		/// <summary>
		/// The controller replaces this before Show with the settings it reads, or with a new
		/// default object.
		/// </summary>
		private MvpSettings m_settings=new MvpSettings();

		public MvpSettings Settings {
			get {
				return m_settings;
			}
			set {
				m_settings = value;
			}
		}
		
		public override IList Items {
			get {
				return m_items;
			}
			set {
				m_items = value;
			}
		}

		public SettingsMenuScreen(ScreenContext ctx) : base(ctx)
		{
		}

		public override bool KeyPress(Keys keyData)
		{
			// Only setting items take Left and Right; on other items those keys go to the base
			// menu, which does not handle them.
			if(SelectedItem is SettingMenuItem) {
				if(keyData == Keys.Right) {
					SettingMenuItem sel = (SettingMenuItem)SelectedItem;
					sel.NextSetting();
					Draw();
					return true;
				} else if(keyData == Keys.Left) {
					SettingMenuItem sel = (SettingMenuItem)SelectedItem;
					sel.PreviousSetting();
					Draw();
					return true;
				}
			} 
			return base.KeyPress (keyData);
		}

		public override void Show() {
			// A new list each time binds the items to the present m_settings, while the old items
			// still point at the previous object.
			m_items = new ArrayList();
			ArrayList tvValues = new ArrayList();
			// Each pair is {value written to the property, text shown}, and the list order is the
			// order in which Right steps through them.
			tvValues.Add(new object[] { MvpSettings.TvMode.PAL, "PAL" });
			tvValues.Add(new object[] { MvpSettings.TvMode.NTSC, "NTSC" });
			
			ArrayList outputValues = new ArrayList();
			outputValues.Add(new object[] { MvpSettings.TvOutput.RGB, "RGB" });
			outputValues.Add(new object[] { MvpSettings.TvOutput.Composite, "Composite" });
			outputValues.Add(new object[] { MvpSettings.TvOutput.SVideo, "SVideo" });
			outputValues.Add(new object[] { MvpSettings.TvOutput.RGB_Composite, "RGB/Composite" });
			
			ArrayList flickerValues = new ArrayList();
			flickerValues.Add(new object[] { MvpSettings.Flicker.None, "None" });
			flickerValues.Add(new object[] { MvpSettings.Flicker.Low, "Low" });
			flickerValues.Add(new object[] { MvpSettings.Flicker.Medium, "Medium" });
			flickerValues.Add(new object[] { MvpSettings.Flicker.High, "High" });
			
			ArrayList aspectRatioValues = new ArrayList();
			aspectRatioValues.Add(new object[] { MvpSettings.AspectRatio.Ratio4x3, "4:3" });
			aspectRatioValues.Add(new object[] { MvpSettings.AspectRatio.Ratio16x9, "16:9" });

			m_items.Add(new SettingMenuItem("TV Mode",m_settings,"Mode",tvValues));
			m_items.Add(new SettingMenuItem("Output",m_settings,"Output",outputValues));
			m_items.Add(new SettingMenuItem("Flicker",m_settings,"FlickerCorrection",flickerValues));
			m_items.Add(new SettingMenuItem("Aspect",m_settings,"Aspect",aspectRatioValues));
			m_items.Add(new MenuItem("Save",Commands.Command_SaveSettings,m_settings));
			m_items.Add(new MenuItem("Test",Commands.Command_TestSettings,m_settings));
			m_items.Add(new MenuItem("Cancel",Commands.Command_CancelSettings,m_settings));
			m_items.Add(new MenuItem("Get",Commands.Command_GetSettings,m_settings));
			
			base.Show();
		}
	}
}
