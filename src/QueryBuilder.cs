/*
 * Edits the text placed before and after the generated body of the current table's master query
 * and shows the assembled query as the user types. Load reads the table at iCurrentTableIndex,
 * rebuilds the read-only body from its enabled custom columns, and marks the query as passed. Any
 * edit reassembles the query through setQueryText and clears that mark. Okay refuses to save while
 * the mark is clear.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Editor for the master query of the current table.
	/// </summary>
	public class QueryBuilder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnTest;
		/// <summary>
		/// Static, so it outlives a single dialog and can be read from other classes. In this file
		/// only the Load handler sets it to true, and setQueryText clears it.
		/// </summary>
		internal static bool bPassed;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.RichTextBox tbBody;
		private System.Windows.Forms.TextBox tbPreBody;
		private System.Windows.Forms.Label lblQuery;
		private System.Windows.Forms.TextBox tbPostQuery;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public QueryBuilder()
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
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnTest = new System.Windows.Forms.Button();
			this.tbBody = new System.Windows.Forms.RichTextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.tbPreBody = new System.Windows.Forms.TextBox();
			this.tbPostQuery = new System.Windows.Forms.TextBox();
			this.lblQuery = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(256, 288);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 6;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(8, 288);
			this.btnTest.Name = "btnTest";
			this.btnTest.TabIndex = 7;
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// tbBody
			// 
			this.tbBody.Enabled = false;
			this.tbBody.Location = new System.Drawing.Point(8, 48);
			this.tbBody.Name = "tbBody";
			this.tbBody.Size = new System.Drawing.Size(408, 96);
			this.tbBody.TabIndex = 15;
			this.tbBody.Text = "";
			// 
			// textBox1
			// 
			this.textBox1.Enabled = false;
			this.textBox1.Location = new System.Drawing.Point(8, 16);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(40, 20);
			this.textBox1.TabIndex = 16;
			this.textBox1.Text = "Select";
			// 
			// tbPreBody
			// 
			this.tbPreBody.Location = new System.Drawing.Point(56, 16);
			this.tbPreBody.Name = "tbPreBody";
			this.tbPreBody.Size = new System.Drawing.Size(360, 20);
			this.tbPreBody.TabIndex = 17;
			this.tbPreBody.Text = "";
			this.tbPreBody.TextChanged += new System.EventHandler(this.tbPreBody_TextChanged);
			// 
			// tbPostQuery
			// 
			this.tbPostQuery.Location = new System.Drawing.Point(8, 152);
			this.tbPostQuery.Name = "tbPostQuery";
			this.tbPostQuery.Size = new System.Drawing.Size(408, 20);
			this.tbPostQuery.TabIndex = 18;
			this.tbPostQuery.Text = "";
			this.tbPostQuery.TextChanged += new System.EventHandler(this.tbPostQuery_TextChanged);
			// 
			// lblQuery
			// 
			this.lblQuery.Location = new System.Drawing.Point(16, 184);
			this.lblQuery.Name = "lblQuery";
			this.lblQuery.Size = new System.Drawing.Size(400, 88);
			this.lblQuery.TabIndex = 19;
			// 
			// QueryBuilder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 320);
			this.Controls.Add(this.lblQuery);
			this.Controls.Add(this.tbPostQuery);
			this.Controls.Add(this.tbPreBody);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.tbBody);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "QueryBuilder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Master Table Query Editor";
			this.Load += new System.EventHandler(this.QueryBuilder_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void QueryBuilder_Load(object sender, System.EventArgs e)
		{
			site.classTable t = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			site.masterQuery mq = t.MasterQuery;
			this.tbPreBody.Text = mq.SelectPreBody;
			// The body is SelectBody, then ", expr" for each enabled custom column, then the table
			// aliased as A, then each join. For example, with "A.Id" and one custom "B.Title" on
			// table Items it becomes "A.Id , B.Title From [Items] A " followed by the join.
			string master = mq.SelectBody + " ";
			// Custom columns add their select elements in column order, and the second loop below
			// adds their joins in that same order.
			foreach (site.classColumns cols in ((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns)
			{
				if (cols.CustomQuery.bEnabled == true)
				{
					master = master + ", " + cols.CustomQuery.sSelectElements.ToString();
				}
			}
			master = master + " From [" + ((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).TableName + "] A ";
			foreach (site.classColumns cols in ((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns)
			{
				if (cols.CustomQuery.bEnabled == true)
				{
					master = master + " " + cols.CustomQuery.sJoin;
				}
			} 

			this.tbBody.Text = master;
		    master = master + this.tbPostQuery.Text;
			master = master.Replace("  ", " ");
			master = master.Replace(",,", ",");
			master =  master.Replace(", From", " From");

			// Assigning either text box raises its TextChanged handler, which calls setQueryText
			// and clears bPassed. For that reason the flag is set to true only after the final
			// call below.
			this.tbPostQuery.Text = mq.SelectPostBody;
			setQueryText();
			QueryBuilder.bPassed = true;
		}

		public static void DoQueryBuilder(string strContents, string strVar, int iMode)
		{
			QueryBuilder f = new QueryBuilder();
			f.ShowDialog();
			f.Dispose();
		}

		private void setQueryText()
		{
			// For pre "TOP 5", body "A.Id  From [Items] A " and an empty post, the joined text
			// collapses to "Select TOP 5 A.Id From [Items] A ". Each Replace makes one pass, so a
			// run of three spaces still leaves two.
			string t = "Select " + this.tbPreBody.Text +  " " + this.tbBody.Text + " " + this.tbPostQuery.Text;
			t = t.Replace("  ", " ");
			t = t.Replace(",,", ",");
			t = t.Replace(", From", " From");
			// As buildMasterQuery does, so the query tested is the query saved.
			if (site.CurrentSite.ServerType == "MYSQL")
				t = t.Replace("[", "").Replace("]", "");
			this.lblQuery.Text = t;
			QueryBuilder.bPassed = false;
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			if(bPassed != true)
			{
				MessageBox.Show("Please successfully test this query before saving.");
				return;
			}
			site.classTable t = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			site.masterQuery mq = t.MasterQuery;
			// Only the pre and post text are stored; the displayed body is not written back before
			// buildMasterQuery is called.
			mq.SelectPreBody = this.tbPreBody.Text;
			mq.SelectPostBody = this.tbPostQuery.Text;
			mq.buildMasterQuery();
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// Test the query;
			QueryTest qt = new QueryTest();
			// The test receives the exact string setQueryText built and showed in lblQuery.
			qt.setQuery = this.lblQuery.Text;
			qt.ShowDialog();
			qt.Dispose();
		}

		private void tbPreBody_TextChanged(object sender, System.EventArgs e)
		{
			setQueryText();
		}

		private void tbPostQuery_TextChanged(object sender, System.EventArgs e)
		{
			setQueryText();
		}
	}
}
