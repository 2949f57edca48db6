/*
 * Dialog that writes the generated web site files for the currently selected table through
 * SiteBuilder when Write Page is clicked. The steps run in a fixed order on the UI thread: prepare
 * the site, write the root web.config, the menu control, the default page, then the table's page
 * and controls, followed by an optional run or build of the solution. Progress goes to the output
 * box and a one-step progress bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Summary description for GeneratePage.
	/// </summary>
	public class GeneratePage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar pbTasks;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Timer timer1;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnPublish;
		private CMSCreator2.RichTextBox rtbOutput;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox cbBuild;
		private System.Windows.Forms.CheckBox cbRun;
		private System.Windows.Forms.CheckBox cbGenerateChild;
		private System.Windows.Forms.GroupBox groupBox1;

		public GeneratePage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Shows the dialog modally and disposes it once it closes.
		/// </summary>
		public static void PublishPage()
		{
			GeneratePage gp = new GeneratePage();
			gp.ShowDialog();
			gp.Dispose();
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

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void GeneratePage_Load(object sender, System.EventArgs e)
		{
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.pbTasks = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnPublish = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbGenerateChild = new System.Windows.Forms.CheckBox();
			this.cbRun = new System.Windows.Forms.CheckBox();
			this.cbBuild = new System.Windows.Forms.CheckBox();
			this.rtbOutput = new CMSCreator2.RichTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Progress :";
			// 
			// pbTasks
			// 
			this.pbTasks.Location = new System.Drawing.Point(64, 112);
			this.pbTasks.Name = "pbTasks";
			this.pbTasks.Size = new System.Drawing.Size(272, 23);
			this.pbTasks.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(256, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			// 
			// btnPublish
			// 
			this.btnPublish.Location = new System.Drawing.Point(248, 56);
			this.btnPublish.Name = "btnPublish";
			this.btnPublish.TabIndex = 7;
			this.btnPublish.Text = "Write Page";
			this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbGenerateChild);
			this.groupBox1.Controls.Add(this.cbRun);
			this.groupBox1.Controls.Add(this.cbBuild);
			this.groupBox1.Controls.Add(this.btnPublish);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 88);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Publish Settings";
			// 
			// cbGenerateChild
			// 
			this.cbGenerateChild.Checked = true;
			this.cbGenerateChild.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbGenerateChild.Location = new System.Drawing.Point(16, 56);
			this.cbGenerateChild.Name = "cbGenerateChild";
			this.cbGenerateChild.Size = new System.Drawing.Size(160, 24);
			this.cbGenerateChild.TabIndex = 10;
			this.cbGenerateChild.Text = "Generate child controls";
			// 
			// cbRun
			// 
			this.cbRun.Location = new System.Drawing.Point(120, 24);
			this.cbRun.Name = "cbRun";
			this.cbRun.TabIndex = 9;
			this.cbRun.Text = "Run Solution";
			// 
			// cbBuild
			// 
			this.cbBuild.Location = new System.Drawing.Point(16, 24);
			this.cbBuild.Name = "cbBuild";
			this.cbBuild.TabIndex = 8;
			this.cbBuild.Text = "Build Solution";
			// 
			// rtbOutput
			// 
			this.rtbOutput.Location = new System.Drawing.Point(8, 176);
			this.rtbOutput.Name = "rtbOutput";
			this.rtbOutput.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtbOutput.Size = new System.Drawing.Size(328, 208);
			this.rtbOutput.TabIndex = 9;
			this.rtbOutput.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 152);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "Progress Output";
			// 
			// GeneratePage
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(346, 392);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.rtbOutput);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pbTasks);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GeneratePage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Visual Studio Page Publisher";
			this.Load += new System.EventHandler(this.GeneratePage_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnPublish_Click(object sender, System.EventArgs e)
		{
			// Publish is disabled and Cancel enabled only while this handler runs;
			// Application.DoEvents is the one point inside it where their clicks can be handled.
			this.btnPublish.Enabled = false;
			this.btnCancel.Enabled= true;

			SiteBuilder sb = new SiteBuilder();
			sb.SolutionPathPostFix = "";
			sb.GenerateChildren = this.cbGenerateChild.Checked;
			rtbOutput.AppendAndScrollToBottom("Preparing site");
			sb.PrepareSite();
			rtbOutput.AppendAndScrollToBottom("Writing root web.config");
			sb.WriteRootWebConfig();

			// There is one unit of work, the table's page, so a single PerformStep fills the bar.
			int MaxWork=1;
			pbTasks.Minimum = 0;
			pbTasks.Maximum = MaxWork;
			pbTasks.Step = 1;


			rtbOutput.AppendAndScrollToBottom("Writing menu.ascx");
			sb.WriteMenuControl();
			rtbOutput.AppendAndScrollToBottom("Writing default.aspx ");
			sb.WriteDefaultPage();

			rtbOutput.AppendAndScrollToBottom("Generating controls for table " +
				((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).TableName);
			sb.GeneratePage((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]);
			Application.DoEvents();
			pbTasks.PerformStep();

			rtbOutput.AppendAndScrollToBottom("Page and control added. ");
			rtbOutput.AppendAndScrollToBottom("NOTE: You may need to add them to your visual studio solution.");

			// Run takes precedence: when both boxes are checked, only OpenSolution is attempted.
			// Failures of either call are caught and reported with the same message, and
			// publishing still finishes.
			if(this.cbRun.Checked)
			{
				rtbOutput.AppendAndScrollToBottom("Launching Visual Studio");
				try
				{
					sb.OpenSolution();
				}
				catch(Exception)
				{
					MessageBox.Show("Visual Studio could not be started. " +
						"You may need to run %ProgramFiles%\\Microsoft Visual Studio .NET\\Common7\\Tools\\vsvars32.bat ");
				}
			}
			else if(this.cbBuild.Checked)
			{
				rtbOutput.AppendAndScrollToBottom("Building Solution");
				try
				{
					sb.BuildSolution();
				}
				catch(Exception)
				{
					MessageBox.Show("Visual Studio could not be started. " +
						"You may need to run %ProgramFiles%\\Microsoft Visual Studio .NET\\Common7\\Tools\\vsvars32.bat ");
				}
			}
			rtbOutput.AppendAndScrollToBottom("*****Publish Complete*****");
			this.btnPublish.Enabled = true;
			this.btnCancel.Enabled=false;
		}
	}
}
