/*
 * Shows a small modal OK/Cancel dialog with a caller-supplied prompt and returns whether OK was
 * pressed. DoConfirm sets the prompt, shows the form, disposes it and returns bConfirm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2 {
	/// <summary>
	/// Summary description for Confirm.
	/// </summary>
	public class Confirm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
	
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Reset to false on Load and set true only by btnOkay_Click, so Cancel and a title-bar
		/// close both give false.
		/// </summary>
		private bool bConfirm;

		public Confirm() {
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblPrompt = new System.Windows.Forms.Label();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(16, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(224, 40);
			this.lblPrompt.TabIndex = 0;
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(8, 56);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.Size = new System.Drawing.Size(112, 23);
			this.btnOkay.TabIndex = 2;
			this.btnOkay.Text = "OK";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(144, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// Confirm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(250, 88);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.lblPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Confirm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Confirm";
			this.Load += new System.EventHandler(this.Confirm_Load);
			this.ResumeLayout(false);

		}
#endregion

		/// <summary>
		/// The prompt is set before ShowDialog so it shows when the dialog opens; bConfirm is a
		/// plain field and can still be read after Dispose.
		/// </summary>
		public static bool DoConfirm(string strPrompt) {
			Confirm New = new Confirm();
			New.lblPrompt.Text = strPrompt;
			New.ShowDialog();
			New.Dispose();
			return (New.bConfirm);
		}

		private void btnOkay_Click(object sender, System.EventArgs e) {
			bConfirm = true;
			this.Close();
		}

		private void Confirm_Load(object sender, System.EventArgs e) {
			bConfirm = false;
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			bConfirm = false;
			this.Close();
		}
	}
}
