/*
 * Records a licence by comparing the entered product key with the value Utility.Registration
 * generates for "CMSCreator". On a match it writes the key and the licensee under the current
 * user's registry hive, puts the licensee into the running site's owner title and switches the
 * site to full version. Cancel closes the form and stores nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Takes the licensee's name and product key; a key is accepted only by the same rule as the
	/// check at start-up.
	/// </summary>
	public class Activation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbLicensedTo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbProductKey;
		private System.Windows.Forms.Button btnActivate;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public Activation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.label1 = new System.Windows.Forms.Label();
			this.tbLicensedTo = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbProductKey = new System.Windows.Forms.TextBox();
			this.btnActivate = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Licensed to";
			// 
			// tbLicensedTo
			// 
			this.tbLicensedTo.Location = new System.Drawing.Point(112, 14);
			this.tbLicensedTo.Name = "tbLicensedTo";
			this.tbLicensedTo.Size = new System.Drawing.Size(224, 20);
			this.tbLicensedTo.TabIndex = 1;
			this.tbLicensedTo.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Product key";
			// 
			// tbProductKey
			// 
			this.tbProductKey.Location = new System.Drawing.Point(112, 46);
			this.tbProductKey.Name = "tbProductKey";
			this.tbProductKey.Size = new System.Drawing.Size(224, 20);
			this.tbProductKey.TabIndex = 3;
			this.tbProductKey.Text = "";
			// 
			// btnActivate
			// 
			this.btnActivate.Location = new System.Drawing.Point(176, 80);
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.TabIndex = 4;
			this.btnActivate.Text = "Activate";
			this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(261, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// Activation
			// 
			this.AcceptButton = this.btnActivate;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 114);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnActivate);
			this.Controls.Add(this.tbProductKey);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbLicensedTo);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Activation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Activate Software";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnActivate_Click(object sender, System.EventArgs e)
		{
			if (tbLicensedTo.Text == "" || tbProductKey.Text == "")
			{
				MessageBox.Show("Please enter the licensee name and the product key.");
				return;
			}
			// The key must equal the generated string exactly, including case and spacing, because
			// neither text box is trimmed.
			if (tbProductKey.Text != new Utility.Registration().GenerateInstallationID("CMSCreator"))
			{
				MessageBox.Show("This product key is not valid.");
				return;
			}
			// CreateSubKey opens the key if it already exists, so a second activation overwrites
			// both values.
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\WELVATO\\CMSCreator");
			key.SetValue("ProductKey", tbProductKey.Text);
			key.SetValue("LicensedTo", tbLicensedTo.Text);
			key.Close();

			// The title keeps the prefix that start-up put before "Unregistered".
			string sTitle = site.CurrentSite.OwnerTitle;
			// Keeps everything up to and including ":- ". If that marker is absent, IndexOf gives
			// -1, so Substring(0, 2) keeps only the first two characters before the name.
			site.CurrentSite.OwnerTitle = sTitle.Substring(0, sTitle.IndexOf(":- ") + 3) + tbLicensedTo.Text;
			site.CurrentSite.FullVersion = true;
			this.Close();
		}
	}
}
