/*
 * Shows a fixed-size modal box with the program name, the current site's version and its owner
 * title. A single OK button serves as both the accept and the cancel button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// About box: program name, version and licence title.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.Button btnOkay;
		private System.ComponentModel.Container components = null;

		public About()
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
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblOwner = new System.Windows.Forms.Label();
			this.btnOkay = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(16, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(264, 24);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "CMS Creator";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(264, 16);
			this.lblVersion.TabIndex = 1;
			// 
			// lblOwner
			// 
			this.lblOwner.Location = new System.Drawing.Point(16, 68);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(264, 32);
			this.lblOwner.TabIndex = 2;
			// 
			// btnOkay
			// 
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.Location = new System.Drawing.Point(205, 108);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 3;
			this.btnOkay.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOkay;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOkay;
			this.ClientSize = new System.Drawing.Size(296, 144);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.lblOwner);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds a new box on each call and fills the two labels from site.CurrentSite after
		/// InitializeComponent has created them. It blocks until OK, Enter or Escape closes the
		/// box, then disposes it, because ShowDialog does not dispose a form when it closes.
		/// </summary>
		public static void DoAbout()
		{
			About iAbout = new About();
			iAbout.lblVersion.Text = "Version " + site.CurrentSite.Version.ToString();
			iAbout.lblOwner.Text = site.CurrentSite.OwnerTitle;
			iAbout.ShowDialog();
			iAbout.Dispose();
		}
	}
}
