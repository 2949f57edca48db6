/*
 * Modal dialog for editing the welcome-page HTML of site.CurrentSite. DoWelcomeHTML loads the
 * current HTML into a multiline text box and shows the form. Only Okay writes the text back, so
 * Cancel, Escape or closing the window leaves the site unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Editor for the HTML shown on the generated site's welcome page.
	/// </summary>
	public class WelcomeHTML : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbHTML;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public WelcomeHTML()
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
			this.tbHTML = new System.Windows.Forms.TextBox();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbHTML
			// 
			this.tbHTML.AcceptsReturn = true;
			this.tbHTML.AcceptsTab = true;
			this.tbHTML.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbHTML.Location = new System.Drawing.Point(8, 8);
			this.tbHTML.Multiline = true;
			this.tbHTML.Name = "tbHTML";
			this.tbHTML.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbHTML.Size = new System.Drawing.Size(576, 320);
			this.tbHTML.TabIndex = 0;
			this.tbHTML.Text = "";
			// 
			// btnOkay
			// 
			this.btnOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOkay.Location = new System.Drawing.Point(424, 336);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 1;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(509, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// WelcomeHTML
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(592, 368);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.tbHTML);
			this.Name = "WelcomeHTML";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Welcome HTML";
			this.ResumeLayout(false);

		}
		#endregion

		public static void DoWelcomeHTML()
		{
			WelcomeHTML iWelcomeHTML = new WelcomeHTML();
			iWelcomeHTML.tbHTML.Text = site.CurrentSite.WelcomeHTML;
			iWelcomeHTML.ShowDialog();
			// ShowDialog does not dispose the form when it closes, so it is disposed here after
			// the text has been copied back or discarded.
			iWelcomeHTML.Dispose();
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			site.CurrentSite.WelcomeHTML = tbHTML.Text;
			this.Close();
		}
	}
}
