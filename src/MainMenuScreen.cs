/*
 * Top menu with a Settings entry that opens the settings screen, then one entry per configured
 * shared folder. Each of those entries opens a folder browser that uses the shared file filter
 * list, and every submenu screen is built once, here.
 */
using System.Collections;
using System.Windows.Forms;

using MVPLib;
using MVPLib.Server;
 
namespace MVPSystem
{
	/// <summary>
	/// Summary description for MainMenu.
	/// </summary>
	public class MainMenuScreen : MenuScreen
	{
		protected IList m_items=new ArrayList();

		public override IList Items {
			get {
				return m_items;
			}
			set {
				m_items = value;
			}
		}
		public MainMenuScreen(ScreenContext ctx) : base(ctx)
		{
			IList filters = Settings.Instance.FileFilters;
			m_items.Add(new MenuItem("Settings...",Commands.Command_Settings,new SettingsMenuScreen(ctx)));
			foreach(SharedDirectory sd in Settings.Instance.Directories)
				m_items.Add(new MenuItem(sd.Title, null, new DirectoryMenuScreen(ctx, sd.Directory, filters)));
		}
	}
}
