/*
 * Tip-of-the-day dialog that shows one of six fixed tips, picked at random when the form loads,
 * and steps through them with Next Tip. DoTips shows it modally and disposes it afterwards. Close,
 * Enter and Escape all end the dialog through the Cancel result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Tip of the day dialog.
	/// </summary>
	public class Tips : System.Windows.Forms.Form
	{
		/// <summary>
		/// The order matters only for Next Tip, which walks the array forward from the random
		/// start.
		/// </summary>
		private static string[] strTips = new string[] {
			"Use File > New to create a CMS from a database. The wizard asks for a name, a style and a database connection.",
			"Right-click a table in the tree to configure its query, field order, child tables or select lists.",
			"Tick or untick tables in the tree to include them in the site or leave them out.",
			"Right-click \"Users/ Groups\" to configure where logins and user groups come from.",
			"Edit > Edit Scripts lets you change the code used to display, edit and validate each column type.",
			"Publish writes the whole web site; Write Page updates only the selected table's page."
		};
		/// <summary>
		/// Index of the tip on screen; Tips_Load replaces the initial 0.
		/// </summary>
		private int iTip=0;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblTip;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public Tips()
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblTip = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(16, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(296, 20);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Did you know...";
			// 
			// lblTip
			// 
			this.lblTip.Location = new System.Drawing.Point(16, 40);
			this.lblTip.Name = "lblTip";
			this.lblTip.Size = new System.Drawing.Size(296, 72);
			this.lblTip.TabIndex = 1;
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(152, 120);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "Next Tip";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(237, 120);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			// 
			// Tips
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(328, 156);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.lblTip);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Tips";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tip of the day";
			this.Load += new System.EventHandler(this.Tips_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public static void DoTips()
		{
			Tips iTips = new Tips();
			iTips.ShowDialog();
			iTips.Dispose();
		}

		private void Tips_Load(object sender, System.EventArgs e)
		{
			// Random.Next with the array length, 6, returns 0 to 5, so the index is always valid.
			iTip = new Random().Next(strTips.Length);
			lblTip.Text = strTips[iTip];
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// Wraps at the end: with six tips, index 5 moves to 0.
			iTip = (iTip + 1) % strTips.Length;
			lblTip.Text = strTips[iTip];
		}
	}
}
