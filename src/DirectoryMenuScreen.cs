/*
 * Lists a folder's subfolders and then its files as menu items, starting from a base folder, and
 * lets the user step into subfolders and back out. Entering a folder pushes the current one on a
 * stack, and Back or the "[..]" entry pops it. Files pass an optional lower-case extension filter,
 * and a chosen file goes to the base class, which raises the selection event.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for MenuScreen.
	/// </summary>
	public class DirectoryMenuScreen : MenuScreen
	{
		private DirectoryInfo m_baseDirectory;
		private DirectoryInfo m_currentDirectory;
		/// <summary>
		/// Folders left on the way down; the top entry is the parent of the folder on show.
		/// </summary>
		private Stack m_dirStack = new Stack();
		private IList m_items=null;
		private IList m_extensions=null;

		public override IList Items {
			get {
				return m_items;
			}
			set {
				m_items = value;
			}
		}
		
		public DirectoryMenuScreen(ScreenContext ctx, string basePath, IList extensions) : base(ctx)
		{
			m_extensions = extensions;
			m_baseDirectory = new DirectoryInfo(basePath);
			Update(m_baseDirectory);
		}

		public DirectoryMenuScreen(ScreenContext ctx, string basePath) : base(ctx)
		{
			m_baseDirectory = new DirectoryInfo(basePath);
			Update(m_baseDirectory);
		}

		public override bool KeyPress(Keys keyData)
		{
			if(keyData == Keys.Back && m_dirStack.Count > 0) {
				Update(m_dirStack.Pop() as DirectoryInfo);
				return true;
			} else
				return base.KeyPress (keyData);
		}
		protected void Update(DirectoryInfo di) {
			m_selectedItem = 0;
			m_topItem = 0;
			Items = new ArrayList();
			m_currentDirectory = di;
			// The base folder gets no "[..]" entry, so the user cannot climb above it.
			if(!di.Equals(m_baseDirectory))
				Items.Add("[..]");
			foreach(DirectoryInfo d in di.GetDirectories()) {
				Items.Add(d);
			}
			foreach(FileInfo f in di.GetFiles()) {
				// Extension includes the dot, so the list must hold entries such as ".mpg"; a null
				// list lets every file through.
				if(m_extensions == null || m_extensions.Contains(f.Extension.ToLower()))
					Items.Add(f);
			}
			Refresh();
		}

		protected override void OnSelected(object o) {
			
			if(o is DirectoryInfo) {
				m_dirStack.Push(m_currentDirectory);
				Update(o as DirectoryInfo);
			} else if(o.ToString() == "[..]")
				Update(m_dirStack.Pop() as DirectoryInfo);
			else
				base.OnSelected (o);
		}
		protected override string  ItemText(int idx)
		{
			object o = Items[idx];
			if(o is DirectoryInfo)
				return "[" + o.ToString() + "]";
			else
				return base.ItemText (idx);
		}

	}
}
