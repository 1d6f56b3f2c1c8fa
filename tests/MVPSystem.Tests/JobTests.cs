/*
 * Tests that drive the program's windows, controllers and device server against temporary folders
 * made by Util. The static constructor sets MVPLIB_PORT before any test runs, so each MvpServer
 * started here listens on Device.Port, where Device connects. Some tests call KeyPress on a
 * controller that draws into an off-screen bitmap. Others send handset key names over TCP and read
 * back the SCREEN, TEST, PLAY, CANCEL and SAVE lines. Settings.Instance is shared by all tests,
 * and each test resets it through Util.Share.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MediaUtils;
using MVPLib.Server;
using MVPSystem.Gui;
using Xunit;

namespace MVPSystem.Tests
{
	/// <summary>
	/// Dispose stops the listener and closes every connected device; the next test needs this
	/// because all tests share one port.
	/// </summary>
	class TestSystem : MvpSystem, System.IDisposable
	{
		public void Dispose() { m_server.Stop(); }
	}

	public class JobTests
	{
		/// <summary>
		/// MvpServer reads the variable only in Start, so it must be set before any test builds a
		/// server.
		/// </summary>
		static JobTests() {
			System.Environment.SetEnvironmentVariable("MVPLIB_PORT", Device.Port.ToString());
		}

		/// <summary>
		/// This changes the process-wide current directory first, so the StartForm is created with
		/// folder as its working folder, where the tests place or expect mvpsystem.config.xml.
		/// </summary>
		static Form Start(string folder) {
			Directory.SetCurrentDirectory(folder);
			return new StartForm();
		}

		[Fact]
		public void StartWindow_OffersItsJobs_AndABrokenConfigLeavesTheSettings() {
			string folder = Util.NewFolder();
			// "<Settings" is malformed XML; the test expects the failed load to leave the very
			// same Settings.Instance object in place.
			File.WriteAllText(Path.Combine(folder, "mvpsystem.config.xml"), "<Settings");
			Settings before = Settings.Instance;
			using(Form f = Start(folder)) {
				Assert.Same(before, Settings.Instance);
				Assert.Equal(new[] { "Run Test Interface", "Run MVP interface" }, new[] { f.Controls[0].Text, f.Controls[1].Text });
				Assert.Equal("&Settings", f.Menu.MenuItems[0].Text);
				Assert.Equal("&Save Settings", f.Menu.MenuItems[0].MenuItems[0].Text);
			}
		}

		[Fact]
		public void SaveSettings_TheNextStartReadsBackTheSameFoldersAndFilters() {
			string shared = Util.NewFolder(), folder = Util.NewFolder();
			Util.Share(shared);
			using(Form f = Start(folder))
				f.Menu.MenuItems[0].MenuItems[0].PerformClick();
			// Clearing the list here means the asserted folders can only come from the saved file.
			Settings.Instance.Directories = new ArrayList();
			// Read twice, so lists that grew on each load would show.
			Start(folder).Dispose();
			Start(folder).Dispose();
			Assert.Single(Settings.Instance.Directories);
			Assert.Equal(shared, ((SharedDirectory)Settings.Instance.Directories[0]).Directory);
			Assert.Equal(new ArrayList { ".mpg", ".avi" }, Settings.Instance.FileFilters);
		}

		/// <summary>
		/// 0x100 is WM_KEYDOWN with the key code as wParam; PreProcessMessage hands it to the
		/// form's key handling without a running message loop.
		/// </summary>
		static void Press(Form f, Keys key) {
			Message m = Message.Create(f.Handle, 0x100, (System.IntPtr)(int)key, System.IntPtr.Zero);
			f.PreProcessMessage(ref m);
		}

		/// <summary>
		/// This copies the panel's pixels from the screen, so it only works after the form has been
		/// shown and painted.
		/// </summary>
		static int PanelRow(Control panel) {
			using(Bitmap b = new Bitmap(600, 480)) {
				using(Graphics g = Graphics.FromImage(b))
					g.CopyFromScreen(panel.PointToScreen(Point.Empty), Point.Empty, b.Size);
				return Util.SelectedRow(b);
			}
		}

		[Fact]
		public void TestInterface_KeysDriveTheMenusOnThePanel() {
			Util.Share(Util.NewFolder("a.mpg"));
			using(TestForm f = new TestForm()) {
				f.Show();
				// Lets the form paint before the first capture.
				Application.DoEvents();
				Press(f, Keys.Down);
				// Down moves from row 0 to 1, Enter opens a screen at row 0, and Back must return
				// with row 1 still highlighted.
				Assert.Equal(1, PanelRow(f.Controls[0]));
				Press(f, Keys.Enter);
				Assert.Equal(0, PanelRow(f.Controls[0]));
				Press(f, Keys.Back);
				Assert.Equal(1, PanelRow(f.Controls[0]));
			}
		}

		/// <summary>
		/// The controller draws into b through a 600x480 context, with no window.
		/// </summary>
		static TestController TestWindow(Bitmap b) {
			return new TestController(new ScreenContext(Graphics.FromImage(b), 600, 480));
		}

		[Fact]
		public void BrowseFolder_FoldersThenFilteredFiles_InAndOutAgain() {
			// The filters keep b.MPG whatever its case, drop c.txt and list the folder first,
			// giving three items.
			string shared = Util.NewFolder("sub/inner.avi", "b.MPG", "c.txt", "d.avi");
			Util.Share(shared);
			TestController c = TestWindow(new Bitmap(720, 576));
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			IList items = ((MenuScreen)c.Current).Items;
			Assert.Equal(3, items.Count);
			Assert.Equal("sub", ((DirectoryInfo)items[0]).Name);
			string[] files = { ((FileInfo)items[1]).Name, ((FileInfo)items[2]).Name };
			Assert.Contains("b.MPG", files);
			Assert.Contains("d.avi", files);

			// Entering "sub" gives a listing whose first row is "[..]".
			c.KeyPress(Keys.Enter);
			items = ((MenuScreen)c.Current).Items;
			Assert.Equal("[..]", items[0]);
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			Assert.Equal(Path.Combine(shared, "sub", "inner.avi"), c.Played.FullName);
			// Up and Enter on "[..]" go back to the shared folder, whose first item is the sub
			// folder again.
			c.KeyPress(Keys.Up);
			c.KeyPress(Keys.Enter);
			Assert.IsType<DirectoryInfo>(((MenuScreen)c.Current).Items[0]);
			c.KeyPress(Keys.Enter);
			c.KeyPress(Keys.Back);
			Assert.Equal(3, ((MenuScreen)c.Current).Items.Count);
			c.KeyPress(Keys.Back);
			Assert.IsType<MainMenuScreen>(c.Current);
		}

		[Fact]
		public void BrowseFolder_LongListsScrollAPageAtATime() {
			string shared = Util.NewFolder();
			for(int i = 0; i < 45; i++)
				File.WriteAllText(Path.Combine(shared, i + ".mpg"), "");
			Util.Share(shared);
			Bitmap b = new Bitmap(720, 576);
			TestController c = TestWindow(b);
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			MenuScreen s = (MenuScreen)c.Current;
			// Rows per page. For example, with RowHeight 20 this is 23, so PageDown selects item
			// 23 and draws it at the top row 0, and Up then selects item 22, drawn at row 22 of
			// the previous page.
			int rows = 460 / Util.RowHeight;
			c.KeyPress(Keys.PageDown);
			Assert.Same(s.Items[rows], s.SelectedItem);
			Assert.Equal(0, Util.SelectedRow(b));
			c.KeyPress(Keys.Up);
			Assert.Equal(rows - 1, Util.SelectedRow(b));
			c.KeyPress(Keys.PageUp);
			Assert.Same(s.Items[0], s.SelectedItem);
			Assert.Equal(0, Util.SelectedRow(b));
		}

		[Fact]
		public void BrowseFolder_EnterInAnEmptyFolderSelectsNothing_AndBackReturns() {
			Util.Share(Util.NewFolder());
			TestController c = TestWindow(new Bitmap(720, 576));
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			// The empty folder has no items; Down and Enter there must not throw, and Back still
			// leads out.
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			c.KeyPress(Keys.Back);
			Assert.IsType<MainMenuScreen>(c.Current);
		}

		class SettingsController : TestController
		{
			/// <summary>
			/// GetSetting returns Device; Tested keeps the last argument passed to TestSetting.
			/// </summary>
			public MvpSettings Device = new MvpSettings(), Tested;
			public SettingsController(ScreenContext ctx) : base(ctx) {}
			public override MvpSettings GetSetting() { return Device; }
			public override void TestSetting(MvpSettings s) { Tested = s; }
		}

		[Fact]
		public void SettingsScreen_ShowsTheControllersSettings_LeftAndRightCycle() {
			Util.Share(Util.NewFolder());
			SettingsController c = new SettingsController(new ScreenContext(Graphics.FromImage(new Bitmap(720, 576)), 600, 480));
			c.Device.Mode = MvpSettings.TvMode.NTSC;
			// A new MvpSettings holds each enum's first value, so Aspect shows 4:3; Right wraps
			// NTSC to PAL, and Left wraps Output from RGB to the last value.
			c.KeyPress(Keys.Enter);
			IList rows = ((MenuScreen)c.Current).Items;
			Assert.Equal("TV Mode : NTSC", rows[0].ToString());
			Assert.Equal("Aspect : 4:3", rows[3].ToString());
			c.KeyPress(Keys.Right);
			Assert.Equal("TV Mode : PAL", rows[0].ToString());
			c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Left);
			Assert.Equal("Output : RGB/Composite", rows[1].ToString());
			// From the Output row, four Downs reach the Test row at index 5.
			for(int i = 0; i < 4; i++)
				c.KeyPress(Keys.Down);
			c.KeyPress(Keys.Enter);
			Assert.Equal(MvpSettings.TvOutput.RGB_Composite, c.Tested.Output);
			// Opening the screen again reads the controller's settings again.
			c.KeyPress(Keys.Back);
			c.Device = new MvpSettings();
			c.KeyPress(Keys.Enter);
			Assert.Equal("Output : RGB", ((MenuScreen)c.Current).Items[1].ToString());
		}

		[Fact]
		public void MvpInterface_ServesEachDevice_UntilTheWindowCloses() {
			Util.Share(Util.NewFolder("a.mpg"));
			MvpForm f = new MvpForm();
			f.Show();
			using(Device d = new Device()) {
				d.Expect("SCREEN");
				Assert.Equal(0, d.NextScreenRow());
				Assert.Equal("Starting Server...\nClient connected\n", f.Controls[0].Text);
				d.Keys("DOWN");
				Assert.Equal(1, d.NextScreenRow());
				d.Keys("ENTER");
				Assert.Equal(0, d.NextScreenRow());
				d.Keys("BACK");
				Assert.Equal(1, d.NextScreenRow());
				// The test expects closing the window to end the device's connection, which shows
				// up as end of stream.
				f.Close();
				Assert.Null(d.ReadLine());
			}
		}

		[Fact]
		public void PlayFile_SwitchesTheTvModeFirst_AndTranscodesWhatIsNotMpeg() {
			string ntsc = Util.NewFolder(), pal = Util.NewFolder();
			Util.Video(Path.Combine(ntsc, "n.mpg"), "mpeg2video", "30000/1001");
			Util.Video(Path.Combine(pal, "p.avi"), "mpeg4", "25");
			Util.Share(ntsc, pal);
			using(new TestSystem())
			using(Device d = new Device()) {
				// At 30000/1001 frames a second n.mpg is NTSC, so the TV mode is switched before
				// PLAY, and the MPEG-2 file plays as it is.
				d.Keys("DOWN", "ENTER", "ENTER");
				Assert.Equal("TEST Mode=NTSC Output=RGB FlickerCorrection=None Aspect=Ratio4x3", d.NextAction());
				Assert.Equal("PLAY " + Path.Combine(ntsc, "n.mpg"), d.NextAction());
				d.Keys("BACK", "DOWN", "ENTER", "ENTER");
				Assert.Equal("TEST Mode=PAL Output=RGB FlickerCorrection=None Aspect=Ratio4x3", d.NextAction());
				// Strips "PLAY ". The 25 fps MPEG-4 file must be played as a different, transcoded
				// file that ffprobe reports as MPEG-2 PAL.
				string played = d.NextAction().Substring(5);
				Assert.NotEqual(Path.Combine(pal, "p.avi"), played);
				Assert.Equal("MPEG2", MediaInfo.GetMediaInfo(played).VideoCodec);
				Assert.True(MediaInfo.GetMediaInfo(played).IsPAL());
			}
		}

		[Fact]
		public void MvpSettings_TestCancelGetAndSaveActOnTheDevice() {
			Util.Share(Util.NewFolder());
			using(new TestSystem())
			using(Device d = new Device()) {
				const string pal = "Mode=PAL Output=RGB FlickerCorrection=None Aspect=Ratio4x3";
				const string ntsc = "Mode=NTSC Output=RGB FlickerCorrection=None Aspect=Ratio4x3";
				// Settings..., TV Mode to NTSC, then Test, Cancel, Get and Test again.
				d.Keys("ENTER", "RIGHT", "DOWN", "DOWN", "DOWN", "DOWN", "DOWN", "ENTER");
				// The rows are TV Mode 0, then Save 4, Test 5, Cancel 6 and Get 7.
				Assert.Equal("TEST " + ntsc, d.NextAction());
				d.Keys("DOWN", "ENTER");
				// Nothing was saved yet, so Cancel restores the default PAL settings.
				Assert.Equal("CANCEL " + pal, d.NextAction());
				d.Keys("DOWN", "ENTER", "UP", "UP", "ENTER");
				// Get reads back the device's current PAL settings, and Test sends them.
				Assert.Equal("TEST " + pal, d.NextAction());
				d.Keys("UP", "UP", "UP", "UP", "UP", "RIGHT", "DOWN", "DOWN", "DOWN", "DOWN", "ENTER", "DOWN", "DOWN", "ENTER");
				Assert.Equal("SAVE " + ntsc, d.NextAction());
				// After Save, Cancel restores the newly saved NTSC settings.
				Assert.Equal("CANCEL " + ntsc, d.NextAction());
			}
		}

		[Fact]
		public void MvpSystem_ServesADeviceWithoutAWindow() {
			Util.Share(Util.NewFolder());
			using(new TestSystem())
			using(Device d = new Device()) {
				// The first screen drawn on connect highlights row 0.
				d.Expect("SCREEN");
				Assert.Equal(0, d.NextScreenRow());
				d.Keys("DOWN");
				Assert.Equal(1, d.NextScreenRow());
			}
		}
	}
}
