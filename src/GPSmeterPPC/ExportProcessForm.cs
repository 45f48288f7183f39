/*
 * Shows a progress window during an export. The caller passes the name of an embedded logo, then
 * drives the bar through the range properties and SetProgressValue, and the status line through
 * SetStatusText. SetStatusText calls Update, so the new text is painted at once rather than on a
 * later paint cycle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using OpenNETCF.IO.Serial;
using System.Resources;

namespace GPSmeterPPC
{
	public class ExportProcessForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox logo_box;
		private System.Windows.Forms.Label label1;

		public ExportProcessForm(string logoname)
		{
			InitializeComponent();
			// logoname is appended to the resource prefix, so it must match an embedded resource
			// name under that prefix.
			this.logo_box.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics._exportlogos."+logoname));
			this.label2.Text = LanguageManagerClass.GetText("Export in progress...");
			this.Refresh();
		}




		#region SKIN
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			Image bg=null;

			if(Screen.PrimaryScreen.Bounds.Width==Screen.PrimaryScreen.Bounds.Height) //square screen
				bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.standard_square.gif"));
			else
				if(Screen.PrimaryScreen.Bounds.Width>Screen.PrimaryScreen.Bounds.Height) //landscape screen
					bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.standard_landscape.gif"));
			else bg = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC._graphics.standard.gif"));

			// The form is filled with the status panel's color first, so any area the skin image
			// does not cover matches the panel.
			using (SolidBrush fill = new SolidBrush(this.panel1.BackColor))
				e.Graphics.FillRectangle(fill,0,0,this.Width,this.Height);
			e.Graphics.DrawImage(bg,0,0);
			bg.Dispose();
		}
		#endregion

		public int ProgressBarMinValue
		{
			get {return this.progressBar1.Minimum;}
			set {this.progressBar1.Minimum=value;}
		}

		public int ProgressBarMaxValue
		{
			get {return this.progressBar1.Maximum;}
			set {this.progressBar1.Maximum=value;}
		}

		/// <summary>
		/// val should lie between the minimum and maximum set through the properties above.
		/// </summary>
		public void SetProgressValue(int val)
		{
			this.progressBar1.Value=val;
		}

		public void SetStatusText(string text)
		{
			this.label1.Text=text;
			this.Update();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.logo_box = new System.Windows.Forms.PictureBox();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(10, 135);
			this.progressBar1.Size = new System.Drawing.Size(220, 22);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(2, 1);
			this.label1.Size = new System.Drawing.Size(217, 20);
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(3, 5);
			this.label2.Size = new System.Drawing.Size(208, 20);
			this.label2.Text = "label2";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(225)), ((System.Byte)(225)));
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(10, 158);
			this.panel1.Size = new System.Drawing.Size(220, 22);
			// 
			// logo_box
			// 
			this.logo_box.Location = new System.Drawing.Point(10, 43);
			this.logo_box.Size = new System.Drawing.Size(219, 86);
			// 
			// ExportProcessForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.ControlBox = false;
			this.Controls.Add(this.logo_box);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.progressBar1);
			this.Text = "GPSmeter";

		}
		#endregion
	}
}
