using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using OpenNETCF.Windows.Forms; 

namespace GPSmeterPPC
{
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label infotext_label;
		private System.Windows.Forms.Label product_label;
		private System.Windows.Forms.Label allrights_label;
		private System.Windows.Forms.Label reg_label;
		private System.Windows.Forms.Label version_label;
		private System.Windows.Forms.Label copyright_label;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label PL_label;
		private OpenNETCF.Windows.Forms.ButtonEx dorsavia_button;
		

		
		//  LocalizeForm  *****************************************
		private void LocalizeForm()
		{
			// A registered copy gets the translated "Registered for" text with the owner name on a
			// second line, in green; any other state gets the restricted notice in red.
			if (ConfigManagerClass.IsRegistered)
			{
				reg_label.Text = LanguageManagerClass.GetText("Registered for") + "\n" + ConfigManagerClass.ownername;
				reg_label.ForeColor = Color.Green;
			}
			else 
			{
				reg_label.Text = LanguageManagerClass.GetText("restricted version"); 
				reg_label.ForeColor = Color.Red;
			}
			// CompareTo returns 0 only when lang equals "PL", so just that language gets the fixed
			// link and all others ask LanguageManagerClass for their site.
			if (ConfigManagerClass.lang.CompareTo("PL") == 0)
				PL_label.Text = "http://partnerstore.example";
			else
				PL_label.Text = LanguageManagerClass.GetWebsite();

			copyright_label.Text = "Copyright 2006 DorsaVia\nMax Mustermann";
			allrights_label.Text = LanguageManagerClass.GetText("All rights reserved.");
			version_label.Text = ConfigManagerClass.version_long;
			infotext_label.Text = LanguageManagerClass.GetText("For submitting bugs, questions or suggestions please use our supportcenter at <WEBSITE>.");
		}

		

		public AboutForm()
		{
			// InitializeComponent has to run first, because LocalizeForm writes to labels that
			// stay null until it creates them.
			InitializeComponent();
			LocalizeForm();
		}


