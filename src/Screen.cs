using System.Windows.Forms;
using System.Drawing;

using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for Screen.
	/// </summary>
	public abstract class Screen
	{
		/// <summary>
		/// Every draw goes through this context, which supplies and releases the drawing surface.
		/// </summary>
		protected ScreenContext m_context;

		public Screen(ScreenContext ctx)
		{
			m_context = ctx;
		}
		/// <summary>
		/// Draw current screen
		/// </summary>
		public abstract void Draw();
		/// <summary>
		/// Key Press for the screen
		/// </summary>
		/// <param name="keyData">Key Pressed</param>
		/// <returns>True if Key was processed</returns>
		public abstract bool KeyPress(Keys keyData);
		/// <summary>
		/// Get current graphics for screen
		/// </summary>
		/// <returns></returns>
		public virtual Graphics GetGraphics() {
			return m_context.GetGraphics();
		}
		public virtual void ReleaseGraphics() {
			m_context.ReleaseGraphics();
		}
		/// <summary>
		/// By default this only redraws; subclasses that build their items when shown override it
		/// and call it last.
		/// </summary>
		public virtual void Show() {
			Draw();
		}
	}
}
