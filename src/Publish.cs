/*
 * Shows a modal window that drives a SiteBuilder through writing the current site, logging each
 * step to the output box and advancing the progress bar once per included table. All the work runs
 * on the UI thread inside the Publish click handler. Application.DoEvents in the table loop lets
 * Cancel and Close clicks run, and they stop the loop through the shared bCancelled flag. After
 * the loop the site is marked published and finalised, then the solution is either opened or
 * built.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Publishes the pages of the current site and optionally runs or builds the solution.
	/// </summary>
	public class Publish : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnPublish;
		private RichTextBox rtbOutput;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ProgressBar pbTasks;
		private System.Windows.Forms.CheckBox cbRun;
		private System.Windows.Forms.CheckBox cbBuild;
		private System.Windows.Forms.CheckBox cbGenerateChild;
		private System.Windows.Forms.Label lblPages;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Set by Cancel and Close and checked after each table in the publish loop; once set, the
		/// loop returns before the site is marked published or finalised.
		/// </summary>
		private bool bCancelled = false;

		public Publish()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Shows the window modally and disposes it once it closes; nothing is returned to the
		/// caller.
		/// </summary>
		public static void DoPublish()
		{
			Publish p = new Publish();
			p.ShowDialog();
			p.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbGenerateChild = new System.Windows.Forms.CheckBox();
			this.lblPages = new System.Windows.Forms.Label();
			this.btnPublish = new System.Windows.Forms.Button();
			this.cbRun = new System.Windows.Forms.CheckBox();
			this.cbBuild = new System.Windows.Forms.CheckBox();
			this.rtbOutput = new RichTextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.pbTasks = new System.Windows.Forms.ProgressBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 11;
			this.label1.Text = "Progress :";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbGenerateChild);
			this.groupBox1.Controls.Add(this.lblPages);
			this.groupBox1.Controls.Add(this.btnPublish);
			this.groupBox1.Controls.Add(this.cbRun);
			this.groupBox1.Controls.Add(this.cbBuild);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 160);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Publish Settings";
			// 
			// cbGenerateChild
			// 
			this.cbGenerateChild.Checked = true;
			this.cbGenerateChild.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbGenerateChild.Location = new System.Drawing.Point(16, 128);
			this.cbGenerateChild.Name = "cbGenerateChild";
			this.cbGenerateChild.Size = new System.Drawing.Size(160, 24);
			this.cbGenerateChild.TabIndex = 9;
			this.cbGenerateChild.Text = "Generate child controls";
			this.toolTip1.SetToolTip(this.cbGenerateChild, "Check this box to automatically generate code for child tables and dynamically link" +
				" in as child controls on the page.");
			this.cbGenerateChild.CheckedChanged += new System.EventHandler(this.cbGenerateChild_CheckedChanged);
			// 
			// lblPages
			// 
			this.lblPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPages.Location = new System.Drawing.Point(8, 80);
			this.lblPages.Name = "lblPages";
			this.lblPages.Size = new System.Drawing.Size(312, 23);
			this.lblPages.TabIndex = 8;
			this.lblPages.Text = "You are publishing x Pages";
			this.lblPages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnPublish
			// 
			this.btnPublish.Location = new System.Drawing.Point(248, 128);
			this.btnPublish.Name = "btnPublish";
			this.btnPublish.TabIndex = 7;
			this.btnPublish.Text = "Publish";
			this.toolTip1.SetToolTip(this.btnPublish, "Click to publish the site");
			this.btnPublish.Click += new System.EventHandler(this.btnPublish_Click_1);
			// 
			// cbRun
			// 
			this.cbRun.Checked = true;
			this.cbRun.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbRun.Location = new System.Drawing.Point(120, 24);
			this.cbRun.Name = "cbRun";
			this.cbRun.TabIndex = 6;
			this.cbRun.Text = "Run Solution";
			this.toolTip1.SetToolTip(this.cbRun, "Check to automatically run the solution when publish is complete");
			// 
			// cbBuild
			// 
			this.cbBuild.Checked = true;
			this.cbBuild.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbBuild.Location = new System.Drawing.Point(16, 24);
			this.cbBuild.Name = "cbBuild";
			this.cbBuild.TabIndex = 4;
			this.cbBuild.Text = "Build Solution";
			this.toolTip1.SetToolTip(this.cbBuild, "Check to automatically build the solution when publish is complete");
			// 
			// rtbOutput
			// 
			this.rtbOutput.Location = new System.Drawing.Point(8, 248);
			this.rtbOutput.Name = "rtbOutput";
			this.rtbOutput.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.rtbOutput.Size = new System.Drawing.Size(328, 208);
			this.rtbOutput.TabIndex = 15;
			this.rtbOutput.Text = "";
			this.toolTip1.SetToolTip(this.rtbOutput, "Current Task");
			// 
			// btnCancel
			// 
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(176, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 224);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "Current Task:";
			// 
			// pbTasks
			// 
			this.pbTasks.Location = new System.Drawing.Point(64, 184);
			this.pbTasks.Name = "pbTasks";
			this.pbTasks.Size = new System.Drawing.Size(272, 23);
			this.pbTasks.TabIndex = 12;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(256, 216);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 17;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Publish
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(346, 464);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.rtbOutput);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pbTasks);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Publish";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Visual Studio Site Publisher";
			this.Load += new System.EventHandler(this.Publish_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnPublish_Click_1(object sender, System.EventArgs e)
		{
			// Publish is disabled and Cancel enabled for the run, and they are swapped back only
			// when the run reaches its end.
			this.btnPublish.Enabled = false;
			this.btnCancel.Enabled = true;
			SiteBuilder sb = new SiteBuilder();
			sb.SolutionPathPostFix = "";
			sb.GenerateChildren = this.cbGenerateChild.Checked;
			
			rtbOutput.AppendAndScrollToBottom("Preparing site");
			sb.PrepareSite();
			rtbOutput.AppendAndScrollToBottom("Writing root web.config");
			sb.WriteRootWebConfig();
			// The bar counts one step per included table, so with 3 included tables it runs from 0
			// to 3 and fills as each page is generated.
			int i = site.CurrentSite.ClassDatabaseInformation.IncludeInSite;
			pbTasks.Minimum = 0;
			pbTasks.Maximum = i;
			pbTasks.Step = 1;
			rtbOutput.AppendAndScrollToBottom("Writing menu.ascx");
			sb.WriteMenuControl();
			rtbOutput.AppendAndScrollToBottom("Writing default.aspx ");
			sb.WriteDefaultPage();
			foreach( site.classTable t in site.CurrentSite.arraylistAllTables )
			{
				if(t.IncludeInSite == true)
				{
					rtbOutput.AppendAndScrollToBottom("Generating controls for table " + t.TableName);
					sb.GeneratePage(t);
					// Pumps pending window messages so the output and the bar repaint, and so a
					// Cancel click can set bCancelled before the check below.
					Application.DoEvents();
					pbTasks.PerformStep();
				}
				if(bCancelled == true)
				{
					return;
				}
			}
			site.CurrentSite.Published = true;
			rtbOutput.AppendAndScrollToBottom("Finalising site");
			sb.FinaliseSite();
			// Run takes precedence: with both boxes checked, only OpenSolution is called. A
			// failure in either call is caught and shown in a message box, and the run still
			// completes.
			if(cbRun.Checked)
			{
				rtbOutput.AppendAndScrollToBottom("Launching Visual Studio");
				try
				{
					sb.OpenSolution();
				}
				catch(Exception)
				{
					MessageBox.Show("Visual Studio could not be started. You may need to run %ProgramFiles%\\Microsoft Visual Studio .NET\\Common7\\Tools\\vsvars32.bat ");
				}
			}
			else if(cbBuild.Checked)
			{
				rtbOutput.AppendAndScrollToBottom("Building Solution");
				try
				{
					sb.BuildSolution();
				}
				catch(Exception)
				{
					MessageBox.Show("Visual Studio could not be started. You may need to run %ProgramFiles%\\Microsoft Visual Studio .NET\\Common7\\Tools\\vsvars32.bat " );
				}
			}

			rtbOutput.AppendAndScrollToBottom("*****Publish Complete*****");
			this.btnPublish.Enabled = true;
			this.btnCancel.Enabled = false;
		}

		private void btnCancel_Click_1(object sender, System.EventArgs e)
		{
			bCancelled = true;
		}

		private void Publish_Load(object sender, System.EventArgs e)
		{
			int i = site.CurrentSite.ClassDatabaseInformation.IncludeInSite;
			// Only a count of exactly one gets the singular wording; zero and larger counts use
			// the plural.
			if (i == 1)
				this.lblPages.Text = "You are publishing pages for " + site.CurrentSite.ClassDatabaseInformation.IncludeInSite.ToString() + " table.";
			else
				this.lblPages.Text = "You are publishing pages for " + site.CurrentSite.ClassDatabaseInformation.IncludeInSite.ToString() + " tables.";
		}

		private void cbGenerateChild_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Setting the flag before closing lets a publish run that is still in its loop stop at
			// the next check.
			bCancelled = true;
			this.Close();
		}
	}
}
