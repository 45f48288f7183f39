/*
 * Collects a name and description for a KML export, writes the recorded data through the shared
 * datamanager to a .kml file in the device's Personal folder, and reports the outcome. The
 * constructor localizes the heading, and OnPaintBackground draws a skin that matches the screen
 * shape. Export runs the write and closes the form only on success, while Cancel just closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using OpenNETCF;
using static GPSmeterPPC.GPSmeterPPC;

namespace GPSmeterPPC
{
	public class ExportGoogleKMLForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox name_textbox;
		private System.Windows.Forms.TextBox description_textbox;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;

		public ExportGoogleKMLForm()
		{
			InitializeComponent();
			this.label1.Text = LanguageManagerClass.GetText("Export");
			this.name_textbox.Focus();
		}

		#region SKIN
		/// <summary>
		/// Picks the skin by screen shape: equal width and height counts as square, wider as
		/// landscape, and anything else as portrait. The bitmap is disposed after drawing, so it is
		/// reloaded from the resource on every paint.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			Image bg=null;
			if(Screen.PrimaryScreen.Bounds.Width==Screen.PrimaryScreen.Bounds.Height) //square screen
				bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.export_ge_square.gif"));
			else
			if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height) //landscape screen
				bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.export_ge_landscape.gif"));
			else bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.export_ge.gif"));
			e.Graphics.DrawImage(bg,0,0);
			bg.Dispose();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.name_textbox = new System.Windows.Forms.TextBox();
			this.description_textbox = new System.Windows.Forms.TextBox();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Export";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Cancel";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// name_textbox
			// 
			this.name_textbox.Location = new System.Drawing.Point(11, 38);
			this.name_textbox.Size = new System.Drawing.Size(205, 21);
			// 
			// description_textbox
			// 
			this.description_textbox.Location = new System.Drawing.Point(11, 66);
			this.description_textbox.Multiline = true;
			this.description_textbox.Size = new System.Drawing.Size(218, 108);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "Google Earth|*.kml";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(69, 5);
			this.label1.Size = new System.Drawing.Size(144, 20);
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ExportGoogleKMLForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.description_textbox);
			this.Controls.Add(this.name_textbox);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";

		}
		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// An empty or blank name is replaced by one built from the current year, month, day,
			// hour, minute and second, joined with no separators or zero padding.
			if(this.name_textbox.Text.Trim().Length==0)
				this.name_textbox.Text="GPSmeter-"+DateTime.Now.Year+DateTime.Now.Month+DateTime.Now.Day+DateTime.Now.Hour+DateTime.Now.Minute+DateTime.Now.Second;
			string path = EnvironmentEx.GetFolderPath(EnvironmentEx.SpecialFolder.Personal)+"\\"+this.name_textbox.Text.Trim()+".kml";

			// On failure the form stays open, so the name or description can be changed and Export
			// pressed again.
			if(datamanager.ExportToKML(path,this.name_textbox.Text.Trim(),this.description_textbox.Text.Trim()))
			{
				MessageBox.Show(LanguageManagerClass.GetText("Export to")+" "+path+" "+LanguageManagerClass.GetText("successful")+"!",LanguageManagerClass.GetText("Successful"),MessageBoxButtons.OK,MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
				this.Close();
			}
			else MessageBox.Show(LanguageManagerClass.GetText("Export to")+" "+path+" "+LanguageManagerClass.GetText("failed")+"!",LanguageManagerClass.GetText("Error!"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
