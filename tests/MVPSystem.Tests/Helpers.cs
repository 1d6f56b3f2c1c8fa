using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Settings.Instance, the working folder and the device port are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MVPSystem.Tests
{
	/// <summary>
	/// An MVP device as the stand-in server sees it: key names go out as lines, what the device does
	/// comes back as lines.
	/// </summary>
	class Device : IDisposable
	{
		public const int Port = 5917;
		TcpClient m_tcp;
		StreamReader m_reader;
		StreamWriter m_writer;

		public Device() {
			m_tcp = new TcpClient("127.0.0.1", Port);
			m_tcp.ReceiveTimeout = 30000;
			m_reader = new StreamReader(m_tcp.GetStream());
			m_writer = new StreamWriter(m_tcp.GetStream()) { AutoFlush = true };
		}
		public void Keys(params string[] keys) {
			foreach(string k in keys)
				m_writer.WriteLine(k);
		}
		public string ReadLine() {
			return m_reader.ReadLine();
		}
		/// <summary>
		/// Reads until a line starts with prefix; returns the rest of that line.
		/// </summary>
		public string Expect(string prefix) {
			string line;
			while((line = m_reader.ReadLine()) != null)
				if(line.StartsWith(prefix + " "))
					return line.Substring(prefix.Length + 1);
			throw new EndOfStreamException("no " + prefix + " line");
		}
		/// <summary>
		/// The next line that is not a screen drawn.
		/// </summary>
		public string NextAction() {
			string line;
			while((line = m_reader.ReadLine()) != null && line.StartsWith("SCREEN "))
				;
			return line;
		}
		/// <summary>
		/// The highlighted menu row of the next screen the device is sent.
		/// </summary>
		public int NextScreenRow() {
			using(Bitmap b = new Bitmap(Expect("SCREEN")))
				return Util.SelectedRow(b);
		}
		public void Dispose() {
			m_tcp.Close();
		}
	}

	/// <summary>
	/// The controller of the test window, with its current screen and the files it is asked to play.
	/// </summary>
	class TestController : MediaController
	{
		public FileInfo Played;
		public TestController(ScreenContext ctx) : base(ctx) {}
		public Screen Current { get { return CurrentScreen; } }
		public override void PlayFile(FileInfo f) { Played = f; }
	}

	static class Util
	{
		public static readonly int RowHeight = new ScreenContext(600, 480).MenuFont.Height;

		/// <summary>
		/// The row drawn with the selection colour, or -1.
		/// </summary>
		public static int SelectedRow(Bitmap b) {
			for(int y = 11; y < 470; y++)
				if(b.GetPixel(580, y).ToArgb() == Color.DarkRed.ToArgb())
					return (y - 11) / RowHeight;
			return -1;
		}

		public static string NewFolder(params string[] files) {
			string dir = Path.Combine(Path.GetTempPath(), "mvptest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach(string f in files) {
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
				File.WriteAllText(Path.Combine(dir, f), "");
			}
			return dir;
		}

		/// <summary>
		/// Shares the given folders and shows .mpg and .avi files.
		/// </summary>
		public static void Share(params string[] dirs) {
			Settings.Instance.Directories = new ArrayList();
			foreach(string d in dirs)
				Settings.Instance.Directories.Add(new SharedDirectory(d, "[" + Path.GetFileName(d) + "]"));
			Settings.Instance.FileFilters = new ArrayList { ".mpg", ".avi" };
		}

		/// <summary>
		/// Writes a one-second test video with ffmpeg.
		/// </summary>
		public static void Video(string path, string codec, string rate) {
			Process p = Process.Start(new ProcessStartInfo("ffmpeg", "-nostdin -y -v error -f lavfi -i testsrc=size=160x120:rate=" + rate
				+ " -t 1 -c:v " + codec + " \"" + path + "\"") { UseShellExecute = false });
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}
	}
}
