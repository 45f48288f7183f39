using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Imaging;

namespace GPSmeterPPC
{
	/// <summary>
	/// Borderless full-screen startup screen that draws an embedded image centered and shows
	/// progress text through SetInfotext.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label version_label;
		private System.Windows.Forms.Label info_label;
		
		public SplashForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			this.Text = "";
			
			MaximizeBox = false;
			MinimizeBox = false;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;
			Menu = null;
			
			version_label.Text = ConfigManagerClass.version_long;
		}
		
		/// <summary>
		/// The image is loaded again from the embedded resource on every paint. Labels are placed
		/// relative to the image's top-left corner, which sits 15 px above true center.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.splash.gif");
			Image img = new Bitmap(str);
			// The whole form is filled first, since OnPaintBackground leaves it unpainted.
			e.Graphics.Clear(BackColor);
			
			version_label.Location = new Point(Screen.PrimaryScreen.Bounds.Width/2-img.Width/2+62, Screen.PrimaryScreen.Bounds.Height/2-img.Height/2-14);
			// For a 240x320 screen and a 200x180 image: image at (20, 55), version label at (82,
			// 56), info label at (27, 229).
			info_label.Location = new Point(Screen.PrimaryScreen.Bounds.Width/2-img.Width/2+7, Screen.PrimaryScreen.Bounds.Height/2-img.Height/2-15+174);
			
			ImageAttributes imgatt = new ImageAttributes();
			// Pure red pixels are skipped when drawing, so the form background shows through them.
			imgatt.SetColorKey(Color.FromArgb(255,0,0), Color.FromArgb(255,0,0));
			e.Graphics.DrawImage(img,
			                   new Rectangle(Screen.PrimaryScreen.Bounds.Width/2-img.Width/2, Screen.PrimaryScreen.Bounds.Height/2-img.Height/2-15, img.Width, img.Height),
			                   0, 0,
			                   img.Width, img.Height,
			                   GraphicsUnit.Pixel,
			                   imgatt);
			imgatt.Dispose();
			img.Dispose();
			str.Close();
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// don'T call base-method to prevent flickering!
		}
		
		public void SetInfotext(string newtext) {
			info_label.Text = newtext;
			// Repaints synchronously so the new text appears even while the caller keeps the UI
			// thread busy; under Mono the labels paint only when their messages are handled.
			Refresh();
			Application.DoEvents();
		}
		
		#region Windows-Forms-Designer-Generated-Code
		
		/// <summary>This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.</summary>
		private void InitializeComponent() {
			this.version_label = new System.Windows.Forms.Label();
			this.info_label = new System.Windows.Forms.Label();
			// 
			// version_label
			// 
			this.version_label.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.version_label.Location = new System.Drawing.Point(72, 40);
			this.version_label.Size = new System.Drawing.Size(81, 13);
			this.version_label.Text = "Version 3.1";
			this.version_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// info_label
			// 
			this.info_label.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.info_label.Location = new System.Drawing.Point(24, 168);
			this.info_label.Size = new System.Drawing.Size(187, 16);
			this.info_label.Text = "Daten werden geladen...";
			this.info_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// SplashForm
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(175)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.ControlBox = false;
			this.Controls.Add(this.info_label);
			this.Controls.Add(this.version_label);
			this.MaximizeBox = false;
			this.Text = "Splash";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.SplashForm_Load);
		}
		#endregion
		
		void SplashForm_Load(object sender, System.EventArgs e)
		{
			this.Text = "";
			
			MaximizeBox = false;
			MinimizeBox = false;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;
			Menu = null;
		}
		
		
		
		
		
	}
}
