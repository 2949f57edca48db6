using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// PickServer is a dialog that lists servers or databases and lets the user choose one of them.
	/// </summary>
	public class PickServer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbServers;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdPick;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays empty unless Select is used while an item is selected, so Cancel, Escape or
		/// closing the window all return an empty string.
		/// </summary>
		private string _chosenServer = string.Empty;

		/// <summary>
		/// The constructor is protected so callers go through DoPickServer or DoPickDatabase, which
		/// show the dialog modally, read the choice and dispose it.
		/// </summary>
		protected PickServer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Dumps an array of server names out into a list box.
		/// </summary>
		/// <param name="servers">The names of the servers you'd like to list.</param>
		/// <returns>The chosen server name, or an empty string if nothing was chosen</returns>
		public static string DoPickServer(string[] servers)
		{
			string _returnValue = string.Empty;
			PickServer ps = new PickServer();
			ps.lbServers.DataSource = servers;
			ps.ShowDialog();
			// The field is read before Dispose, because ShowDialog returns once the form closes
			// and the form is still usable until it is disposed.
			_returnValue = ps._chosenServer;
			ps.Dispose();
			return _returnValue;
		}
		/// <summary>
		/// Dumps the first column of the first table of a data set out into the list.
		/// </summary>
		/// <param name="databases">The dataset containing the databases</param>
		/// <returns>the chosen name of the database</returns>
		public static string DoPickDatabase(DataSet databases)
		{
			string _returnValue = string.Empty;
			PickServer ps = new PickServer();
			ps.Text = "Choose Database";
			// The data set must have at least one table, and the first column of every row must
			// hold a string; a DBNull or non-string value throws InvalidCastException.
			foreach (DataRow r in databases.Tables[0].Rows)
			{
				ps.lbServers.Items.Add((string)r[0]);
			}
			ps.ShowDialog();
			_returnValue = ps._chosenServer;
			ps.Dispose();
			return _returnValue;
		}
		/// <summary>
		/// Sets the pick button based on whether anything is selected.
		/// Enables it if there is something selected, and sets it as the main button
		/// </summary>
		public void SetPickButton()
		{
			// Enter picks the item only while something is selected, because a disabled accept
			// button does nothing.
			if(this.lbServers.SelectedItem != null)
			{
				this.cmdPick.Enabled = true;
				this.AcceptButton = cmdPick;
			}
			else
				this.cmdPick.Enabled = false;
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
			this.lbServers = new System.Windows.Forms.ListBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdPick = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lbServers
			//
			this.lbServers.Location = new System.Drawing.Point(7, 7);
			this.lbServers.Name = "lbServers";
			this.lbServers.Size = new System.Drawing.Size(226, 147);
			this.lbServers.TabIndex = 0;
			this.lbServers.DoubleClick += new System.EventHandler(this.lbServers_DoubleClick);
			this.lbServers.SelectedIndexChanged += new System.EventHandler(this.lbServers_SelectedIndexChanged);
			//
			// cmdCancel
			//
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(130, 159);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(48, 21);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			// cmdPick
			//
			this.cmdPick.Location = new System.Drawing.Point(186, 159);
			this.cmdPick.Name = "cmdPick";
			this.cmdPick.Size = new System.Drawing.Size(48, 21);
			this.cmdPick.TabIndex = 1;
			this.cmdPick.Text = "Select";
			this.cmdPick.Click += new System.EventHandler(this.cmdPick_Click);
			//
			// PickServer
			//
			this.AcceptButton = this.cmdPick;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(240, 182);
			this.Controls.Add(this.cmdPick);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lbServers);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PickServer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Server";
			this.Load += new System.EventHandler(this.PickServer_Load);
			this.Activated += new System.EventHandler(this.PickServer_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void lbServers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetPickButton();
		}

		private void PickServer_Activated(object sender, System.EventArgs e)
		{
			SetPickButton();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdPick_Click(object sender, System.EventArgs e)
		{
			// Enter or a double-click can reach here with no selection, so nothing is chosen and
			// the dialog stays open.
			if(this.lbServers.SelectedItem != null)
			{
				this._chosenServer = this.lbServers.SelectedItem.ToString();
				this.Close();
			}
		}

		private void lbServers_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click goes through the same check as Select, then picks the item and
			// closes.
			cmdPick_Click(sender, e);
		}

		private void PickServer_Load(object sender, System.EventArgs e)
		{
		
		}

	}
}
