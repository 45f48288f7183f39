/*
 * Shows whether the product is registered and lets the user submit a registration code. The
 * constructor localizes texts and calls UpdateMe, which needs the controls that
 * InitializeComponent creates. UpdateMe switches the panel between a green registered layout
 * showing the owner name and a red unregistered layout with the input controls. A click passes the
 * trimmed code to ConfigManagerClass.SetRegistrationCode and, on success, runs UpdateMe again to
 * switch layouts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace GPSmeterPPC
{
	public class RegisterForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Instruction text below the panel, hidden once registered.
		/// </summary>
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel reg_panel;
		private System.Windows.Forms.Label key_label;
		private System.Windows.Forms.Label regcode_header_label;
		private System.Windows.Forms.TextBox regcode_textbox;
		private System.Windows.Forms.Button register_button;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Shows the owner name, and only in the registered layout.
		/// </summary>
		private System.Windows.Forms.Label deviceid_label;
		
		public RegisterForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			key_label.Text = LanguageManagerClass.GetText("Key");
			register_button.Text = LanguageManagerClass.GetText("Register");
			
			UpdateMe();
		}
		
		private void UpdateMe() {
			
			if (ConfigManagerClass.IsRegistered) {
				regcode_textbox.Visible = false;
				register_button.Visible = false;
				
				key_label.Visible = false;
				
				deviceid_label.Visible = true;
				deviceid_label.Text = ConfigManagerClass.ownername;
				
				label4.Visible = false;
				
				reg_panel.BackColor = Color.LimeGreen;
				regcode_header_label.Text = LanguageManagerClass.GetText("Registered product!");
			}
			else {
				regcode_textbox.Visible = true;
				register_button.Visible = true;
				
				key_label.Visible = true;
				
				deviceid_label.Visible = false;
				
				label4.Visible = true;
				
				reg_panel.BackColor = Color.OrangeRed;
				regcode_header_label.Text = LanguageManagerClass.GetText("Unregistered product!");
				
				// Without an owner name the input stays read-only and the button disabled, so no
				// code can be submitted until owner information is set.
				if (ConfigManagerClass.ownername.CompareTo("") == 0 ) {
					regcode_textbox.ReadOnly = true;
					register_button.Enabled = false;
					
					label4.Text = LanguageManagerClass.GetText("For registrating this product, you need to set your owner information. You can set this data at \"Start->Settings->Personal->Owner Information\".");
				}
				else {
					if ("43643".Length > 0) {
						label4.Text = LanguageManagerClass.GetText("Please enter here your submitted registrationcode and press the register-button. You can get a valid registration key at http://www.DorsaVia.com.");
					}
					else {
						label4.Text = LanguageManagerClass.GetText("Please enter here your submitted registrationcode and press the register-button.");
					}
					
					regcode_textbox.ReadOnly = false;
					register_button.Enabled = true;
				}
				if ("43643".CompareTo("PL") == 0) {
					label4.Text += "\n\n"+LanguageManagerClass.GetText("Buy at") + " http://Aldelia.de/27273";
				}
			}
			Refresh();
		}
		
		#region Windows-Forms-Designer-Generated-Code
		
		/// <summary>This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.</summary>
		private void InitializeComponent() {
			this.label4 = new System.Windows.Forms.Label();
			this.reg_panel = new System.Windows.Forms.Panel();
			this.key_label = new System.Windows.Forms.Label();
			this.regcode_header_label = new System.Windows.Forms.Label();
			this.regcode_textbox = new System.Windows.Forms.TextBox();
			this.register_button = new System.Windows.Forms.Button();
			this.deviceid_label = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(8, 80);
			this.label4.Size = new System.Drawing.Size(224, 104);
			this.label4.Text = "Geben Sie hier den per eMail erhaltenen Registrierungsschlüssel ein und tippen Sie dann auf den \"Registrieren\"-Button. Einen gültigen Schlüssel bekommen Sie auf www.DorsaVia.de.";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// reg_panel
			// 
			this.reg_panel.BackColor = System.Drawing.Color.LimeGreen;
			this.reg_panel.Controls.Add(this.key_label);
			this.reg_panel.Controls.Add(this.regcode_header_label);
			this.reg_panel.Controls.Add(this.regcode_textbox);
			this.reg_panel.Controls.Add(this.register_button);
			this.reg_panel.Controls.Add(this.deviceid_label);
			this.reg_panel.Location = new System.Drawing.Point(8, 8);
			this.reg_panel.Size = new System.Drawing.Size(224, 64);
			// 
			// key_label
			// 
			this.key_label.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.key_label.Location = new System.Drawing.Point(8, 36);
			this.key_label.Size = new System.Drawing.Size(64, 16);
			this.key_label.Text = "Schlüssel:";
			this.key_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// regcode_header_label
			// 
			this.regcode_header_label.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
			this.regcode_header_label.Location = new System.Drawing.Point(16, 4);
			this.regcode_header_label.Size = new System.Drawing.Size(192, 16);
			this.regcode_header_label.Text = "Produkt ist registriert!";
			this.regcode_header_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// regcode_textbox
			// 
			this.regcode_textbox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular);
			this.regcode_textbox.Location = new System.Drawing.Point(74, 33);
			this.regcode_textbox.Size = new System.Drawing.Size(48, 19);
			// 
			// register_button
			// 
			this.register_button.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.register_button.Location = new System.Drawing.Point(128, 33);
			this.register_button.Size = new System.Drawing.Size(85, 24);
			this.register_button.Text = "Registrieren";
			this.register_button.Click += new System.EventHandler(this.register_button_Click);
			// 
			// deviceid_label
			// 
			this.deviceid_label.Location = new System.Drawing.Point(8, 20);
			this.deviceid_label.Size = new System.Drawing.Size(208, 20);
			this.deviceid_label.Text = "label3";
			this.deviceid_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// RegisterForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 188);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.reg_panel);
			this.Menu = this.mainMenu1;
			this.Text = "GPSmeter";
		}
		#endregion
		
		void register_button_Click(object sender, System.EventArgs e)
		{
			// Blank or whitespace-only input is ignored without any message.
			if (regcode_textbox.Text.Trim().Length > 0) {
				// On a false result the layout stays unchanged so the user can try again.
				if (!ConfigManagerClass.SetRegistrationCode(regcode_textbox.Text.Trim())) {
					MessageBox.Show(LanguageManagerClass.GetText("Your entered key is wrong! Please try again."), LanguageManagerClass.GetText("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
				else {
					MessageBox.Show(LanguageManagerClass.GetText("Thank you for registering this product!"), LanguageManagerClass.GetText("Thank you"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					// Rebuilds the layout so the form reflects the new registration state.
					UpdateMe();
				}
			}
		}
		
	}
}
