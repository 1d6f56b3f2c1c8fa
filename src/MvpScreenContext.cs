using System.Drawing;
using System.Windows.Forms;

using MVPLib;
using MVPLib.Server;
using MVPLib.Screen;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for ScreenContext.
	/// </summary>
	public class ScreenContext
	{
		public int Width; // Width of graphics
		public int Height;

		private Graphics m_graphics;

		/// <summary>
		/// Get graphics context 
		/// </summary>
		/// <returns></returns>
		public virtual Graphics GetGraphics() {
			return m_graphics;
		}
		/// <summary>
		/// Release (or close) graphics context
		/// </summary>
		public virtual void ReleaseGraphics() {
		}

		public ScreenContext(Graphics g, int w, int h)
		{
			m_graphics = g;
			Width = w; Height = h;
		}
		/// <summary>
		/// Leaves the graphics null, so it only suits subclasses that override GetGraphics.
		/// </summary>
		public ScreenContext(int w, int h)
		{
			Width = w; Height = h;
		}
		public ScreenContext(Control ctrl)
		{
			Width = ctrl.Width;
			Height = ctrl.Height;
			// Draws straight onto the control's window handle, outside its Paint event.
			m_graphics = Graphics.FromHwnd(ctrl.Handle);
		}
		public Font MenuFont {
			get {
				return m_font;
			}
		}
		/// <summary>
		/// One font is shared by every context, and its Height sets the rows per menu page.
		/// </summary>
		protected static Font m_font = new Font("Arial", 20f);
	}
	/// <summary>
	/// Sceen Context for the MVP
	/// </summary>
	public class MvpScreenContext : ScreenContext
	{
		MvpClient m_client;
		Surface m_surface;
		/// <summary>
		/// Set MVPClient to used Surface from client.Sceen;
		/// </summary>
		/// <param name="client"></param>
		public MvpScreenContext(MvpClient client, int w, int h) : base(w,h)
		{
			m_client = client;
			// The client's surface is read once here; each get/release pair brackets drawing on
			// it.
			m_surface = client.Screen;
		}
		public override Graphics GetGraphics()
		{
			return m_surface.GetGraphics();
		}
		public override void ReleaseGraphics() {
			m_surface.ReleaseGraphics();
		}
	}
}
