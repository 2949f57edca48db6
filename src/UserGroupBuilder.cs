/*
 * Lets the user choose either simple user groups or a table whose ID and name columns feed a
 * generated group query. Load fills the table list, restores the saved choices from the login
 * config and builds the query; every list or where-clause change calls setQuery to rebuild it.
 * Okay writes the choice back into site.CurrentSite.ClassLoginConfig, but a table setup is
 * accepted only while bPassed is set. bLoadedTables and bLoadedColumns keep the change handlers
 * from reading lists that are still being filled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Dialog that either maps a user group table's columns into a group query or switches to
	/// simple user groups.
	/// </summary>
	public class UserGroupBuilder : System.Windows.Forms.Form
	{
		// Variables
		private string strQuery="";
		/// <summary>
		/// True only after Okay saved something; DoUserGroupBuilder returns strQuery only then.
		/// </summary>
		private bool bUpdate=false;
		/// <summary>
		/// Set by QueryTest; Load resets it, and the Okay handler refuses a table-based setup
		/// while it is false.
		/// </summary>
		internal static bool bPassed=false;
		/// <summary>
		/// Both flags guard the handlers that fire while Load and the table handler fill the lists.
		/// </summary>
		private bool bLoadedTables=false;
		private bool bLoadedColumns=false;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpCurrent;
		private System.Windows.Forms.CheckBox cbSimpleUsergroups;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox lbTables;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lbIDColumn;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbNameColumn;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbWhereClause;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public UserGroupBuilder()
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
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCurrent = new System.Windows.Forms.TabPage();
			this.cbSimpleUsergroups = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lbTables = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lbIDColumn = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.lbNameColumn = new System.Windows.Forms.ListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbWhereClause = new System.Windows.Forms.TextBox();
			this.btnTest = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tpCurrent.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(296, 384);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 6;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(384, 384);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpCurrent);
			this.tabControl1.Location = new System.Drawing.Point(16, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(440, 360);
			this.tabControl1.TabIndex = 18;
			// 
			// tpCurrent
			// 
			this.tpCurrent.Controls.Add(this.cbSimpleUsergroups);
			this.tpCurrent.Controls.Add(this.label3);
			this.tpCurrent.Controls.Add(this.lbTables);
			this.tpCurrent.Controls.Add(this.label1);
			this.tpCurrent.Controls.Add(this.lbIDColumn);
			this.tpCurrent.Controls.Add(this.label4);
			this.tpCurrent.Controls.Add(this.lbNameColumn);
			this.tpCurrent.Controls.Add(this.label5);
			this.tpCurrent.Controls.Add(this.tbWhereClause);
			this.tpCurrent.Controls.Add(this.btnTest);
			this.tpCurrent.Location = new System.Drawing.Point(4, 22);
			this.tpCurrent.Name = "tpCurrent";
			this.tpCurrent.Size = new System.Drawing.Size(432, 334);
			this.tpCurrent.TabIndex = 1;
			this.tpCurrent.Text = "Current Settings";
			// 
			// cbSimpleUsergroups
			// 
			this.cbSimpleUsergroups.Location = new System.Drawing.Point(24, 16);
			this.cbSimpleUsergroups.Name = "cbSimpleUsergroups";
			this.cbSimpleUsergroups.Size = new System.Drawing.Size(392, 24);
			this.cbSimpleUsergroups.TabIndex = 31;
			this.cbSimpleUsergroups.Text = "There is no user group structure. Use simple user groups.";
			this.cbSimpleUsergroups.CheckedChanged += new System.EventHandler(this.cbSimpleUsergroups_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 16);
			this.label3.TabIndex = 19;
			this.label3.Text = "Retrieve list of user groups from:";
			// 
			// lbTables
			// 
			this.lbTables.Location = new System.Drawing.Point(24, 72);
			this.lbTables.Name = "lbTables";
			this.lbTables.Size = new System.Drawing.Size(184, 69);
			this.lbTables.TabIndex = 21;
			this.lbTables.SelectedIndexChanged += new System.EventHandler(this.lbTables_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(232, 152);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 23;
			this.label1.Text = "Usergroup ID column";
			// 
			// lbIDColumn
			// 
			this.lbIDColumn.Location = new System.Drawing.Point(232, 176);
			this.lbIDColumn.Name = "lbIDColumn";
			this.lbIDColumn.Size = new System.Drawing.Size(184, 69);
			this.lbIDColumn.TabIndex = 24;
			this.lbIDColumn.SelectedIndexChanged += new System.EventHandler(this.lbIDColumn_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 16);
			this.label4.TabIndex = 20;
			this.label4.Text = "Usergroup name column";
			// 
			// lbNameColumn
			// 
			this.lbNameColumn.Location = new System.Drawing.Point(24, 176);
			this.lbNameColumn.Name = "lbNameColumn";
			this.lbNameColumn.Size = new System.Drawing.Size(184, 69);
			this.lbNameColumn.TabIndex = 22;
			this.lbNameColumn.SelectedIndexChanged += new System.EventHandler(this.lbNameColumn_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 256);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(392, 16);
			this.label5.TabIndex = 27;
			this.label5.Text = "Where clause (optional, without WHERE)";
			// 
			// tbWhereClause
			// 
			this.tbWhereClause.Location = new System.Drawing.Point(24, 280);
			this.tbWhereClause.Name = "tbWhereClause";
			this.tbWhereClause.Size = new System.Drawing.Size(304, 20);
			this.tbWhereClause.TabIndex = 28;
			this.tbWhereClause.Text = "";
			this.tbWhereClause.TextChanged += new System.EventHandler(this.tbWhereClause_TextChanged);
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(341, 278);
			this.btnTest.Name = "btnTest";
			this.btnTest.TabIndex = 18;
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// UserGroupBuilder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 424);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UserGroupBuilder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User group table information";
			this.Load += new System.EventHandler(this.UserGroupBuilder_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpCurrent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UserGroupBuilder_Load(object sender, System.EventArgs e)
		{
			bUpdate=false;
			bLoadedTables=false;
			bLoadedColumns=false;

			foreach (site.classTable cTable in site.CurrentSite.arraylistAllTables)
			{
				lbTables.Items.Add(cTable.TableName);
			}
			// Sorting after the items are added puts them in alphabetical order before the first
			// one is selected.
			lbTables.Sorted=true;
			if (lbTables.Items.Count > 0)
			{
				// bLoadedTables is still false here, so the event raised by this assignment
				// returns early. The handler is then called directly once the flag is set.
				lbTables.SelectedIndex=0;
				bLoadedTables=true;
				lbTables_SelectedIndexChanged(this, EventArgs.Empty);
			}

			// if stuff exists, load it
			if (site.CurrentSite.ClassLoginConfig.bSimpleUsergroups == false)
			{
				// The table must be restored first, because selecting it refills both column lists
				// and selects their first entries. The next two lines then replace those with the
				// saved columns.
				lbTables.SelectedItem = site.CurrentSite.ClassLoginConfig.sUsergroupTable;
				lbIDColumn.SelectedItem = site.CurrentSite.ClassLoginConfig.sUsergroupIDColumn;
				lbNameColumn.SelectedItem = site.CurrentSite.ClassLoginConfig.sUsergroupColumn;
				tbWhereClause.Text = site.CurrentSite.ClassLoginConfig.sUsergroupWhereClause;
			}

			bPassed=false;
			cbSimpleUsergroups.Checked = site.CurrentSite.ClassLoginConfig.bSimpleUsergroups;
			// Called directly because assigning an unchanged Checked value raises no
			// CheckedChanged, which would leave the controls' enabled state unset.
			cbSimpleUsergroups_CheckedChanged(this, EventArgs.Empty);
			setQuery();
		}

		/// <summary>
		/// Returns the built query when the dialog was accepted with a group table, or an empty
		/// string otherwise; the argument is not used.
		/// </summary>
		public static string DoUserGroupBuilder(string currentQuery)
		{
			UserGroupBuilder iUserGroupBuilder = new UserGroupBuilder();
			iUserGroupBuilder.ShowDialog();

			string sQuery = "";
			if (iUserGroupBuilder.bUpdate == true)
			{
				sQuery = iUserGroupBuilder.strQuery;
			}
			iUserGroupBuilder.Dispose();
			return sQuery;
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			// Okay!
			if (cbSimpleUsergroups.Checked == true)
			{
				// Leaving table groups brings back the one Administration group that New sets up.
				if (site.CurrentSite.ClassLoginConfig.bSimpleUsergroups == false)
				{
					// bSimpleUsers is saved before initialSetup and restored after it, so
					// resetting the groups cannot change the user setting.
					bool bSimpleUsers = site.CurrentSite.ClassLoginConfig.bSimpleUsers;
					site.CurrentSite.ClassUserGroups.UserGroups.Clear();
					site.CurrentSite.initialSetup();
					site.CurrentSite.ClassLoginConfig.bSimpleUsers = bSimpleUsers;
				}
				site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups = "";
				site.CurrentSite.ClassLoginConfig.sUsergroupTable = "";
				site.CurrentSite.ClassLoginConfig.sUsergroupIDColumn = "";
				site.CurrentSite.ClassLoginConfig.sUsergroupColumn = "";
				site.CurrentSite.ClassLoginConfig.sUsergroupWhereClause = "";
				site.CurrentSite.ClassLoginConfig.bSimpleUsergroups = true;

				strQuery="";
				bUpdate = true;
				this.Close();
				return;
			}

			if (bPassed == false)
			{
				MessageBox.Show("Please test this query or select simple user groups before proceeding.");
				return;
			}

			site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups = strQuery;
			site.CurrentSite.ClassLoginConfig.sUsergroupTable = lbTables.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUsergroupIDColumn = lbIDColumn.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUsergroupColumn = lbNameColumn.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUsergroupWhereClause = tbWhereClause.Text;
			site.CurrentSite.ClassLoginConfig.bSimpleUsergroups = false;

			bUpdate = true;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Leaving bUpdate false makes DoUserGroupBuilder return an empty string, and the
			// config stays as it was.
			bUpdate=false;
			this.Close();
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			QueryTest qt = new QueryTest();
			qt.setQuery = this.strQuery;
			qt.ShowDialog();
			qt.Dispose();
		}

		private void lbTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bLoadedTables == false)
			{
				return;
			}
			// Cleared during the refill because Clear and SelectedIndex raise the column handlers,
			// and setQuery must not build from half-filled lists.
			bLoadedColumns=false;

			lbIDColumn.Items.Clear();
			lbNameColumn.Items.Clear();

			foreach (site.classColumns cColumn in ((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(lbTables.SelectedItem.ToString())]).Columns)
			{
				lbIDColumn.Items.Add(cColumn.ColumnName);
				lbNameColumn.Items.Add(cColumn.ColumnName);
			}

			// Both lists start on the first column, so a fresh table yields a query that uses the
			// same column for ID and name until the user changes one.
			lbIDColumn.SelectedIndex=0;
			lbNameColumn.SelectedIndex=0;

			bLoadedColumns=true;
			setQuery();
		}

		private void setQuery()
		{
			if (bLoadedColumns == true)
			{
				// Example: table Groups, ID column GID, name column GName and where clause Active
				// = 1 give "select A.[GID] as USERGROUP_ID, A.[GName] as USERGROUP_NAME from
				// [Groups] A where Active = 1".
				this.strQuery = "select A.[" + lbIDColumn.SelectedItem.ToString() + "] as USERGROUP_ID, " +
					"A.[" + lbNameColumn.SelectedItem.ToString() + "] as USERGROUP_NAME from [" + lbTables.SelectedItem.ToString() + "] A";

				// The where text is trimmed, and a blank one adds no where part.
				if (tbWhereClause.Text.Trim() != "")
				{
					this.strQuery = this.strQuery + " where " + tbWhereClause.Text.Trim();
				}

				// MySQL does not take bracket quoting.
				if (site.CurrentSite.ServerType == "MYSQL")
				{
					// Every bracket is removed, including any typed in the where clause.
					this.strQuery = this.strQuery.Replace("[", "").Replace("]", "");
				}
			}
		}

		private void lbIDColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void lbNameColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void tbWhereClause_TextChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void cbSimpleUsergroups_CheckedChanged(object sender, System.EventArgs e)
		{
			bool bTable = !cbSimpleUsergroups.Checked;
			btnTest.Enabled=bTable;
			lbTables.Enabled=bTable;
			lbIDColumn.Enabled=bTable;
			lbNameColumn.Enabled=bTable;
			tbWhereClause.Enabled=bTable;
		}
	}
}
