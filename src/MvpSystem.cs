using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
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
			// The server is created and subscribed here.
			m_server = new MvpServer();
			m_server.ClientConnected += new ClientConnectedDelegate(m_server_ClientConnected);
		}

		/// <summary>
		/// Client connectec event
		/// </summary>
		/// <param name="cli"></param>
		/// <param name="isReconnect"></param>
		private void m_server_ClientConnected(MvpClient cli, bool isReconnect) {
			// The controller is kept alive only through its subscription to the client's
			// KeyPressed event.
			MVPSystem.MvpMediaController ctrl = new MvpMediaController(cli);
		}
	}
}
