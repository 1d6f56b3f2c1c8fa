/*
 * Drives the menu screens by keeping the current screen and a stack of earlier ones. It passes
 * keys to the current screen and reacts to that screen's selection events by opening submenus,
 * running settings commands or playing files. Device work such as playing and settings goes
 * through virtual methods that do nothing in this class, so subclasses supply it. Transcode starts
 * an encode on a worker thread, which reads the in and out fields set just before the thread
 * starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using MediaUtils;
using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for MediaController.
	/// </summary>
	public class MediaController
	{
		Screen m_screen=null;
		Stack m_screens = new Stack();

		ScreenContext m_context;

		private MediaInfo m_inFile;
		private MediaInfo m_outFile;
		
		protected Screen CurrentScreen {
			get {
				return m_screen;
			}
			set {
				// Moving the handler from the old screen to the new one means only the screen on
				// show reports selections.
				if(m_screen != null && m_screen is MenuScreen)
					(m_screen as MenuScreen).MenuItemSelected -= new MenuItemSelectedDelegate(s_MenuItemSelected);
				m_screen = value;
				if(m_screen is MenuScreen)
					(m_screen as MenuScreen).MenuItemSelected += new MenuItemSelectedDelegate(s_MenuItemSelected);
			}
		}

		public MediaController(ScreenContext ctx)
		{
			m_context = ctx;
			CurrentScreen = new MainMenuScreen(ctx);
			CurrentScreen.Show();
		}

		public void KeyPress(Keys keyData) {
			// The screen gets the key first; only a Back that it leaves unhandled returns to the
			// stacked screen.
			if(!CurrentScreen.KeyPress(keyData)) {
				// Pop previous screen if we get a back
				if(keyData == Keys.Back && m_screens.Count > 0) {
					CurrentScreen = (MenuScreen)m_screens.Pop();
					CurrentScreen.Show();
				}
			}
		}

		private void s_MenuItemSelected(object o) {
			if(o is MenuItem) {
				MenuItem n = (MenuItem)o;
				if(n.Data is MenuScreen) {
					m_screens.Push(CurrentScreen);
					CurrentScreen = (MenuScreen)n.Data;
					// Settings are fetched before Show because the settings screen builds its
					// items from them.
					if(Commands.Command_Settings.Equals(n.Command)) {
						SettingsMenuScreen sett = (SettingsMenuScreen)CurrentScreen;
						sett.Settings = GetSetting();
					}
					CurrentScreen.Show();
				} else if(Commands.Command_SaveSettings.Equals(n.Command)) {
					SaveSetting((MvpSettings)n.Data);
				} else if(Commands.Command_TestSettings.Equals(n.Command)) {
					TestSetting((MvpSettings)n.Data);
				} else if(Commands.Command_CancelSettings.Equals(n.Command)) {
					CancelTest((MvpSettings)n.Data);
				} else if(Commands.Command_GetSettings.Equals(n.Command)) {
					// Read again and shown again, as when the screen opens.
					SettingsMenuScreen sett = (SettingsMenuScreen)CurrentScreen;
					sett.Settings = GetSetting();
					CurrentScreen.Show();
				}
			} else if(o is FileInfo) {		// Play file
				FileInfo f = (FileInfo)o;
				PlayFile(f);
			} else if(o is MvpSettings) {
				MvpSettings s = (MvpSettings)o;
				TestSetting(s);
			}
		}
		protected string Transcode(MediaInfo mInfo) {
			Utility u = new Utility();
			
			// Kept in fields because DoTranscode, which runs on the new thread, reads them.
			m_inFile = mInfo;
			m_outFile = u.GenerateCorrectTranscode(mInfo);
			string prev = PreviouslyCompletedTranscode(m_inFile,m_outFile);
			if(prev != null)
				return prev;
			u.KillRunningEncoders();
			Thread t = new Thread(new ThreadStart(DoTranscode));
			t.Start();
			// Wait for 10 seconds for it to transcode
			Thread.Sleep(10000);
			// The output name is returned after the wait, and the encoding thread may still be
			// running at that point.
			return m_outFile.Filename;
		}

		protected string PreviouslyCompletedTranscode(MediaInfo inFile, MediaInfo outFile) {
			return null;
		}
		
		protected void DoTranscode() {
			Utility u = new Utility();
			u.Transcode(m_inFile,m_outFile,MediaInfo.WideScreenTV);
		}

		public virtual void PlayFile(FileInfo f) {}
		public virtual void SaveSetting(MvpSettings s) {}
		public virtual void TestSetting(MvpSettings s) {}
		public virtual void CancelTest(MvpSettings s) {}
		public virtual MvpSettings GetSetting() { return new MvpSettings(); }
	}
}
