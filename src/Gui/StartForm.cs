using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;

namespace MVPSystem.Gui
{
	/// <summary>
	/// Summary description for StartForm.
	/// </summary>
	public class StartForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public StartForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Settings are loaded before any button can open a screen, because the main menu reads
			// the shared directories and file filters.
			LoadSettings();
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
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(8, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(176, 40);
			this.button1.TabIndex = 0;
			this.button1.Text = "Run MVP interface";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(8, 56);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(176, 40);
			this.button2.TabIndex = 1;
			this.button2.Text = "Run Test Interface";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2});
			this.menuItem1.Text = "&Settings";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "&Save Settings";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// StartForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(200, 108);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Menu = this.mainMenu1;
			this.Name = "StartForm";
			this.Text = "StartForm";
			this.ResumeLayout(false);
		}
		#endregion

		void button2_Click(object sender, System.EventArgs e)
		{
			TestForm tf = new TestForm();
			tf.ShowDialog();
		}

		void button1_Click(object sender, System.EventArgs e)
		{
			MvpForm f = new MvpForm();
			// Modal, so the server runs until this dialog closes and is stopped on closing.
			f.ShowDialog();
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new StartForm());
		}

		protected void LoadSettings() {
			// The relative path is resolved against the working directory. With a null resolver,
			// no external resources are fetched while reading.
			XmlReader r = new XmlTextReader("mvpsystem.config.xml") { XmlResolver = null };
			Settings.Load(r);
			r.Close();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Overwrites the same relative file that LoadSettings reads at startup.
			// Closed even when Save throws, so the file is not left open.
			using(XmlWriter w = new XmlTextWriter("mvpsystem.config.xml",Encoding.UTF8))
				Settings.Instance.Save(w);
		}
	}
}
