/*
 * Provides a modal dialog that edits the custom lookup query of the column picked by the shared
 * table and column indices on site.CurrentSite. On load the table list is bound to every table
 * name and the saved or first table is selected. The two column lists are then filled for that
 * table and the saved SQL text and options are restored. setQuery rebuilds the join,
 * select-element and select text from the three list selections, but only while Simple Join is on
 * and linking is not disabled; the two checkboxes decide which controls can be edited. Okay writes
 * everything back into the column's customQuery, rebuilds the table's master query and switches
 * the column's data type and format methods.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELVATO.CMSCreator2
{
	public class JoinBuilder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOkay;
		/// <summary>
		/// Guards lbTables_SelectedIndexChanged while Load binds lbTables, because binding a
		/// DataSource raises selection changes before the lists can be filled.
		/// </summary>
		private bool bLoadedTables;
		/// <summary>
		/// Alias given to the joined lookup table in the generated join and select-element text,
		/// taken from getAlias for the current column index.
		/// </summary>
		private string sAlias;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbTables;
		private System.Windows.Forms.TabPage tpCurrent;
		private System.Windows.Forms.ListBox lbValueColumn;
		private System.Windows.Forms.ListBox lbDisplayColumn;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbSelect;
		private System.Windows.Forms.CheckBox cbSimpleJoin;
		private System.Windows.Forms.TextBox tbSelectElements;
		private System.Windows.Forms.TextBox tbJoin;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox cbDisabled;
		/// <summary>
		/// Query text handed to the QueryTest dialog by btnTest_Click.
		/// </summary>
		string strQuery = "";
		/// <summary>
		/// Column being edited, re-read from the current indices in Load and Okay; setQuery uses
		/// its ColumnName on the main-table side of the join.
		/// </summary>
		site.classColumns cColumn = new site.classColumns();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JoinBuilder()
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
				if (components != null)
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpCurrent = new System.Windows.Forms.TabPage();
			this.cbDisabled = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbJoin = new System.Windows.Forms.TextBox();
			this.tbSelect = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbSelectElements = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbSimpleJoin = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbTables = new System.Windows.Forms.ListBox();
			this.lbValueColumn = new System.Windows.Forms.ListBox();
			this.lbDisplayColumn = new System.Windows.Forms.ListBox();
			this.tabControl1.SuspendLayout();
			this.tpCurrent.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(384, 480);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(296, 480);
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
			this.tabControl1.Size = new System.Drawing.Size(440, 456);
			this.tabControl1.TabIndex = 18;
			this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
			// 
			// tpCurrent
			// 
			this.tpCurrent.Controls.Add(this.cbDisabled);
			this.tpCurrent.Controls.Add(this.label6);
			this.tpCurrent.Controls.Add(this.tbJoin);
			this.tpCurrent.Controls.Add(this.tbSelect);
			this.tpCurrent.Controls.Add(this.label5);
			this.tpCurrent.Controls.Add(this.tbSelectElements);
			this.tpCurrent.Controls.Add(this.label2);
			this.tpCurrent.Controls.Add(this.cbSimpleJoin);
			this.tpCurrent.Controls.Add(this.label1);
			this.tpCurrent.Controls.Add(this.label3);
			this.tpCurrent.Controls.Add(this.label4);
			this.tpCurrent.Controls.Add(this.lbTables);
			this.tpCurrent.Controls.Add(this.lbValueColumn);
			this.tpCurrent.Controls.Add(this.lbDisplayColumn);
			this.tpCurrent.Location = new System.Drawing.Point(4, 22);
			this.tpCurrent.Name = "tpCurrent";
			this.tpCurrent.Size = new System.Drawing.Size(432, 430);
			this.tpCurrent.TabIndex = 1;
			this.tpCurrent.Text = "Custom Query";
			this.tpCurrent.Click += new System.EventHandler(this.tpCurrent_Click);
			// 
			// cbDisabled
			// 
			this.cbDisabled.Location = new System.Drawing.Point(296, 16);
			this.cbDisabled.Name = "cbDisabled";
			this.cbDisabled.Size = new System.Drawing.Size(128, 24);
			this.cbDisabled.TabIndex = 38;
			this.cbDisabled.Text = "Do not link this field";
			this.cbDisabled.CheckedChanged += new System.EventHandler(this.cbDisabled_CheckedChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(232, 256);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 16);
			this.label6.TabIndex = 37;
			this.label6.Text = "Select Element";
			// 
			// tbJoin
			// 
			this.tbJoin.Location = new System.Drawing.Point(24, 280);
			this.tbJoin.Multiline = true;
			this.tbJoin.Name = "tbJoin";
			this.tbJoin.Size = new System.Drawing.Size(184, 48);
			this.tbJoin.TabIndex = 36;
			this.tbJoin.Text = "";
			this.tbJoin.TextChanged += new System.EventHandler(this.tbJoin_TextChanged);
			// 
			// tbSelect
			// 
			this.tbSelect.Location = new System.Drawing.Point(24, 360);
			this.tbSelect.Multiline = true;
			this.tbSelect.Name = "tbSelect";
			this.tbSelect.Size = new System.Drawing.Size(392, 48);
			this.tbSelect.TabIndex = 35;
			this.tbSelect.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 336);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 16);
			this.label5.TabIndex = 34;
			this.label5.Text = "Select Statement";
			// 
			// tbSelectElements
			// 
			this.tbSelectElements.Location = new System.Drawing.Point(232, 280);
			this.tbSelectElements.Multiline = true;
			this.tbSelectElements.Name = "tbSelectElements";
			this.tbSelectElements.Size = new System.Drawing.Size(184, 48);
			this.tbSelectElements.TabIndex = 33;
			this.tbSelectElements.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 256);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 32;
			this.label2.Text = "Join Statement";
			// 
			// cbSimpleJoin
			// 
			this.cbSimpleJoin.Location = new System.Drawing.Point(24, 16);
			this.cbSimpleJoin.Name = "cbSimpleJoin";
			this.cbSimpleJoin.Size = new System.Drawing.Size(96, 24);
			this.cbSimpleJoin.TabIndex = 31;
			this.cbSimpleJoin.Text = "Simple Join";
			this.cbSimpleJoin.CheckedChanged += new System.EventHandler(this.cbSimpleJoin_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(232, 152);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.TabIndex = 23;
			this.label1.Text = "Display Column";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 16);
			this.label3.TabIndex = 19;
			this.label3.Text = "Table";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 152);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 16);
			this.label4.TabIndex = 20;
			this.label4.Text = "Value column";
			// 
			// lbTables
			// 
			this.lbTables.Location = new System.Drawing.Point(24, 72);
			this.lbTables.Name = "lbTables";
			this.lbTables.Size = new System.Drawing.Size(184, 69);
			this.lbTables.TabIndex = 21;
			this.lbTables.SelectedIndexChanged += new System.EventHandler(this.lbTables_SelectedIndexChanged);
			// 
			// lbValueColumn
			// 
			this.lbValueColumn.Location = new System.Drawing.Point(24, 176);
			this.lbValueColumn.Name = "lbValueColumn";
			this.lbValueColumn.Size = new System.Drawing.Size(184, 69);
			this.lbValueColumn.TabIndex = 22;
			this.lbValueColumn.SelectedIndexChanged += new System.EventHandler(this.lbValueColumn_SelectedIndexChanged);
			// 
			// lbDisplayColumn
			// 
			this.lbDisplayColumn.Location = new System.Drawing.Point(232, 176);
			this.lbDisplayColumn.Name = "lbDisplayColumn";
			this.lbDisplayColumn.Size = new System.Drawing.Size(184, 69);
			this.lbDisplayColumn.TabIndex = 24;
			this.lbDisplayColumn.SelectedIndexChanged += new System.EventHandler(this.lbDisplayColumn_SelectedIndexChanged);
			// 
			// JoinBuilder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 512);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "JoinBuilder";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Custom Query";
			this.Load += new System.EventHandler(this.JoinBuilder_Load);
			this.tabControl1.ResumeLayout(false);
			this.tpCurrent.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void JoinBuilder_Load(object sender, System.EventArgs e)
		{
			// The shared table and column indices must point at existing entries before the dialog
			// opens, or this lookup and the casts fail.
			site.classTable tTable = (site.classTable) site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			cColumn = (site.classColumns) tTable.Columns[site.CurrentSite.iCurrentColumnIndex];
			site.customQuery tQuery = cColumn.CustomQuery;

			sAlias = site.CurrentSite.getAlias(site.CurrentSite.iCurrentColumnIndex);
			bLoadedTables = false;

			// Value and Display both hold the table name, so SelectedValue gives the name that
			// later lookups compare against TableName.
			System.Data.DataTable tableValueTables = new System.Data.DataTable();
			System.Data.DataColumn colValueTables = new System.Data.DataColumn();
			System.Data.DataColumn colDisplayTables = new System.Data.DataColumn();
			colValueTables.ColumnName = "Value";
			colDisplayTables.ColumnName = "Display";
			tableValueTables.Columns.Add(colValueTables);
			tableValueTables.Columns.Add(colDisplayTables);
			
			foreach(site.classTable t in site.CurrentSite.arraylistAllTables)
			{
				System.Data.DataRow trowNewRow;
				trowNewRow = tableValueTables.NewRow();
				trowNewRow[colValueTables] = t.TableName;
				trowNewRow[colDisplayTables] = t.TableName;
				tableValueTables.Rows.Add(trowNewRow);
			}
			
			lbTables.DataSource = tableValueTables;
			lbTables.DisplayMember = "Display";
			lbTables.ValueMember = "Value";
			// A saved table is selected by name only when the query is enabled; otherwise the
			// first table is used, so at least one table must exist.
			if (tQuery.bEnabled)
			{
				lbTables.SelectedValue = tQuery.sTableName;
			}
			else
			{
				lbTables.SelectedItem = lbTables.Items[0];
			}

			// The flag is set and the handler called by hand so the column lists are filled once,
			// for whichever table is now selected.
			bLoadedTables = true;
			lbTables_SelectedIndexChanged(this, System.EventArgs.Empty);

			// Saved column names can be restored only now that the column lists are bound.
			// Restoring the SQL text happens before Simple Join is applied, so Simple Join can
			// replace it.
			if (tQuery.bEnabled)
			{
				lbDisplayColumn.SelectedValue = tQuery.sDisplayColumnName;
				lbValueColumn.SelectedValue = tQuery.sValueColumnName;
				tbJoin.Text = tQuery.sJoin;
				tbSelect.Text = tQuery.sSelect;
				tbSelectElements.Text = tQuery.sSelectElements;
				cbSimpleJoin.Checked = tQuery.bSimple;
			}
			else
			{
				lbDisplayColumn.SelectedItem = lbDisplayColumn.Items[0];
				lbValueColumn.SelectedItem = lbValueColumn.Items[0];
				cbSimpleJoin.Checked = tQuery.bSimple;
			}

			// Both handlers are called directly because setting Checked to its current value
			// raises no event, and the enabled states must still be brought into line.
			// cbDisabled_CheckedChanged also clears the SQL text when linking is off.
			cbDisabled.Checked = !tQuery.bEnabled;
			cbSimpleJoin_CheckedChanged(this, System.EventArgs.Empty);
			cbDisabled_CheckedChanged(this, System.EventArgs.Empty);
			setQuery();
		}

		/// <summary>
		/// The result is not returned; Okay writes it straight into the shared site objects before
		/// the form closes.
		/// </summary>
		public static void DoJoinBuilder()
		{
			JoinBuilder tForm = new JoinBuilder();
			tForm.ShowDialog();
			tForm.Dispose();
		}

		/// <summary>
		/// Every field is written even when linking is disabled, so each list needs a selection
		/// here or ToString on SelectedValue fails.
		/// </summary>
		private void btnOkay_Click(object sender, System.EventArgs e)
		{
			site.classTable tTable = (site.classTable) site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
			cColumn = (site.classColumns) tTable.Columns[site.CurrentSite.iCurrentColumnIndex];
			site.customQuery tQuery = cColumn.CustomQuery;
			tQuery.bEnabled = !cbDisabled.Checked;
			tQuery.bSimple = cbSimpleJoin.Checked;
			tQuery.sDisplayColumnName = lbDisplayColumn.SelectedValue.ToString();
			tQuery.sJoin = tbJoin.Text;
			tQuery.sSelect = tbSelect.Text;
			tQuery.sSelectElements = tbSelectElements.Text;
			tQuery.sTableName = lbTables.SelectedValue.ToString();
			tQuery.sValueColumnName = lbValueColumn.SelectedValue.ToString();

			// Rebuilt after the query fields are set so the master query picks up the new values.
			tTable.MasterQuery.buildMasterQuery();

			if (tQuery.bEnabled)
			{
				cColumn.DisplayAsFunction.FormatMethodIndex = site.CurrentSite.getDefault("CUSTOM SELECT", "DISPLAY", cColumn.ColumnName);
				cColumn.ValidateAsFunction.FormatMethodIndex = site.CurrentSite.getDefault("CUSTOM SELECT", "VALIDATE", cColumn.ColumnName);
				cColumn.EditAsFunction.FormatMethodIndex = site.CurrentSite.getDefault("CUSTOM SELECT", "EDIT", cColumn.ColumnName);
				// The old type is backed up only when it is not already CUSTOM SELECT, so pressing
				// Okay again keeps the real type for a later restore.
				if (cColumn.DataType != "CUSTOM SELECT")
				{
					cColumn.sBackupDataType = cColumn.DataType;
				}
				cColumn.DataType = "CUSTOM SELECT";
				cColumn.ColumnInfo = site.CurrentSite.getDataTypeInfo(cColumn.DataType.ToUpper());
			}
			else
			{
				// Turning linking off restores the backed-up type and looks up that type's default
				// display, validate and edit methods.
				cColumn.DataType = cColumn.sBackupDataType;
				cColumn.DisplayAsFunction.FormatMethodIndex = site.CurrentSite.getDefault(cColumn.DataType.ToUpper(), "DISPLAY", cColumn.ColumnName);
				cColumn.ValidateAsFunction.FormatMethodIndex = site.CurrentSite.getDefault(cColumn.DataType.ToUpper(), "VALIDATE", cColumn.ColumnName);
				cColumn.EditAsFunction.FormatMethodIndex = site.CurrentSite.getDefault(cColumn.DataType.ToUpper(), "EDIT", cColumn.ColumnName);
				cColumn.ColumnInfo = site.CurrentSite.getDataTypeInfo(cColumn.DataType.ToUpper());
			}

			// In both branches the option lists are refreshed from the method indices that were
			// just chosen.
			cColumn.DisplayAsFunction.aDisplayAsOptions = site.CurrentSite.getVars(cColumn.DisplayAsFunction.FormatMethodIndex);
			cColumn.ValidateAsFunction.aValidateAsOptions = site.CurrentSite.getVars(cColumn.ValidateAsFunction.FormatMethodIndex);
			cColumn.EditAsFunction.aEditAsOptions = site.CurrentSite.getVars(cColumn.EditAsFunction.FormatMethodIndex);

			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// The dialog is modal, and it is disposed once it closes.
			QueryTest tForm = new QueryTest();
			tForm.setQuery = strQuery;
			tForm.ShowDialog();
			tForm.Dispose();
		}

		/// <summary>
		/// Rebuilds both column lists from the columns of the selected table; if no table name
		/// matches, both lists end up empty.
		/// </summary>
		private void lbTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bLoadedTables == false)
			{
				return;
			}

			System.Data.DataTable newTable = new System.Data.DataTable();
			System.Data.DataColumn newValueColumn = new System.Data.DataColumn();
			System.Data.DataColumn newDisplayColumn = new System.Data.DataColumn();
			newValueColumn.ColumnName = "Value";
			newDisplayColumn.ColumnName = "Display";
			newTable.Columns.Add(newValueColumn);
			newTable.Columns.Add(newDisplayColumn);
			
			foreach(site.classTable t in site.CurrentSite.arraylistAllTables)
			{
				if (lbTables.SelectedValue.ToString() == t.TableName)
				{
					foreach(site.classColumns c in t.Columns)
					{
						System.Data.DataRow newRow;
						newRow = newTable.NewRow();
						newRow[newValueColumn] = c.ColumnName;
						newRow[newDisplayColumn] = c.ColumnName;
						newTable.Rows.Add(newRow);
					}
					break;
				}
			}

			{
				// A second DataTable is built because two ListBoxes bound to the same DataTable in
				// one BindingContext share a CurrencyManager, so selecting in one would move the
				// other.
				System.Data.DataTable newTable2 = new System.Data.DataTable();
				System.Data.DataColumn newValueColumn2 = new System.Data.DataColumn();
				System.Data.DataColumn newDisplayColumn2 = new System.Data.DataColumn();
				newValueColumn2.ColumnName = "Value";
				newDisplayColumn2.ColumnName = "Display";
				newTable2.Columns.Add(newValueColumn2);
				newTable2.Columns.Add(newDisplayColumn2);

				foreach(site.classTable t in site.CurrentSite.arraylistAllTables)
				{
					if (lbTables.SelectedValue.ToString() == t.TableName)
					{
						foreach(site.classColumns c in t.Columns)
						{
							System.Data.DataRow newRow2;
							newRow2 = newTable2.NewRow();
							newRow2[newValueColumn2] = c.ColumnName;
							newRow2[newDisplayColumn2] = c.ColumnName;
							newTable2.Rows.Add(newRow2);
						}
						break;
					}
				}

				// Assigning a DataSource raises SelectedIndexChanged and so calls setQuery. The
				// explicit call at the end regenerates once both lists are bound.
				lbDisplayColumn.DataSource = newTable;
				lbDisplayColumn.DisplayMember = "Display";
				lbDisplayColumn.ValueMember = "Value";

				lbValueColumn.DataSource = newTable2;
				lbValueColumn.DisplayMember = "Display";
				lbValueColumn.ValueMember = "Value";

				setQuery();
			}
		}

		private void tpCurrent_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Outside Simple Join, or when linking is disabled, the text boxes are left as the user
		/// typed them. Example: table Users, alias B, column UserID, value ID, display Name gives
		/// "left join [Users] B on A.[UserID]=B.[ID]", "B.[Name] as REPLACE_USERID" and "select
		/// A.[ID] as DISPLAY_VALUE, A.[Name] as DISPLAY_NAME from [Users] A".
		/// </summary>
		private void setQuery()
		{
			if (cbSimpleJoin.Checked && !cbDisabled.Checked)
			{
				tbJoin.Text = "left join [" + lbTables.SelectedValue.ToString() + "] " + sAlias + " on A.[" + cColumn.ColumnName + "]=" + sAlias + ".[" + lbValueColumn.SelectedValue.ToString() + "]";
				tbSelectElements.Text = sAlias + ".[" + lbDisplayColumn.SelectedValue.ToString() + "] as REPLACE_" + cColumn.ColumnName.ToUpper();
				tbSelect.Text =  "select A.[" + lbValueColumn.SelectedValue.ToString() + "] as DISPLAY_VALUE, A.[" + lbDisplayColumn.SelectedValue.ToString() + "] as DISPLAY_NAME from [" + lbTables.SelectedValue.ToString() + "] A";

				// Square-bracket identifier quoting is SQL Server syntax, so for MySQL every
				// bracket is stripped from all three strings.
				if (site.CurrentSite.ServerType == "MYSQL")
				{
					tbJoin.Text = tbJoin.Text.Replace("[", "").Replace("]", "");
					tbSelectElements.Text = tbSelectElements.Text.Replace("[", "").Replace("]", "");
					tbSelect.Text = tbSelect.Text.Replace("[", "").Replace("]", "");
				}
			}
		}

		private void lbValueColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setQuery();
		}

		private void lbDisplayColumn_SelectedIndexChanged(object sender, System.EventArgs e)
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
		/// Simple Join locks the three text boxes because setQuery overwrites them. Unchecking it
		/// unlocks them only while linking is enabled and keeps the generated text as a base for
		/// editing.
		/// </summary>
		private void cbSimpleJoin_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbSimpleJoin.Checked)
			{
				tbJoin.Enabled = false;
				tbSelect.Enabled = false;
				tbSelectElements.Enabled = false;
				setQuery();
			}
			else
			{
				if (!cbDisabled.Checked)
				{
					tbJoin.Enabled = true;
					tbSelect.Enabled = true;
					tbSelectElements.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Disabling locks every input except this checkbox and clears the SQL text. Re-enabling
		/// unlocks the lists, and the text boxes too unless Simple Join is on, and then regenerates
		/// the query.
		/// </summary>
		private void cbDisabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cbDisabled.Checked)
			{
				cbSimpleJoin.Enabled = false;
				lbDisplayColumn.Enabled = false;
				lbTables.Enabled = false;
				lbValueColumn.Enabled = false;
				tbJoin.Enabled = false;
				tbSelect.Enabled = false;
				tbSelectElements.Enabled = false;

				tbJoin.Text = "";
				tbSelect.Text = "";
				tbSelectElements.Text = "";
			}
			else
			{
				cbSimpleJoin.Enabled = true;
				lbDisplayColumn.Enabled = true;
				lbTables.Enabled = true;
				lbValueColumn.Enabled = true;
				if (!cbSimpleJoin.Checked)
				{
					tbJoin.Enabled = true;
					tbSelect.Enabled = true;
					tbSelectElements.Enabled = true;
				}
				setQuery();
			}
		}

		private void tbJoin_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
