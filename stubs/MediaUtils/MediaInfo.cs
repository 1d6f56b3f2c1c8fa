// A small working replacement for the media library (MediaUtils): files are probed with ffprobe
// and transcoded with ffmpeg, both from the system's packages.
using System;
using System.Globalization;

namespace MediaUtils
{
	/// <summary>
	/// What ffprobe tells of a file's first video stream.
	/// </summary>
	public class MediaInfo
	{
		/// <summary>
		/// The display that Transcode targets, as ffmpeg's -aspect takes it.
		/// </summary>
		public static readonly string WideScreenTV = "16:9";

		public string Filename;
		/// <summary>
		/// "MPEG1", "MPEG2", or another codec under its upper-cased ffprobe name; empty without video.
		/// </summary>
		public string VideoCodec = "";
		internal double FrameRate;

		/// <summary>
		/// 25 and 50 frames a second are PAL; other rates are taken as NTSC.
		/// </summary>
		public bool IsPAL() {
			double fps = Math.Round(FrameRate);
			return fps == 25 || fps == 50;
		}

		public static MediaInfo GetMediaInfo(string path) {
			MediaInfo m = new MediaInfo();
			m.Filename = path;
			string output = Utility.Run("ffprobe", "-v error -select_streams v:0 -show_entries stream=codec_name,r_frame_rate -of default=noprint_wrappers=1 \"" + path + "\"");
			foreach(string line in output.Split('\n')) {
				string[] kv = line.Trim().Split('=');
				if(kv.Length != 2)
					continue;
				if(kv[0] == "codec_name")
					m.VideoCodec = kv[1] == "mpeg1video" ? "MPEG1" : kv[1] == "mpeg2video" ? "MPEG2" : kv[1].ToUpperInvariant();
				else if(kv[0] == "r_frame_rate") {
					string[] nd = kv[1].Split('/');
					double d = nd.Length == 2 ? double.Parse(nd[1], CultureInfo.InvariantCulture) : 1;
					if(d != 0)
						m.FrameRate = double.Parse(nd[0], CultureInfo.InvariantCulture) / d;
				}
			}
			return m;
		}
	}
}
