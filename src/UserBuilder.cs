/*
 * Modal dialog that sets how the current site checks logins: either simple users with one admin
 * password, or a user table whose chosen columns become a login SQL query. Load fills the table
 * list, loads that table's columns, restores saved choices from site.CurrentSite.ClassLoginConfig,
 * then syncs the enabled controls and rebuilds the query. Every column list change calls setQuery,
 * which waits until bLoadedColumns is true so half-filled lists are never read. Okay writes the
 * choices back to ClassLoginConfig, and DoUserBuilder returns the built query once the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	public class UserBuilder : System.Windows.Forms.Form
	{
		// Variables
		private string strQuery="";
		/// <summary>
		/// Set true only after Okay has written the settings; DoUserBuilder reads it after the
		/// dialog closes to choose between strQuery and an empty string.
		/// </summary>
		private bool bUpdate=false;
		/// <summary>
		/// Static, so it is shared by every instance and reachable from other classes in the
		/// assembly; Load resets it and Okay refuses to save a table-based query while it is false.
		/// </summary>
		internal static bool bPassed=false;
		/// <summary>
		/// While false, lbTables_SelectedIndexChanged returns at once, so selecting a table during
		/// loading doesn't reload columns.
		/// </summary>
		private bool bLoadedTables=false;
		/// <summary>
		/// While false, setQuery does nothing, because the column lists may be empty or only partly
		/// selected.
		/// </summary>
		private bool bLoadedColumns=false;
	
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbTables;
		private System.Windows.Forms.ListBox lbNameColumn;
		private System.Windows.Forms.ListBox lbIDColumn;
		private System.Windows.Forms.Button btnOkay;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox lbUserGroupIDColumn;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ListBox lbUserPassword;
		private System.Windows.Forms.TabPage tpCurrent;
		private System.Windows.Forms.CheckBox cbSimpleUsers;
		private System.Windows.Forms.TextBox tbPassword;

		public UserBuilder()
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCurrent = new System.Windows.Forms.TabPage();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.cbSimpleUsers = new System.Windows.Forms.CheckBox();
			this.lbUserPassword = new System.Windows.Forms.ListBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lbUserGroupIDColumn = new System.Windows.Forms.ListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbTables = new System.Windows.Forms.ListBox();
			this.lbNameColumn = new System.Windows.Forms.ListBox();
			this.lbIDColumn = new System.Windows.Forms.ListBox();
			this.tabControl1.SuspendLayout();
			this.tpCurrent.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(384, 448);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 6;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpCurrent);
			this.tabControl1.Location = new System.Drawing.Point(16, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(440, 424);
			this.tabControl1.TabIndex = 18;
			this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
			// 
			// tpCurrent
			// 
			this.tpCurrent.Controls.Add(this.tbPassword);
			this.tpCurrent.Controls.Add(this.cbSimpleUsers);
			this.tpCurrent.Controls.Add(this.lbUserPassword);
			this.tpCurrent.Controls.Add(this.label6);
			this.tpCurrent.Controls.Add(this.lbUserGroupIDColumn);
			this.tpCurrent.Controls.Add(this.label5);
			this.tpCurrent.Controls.Add(this.label1);
			this.tpCurrent.Controls.Add(this.btnTest);
			this.tpCurrent.Controls.Add(this.label3);
			this.tpCurrent.Controls.Add(this.label4);
			this.tpCurrent.Controls.Add(this.lbTables);
			this.tpCurrent.Controls.Add(this.lbNameColumn);
			this.tpCurrent.Controls.Add(this.lbIDColumn);
			this.tpCurrent.Location = new System.Drawing.Point(4, 22);
			this.tpCurrent.Name = "tpCurrent";
			this.tpCurrent.Size = new System.Drawing.Size(432, 398);
			this.tpCurrent.TabIndex = 1;
			this.tpCurrent.Text = "Current Settings";
			this.tpCurrent.Click += new System.EventHandler(this.tpCurrent_Click);
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(288, 16);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.Size = new System.Drawing.Size(128, 20);
			this.tbPassword.TabIndex = 32;
			this.tbPassword.Text = "password";
			this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
			// 
			// cbSimpleUsers
			// 
			this.cbSimpleUsers.Location = new System.Drawing.Point(24, 16);
			this.cbSimpleUsers.Name = "cbSimpleUsers";
			this.cbSimpleUsers.Size = new System.Drawing.Size(272, 24);
			this.cbSimpleUsers.TabIndex = 31;
			this.cbSimpleUsers.Text = "There is no user structure. Set admin password : ";
			this.cbSimpleUsers.CheckedChanged += new System.EventHandler(this.cbSimpleUsers_CheckedChanged);
			// 
			// lbUserPassword
			// 
			this.lbUserPassword.Location = new System.Drawing.Point(24, 280);
			this.lbUserPassword.Name = "lbUserPassword";
			this.lbUserPassword.Size = new System.Drawing.Size(184, 69);
			this.lbUserPassword.TabIndex = 30;
			this.lbUserPassword.SelectedIndexChanged += new System.EventHandler(this.lbUserPassword_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(24, 256);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(168, 16);
			this.label6.TabIndex = 29;
			this.label6.Text = "User password column";
			// 
			// lbUserGroupIDColumn
			// 
			this.lbUserGroupIDColumn.Location = new System.Drawing.Point(232, 280);
			this.lbUserGroupIDColumn.Name = "lbUserGroupIDColumn";
			this.lbUserGroupIDColumn.Size = new System.Drawing.Size(184, 69);
			this.lbUserGroupIDColumn.TabIndex = 28;
			this.lbUserGroupIDColumn.SelectedIndexChanged += new System.EventHandler(this.lbUserGroupIDColumn_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(232, 256);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(160, 16);
			this.label5.TabIndex = 27;
			this.label5.Text = "Usergroup ID column";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(232, 152);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 23;
			this.label1.Text = "User ID column";
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(24, 360);
			this.btnTest.Name = "btnTest";
			this.btnTest.TabIndex = 18;
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 16);
			this.label3.TabIndex = 19;
			this.label3.Text = "Retrieve list of users from:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 16);
			this.label4.TabIndex = 20;
			this.label4.Text = "Username column";
			// 
			// lbTables
			// 
			this.lbTables.Location = new System.Drawing.Point(24, 72);
			this.lbTables.Name = "lbTables";
			this.lbTables.Size = new System.Drawing.Size(184, 69);
			this.lbTables.TabIndex = 21;
			this.lbTables.SelectedIndexChanged += new System.EventHandler(this.lbTables_SelectedIndexChanged);
			// 
			// lbNameColumn
			// 
			this.lbNameColumn.Location = new System.Drawing.Point(24, 176);
			this.lbNameColumn.Name = "lbNameColumn";
			this.lbNameColumn.Size = new System.Drawing.Size(184, 69);
			this.lbNameColumn.TabIndex = 22;
			this.lbNameColumn.SelectedIndexChanged += new System.EventHandler(this.lbNameColumn_SelectedIndexChanged);
			// 
			// lbIDColumn
			// 
			this.lbIDColumn.Location = new System.Drawing.Point(232, 176);
			this.lbIDColumn.Name = "lbIDColumn";
			this.lbIDColumn.Size = new System.Drawing.Size(184, 69);
			this.lbIDColumn.TabIndex = 24;
			this.lbIDColumn.SelectedIndexChanged += new System.EventHandler(this.lbIDColumn_SelectedIndexChanged);
			// 
			// UserBuilder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 488);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOkay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UserBuilder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User table information";
			this.Load += new System.EventHandler(this.UserBuilder_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpCurrent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UserBuilder_Load(object sender, System.EventArgs e)
		{
			// Checklist : If it's simple users checked, then don't allow this form any interaction

			// Load the form ...
			bUpdate=false;
			bLoadedTables=false;
			bLoadedColumns=false;

			// Load tables
			foreach (site.classTable cTable in site.CurrentSite.arraylistAllTables)
			{
				lbTables.Items.Add(cTable.TableName);
			}
			// The site is assumed to have at least one table, since index 0 is set directly; the
			// event it raises returns early because bLoadedTables is still false.
			lbTables.SelectedIndex=0;

			// Add tables 
			lbTables.Sorted=true;
			bLoadedTables=true;
			// Sorting can move the selected item, so columns are loaded here for whatever is
			// selected once the list is final.
			lbTables_SelectedIndexChanged(this, EventArgs.Empty);

			// if stuff exists, load it
			if (site.CurrentSite.ClassLoginConfig.bSimpleUsers == false)
			{
				this.strQuery = site.CurrentSite.ClassLoginConfig.SQLQueryUsers;
				// Selecting the saved table raises lbTables_SelectedIndexChanged, which reloads
				// the column lists; the saved columns must therefore be selected after this line,
				// not before.
				lbTables.SelectedItem = site.CurrentSite.ClassLoginConfig.sUserTable;
				lbNameColumn.SelectedItem = site.CurrentSite.ClassLoginConfig.sUsernameColumn;
				lbIDColumn.SelectedItem = site.CurrentSite.ClassLoginConfig.sUserIDColumn;
				lbUserPassword.SelectedItem = site.CurrentSite.ClassLoginConfig.sUserPasswordColumn;
				lbUserGroupIDColumn.SelectedItem = site.CurrentSite.ClassLoginConfig.sUserUsergroupIDColumn;
			
				if (site.CurrentSite.ClassLoginConfig.AdminPassword != "")
				{
					tbPassword.Text = site.CurrentSite.ClassLoginConfig.AdminPassword;
				}
			}

			bPassed=false;
			if (site.CurrentSite.ClassLoginConfig.bSimpleUsers == true)
			{
				cbSimpleUsers.Checked = true;

				if (site.CurrentSite.ClassLoginConfig.AdminPassword != "")
				{
					tbPassword.Text = site.CurrentSite.ClassLoginConfig.AdminPassword;
				}
			}
		
		
			// Setting Checked raises this handler only when the value changes, so it is called
			// directly to apply the enabled state in both modes.
			cbSimpleUsers_CheckedChanged(this, EventArgs.Empty);
			// Rebuilds strQuery from the current selections, replacing the saved query copied from
			// the config above.
			setQuery();
		}

		/// <summary>
		/// Shows the form modally and returns the query only when Okay saved settings; a cancelled
		/// dialog and the simple-users mode both return an empty string.
		/// </summary>
		public static string DoUserBuilder(string strContents)
		{
			UserBuilder iUserBuilder = new UserBuilder();
			iUserBuilder.ShowDialog();

			if (iUserBuilder.bUpdate == true)
			{
				// The query is read before Dispose, because the form object is not used after
				// that.
				string sQuery = iUserBuilder.strQuery;
				iUserBuilder.Dispose();
				return sQuery;	
			}
			else
			{
				iUserBuilder.Dispose();
				return "";	
			}

		}

		/// <summary>
		/// Simple-users mode needs only a non-empty admin password; table mode needs bPassed, then
		/// saves the table, the four columns and the built query.
		/// </summary>
		private void btnOkay_Click(object sender, System.EventArgs e)
		{

			// Okay!
			if (cbSimpleUsers.Checked == true)
			{
				if (tbPassword.Text == "")
				{
					MessageBox.Show("Please set an admin password");
					return;
				}
				else
				{
					bUpdate = true;
					// Table settings are blanked so a later load doesn't restore a user table in
					// simple-users mode.
					site.CurrentSite.ClassLoginConfig.SQLQueryUsers = "";
					site.CurrentSite.ClassLoginConfig.sUserTable = "";
					site.CurrentSite.ClassLoginConfig.sUsernameColumn = "";
					site.CurrentSite.ClassLoginConfig.sUserIDColumn = "";
					site.CurrentSite.ClassLoginConfig.sUserPasswordColumn = "";
					site.CurrentSite.ClassLoginConfig.sUserUsergroupIDColumn = "";

					site.CurrentSite.ClassLoginConfig.AdminPassword = tbPassword.Text;
					site.CurrentSite.ClassLoginConfig.bSimpleUsers  = true;

					strQuery="";
	
					this.Close();
					return;
				}
			}

			

			if (bPassed == false)
			{
				MessageBox.Show("Please test this query or select simple users before proceeding.");
				return;	
			}

			// add queries here ..
			site.CurrentSite.ClassLoginConfig.SQLQueryUsers = strQuery;
			// SelectedItem is set by the column-loading step, so each list holds a selection here
			// as long as the chosen table has columns.
			site.CurrentSite.ClassLoginConfig.sUserTable = lbTables.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUsernameColumn = lbNameColumn.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUserPasswordColumn = lbUserPassword.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUserIDColumn = lbIDColumn.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.sUserUsergroupIDColumn = lbUserGroupIDColumn.SelectedItem.ToString();
			site.CurrentSite.ClassLoginConfig.bSimpleUsers  = false;
			site.CurrentSite.ClassLoginConfig.sAdminPassword = "";
				
			bUpdate = true;
			this.Close();
		}

		/// <summary>
		/// Closes without setting bUpdate, so DoUserBuilder returns an empty string.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			bUpdate=false;
			this.Close();
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// The dialog gets the query text as built at this moment from the current selections.
			QueryTest iQueryTest = new QueryTest();
			iQueryTest.setQuery = this.strQuery;
			iQueryTest.ShowDialog();
			iQueryTest.Dispose();
		}

		private void lbTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Load the columns in to the tables... but I don't want to do this for everything...
			// OKAY; don't reload columns if we're just loading...
			if (bLoadedTables == false)
			{
				return;
			}
			else
			{
				bLoadedColumns=false;
			}

			lbNameColumn.Items.Clear();
			lbIDColumn.Items.Clear();

			lbUserGroupIDColumn.Items.Clear();
			lbUserPassword.Items.Clear();

			// lbTables is sorted, so its index doesn't match arraylistAllTables; the selected name
			// is mapped back to an index through getTableID.
			foreach (site.classColumns cColumn in ((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.getTableID(lbTables.SelectedItem.ToString())]).Columns)
			{
				lbNameColumn.Items.Add(cColumn.ColumnName);
				lbIDColumn.Items.Add(cColumn.ColumnName);
				lbUserGroupIDColumn.Items.Add(cColumn.ColumnName);
				lbUserPassword.Items.Add(cColumn.ColumnName);
			}

			// Load the default column
			lbNameColumn.SelectedIndex=0;
			// Each selection raises a handler that calls setQuery, but bLoadedColumns is still
			// false, so the query is built once, after all four lists are set.
			lbIDColumn.SelectedIndex=0;

			lbUserGroupIDColumn.SelectedIndex=0;
			lbUserPassword.SelectedIndex=0;

			bLoadedColumns=true;
			setQuery(); // Set the query
		}

		private void tpCurrent_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Builds the login query from the selections: with table Users, name column login, id
		/// column id and password column pw, the simple form is select A.[login] as USER_NAME,
		/// A.[id] as USER_ID, A.[pw] as USER_PASSWORD from [Users] A where
		/// A.[login]=[PARAM_USER_NAME] and A.[pw]=[PARAM_USER_PASSWORD].
		/// </summary>
		private void setQuery()
		{
			// Don't do this if it's not done yet..
			if (bLoadedColumns == true)
			{
				// An enabled group column means user groups are configured, so the query joins the
				// usergroup table from ClassLoginConfig to add USER_GROUPID and USER_GROUP.
				if (this.lbUserGroupIDColumn.Enabled == true)
				{
					this.strQuery = "select A.[" +	lbNameColumn.SelectedItem.ToString() + "] as USER_NAME, " + 
						"A.[" + lbIDColumn.SelectedItem.ToString() + "] as USER_ID, " + 
						"A.[" + lbUserGroupIDColumn.SelectedItem.ToString() + "] as USER_GROUPID, " + 
						"A.[" + lbUserPassword.SelectedItem.ToString() + "] as USER_PASSWORD, " + 
						"B.[" + site.CurrentSite.ClassLoginConfig.sUsergroupColumn + "] as USER_GROUP from [" + lbTables.SelectedItem.ToString() + "] A join " + 
						"[" + site.CurrentSite.ClassLoginConfig.sUsergroupTable + "] B on B.[" + site.CurrentSite.ClassLoginConfig.sUsergroupIDColumn + "] = " + 
						"A.[" + lbUserGroupIDColumn.SelectedItem.ToString() + "] " +
						"where A.[" + lbNameColumn.SelectedItem.ToString() + "]=[PARAM_USER_NAME] and A.[" + lbUserPassword.SelectedItem.ToString() + "]=[PARAM_USER_PASSWORD]";

					if (site.CurrentSite.ClassLoginConfig.sUsergroupWhereClause.Trim() != "")
					{
						// A leading WHERE of the saved clause is removed, so a clause of
						// "where active=1" becomes " and (active=1)".
						this.strQuery = this.strQuery + " and (" + System.Text.RegularExpressions.Regex.Replace(site.CurrentSite.ClassLoginConfig.sUsergroupWhereClause, "^\\s*where\\s", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase) + ")";
					}
				}
				else
				{
					// Just simple querying
					this.strQuery = "select A.[" +	lbNameColumn.SelectedItem.ToString() + "] as USER_NAME, " + 
						"A.[" + lbIDColumn.SelectedItem.ToString() + "] as USER_ID, " + 
						"A.[" + lbUserPassword.SelectedItem.ToString() + "] as USER_PASSWORD from [" + lbTables.SelectedItem.ToString() + "] A where A.[" + lbNameColumn.SelectedItem.ToString() + "]=[PARAM_USER_NAME] and A.[" + lbUserPassword.SelectedItem.ToString() + "]=[PARAM_USER_PASSWORD]";
				}
			
				// All square brackets are removed for MySQL, and then only the two placeholders
				// get theirs back, so A.[login]=[PARAM_USER_NAME] becomes
				// A.login=[PARAM_USER_NAME].
				if (site.CurrentSite.ServerType == "MYSQL")
				{
					this.strQuery = this.strQuery.Replace("[", "").Replace("]", "");
					this.strQuery = this.strQuery.Replace("PARAM_USER_NAME", "[PARAM_USER_NAME]");
					this.strQuery = this.strQuery.Replace("PARAM_USER_PASSWORD", "[PARAM_USER_PASSWORD]");
				}
			}
		}

		private void lbNameColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void lbIDColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void tabControl1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void lbUserPassword_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void lbUserGroupIDColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		/// <summary>
		/// Checked locks all the table controls and enables only the password box; unchecked does
		/// the reverse and clears the password.
		/// </summary>
		private void cbSimpleUsers_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbSimpleUsers.Checked == true)
			{
				btnTest.Enabled=false;
				lbIDColumn.Enabled=false;
				lbNameColumn.Enabled=false;
				lbTables.Enabled=false;
				lbUserGroupIDColumn.Enabled=false;
				lbUserPassword.Enabled=false;
				tbPassword.Enabled=true;
			}
			else
			{
				tbPassword.Enabled=false;
				btnTest.Enabled=true;
				lbIDColumn.Enabled=true;
				lbNameColumn.Enabled=true;
				lbTables.Enabled=true;
				lbUserPassword.Enabled=true;
				tbPassword.Text="";

				// The group column can be chosen only when usergroups aren't simple, and its
				// enabled state decides which query form setQuery builds.
				if (site.CurrentSite.ClassLoginConfig.bSimpleUsergroups == false)
				{
					lbUserGroupIDColumn.Enabled=true;
				}
				else
				{
					lbUserGroupIDColumn.Enabled=false;
				}	
				// The query follows the group column, which was disabled while users were simple.
				setQuery();
			}
		}

		private void tbPassword_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
