using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Grid over a table's child-table links; only the link text can be changed.
	/// </summary>
	public class ChildTables : System.Windows.Forms.Form
	{
		private ArrayList alChildTables;
		private DataTable dtChildTables = new DataTable("ChildTables");

		private System.Windows.Forms.DataGrid dgChildTables;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ChildTables()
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
			this.dgChildTables = new System.Windows.Forms.DataGrid();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgChildTables)).BeginInit();
			this.SuspendLayout();
			// 
			// dgChildTables
			// 
			this.dgChildTables.CaptionText = "Child tables (edit the link text)";
			this.dgChildTables.DataMember = "";
			this.dgChildTables.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgChildTables.Location = new System.Drawing.Point(8, 8);
			this.dgChildTables.Name = "dgChildTables";
			this.dgChildTables.Size = new System.Drawing.Size(560, 248);
			this.dgChildTables.TabIndex = 0;
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(408, 264);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 1;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(493, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// ChildTables
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(576, 296);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.dgChildTables);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ChildTables";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Child tables";
			((System.ComponentModel.ISupportInitialize)(this.dgChildTables)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Edits the ColumnText of each site.classChildTables in the list; Cancel leaves them as
		/// they were.
		/// </summary>
		public static void DoChildTables(ArrayList childTables)
		{
			ChildTables iChildTables = new ChildTables();
			iChildTables.alChildTables = childTables;
			DataTable dt = iChildTables.dtChildTables;
			dt.Columns.Add("LinkedTableName").ReadOnly = true;
			dt.Columns.Add("LinkedKeyColumn").ReadOnly = true;
			dt.Columns.Add("SourceKeyColumnName").ReadOnly = true;
			dt.Columns.Add("ColumnText");
			foreach (site.classChildTables ct in childTables)
			{
				dt.Rows.Add(new object[] {ct.LinkedTableName, ct.LinkedKeyColumn, ct.SourceKeyColumnName, ct.ColumnText});
			}
			DataView dv = new DataView(dt);
			dv.AllowNew = false;
			dv.AllowDelete = false;
			iChildTables.dgChildTables.DataSource = dv;
			iChildTables.ShowDialog();
			iChildTables.Dispose();
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			// Moving the focus off the grid ends a cell edit still in progress.
			btnOkay.Select();
			for (int i = 0; i < alChildTables.Count; i++)
			{
				((site.classChildTables)alChildTables[i]).ColumnText = dtChildTables.Rows[i]["ColumnText"].ToString();
			}
			this.Close();
		}
	}
}
