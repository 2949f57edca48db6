/*
 * Asks for a single line of text in a modal box. Get sets the prompt, waits for the box to close,
 * and returns the typed text only if OK set bOkay.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Modal input box that asks for one value.
	/// </summary>
	public class GetValue : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays false on Cancel, Escape or the close box, so all of these yield an empty string.
		/// </summary>
		private bool bOkay=false;

		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public GetValue()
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
			this.lblPrompt = new System.Windows.Forms.Label();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(16, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(264, 16);
			this.lblPrompt.TabIndex = 0;
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(16, 32);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(264, 20);
			this.tbValue.TabIndex = 1;
			this.tbValue.Text = "";
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(120, 64);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 2;
			this.btnOkay.Text = "OK";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// GetValue
			// 
			this.AcceptButton = this.btnOkay;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 96);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.lblPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "GetValue";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter a value";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the value entered, or an empty string when cancelled.
		/// </summary>
		public static string Get(string prompt)
		{
			GetValue iGetValue = new GetValue();
			iGetValue.lblPrompt.Text = prompt;
			iGetValue.ShowDialog();
			// The text is read before Dispose. An entered empty value and a cancel both return "",
			// so callers cannot tell them apart.
			string sValue = iGetValue.bOkay ? iGetValue.tbValue.Text : "";
			iGetValue.Dispose();
			return sValue;
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			bOkay=true;
			this.Close();
		}
	}
}
