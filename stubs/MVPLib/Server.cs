// A plain stand-in for the MVP device library (MVPLib): the device and its server protocol are not
// rebuilt. The server listens on the loopback address only; each TCP connection is one device, which
// sends handset key names as lines and gets back a line for each thing the device would do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using MVPLib.Screen;

namespace MVPLib.Server
{
	public delegate void ClientConnectedDelegate(MvpClient cli, bool isReconnect);
	public delegate void MvpKeyPressDelegate(HandsetKey key);

	/// <summary>
	/// The handset keys, sent by the device under these names.
	/// </summary>
	public enum HandsetKey
	{
		KEY_0, KEY_1, KEY_2, KEY_3, KEY_4, KEY_5, KEY_6, KEY_7, KEY_8, KEY_9,
		BACK, RED, GREEN, YELLOW, BLUE, UP, DOWN, LEFT, RIGHT, ENTER
	}

	/// <summary>
	/// The device's TV settings.
	/// </summary>
	public class MvpSettings
	{
		public enum TvMode { PAL, NTSC }
		public enum TvOutput { RGB, Composite, SVideo, RGB_Composite }
		public enum Flicker { None, Low, Medium, High }
		public enum AspectRatio { Ratio4x3, Ratio16x9 }

		public TvMode Mode { get; set; }
		public TvOutput Output { get; set; }
		public Flicker FlickerCorrection { get; set; }
		public AspectRatio Aspect { get; set; }

		internal MvpSettings Copy() {
			return (MvpSettings)MemberwiseClone();
		}
		public override string ToString() {
			return "Mode=" + Mode + " Output=" + Output + " FlickerCorrection=" + FlickerCorrection + " Aspect=" + Aspect;
		}
	}

	/// <summary>
	/// Listens on 127.0.0.1 at the port in MVPLIB_PORT (5906 when unset).
	/// </summary>
	public class MvpServer
	{
		public event ClientConnectedDelegate ClientConnected;

		private TcpListener m_listener;
		private List<MvpClient> m_clients = new List<MvpClient>();
		private int m_port;

		public void Start() {
			string port = Environment.GetEnvironmentVariable("MVPLIB_PORT");
			m_port = string.IsNullOrEmpty(port) ? 5906 : int.Parse(port);
			m_listener = new TcpListener(IPAddress.Loopback, m_port);
			m_listener.Start();
			Thread t = new Thread(Accept);
			t.IsBackground = true;
			t.Start();
		}

		public void Stop() {
			m_listener.Stop();
			lock(m_clients) {
				foreach(MvpClient cli in m_clients)
					cli.Close();
				m_clients.Clear();
			}
		}

		private void Accept() {
			try {
				for(int n = 1; ; n++) {
					MvpClient cli = new MvpClient(m_listener.AcceptTcpClient(), Path.Combine(Path.GetTempPath(), "mvp-screen-" + m_port + "-" + n + ".png"));
					lock(m_clients)
						m_clients.Add(cli);
					Thread t = new Thread(delegate() {
						if(ClientConnected != null)
							ClientConnected(cli, false);
						cli.ReadKeys();
					});
					t.IsBackground = true;
					t.Start();
				}
			} catch(SocketException) {
			} catch(ObjectDisposedException) {
			}
		}
	}

	/// <summary>
	/// One connected device. It holds its own settings: the saved ones and the current ones.
	/// </summary>
	public class MvpClient
	{
		public event MvpKeyPressDelegate KeyPressed;

		private TcpClient m_tcp;
		private StreamWriter m_writer;
		private MvpSettings m_saved = new MvpSettings();
		private MvpSettings m_current = new MvpSettings();

		internal MvpClient(TcpClient tcp, string screenFile) {
			m_tcp = tcp;
			m_writer = new StreamWriter(tcp.GetStream());
			m_writer.AutoFlush = true;
			Screen = new Surface(720, 576, screenFile, delegate(string file) { Send("SCREEN " + file); });
		}

		public Surface Screen { get; private set; }

		public void PlayFile(string file) {
			Send("PLAY " + file);
		}
		public MvpSettings GetSetting() {
			return m_current.Copy();
		}
		public void TestSetting(MvpSettings s) {
			m_current = s.Copy();
			Send("TEST " + m_current);
		}
		public void CancelTest(MvpSettings s) {
			m_current = m_saved.Copy();
			Send("CANCEL " + m_current);
		}
		public void SaveSetting(MvpSettings s) {
			m_saved = s.Copy();
			m_current = s.Copy();
			Send("SAVE " + m_current);
		}

		internal void ReadKeys() {
			try {
				StreamReader reader = new StreamReader(m_tcp.GetStream());
				string line;
				while((line = reader.ReadLine()) != null) {
					line = line.Trim();
					if(Enum.IsDefined(typeof(HandsetKey), line) && KeyPressed != null)
						KeyPressed((HandsetKey)Enum.Parse(typeof(HandsetKey), line));
				}
			} catch(IOException) {
			} catch(ObjectDisposedException) {
			}
			Close();
		}

		internal void Close() {
			m_tcp.Close();
		}

		private void Send(string line) {
			try {
				lock(m_writer)
					m_writer.WriteLine(line);
			} catch(IOException) {
			} catch(ObjectDisposedException) {
			}
		}
	}
}
