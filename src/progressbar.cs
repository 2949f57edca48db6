using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// A small window showing a progress bar and the current task.
	/// </summary>
	public class progressbar : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are internal so other classes in the assembly can set the bar value and task text
		/// directly.
		/// </summary>
		internal System.Windows.Forms.ProgressBar pb;
		internal System.Windows.Forms.Label lblTask;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public progressbar()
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
			this.pb = new System.Windows.Forms.ProgressBar();
			this.lblTask = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// pb
			//
			this.pb.Location = new System.Drawing.Point(24, 56);
			this.pb.Name = "pb";
			this.pb.Size = new System.Drawing.Size(288, 23);
			this.pb.TabIndex = 1;
			//
			// lblTask
			//
			this.lblTask.Location = new System.Drawing.Point(16, 8);
			this.lblTask.Name = "lblTask";
			this.lblTask.Size = new System.Drawing.Size(312, 40);
			this.lblTask.TabIndex = 2;
			this.lblTask.TextChanged += new System.EventHandler(this.lblTask_TextChanged);
			//
			// progressbar
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(338, 90);
			this.Controls.Add(this.lblTask);
			this.Controls.Add(this.pb);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "progressbar";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress...";
			this.Load += new System.EventHandler(this.progressbar_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void progressbar_Load(object sender, System.EventArgs e)
		{
		
		}

		private void lblTask_TextChanged(object sender, System.EventArgs e)
		{
			// Repaints at once so the new task text shows while a long operation keeps the UI
			// thread busy and no paint messages are handled.
			this.Refresh();
		}
	}
}
