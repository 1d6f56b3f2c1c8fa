// Part of the small working replacement for the media library: transcoding runs ffmpeg.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MediaUtils
{
	public class Utility
	{
		/// <summary>
		/// Process ids of the encoders that are running, started by any Utility.
		/// </summary>
		private static List<int> s_encoders = new List<int>();

		/// <summary>
		/// The MPEG-2 file to write for inFile: the same TV standard, in the temp folder.
		/// </summary>
		public MediaInfo GenerateCorrectTranscode(MediaInfo inFile) {
			MediaInfo m = new MediaInfo();
			m.Filename = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(inFile.Filename) + ".mpg");
			m.VideoCodec = "MPEG2";
			m.FrameRate = inFile.IsPAL() ? 25 : 30000 / 1001.0;
			return m;
		}

		/// <summary>
		/// Writes outFile as an MPEG-2 program stream for a tv of the given aspect; returns when done.
		/// </summary>
		public void Transcode(MediaInfo inFile, MediaInfo outFile, string tv) {
			string size = outFile.IsPAL() ? "720x576" : "720x480";
			string rate = outFile.IsPAL() ? "25" : "30000/1001";
			Process p = Start("ffmpeg", "-nostdin -y -v error -i \"" + inFile.Filename + "\" -c:v mpeg2video -b:v 4M -s " + size + " -r " + rate
				+ " -aspect " + tv + " -c:a mp2 -ar 48000 -f dvd \"" + outFile.Filename + "\"", false);
			lock(s_encoders)
				s_encoders.Add(p.Id);
			p.WaitForExit();
			lock(s_encoders)
				s_encoders.Remove(p.Id);
		}

		public void KillRunningEncoders() {
			lock(s_encoders) {
				foreach(int id in s_encoders) {
					try {
						Process.GetProcessById(id).Kill();
					} catch(System.ArgumentException) {
					} catch(System.InvalidOperationException) {
					}
				}
			}
		}

		internal static string Run(string program, string arguments) {
			Process p = Start(program, arguments, true);
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}

		private static Process Start(string program, string arguments, bool readOutput) {
			ProcessStartInfo psi = new ProcessStartInfo(program, arguments);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = readOutput;
			return Process.Start(psi);
		}
	}
}
