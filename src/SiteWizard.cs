/*
 * A modal Windows Forms dialog that collects a site's name, style, database connection and publish
 * location, then writes them into site.CurrentSite when the user confirms. DoSiteWizard shows it
 * and reads bCreate to learn whether the user confirmed. On load the fields are filled from
 * site.CurrentSite. The create-new tab (index 0) makes the folder and an IIS virtual directory,
 * while the existing-site tab (index 1) uses the typed folder and URL. Both tabs test the ODBC
 * connection before the directory, URL, name, style and connection string are stored.
 */
using System;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Wizard for setting up a new site.
	/// </summary>
	public class SiteWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbSiteName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnGetConnection;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDirectory;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbStyles;
		private System.Windows.Forms.Button btnCreateSite;
		private System.Windows.Forms.TextBox tbConnection;
		private System.Windows.Forms.FolderBrowserDialog fbdDestination;
		/// <summary>
		/// Set true only by btnCreateSite_Click after every check passes, and read by DoSiteWizard
		/// after the dialog closes, so closing the window any other way leaves it false.
		/// </summary>
		private bool bCreate;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpCreateNew;
		private System.Windows.Forms.TabPage tpUseExisting;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button btnGetDirectoryPre;
		private System.Windows.Forms.TextBox tbSiteURL;

		private System.Windows.Forms.TextBox tbSiteURLPre;
		private System.Windows.Forms.TextBox tbDirectoryPre;
		private System.Windows.Forms.Button btnGetDirectory;
		private System.Windows.Forms.CheckBox cbAuto;
		internal System.Windows.Forms.RadioButton rbSQL;
		internal System.Windows.Forms.RadioButton rbMySQL;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Set in KeyDown and read in the KeyPress that follows, so the verdict on a key is reached
		/// before its character reaches tbSiteName.
		/// </summary>
		private bool CharacterBlocked = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;

		public SiteWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Returns true only if the user finished with Okay; bCreate is read before Dispose
		/// releases the form.
		/// </summary>
		public static bool DoSiteWizard()
		{
			bool retVal=false;
			SiteWizard s = new SiteWizard();
			s.ShowDialog();
			retVal = s.bCreate;
			s.Dispose();
			return retVal;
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
			this.label1 = new System.Windows.Forms.Label();
			this.tbSiteName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbConnection = new System.Windows.Forms.TextBox();
			this.btnGetConnection = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDirectory = new System.Windows.Forms.TextBox();
			this.btnGetDirectory = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.lbStyles = new System.Windows.Forms.ListBox();
			this.btnCreateSite = new System.Windows.Forms.Button();
			this.fbdDestination = new System.Windows.Forms.FolderBrowserDialog();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbSiteURL = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbSiteURLPre = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCreateNew = new System.Windows.Forms.TabPage();
			this.cbAuto = new System.Windows.Forms.CheckBox();
			this.tpUseExisting = new System.Windows.Forms.TabPage();
			this.label7 = new System.Windows.Forms.Label();
			this.tbDirectoryPre = new System.Windows.Forms.TextBox();
			this.btnGetDirectoryPre = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.rbMySQL = new System.Windows.Forms.RadioButton();
			this.rbSQL = new System.Windows.Forms.RadioButton();
			this.tabControl1.SuspendLayout();
			this.tpCreateNew.SuspendLayout();
			this.tpUseExisting.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// tbSiteName
			// 
			this.tbSiteName.Location = new System.Drawing.Point(80, 24);
			this.tbSiteName.Name = "tbSiteName";
			this.tbSiteName.Size = new System.Drawing.Size(256, 20);
			this.tbSiteName.TabIndex = 1;
			this.tbSiteName.Text = "";
			this.tbSiteName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSiteName_KeyDown);
			this.tbSiteName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSiteName_KeyPress);
			this.tbSiteName.TextChanged += new System.EventHandler(this.tbSiteName_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(216, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "ODBC Compliant Connection String";
			// 
			// tbConnection
			// 
			this.tbConnection.Location = new System.Drawing.Point(24, 40);
			this.tbConnection.Name = "tbConnection";
			this.tbConnection.Size = new System.Drawing.Size(272, 20);
			this.tbConnection.TabIndex = 3;
			this.tbConnection.Text = "";
			this.tbConnection.TextChanged += new System.EventHandler(this.tbConnection_TextChanged);
			// 
			// btnGetConnection
			// 
			this.btnGetConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnGetConnection.Location = new System.Drawing.Point(304, 40);
			this.btnGetConnection.Name = "btnGetConnection";
			this.btnGetConnection.Size = new System.Drawing.Size(29, 20);
			this.btnGetConnection.TabIndex = 4;
			this.btnGetConnection.Text = "...";
			this.btnGetConnection.Click += new System.EventHandler(this.btnGetConnection_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 23);
			this.label3.TabIndex = 5;
			this.label3.Text = "Directory";
			// 
			// tbDirectory
			// 
			this.tbDirectory.Enabled = false;
			this.tbDirectory.Location = new System.Drawing.Point(72, 72);
			this.tbDirectory.Name = "tbDirectory";
			this.tbDirectory.Size = new System.Drawing.Size(216, 20);
			this.tbDirectory.TabIndex = 6;
			this.tbDirectory.Text = "c:\\inetpub\\wwwroot\\";
			// 
			// btnGetDirectory
			// 
			this.btnGetDirectory.Enabled = false;
			this.btnGetDirectory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnGetDirectory.Location = new System.Drawing.Point(296, 72);
			this.btnGetDirectory.Name = "btnGetDirectory";
			this.btnGetDirectory.Size = new System.Drawing.Size(29, 20);
			this.btnGetDirectory.TabIndex = 7;
			this.btnGetDirectory.Text = "...";
			this.btnGetDirectory.Click += new System.EventHandler(this.btnGetDirectory_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Style";
			// 
			// lbStyles
			// 
			this.lbStyles.DisplayMember = "stylename";
			this.lbStyles.Location = new System.Drawing.Point(80, 56);
			this.lbStyles.Name = "lbStyles";
			this.lbStyles.Size = new System.Drawing.Size(256, 95);
			this.lbStyles.TabIndex = 9;
			this.lbStyles.ValueMember = "stylename";
			// 
			// btnCreateSite
			// 
			this.btnCreateSite.Location = new System.Drawing.Point(280, 456);
			this.btnCreateSite.Name = "btnCreateSite";
			this.btnCreateSite.TabIndex = 10;
			this.btnCreateSite.Text = "Okay";
			this.btnCreateSite.Click += new System.EventHandler(this.btnCreateSite_Click);
			// 
			// fbdDestination
			// 
			this.fbdDestination.Description = "Please select the directory to publish to";
			this.fbdDestination.SelectedPath = "C:\\Inetpub\\wwwroot";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(200, 456);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tbSiteURL
			// 
			this.tbSiteURL.Enabled = false;
			this.tbSiteURL.Location = new System.Drawing.Point(72, 8);
			this.tbSiteURL.Name = "tbSiteURL";
			this.tbSiteURL.Size = new System.Drawing.Size(256, 20);
			this.tbSiteURL.TabIndex = 13;
			this.tbSiteURL.Text = "http://localhost/";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 12);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 14;
			this.label5.Text = "Site URL";
			// 
			// tbSiteURLPre
			// 
			this.tbSiteURLPre.Location = new System.Drawing.Point(72, 8);
			this.tbSiteURLPre.Name = "tbSiteURLPre";
			this.tbSiteURLPre.Size = new System.Drawing.Size(256, 20);
			this.tbSiteURLPre.TabIndex = 17;
			this.tbSiteURLPre.Text = "http://";
			this.tbSiteURLPre.TextChanged += new System.EventHandler(this.tbSiteURLPre_TextChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 12);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 16);
			this.label6.TabIndex = 18;
			this.label6.Text = "Site URL";

			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpCreateNew);
			this.tabControl1.Controls.Add(this.tpUseExisting);
			this.tabControl1.Location = new System.Drawing.Point(8, 312);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(344, 136);
			this.tabControl1.TabIndex = 19;
			
			tpCreateNew.Controls.Add(this.cbAuto);
			tpCreateNew.Controls.Add(label5);
			tpCreateNew.Controls.Add(tbSiteURL);
			tpCreateNew.Controls.Add(label3);
			tpCreateNew.Controls.Add(tbDirectory);
			tpCreateNew.Controls.Add(btnGetDirectory);
			tpCreateNew.Location = new System.Drawing.Point(4, 22);
			tpCreateNew.Name = "tpCreateNew";
			tpCreateNew.Size = new System.Drawing.Size(336, 110);
			tpCreateNew.TabIndex = 0;
			tpCreateNew.Text = "Create New IIS Virtual Directory";
			cbAuto.Checked = true;
			cbAuto.CheckState = System.Windows.Forms.CheckState.Checked;
			cbAuto.Location = new System.Drawing.Point(8, 40);
			cbAuto.Name = "cbAuto";
			cbAuto.Size = new System.Drawing.Size(320, 16);
			cbAuto.TabIndex = 23;
			cbAuto.Text = "Generate Path Automatically";
			cbAuto.CheckedChanged += new System.EventHandler(this.cbAuto_CheckedChanged);
			
			tpUseExisting.Controls.Add(label7);
			tpUseExisting.Controls.Add(tbDirectoryPre);
			tpUseExisting.Controls.Add(btnGetDirectoryPre);
			tpUseExisting.Controls.Add(label6);
			tpUseExisting.Controls.Add(tbSiteURLPre);
			tpUseExisting.Location = new System.Drawing.Point(4, 22);
			tpUseExisting.Name = "tpUseExisting";
			tpUseExisting.Size = new System.Drawing.Size(336, 110);
			tpUseExisting.TabIndex = 1;
			tpUseExisting.Text = "Use Existing Site";
			// 
			// label7
			// 
			label7.Location = new System.Drawing.Point(8, 72);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(56, 23);
			label7.TabIndex = 19;
			label7.Text = "Directory";
			// 
			// tbDirectoryPre
			// 
			tbDirectoryPre.Location = new System.Drawing.Point(72, 72);
			tbDirectoryPre.Name = "tbDirectoryPre";
			tbDirectoryPre.Size = new System.Drawing.Size(216, 20);
			tbDirectoryPre.TabIndex = 20;
			tbDirectoryPre.Text = "c:\\inetpub\\wwwroot\\";
			// 
			// btnGetDirectoryPre
			// 
			btnGetDirectoryPre.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			btnGetDirectoryPre.Location = new System.Drawing.Point(296, 72);
			btnGetDirectoryPre.Name = "btnGetDirectoryPre";
			btnGetDirectoryPre.Size = new System.Drawing.Size(29, 20);
			btnGetDirectoryPre.TabIndex = 21;
			btnGetDirectoryPre.Text = "...";
			btnGetDirectoryPre.Click += new System.EventHandler(this.btnGetDirectoryPre_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbSiteName);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.lbStyles);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 168);
			this.groupBox1.TabIndex = 20;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Site Settings";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.rbMySQL);
			this.groupBox2.Controls.Add(this.rbSQL);
			this.groupBox2.Controls.Add(this.tbConnection);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.btnGetConnection);
			this.groupBox2.Location = new System.Drawing.Point(8, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(344, 120);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Database Settings";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 72);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(88, 16);
			this.label8.TabIndex = 7;
			this.label8.Text = "Server Type";
			// 
			// rbMySQL
			// 
			this.rbMySQL.Location = new System.Drawing.Point(136, 96);
			this.rbMySQL.Name = "rbMySQL";
			this.rbMySQL.Size = new System.Drawing.Size(104, 16);
			this.rbMySQL.TabIndex = 6;
			this.rbMySQL.Text = "MySQL";
			this.rbMySQL.CheckedChanged += new System.EventHandler(this.rbMySQL_CheckedChanged);
			// 
			// rbSQL
			// 
			this.rbSQL.Checked = true;
			this.rbSQL.Location = new System.Drawing.Point(24, 96);
			this.rbSQL.Name = "rbSQL";
			this.rbSQL.Size = new System.Drawing.Size(104, 16);
			this.rbSQL.TabIndex = 5;
			this.rbSQL.TabStop = true;
			this.rbSQL.Text = "SQL Server";
			this.rbSQL.CheckedChanged += new System.EventHandler(this.rbSQL_CheckedChanged);
			// 
			// SiteWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 488);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCreateSite);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SiteWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Site Wizard";
			this.Load += new System.EventHandler(this.SiteWizard_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpCreateNew.ResumeLayout(false);
			this.tpUseExisting.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void SiteWizard_Load(object sender, System.EventArgs e)
		{
			lbStyles.DataSource = site.CurrentSite.dtStyles;
			lbStyles.DisplayMember = "stylename";
			// Any ServerType other than "MYSQL" selects SQL Server.
			rbMySQL.Checked = (site.CurrentSite.ServerType == "MYSQL");
			rbSQL.Checked = !rbMySQL.Checked;

			// Only a site already created has values to restore; otherwise the designer defaults
			// stay.
			if (site.CurrentSite.SiteCreated)
			{
				lbStyles.SelectedValue = site.CurrentSite.StyleName;
				tbConnection.Text = site.CurrentSite.DatabaseConnectionString;
				// The name goes first, since its change handler sets the automatic directory.
				tbSiteName.Text = site.CurrentSite.SiteName;
				tbDirectory.Text = site.CurrentSite.PublishDirectory;
				
			}
		}

		private void btnGetConnection_Click(object sender, System.EventArgs e)
		{
			string s;
			s = site.CurrentSite.ModifyConnection();
			// An empty result is treated as no change, leaving the box and radio buttons as they
			// were.
			if (s !="")
			{
				// Each button is set separately from ServerType, so a value that is neither string
				// leaves both unchecked.
				if (site.CurrentSite.ServerType == "SQL SERVER")
				{
					rbSQL.Checked = true;
				}
				else rbSQL.Checked = false;
				
				if (site.CurrentSite.ServerType == "MYSQL")
				{
					rbMySQL.Checked = true;
				}
				else rbMySQL.Checked = false;
				
				
				site.CurrentSite.DatabaseConnectionString = s;
				// Assigning the text fires tbConnection_TextChanged, which checks MySQL again if
				// the string contains "mysql" in any case.
				tbConnection.Text = s;
				

			}
		}

		private void btnGetDirectory_Click(object sender, System.EventArgs e)
		{
			DialogResult ret;
			// Opens at the current text and adds a trailing backslash unless the chosen path
			// already ends in a separator, e.g. C:\web becomes C:\web\.
			fbdDestination.SelectedPath = tbDirectory.Text;
			fbdDestination.Description = "Please select the directory.";
			ret = fbdDestination.ShowDialog();
			if (ret == DialogResult.OK)
			{
				tbDirectory.Text = fbdDestination.SelectedPath;
				if (!tbDirectory.Text.EndsWith("/") && !tbDirectory.Text.EndsWith("\\")) tbDirectory.Text += "\\" ;
							
			}
		}

		
		private void btnCreateSite_Click(object sender, System.EventArgs e)
		{
			// Tab index 0 is the create-new page and index 1 the existing-site page.
			if (tabControl1.SelectedIndex == 0)
			{
				if (tbDirectory.Text.Trim() == "" || tbSiteName.Text.Trim() == "" || tbConnection.Text.Trim() == "")
				{
					System.Windows.Forms.MessageBox.Show("Please complete all fields.");
					return;
				}

				// Forward slashes become backslashes and a trailing backslash is added, so
				// "c:/inetpub/wwwroot/demo" becomes "c:\inetpub\wwwroot\demo\" before it is
				// created and registered.
				tbDirectory.Text = tbDirectory.Text.Replace("/","\\").Trim();
				if (!tbDirectory.Text.EndsWith("\\")) tbDirectory.Text +="\\";


				try
				{					
					// Any exception from the check or the creation is shown and ends the click
					// with the dialog still open.
					if (!System.IO.Directory.Exists(tbDirectory.Text))
					{
						System.IO.Directory.CreateDirectory(tbDirectory.Text);
					}
				}

				catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Couldn't find or create directory " + tbDirectory.Text);
					return;
			
				}

				try
				{

					// The virtual directory takes the site name under a fixed local IIS path; on
					// failure the click ends with the dialog still open.
					IISVdir.CreateVirtualDirectory("IIS://localhost/W3SVC/1/Root", tbSiteName.Text, tbDirectory.Text);
				}

				catch (Exception exp)
				{
					System.Windows.Forms.MessageBox.Show("Could not create virtual directory: " + exp.Message);
					return;
			
				}

			

				// The connection is tested after the folder and virtual directory exist, so a
				// failed test leaves both in place.
				if (!testConnection()) return;
			
				site.CurrentSite.PublishDirectory = tbDirectory.Text;
				// tbSiteURL holds the address built by tbSiteName_TextChanged.
				site.CurrentSite.SiteURL = tbSiteURL.Text;
			}

			if (tabControl1.SelectedIndex == 1)
			{
				if (tbDirectoryPre.Text.Trim() == "" || tbSiteName.Text.Trim() == "" || tbConnection.Text.Trim() == "" || tbSiteURLPre.Text.ToLower().Trim() =="http://")
				{
					System.Windows.Forms.MessageBox.Show("Please complete all fields.");
					return;
				}

				tbDirectoryPre.Text = tbDirectoryPre.Text.Replace("/","\\").Trim();
				if (!tbDirectoryPre.Text.EndsWith("\\")) tbDirectoryPre.Text +="\\";

				if (!tbSiteURLPre.Text.EndsWith("/")) tbSiteURLPre.Text +="/";
				try
				{					
					if (!System.IO.Directory.Exists(tbDirectoryPre.Text))
					{
						System.IO.Directory.CreateDirectory(tbDirectoryPre.Text);
					}
				}

				catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Couldn't find or create directory " + tbDirectoryPre.Text);
					return;
			
				}


				if (!testConnection()) return;
			
				site.CurrentSite.PublishDirectory = tbDirectoryPre.Text;
				site.CurrentSite.SiteURL = tbSiteURLPre.Text;
			}



			
			// Stored with every double quote removed, whereas testConnection used the text
			// unchanged.
			site.CurrentSite.DatabaseConnectionString = tbConnection.Text.Replace("\"","");
			site.CurrentSite.strSiteName = tbSiteName.Text;
			// lbStyles.Text is the display text of the selected row, which is its stylename
			// column.
			site.CurrentSite.StyleName = lbStyles.Text;

			

			site.CurrentSite.SiteCreated = true;
			
			bCreate = true;
			Close();
		}

		/// <summary>
		/// Opens and closes an ODBC connection with the box's text; any exception, including one
		/// from a malformed string, shows a message and returns false.
		/// </summary>
		private bool testConnection()
		{
			try
			{
				System.Data.Odbc.OdbcConnection con = new System.Data.Odbc.OdbcConnection(tbConnection.Text);
				con.Open();
				con.Close();
				return true;
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("Could not connect to database.");
				return false;
			}
		}


		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			
			bCreate=false;
			Close();
		
		}

		private void tbSiteName_TextChanged(object sender, System.EventArgs e)
		{

			tbSiteURL.Text = "http://localhost/" + tbSiteName.Text + "/";

			if (cbAuto.Checked) tbDirectory.Text=("c:/inetpub/wwwroot/" + tbSiteName.Text).Replace("/","\\");
				
		}

		private void tbSiteName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The key name is searched for in a string of letters and digit key names such as D5,
			// so letters and top-row digits pass while keys like Space or OemMinus are blocked.
			CharacterBlocked = ("ABCDEFGHIJKLMNOPQRSTUVWXYZD0D1D2D3D4D5D6D7D8D9D0".IndexOf(e.KeyCode.ToString().ToUpper())== -1);
			// Backspace and Shift pass so names can be corrected and capitals typed.
			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.ShiftKey) CharacterBlocked = false;

			// With Shift held, a digit key such as D3 is blocked so its shifted symbol is not
			// typed; the D key is excluded so Shift+D still gives a capital.
			if ( e.Shift == true && ("D0D1D2D3D4D5D6D7D8D9D0".IndexOf(e.KeyCode.ToString()) != -1) && e.KeyCode.ToString().ToUpper() != "D") CharacterBlocked = true ;
		}

		private void tbSiteName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Marking the press handled stops the character from being inserted.
			if (CharacterBlocked) e.Handled = true;
		}

		private void btnGetDirectoryPre_Click(object sender, System.EventArgs e)
		{
			DialogResult ret;
			fbdDestination.SelectedPath = tbDirectoryPre.Text;
			fbdDestination.Description = "Please select the directory.";
			ret = fbdDestination.ShowDialog();
			if (ret == DialogResult.OK)
			{
				tbDirectoryPre.Text = fbdDestination.SelectedPath;
				if (!tbDirectoryPre.Text.EndsWith("/") && !tbDirectoryPre.Text.EndsWith("\\")) tbDirectoryPre.Text += "\\" ;
							
			}
		}

		/// <summary>
		/// Checking locks the folder field and button and refills the path from the name;
		/// unchecking unlocks them and keeps the current text.
		/// </summary>
		private void cbAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			tbDirectory.Enabled = !cbAuto.Checked;
			btnGetDirectory.Enabled = !cbAuto.Checked;

			if (cbAuto.Checked)
			{
				// The forward slashes here become backslashes when btnCreateSite_Click normalises
				// the path.
				tbDirectory.Text = "c:/inetpub/wwwroot/" + tbSiteName.Text;
			}

		}

		private void tbSiteURLPre_TextChanged(object sender, System.EventArgs e)
		{
		
		
		}

		/// <summary>
		/// Writes ServerType only when this button becomes checked, so the other button's
		/// unchecking event changes nothing.
		/// </summary>
		private void rbSQL_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbSQL.Checked)
			{
				site.CurrentSite.ServerType = "SQL SERVER";
			}
		}

		private void rbMySQL_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbMySQL.Checked)
			{
				site.CurrentSite.ServerType = "MYSQL";
			}
		}

		private void tbConnection_TextChanged(object sender, System.EventArgs e)
		{
			// A string containing "mysql" in any case selects MySQL; text without it does not
			// switch back to SQL Server.
			if (tbConnection.Text.ToLower().IndexOf("mysql") != -1)
			{
				rbMySQL.Checked = true;
			}
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}
		
	}
}
