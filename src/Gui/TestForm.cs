using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MediaUtils;
using MVPLib;
using MVPLib.Server;
using MVPLib.Screen;

namespace MVPSystem.Gui
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class TestForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;

		MediaController m_controller;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TestForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// 600x480 matches the size the MVP context uses and the area Refresh clears.
			panel1.Width = 600;
			panel1.Height = 480;

			// Created after the resize, because the context copies the panel's size once.
			ScreenContext ctx = new ScreenContext(panel1);

			m_controller = new MediaController(ctx);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(640, 432);
			this.panel1.TabIndex = 1;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(672, 480);
			this.Controls.Add(this.panel1);
			this.Name = "Form1";
			this.Text = "Form1";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion

		void button1_Click(object sender, System.EventArgs e)
		{
		}

		void button2_Click(object sender, System.EventArgs e)
		{
		}

		void m_server_ClientConnected(MvpClient cli, bool isReconnect) {
		}

		void button3_Click(object sender, System.EventArgs e)
		{
		}

		void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// 0x100 and 0x104 are WM_KEYDOWN and WM_SYSKEYDOWN.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// If the key is a keydown or syskeydown event, pass to key hander
			if(msg.Msg == 0x100 || msg.Msg == 0x104)
				m_controller.KeyPress(keyData);
			// Keys still go on to the base handler, so normal form processing runs after the
			// controller has seen them.
			return base.ProcessCmdKey (ref msg, keyData);
		}

		void Form1_Load(object sender, System.EventArgs e)
		{
		}

		void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
	}
}
