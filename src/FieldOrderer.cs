/*
 * Shows the current table's columns sorted by their iOrder values and lets the user swap a column
 * with its neighbour. Both move handlers edit iOrder directly on the column objects in
 * site.CurrentSite. They then rebuild the list with bindList and reselect the moved column by its
 * new value, so the list reflects the objects' state after each move.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Summary description for FieldOrderer.
	/// </summary>
	public class FieldOrderer : System.Windows.Forms.Form
	{
	
		site.classColumns cColumn = new site.classColumns();

		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpCurrent;
		private System.Windows.Forms.ListBox lbOrder;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FieldOrderer()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FieldOrderer));
			this.btnOkay = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCurrent = new System.Windows.Forms.TabPage();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.lbOrder = new System.Windows.Forms.ListBox();
			this.tabControl1.SuspendLayout();
			this.tpCurrent.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(392, 456);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 6;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpCurrent);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(456, 440);
			this.tabControl1.TabIndex = 18;
			this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
			// 
			// tpCurrent
			// 
			this.tpCurrent.Controls.Add(this.btnMoveDown);
			this.tpCurrent.Controls.Add(this.btnMoveUp);
			this.tpCurrent.Controls.Add(this.lbOrder);
			this.tpCurrent.Location = new System.Drawing.Point(4, 22);
			this.tpCurrent.Name = "tpCurrent";
			this.tpCurrent.Size = new System.Drawing.Size(448, 414);
			this.tpCurrent.TabIndex = 1;
			this.tpCurrent.Text = "Field Order";
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Location = new System.Drawing.Point(16, 48);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.TabIndex = 2;
			this.btnMoveDown.Text = "Move Down";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Location = new System.Drawing.Point(16, 16);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.TabIndex = 1;
			this.btnMoveUp.Text = "Move Up";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// lbOrder
			// 
			this.lbOrder.Location = new System.Drawing.Point(96, 16);
			this.lbOrder.Name = "lbOrder";
			this.lbOrder.Size = new System.Drawing.Size(312, 368);
			this.lbOrder.TabIndex = 0;
			// 
			// FieldOrderer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 488);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOkay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FieldOrderer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Field Order";
			this.Load += new System.EventHandler(this.FieldOrderer_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpCurrent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void FieldOrderer_Load(object sender, System.EventArgs e)
		{
			bindList();
		}

		private void bindList()
		{
			// The binding is cleared first, because Items cannot be changed while a DataSource is
			// set.
			lbOrder.DataSource=null;
			lbOrder.DisplayMember = null;
			lbOrder.ValueMember = null;
			lbOrder.Items.Clear();
			DataTable dtNames = new DataTable();
			DataColumn dcValue = new DataColumn();
			DataColumn dcDisplay = new DataColumn();

			dcValue.ColumnName = "Value";
			// The integer type makes the sort numeric and lets the int assigned to SelectedValue
			// match a row.
			dcValue.DataType = typeof(int);
			dcDisplay.ColumnName = "Display";
			dtNames.Columns.Add(dcValue);
			dtNames.Columns.Add(dcDisplay);

			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			foreach(site.classColumns col in ct.Columns)
			{
				DataRow dr = dtNames.NewRow();
				dr[dcValue] = col.iOrder;
				dr[dcDisplay] = col.ColumnName;
				dtNames.Rows.Add(dr);
			}

			this.lbOrder.DataSource = dtNames;
			// Rows are added in ct.Columns order; the sorted view shows them by iOrder instead.
			dtNames.DefaultView.Sort = "Value";
			this.lbOrder.DisplayMember = "Display";
			this.lbOrder.ValueMember = "Value";
		}

		public static void DoFieldOrderer()
		{
			FieldOrderer f = new FieldOrderer();
			f.ShowDialog();
			f.Dispose();
		}

		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void tabControl1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			// Swaps orders with the column one above. Example: with order 3 selected, the first
			// loop finds the column at 2 and sets it to 3, leaving two columns at 3. The second
			// loop therefore skips that one (colTemp) and sets the selected column to 2.
			int iOrder = int.Parse(lbOrder.SelectedValue.ToString());
			if(iOrder == 0)
				return;
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			site.classColumns colTemp = null;
			foreach(site.classColumns col in ct.Columns)
			{
				if(col.iOrder == iOrder - 1)
				{
					col.iOrder = col.iOrder + 1;
					colTemp = col;
					break;
				}
			}
			foreach(site.classColumns col in ct.Columns)
			{
				if((col.iOrder == iOrder) && (col != colTemp))
				{
					col.iOrder = iOrder - 1;
					break;
				}
			}

			bindList();
			this.lbOrder.SelectedValue = iOrder - 1;
		}

		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			int iOrder = int.Parse(this.lbOrder.SelectedValue.ToString());
			// The bottom is found by list position rather than by value, so this assumes orders
			// run from 0 to count-1 without gaps. The swap mirrors Move Up, e.g. 3 becomes 4.
			if(this.lbOrder.SelectedIndex == this.lbOrder.Items.Count - 1)
				return;

			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			site.classColumns colTemp = null;
			foreach(site.classColumns col in ct.Columns)
			{
				if(col.iOrder == iOrder + 1)
				{
					col.iOrder = col.iOrder - 1;
					colTemp = col;
					break;
				}
			}
			foreach(site.classColumns col in ct.Columns)
			{
				if((col.iOrder == iOrder) && (col != colTemp))
				{
					col.iOrder = iOrder + 1;
					break;
				}
			}

			bindList();
			this.lbOrder.SelectedValue = iOrder + 1;
		}

	}
}