		// OnPaintBackground  *****************************************
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Image backgroundimage = null;
			// A square screen takes the portrait picture, like a taller one; for example 240x320
			// gives about.gif and 320x240 gives about_landscape.gif.
			if ((Screen.PrimaryScreen.Bounds.Width == Screen.PrimaryScreen.Bounds.Height) )
				backgroundimage	= new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GPSmeterPPC._graphics.about.gif")); 
			else if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height) 
				backgroundimage	= new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GPSmeterPPC._graphics.about_landscape.gif")); 
			else 
				backgroundimage	= new Bitmap(this.GetType().Assembly.GetManifestResourceStream("GPSmeterPPC._graphics.about.gif")); 
			
			// Filling with BackColor first makes any area the unscaled picture doesn't reach show
			// the form color rather than stale pixels.
			using (SolidBrush fill = new SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(fill, 0, 0, this.Width, this.Height);
			e.Graphics.DrawImage(backgroundimage, 0, 0);
			// The bitmap is loaded from the assembly on every paint and released right after
			// drawing.
			backgroundimage.Dispose();
		}


		/// <summary>
		/// Only widths change from Portrait: infotext_label grows to 320 and starts at x 0, and
		/// panel1 with its labels grows to about 257; all other positions match.
		/// </summary>
		private void Landscape()
		{
			infotext_label.Location = new System.Drawing.Point(0, 163);
			infotext_label.Size = new System.Drawing.Size(320, 51);
			product_label.Location = new System.Drawing.Point(0, 2);
			product_label.Size = new System.Drawing.Size(254, 20);
			allrights_label.Location = new System.Drawing.Point(33, 138);
			allrights_label.Size = new System.Drawing.Size(256, 16);
			reg_label.Location = new System.Drawing.Point(0, 0);
			reg_label.Size = new System.Drawing.Size(257, 29);
			version_label.Location = new System.Drawing.Point(0, 22);
			version_label.Size = new System.Drawing.Size(254, 20);
			copyright_label.Location = new System.Drawing.Point(33, 110);
			copyright_label.Size = new System.Drawing.Size(256, 28);
			panel1.Location = new System.Drawing.Point(32, 39);
			panel1.Size = new System.Drawing.Size(257, 39);
			panel2.Location = new System.Drawing.Point(32, 79);
			panel2.Size = new System.Drawing.Size(177, 29);
			PL_label.Location = new System.Drawing.Point(5, 234);
			PL_label.Size = new System.Drawing.Size(231, 29);
			dorsavia_button.Location = new System.Drawing.Point(4, 4);
			dorsavia_button.Size = new System.Drawing.Size(20, 20);
		}

		/// <summary>
		/// These values match the designer layout except PL_label, which moves to (5, 234) and
		/// grows to 231x29.
		/// </summary>
		private void Portrait()
		{
			dorsavia_button.Location = new System.Drawing.Point(4, 4);
			dorsavia_button.Size = new System.Drawing.Size(20, 20);
			infotext_label.Location = new System.Drawing.Point(5, 163);
			infotext_label.Size = new System.Drawing.Size(231, 56);
			product_label.Location = new System.Drawing.Point(0, 2);
			product_label.Size = new System.Drawing.Size(177, 20);
			allrights_label.Location = new System.Drawing.Point(33, 138);
			allrights_label.Size = new System.Drawing.Size(180, 16);
			reg_label.Location = new System.Drawing.Point(0, 0);
			reg_label.Size = new System.Drawing.Size(177, 29);
			version_label.Location = new System.Drawing.Point(0, 22);
			version_label.Size = new System.Drawing.Size(177, 20);
			copyright_label.Location = new System.Drawing.Point(33, 110);
			copyright_label.Size = new System.Drawing.Size(179, 28);
			panel1.Location = new System.Drawing.Point(32, 39);
			panel1.Size = new System.Drawing.Size(177, 39);
			panel2.Location = new System.Drawing.Point(32, 79);
			panel2.Size = new System.Drawing.Size(177, 29);
			PL_label.Location = new System.Drawing.Point(5, 234);
			PL_label.Size = new System.Drawing.Size(231, 29);
		}

		/// <summary>
		/// Most designer texts are replaced by LocalizeForm, but product_label keeps "GPSmeter" and
		/// the form title stays as set here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm)); 
			this.infotext_label = new System.Windows.Forms.Label();
			this.product_label = new System.Windows.Forms.Label();
			this.allrights_label = new System.Windows.Forms.Label();
			this.reg_label = new System.Windows.Forms.Label();
			this.version_label = new System.Windows.Forms.Label();
			this.copyright_label = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.PL_label = new System.Windows.Forms.Label();
			this.dorsavia_button = new OpenNETCF.Windows.Forms.ButtonEx();
			// 
			// infotext_label
			// 
			this.infotext_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.infotext_label.Location = new System.Drawing.Point(5, 163);
			this.infotext_label.Size = new System.Drawing.Size(231, 56);
			this.infotext_label.Text = "Fehler, Probleme, Anregungen oder Vorschläge können Sie uns bequem über unsere Webseiten auf www.DorsaVia.example zusenden.";
			this.infotext_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// product_label
			// 
			this.product_label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.product_label.Location = new System.Drawing.Point(0, 2);
			this.product_label.Size = new System.Drawing.Size(177, 20);
			this.product_label.Text = "GPSmeter";
			this.product_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// allrights_label
			// 
			this.allrights_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
			this.allrights_label.Location = new System.Drawing.Point(33, 138);
			this.allrights_label.Size = new System.Drawing.Size(180, 16);
			this.allrights_label.Text = "Alle Rechte vorbehalten.";
			this.allrights_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// reg_label
			// 
			this.reg_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.reg_label.Location = new System.Drawing.Point(0, 0);
			this.reg_label.Size = new System.Drawing.Size(177, 29);
			this.reg_label.Text = "Registriert für";
			this.reg_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// version_label
			// 
			this.version_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.version_label.Location = new System.Drawing.Point(0, 22);
			this.version_label.Size = new System.Drawing.Size(177, 20);
			this.version_label.Text = "Version 2006 (4.0) [PL]";
			this.version_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// copyright_label
			// 
			this.copyright_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.copyright_label.Location = new System.Drawing.Point(33, 110);
			this.copyright_label.Size = new System.Drawing.Size(179, 28);
			this.copyright_label.Text = "Copyright 2005";
			this.copyright_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.product_label);
			this.panel1.Controls.Add(this.version_label);
			this.panel1.Location = new System.Drawing.Point(32, 39);
			this.panel1.Size = new System.Drawing.Size(177, 39);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.White;
			this.panel2.Controls.Add(this.reg_label);
			this.panel2.Location = new System.Drawing.Point(32, 79);
			this.panel2.Size = new System.Drawing.Size(177, 29);
			// 
			// PL_label
			// 
			this.PL_label.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.PL_label.Location = new System.Drawing.Point(15, 246);
			this.PL_label.Size = new System.Drawing.Size(100, 20);
			this.PL_label.Text = "label1";
			this.PL_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dorsavia_button
			// 
			this.dorsavia_button.AutoSize = false;
			this.dorsavia_button.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dorsavia_button.BackgroundImage")));
			this.dorsavia_button.Location = new System.Drawing.Point(4, 4);
			this.dorsavia_button.Size = new System.Drawing.Size(20, 20);
			this.dorsavia_button.Tag = null;
			this.dorsavia_button.Click += new System.EventHandler(this.dorsavia_button_Click);
			// 
			// AboutForm
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(225)), ((System.Byte)(225)));
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.PL_label);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.allrights_label);
			this.Controls.Add(this.copyright_label);
			this.Controls.Add(this.dorsavia_button);
			this.Controls.Add(this.infotext_label);
			this.Text = "GPSmeter";
			this.Resize += new System.EventHandler(this.AboutForm_Resize);
		}


		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void dorsavia_button_Click(object sender, System.EventArgs e)
		{
			// The logo button passes its click straight to ConfigManagerClass.
			ConfigManagerClass.ShowDorsaViaInfo();
		}

		/// <summary>
		/// The test uses screen bounds, not the form size, and a square screen gets Portrait; until
		/// the first Resize the designer positions apply.
		/// </summary>
		private void AboutForm_Resize(object sender, System.EventArgs e)
		{
			if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
				Landscape();
			else
				Portrait();
		}

		
	}
}
