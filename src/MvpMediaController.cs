/*
 * Media controller for one connected client. Screens are drawn to the client's surface through a
 * 600 by 480 context, and handset keys are turned into Windows key codes and fed to KeyPress.
 * Playing and settings calls go to the client. Files not in MPEG-1 or MPEG-2 are transcoded first,
 * and the client's TV mode is switched to match the file before playback.
 */
using System.Windows.Forms;
using MVPLib;
using MVPLib.Server;
using MediaUtils;
using System.IO;

namespace MVPSystem
{
	/// <summary>
	/// Media Controller for connected MVPClients
	/// </summary>
	public class MvpMediaController : MediaController
	{
		private MvpClient m_client;

		public MvpMediaController(MvpClient client) : base(new MvpScreenContext(client, 600, 480))
		{
			m_client = client;
			client.KeyPressed += new MvpKeyPressDelegate(client_KeyPressed);
		}

		public override void PlayFile(FileInfo f) {
			MediaInfo mInfo = MediaInfo.GetMediaInfo(f.FullName);
			MvpSettings s;
			string newFileName = f.FullName;
			bool reQ;

			// Only the codec names MPEG2 and MPEG1 are played as they are; any other codec goes
			// through Transcode, which waits before returning the output name.
			if (mInfo.VideoCodec != "MPEG2" && mInfo.VideoCodec != "MPEG1")
				newFileName = Transcode(mInfo);
			//check we're in the correct tv mode standard
			s = GetSetting();
			reQ = false;
			// A PAL file on an NTSC setting switches the mode to PAL; on any other mode, a non-PAL
			// file switches it to NTSC. The changed settings are sent with TestSetting before the
			// file plays.
			if (s.Mode == MvpSettings.TvMode.NTSC)
			{
				if (mInfo.IsPAL())
				{
					s.Mode = MvpSettings.TvMode.PAL;
					reQ = true;
				}
			}
			else if (!mInfo.IsPAL())
			{
				s.Mode = MvpSettings.TvMode.NTSC;
				reQ = true;
			}
			if (reQ)
				TestSetting(s);
			m_client.PlayFile(newFileName);
		}

		public override void SaveSetting(MvpSettings s) {
			m_client.SaveSetting(s);
		}
		public override void TestSetting(MvpSettings s) {
			m_client.TestSetting(s);
		}
		public override void CancelTest(MvpSettings s) {
			m_client.CancelTest(s);
		}

		public override MvpSettings GetSetting() {
			return m_client.GetSetting();
		}

		private void client_KeyPressed(HandsetKey key) {
			// Keys are handled one at a time for this controller; keys not listed below are
			// ignored.
			lock(this) {
				switch(key) {
					
					/* Number keys */
					case HandsetKey.KEY_0:
						KeyPress(Keys.D0);
						break;
					case HandsetKey.KEY_1:
						KeyPress(Keys.D1);
						break;
					case HandsetKey.KEY_2:
						KeyPress(Keys.D2);
						break;
					case HandsetKey.KEY_3:
						KeyPress(Keys.D3);
						break;
					case HandsetKey.KEY_4:
						KeyPress(Keys.D4);
						break;
					case HandsetKey.KEY_5:
						KeyPress(Keys.D5);
						break;
					case HandsetKey.KEY_6:
						KeyPress(Keys.D6);
						break;
					case HandsetKey.KEY_7:
						KeyPress(Keys.D7);
						break;
					case HandsetKey.KEY_8:
						KeyPress(Keys.D8);
						break;
					case HandsetKey.KEY_9:
						KeyPress(Keys.D9);
						break;
					
			    	/* Navigation Keys */ 
					case HandsetKey.BACK:
						KeyPress(Keys.Back);
						break;
					case HandsetKey.RED:
						KeyPress(Keys.F1);
						break;
					case HandsetKey.BLUE:
						KeyPress(Keys.F4);
						break;
					case HandsetKey.GREEN:
						KeyPress(Keys.F2);
						break;
					case HandsetKey.YELLOW:
						KeyPress(Keys.F3);
						break;
					case HandsetKey.DOWN:
						KeyPress(Keys.Down);
						break;
					case HandsetKey.UP:
						KeyPress(Keys.Up);
						break;
					case HandsetKey.ENTER:
						KeyPress(Keys.Enter);
						break;
					case HandsetKey.LEFT:
						KeyPress(Keys.Left);
						break;
					case HandsetKey.RIGHT:
						KeyPress(Keys.Right);
						break;
				}
			}
		}
	}
}
