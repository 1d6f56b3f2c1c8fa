using System;
using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	#region commands
	/// <summary>
	/// MVP Commands are all listed here
	/// </summary>
	public enum Commands
	{
		/// <summary>
		/// Values follow declaration order from zero, so inserting a member renumbers the ones
		/// after it.
		/// </summary>
		Command_Settings,
		Command_SaveSettings,
		Command_TestSettings,
		Command_GetSettings,
		Command_CancelSettings
	};
	#endregion

	#region events
	/// <summary>
	/// Delegate that is fired when a user selects a menu item
	/// </summary>
	public delegate void MenuItemSelectedDelegate(object o);
	#endregion

	/// <summary>
	/// Summary description for MvpSystem.
	/// </summary>
	public class MvpSystem
	{
		// MVP Server object
		protected MvpServer m_server;

		/// <summary>
		/// Create MVPSystem object
		/// </summary>
		public MvpSystem()
		{
			// The server is created, subscribed and started here; subscribing before Start lets a
			// client connecting at once still get a controller.
			m_server = new MvpServer();
			m_server.ClientConnected += new ClientConnectedDelegate(m_server_ClientConnected);
			m_server.Start();
		}

		/// <summary>
		/// Client connectec event
		/// </summary>
		/// <param name="cli"></param>
		/// <param name="isReconnect"></param>
		private void m_server_ClientConnected(MvpClient cli, bool isReconnect) {
			// The controller is kept alive only through its subscription to the client's
			// KeyPressed event.
			new MvpMediaController(cli);
		}
	}
}
