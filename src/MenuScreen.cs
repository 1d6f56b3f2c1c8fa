/*
 * Base for scrolling text menus. It draws one page of items starting at m_topItem with the
 * selected item highlighted, and moves the selection with the arrow and page keys. On Enter it
 * hands the chosen item to OnSelected, which raises MenuItemSelected unless a subclass overrides
 * it. Subclasses supply the list through Items and can change each row's text with ItemText.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using MVPLib;
using MVPLib.Server;

namespace MVPSystem
{
	/// <summary>
	/// Summary description for Screen.
	/// </summary>
	public abstract class MenuScreen : Screen
	{
		public abstract IList Items {
			get;
			set;
		}
		protected int m_selectedItem = 0;
		protected int m_topItem = 0;
		/// <summary>
		/// Reads the selected index without a check, so it suits only a list that is not empty.
		/// </summary>
		public object SelectedItem {
			get {
				return Items[m_selectedItem];
			}
		}
		public MenuScreen(ScreenContext ctx) : base(ctx)
		{
		}
		public override void Draw()
		{
			Graphics gr = GetGraphics(); 
			
			try {
				gr.FillRectangle(Brushes.Black,0,0,m_context.Width, m_context.Height);
				gr.DrawRectangle(Pens.Gray,50,10,590,470);

				// Number of rows that fit in 460 pixels; a font 30 pixels high gives 15 rows,
				// drawn at y = 11, 41, 71 and so on.
				int maxItems = 460 / m_context.MenuFont.Height;
				int j = m_topItem;
				for(int i=0;j<Items.Count && i<maxItems; j++,i++) {
					int x = 51;
					int y = 11+i*m_context.MenuFont.Height;
					if(j == m_selectedItem)
						gr.FillRectangle(Brushes.DarkRed,x,y,540, m_context.MenuFont.Height);
					gr.DrawString(ItemText(j),m_context.MenuFont,Brushes.White,x,y);
				}
			} finally {
				ReleaseGraphics();
			}
		}
		protected virtual string ItemText(int idx) {
			return Items[idx].ToString();
		}
		public void Refresh() {
			Graphics gr = GetGraphics();
			
			try {
				gr.FillRectangle(Brushes.Black, 0, 0, 600, 480);
				Draw();
			} finally {
				ReleaseGraphics();
			}
		}
		
		protected void Up(int count) {
			int maxItems = 460 / m_context.MenuFont.Height;
			m_selectedItem -= count;
			if(m_selectedItem < 0)
				m_selectedItem = 0;
			// The top moves back a whole page at a time: with 15 rows, moving the selection from
			// 15 to 14 sets the top from 15 to 0.
			while(m_selectedItem < m_topItem)
				m_topItem -= maxItems;
				
			Refresh();
		}
		
		protected void Down(int count) {
			int maxItems = 460 / m_context.MenuFont.Height;
			m_selectedItem += count;
			if(m_selectedItem >= Items.Count)
				m_selectedItem = Items.Count-1;
			// Paging forward works the same way: with 15 rows, selecting 15 while the top is 0
			// moves the top to 15.
			while(m_selectedItem - m_topItem >= maxItems)
				m_topItem += maxItems;

			Refresh();
		}
		
		public override bool KeyPress(Keys keyData)
		{
			int maxItems = 460 / m_context.MenuFont.Height;
			if(keyData == Keys.Down) {
				Down(1);
				return true;
			} else if(keyData == Keys.PageDown) {
				Down(maxItems);
				return true;
			} else if(keyData == Keys.Up) {
				Up(1);
				return true;
			} else 	if(keyData == Keys.PageUp) {
				Up(maxItems);
				return true;
			} else if(keyData == Keys.Enter) {
				// An empty list, as in a folder with nothing to show, selects nothing.
				if(Items.Count > 0)
					OnSelected(Items[m_selectedItem]);
				return true;
			} else {
				// Unhandled keys return false so the caller can act on them, as the controller
				// does with Back.
				return false;
			}
		}

		protected virtual void OnSelected(object o) {
			if(MenuItemSelected != null)
				MenuItemSelected(o);
		}

		public event MenuItemSelectedDelegate MenuItemSelected;
	}
}
