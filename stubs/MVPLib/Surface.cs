// Part of the stand-in for the MVP device library: the device's screen is a bitmap, shown to the
// device as a PNG file when drawing ends.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace MVPLib.Screen
{
	/// <summary>
	/// Get/release pairs nest and share one Graphics; the outermost release writes the picture.
	/// </summary>
	public class Surface
	{
		private Bitmap m_bitmap;
		private Graphics m_graphics;
		private int m_depth;
		private string m_file;
		private Action<string> m_shown;

		internal Surface(int width, int height, string file, Action<string> shown) {
			m_bitmap = new Bitmap(width, height);
			m_file = file;
			m_shown = shown;
		}

		public Graphics GetGraphics() {
			if(m_depth++ == 0)
				m_graphics = Graphics.FromImage(m_bitmap);
			return m_graphics;
		}

		public void ReleaseGraphics() {
			if(--m_depth > 0)
				return;
			m_graphics.Dispose();
			m_graphics = null;
			m_bitmap.Save(m_file, ImageFormat.Png);
			m_shown(m_file);
		}
	}
}
