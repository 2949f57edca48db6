/*
 * Edits a DBConnection in a modal dialog. EditTarget loads the fields from the given connection,
 * or from a new one typed after the site. The two "..." buttons offer a server list and a database
 * list read live over ODBC. Okay sets bUpdate, after which EditTarget builds a new DBConnection
 * from the fields. Closing the dialog any other way returns null and leaves the site's server type
 * unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Dialog that edits the database connection: server type, server, database and login.
	/// </summary>
	public class Connect : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only by Okay and read after ShowDialog returns, so that an accepted edit can be told
		/// apart from Cancel, Escape or the close box.
		/// </summary>
		private bool bUpdate=false;

		private System.Windows.Forms.RadioButton rbSQL;
		private System.Windows.Forms.RadioButton rbMySQL;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbServer;
		private System.Windows.Forms.Button btnServer;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDatabase;
		private System.Windows.Forms.Button btnDatabase;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbUser;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public Connect()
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
			this.rbSQL = new System.Windows.Forms.RadioButton();
			this.rbMySQL = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.tbServer = new System.Windows.Forms.TextBox();
			this.btnServer = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDatabase = new System.Windows.Forms.TextBox();
			this.btnDatabase = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tbUser = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbSQL
			// 
			this.rbSQL.Location = new System.Drawing.Point(16, 12);
			this.rbSQL.Name = "rbSQL";
			this.rbSQL.Size = new System.Drawing.Size(112, 24);
			this.rbSQL.TabIndex = 0;
			this.rbSQL.Text = "SQL Server";
			// 
			// rbMySQL
			// 
			this.rbMySQL.Location = new System.Drawing.Point(140, 12);
			this.rbMySQL.Name = "rbMySQL";
			this.rbMySQL.Size = new System.Drawing.Size(112, 24);
			this.rbMySQL.TabIndex = 1;
			this.rbMySQL.Text = "MySQL";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Server";
			// 
			// tbServer
			// 
			this.tbServer.Location = new System.Drawing.Point(100, 46);
			this.tbServer.Name = "tbServer";
			this.tbServer.Size = new System.Drawing.Size(180, 20);
			this.tbServer.TabIndex = 3;
			this.tbServer.Text = "";
			// 
			// btnServer
			// 
			this.btnServer.Location = new System.Drawing.Point(288, 45);
			this.btnServer.Name = "btnServer";
			this.btnServer.Size = new System.Drawing.Size(24, 21);
			this.btnServer.TabIndex = 4;
			this.btnServer.Text = "...";
			this.btnServer.Click += new System.EventHandler(this.btnServer_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 76);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Port";
			// 
			// tbPort
			// 
			this.tbPort.Location = new System.Drawing.Point(100, 74);
			this.tbPort.Name = "tbPort";
			this.tbPort.Size = new System.Drawing.Size(60, 20);
			this.tbPort.TabIndex = 6;
			this.tbPort.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "Database";
			// 
			// tbDatabase
			// 
			this.tbDatabase.Location = new System.Drawing.Point(100, 102);
			this.tbDatabase.Name = "tbDatabase";
			this.tbDatabase.Size = new System.Drawing.Size(180, 20);
			this.tbDatabase.TabIndex = 8;
			this.tbDatabase.Text = "";
			// 
			// btnDatabase
			// 
			this.btnDatabase.Location = new System.Drawing.Point(288, 101);
			this.btnDatabase.Name = "btnDatabase";
			this.btnDatabase.Size = new System.Drawing.Size(24, 21);
			this.btnDatabase.TabIndex = 9;
			this.btnDatabase.Text = "...";
			this.btnDatabase.Click += new System.EventHandler(this.btnDatabase_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 132);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "User";
			// 
			// tbUser
			// 
			this.tbUser.Location = new System.Drawing.Point(100, 130);
			this.tbUser.Name = "tbUser";
			this.tbUser.Size = new System.Drawing.Size(180, 20);
			this.tbUser.TabIndex = 11;
			this.tbUser.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 160);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 16);
			this.label5.TabIndex = 12;
			this.label5.Text = "Password";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(100, 158);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(180, 20);
			this.tbPassword.TabIndex = 13;
			this.tbPassword.Text = "";
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(156, 200);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 14;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 15;
			this.btnCancel.Text = "Cancel";
			// 
			// Connect
			// 
			this.AcceptButton = this.btnOkay;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 240);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbUser);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btnDatabase);
			this.Controls.Add(this.tbDatabase);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbPort);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnServer);
			this.Controls.Add(this.tbServer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.rbMySQL);
			this.Controls.Add(this.rbSQL);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Connect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Database connection";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the edited connection, or null when cancelled. The chosen type also becomes
		/// site.ServerType.
		/// </summary>
		public static DBConnection EditTarget(DBConnection current)
		{
			Connect iConnect = new Connect();
			if (current == null)
			{
				current = new DBConnection();
				current.ServerType = site.CurrentSite.ServerType;
			}
			// Any server type other than exactly "MYSQL" is shown as SQL Server, and exactly one
			// radio button ends up checked.
			iConnect.rbMySQL.Checked = (current.ServerType == "MYSQL");
			iConnect.rbSQL.Checked = !iConnect.rbMySQL.Checked;
			iConnect.tbServer.Text = current.Server;
			iConnect.tbPort.Text = current.Port;
			iConnect.tbDatabase.Text = current.Database;
			iConnect.tbUser.Text = current.User;
			iConnect.tbPassword.Text = current.Password;
			iConnect.ShowDialog();

			DBConnection con = null;
			if (iConnect.bUpdate == true)
			{
				// Returns a new object, so the connection passed in is never modified.
				con = iConnect.getConnection();
				site.CurrentSite.ServerType = con.ServerType;
			}
			iConnect.Dispose();
			return con;
		}

		private DBConnection getConnection()
		{
			DBConnection con = new DBConnection();
			// These two strings are the only types written, and
			// DBConnection.DatabaseConnectionString tests for "MYSQL".
			con.ServerType = rbMySQL.Checked ? "MYSQL" : "SQL SERVER";
			con.Server = tbServer.Text;
			con.Port = tbPort.Text;
			con.Database = tbDatabase.Text;
			con.User = tbUser.Text;
			con.Password = tbPassword.Text;
			return con;
		}

		private void btnServer_Click(object sender, System.EventArgs e)
		{
			// The default depends on the radio button at click time. The current text is offered
			// as a second entry only when it is non-empty and differs from the default.
			string sDefault = rbMySQL.Checked ? "127.0.0.1" : "(local)";
			string[] servers = new string[] {sDefault};
			if (tbServer.Text != "" && tbServer.Text != sDefault)
			{
				servers = new string[] {sDefault, tbServer.Text};
			}
			string s = PickServer.DoPickServer(servers);
			if (s != "")
			{
				tbServer.Text = s;
			}
		}

		private void btnDatabase_Click(object sender, System.EventArgs e)
		{
			// The list is read through a connection to the server without a database.
			DBConnection con = getConnection();
			// getConnection returns a fresh copy, so clearing its Database leaves tbDatabase
			// untouched until a database is picked.
			con.Database = "";
			DataSet ds = new DataSet();
			try
			{
				// MySQL answers SHOW DATABASES, while SQL Server is queried through
				// master..sysdatabases. Fill opens and closes the connection itself.
				new OdbcDataAdapter(con.ServerType == "MYSQL" ? "SHOW DATABASES" : "select name from master..sysdatabases", con.DatabaseConnectionString()).Fill(ds);
			}
			catch (Exception exp)
			{
				// Any failure, from a missing driver to bad credentials, shows the message and
				// keeps the dialog open without a list.
				MessageBox.Show("Could not connect to database: " + exp.Message);
				return;
			}
			string s = PickServer.DoPickDatabase(ds);
			if (s != "")
			{
				tbDatabase.Text = s;
			}
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			bUpdate=true;
			this.Close();
		}
	}
}
