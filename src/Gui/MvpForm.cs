/*
 * Windows form that starts a media server when it is built, writes progress to a text box, and
 * gives each connecting client its own media controller. Stop halts the server only once, and it
 * runs from both the Closing handler and Dispose.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MVPLib;
using MVPLib.Server;
using MVPLib.Screen;

namespace MVPSystem.Gui
{
	/// <summary>
	/// Summary description for MvpForm.
	/// </summary>
	public class MvpForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox1;

		MediaController m_controller;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		MvpServer m_server = new MvpServer();

		public MvpForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			log("Starting Server...");
			// Subscribing before Start means a client that connects at once still gets a
			// controller.
			m_server.ClientConnected += new ClientConnectedDelegate(m_server_ClientConnected);
			m_server.Start();
		}

		void log(string s) {
			textBox1.Text += s + "\n";
		}

		protected void Stop() {
			m_controller = null;
			if(m_server != null) {
				m_server.Stop();
				// Cleared after stopping, so a second Stop from Dispose after Closing does
				// nothing.
				m_server = null;
			}
		}
		protected override void Dispose( bool disposing )
		{
			Stop();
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
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(292, 276);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			// 
			// MvpForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 276);
			this.Controls.Add(this.textBox1);
			this.Name = "MvpForm";
			this.Text = "MvpForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MvpForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		void m_server_ClientConnected(MvpClient cli, bool isReconnect) {
			log("Client connected");
			// A new connection replaces the controller held here.
			m_controller = new MvpMediaController(cli);
		}

		private void MvpForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Stop();
		}
	}
}
