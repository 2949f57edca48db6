/*
 * Shows a resizable modal window that lists, in a read-only DataGrid, the source and foreign
 * table/column pairs of the classDependencies objects in a caller's list. DoCollection stores the
 * list and shows the form. Load turns each entry into a row of a two-column DataTable and binds
 * it, which raises DataSourceChanged, where the columns are narrowed to fit through a non-public
 * DataGrid method. The window only displays data and writes nothing back to the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using classDependencies = WELVATO.CMSCreator2.site.classDependencies;

namespace WELVATO.CMSCreator2 {
	/// <summary>
	/// Summary description for collection.
	/// </summary>
	public class collection : System.Windows.Forms.Form {
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.DataGrid dgCollection;
		/// <summary>
		/// DoCollection replaces this with the caller's list; the initial empty list would give a
		/// grid with no rows.
		/// </summary>
		private System.Collections.ArrayList contents = new ArrayList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public collection() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Blocks until the window is closed, then disposes it; nothing is returned.
		/// </summary>
		public static void DoCollection(ArrayList alTemp) {
			collection New = new collection();
			New.contents = alTemp;
			New.ShowDialog();
			New.Dispose();
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.dgCollection = new System.Windows.Forms.DataGrid();
			this.btnClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgCollection)).BeginInit();
			this.SuspendLayout();
			// 
			// dgCollection
			// 
			this.dgCollection.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgCollection.DataMember = "";
			this.dgCollection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgCollection.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgCollection.Location = new System.Drawing.Point(0, 0);
			this.dgCollection.Name = "dgCollection";
			this.dgCollection.Size = new System.Drawing.Size(280, 266);
			this.dgCollection.TabIndex = 0;
			this.dgCollection.DataSourceChanged += new System.EventHandler(this.dgCollection_DataSourceChanged);
			this.dgCollection.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dgCollection_Navigate);
			// 
			// btnClose
			// 
			this.btnClose.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnClose.Location = new System.Drawing.Point(0, 243);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(280, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// collection
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 266);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.dgCollection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "collection";
			this.Text = "collection";
			this.Load += new System.EventHandler(this.collection_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgCollection)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void collection_Load(object sender, System.EventArgs e) {
			// Prepare for folder content
			System.Data.DataTable dGrid = new System.Data.DataTable();
			System.Data.DataColumn ColName = new System.Data.DataColumn("Name");
			System.Data.DataColumn ColValue = new System.Data.DataColumn("Value");
			ColName.ReadOnly = true;
			ColValue.ReadOnly = true;
			dGrid.Columns.Add(ColName);
			dGrid.Columns.Add(ColValue);

			// Looping each found file and store it in columns 
			DataRow drow;
			foreach(Object o in contents) {
				// This is an exact type match, so other objects and subclasses of
				// classDependencies are skipped.
				if(o.GetType() == typeof(classDependencies)) {
					classDependencies cd = (classDependencies)o;
					drow = dGrid.NewRow();
					// Each cell reads "Table [Column]": a dependency from table T column C to
					// table F key K gives the Source cell "T [C]" and the Foreign cell "F [K]".
					drow[ColName] = cd.SourceTableName.ToString() + " [" + cd.SourceColumnName.ToString() + "]";
					drow[ColValue] = cd.ForeignTableName.ToString() + " [" + cd.ForeignKeyColumn.ToString() + "]";
					dGrid.Rows.Add(drow);
					// The headers are renamed only inside the loop, so they become Source Table
					// and Foreign Table when at least one dependency is found, and stay Name and
					// Value for a list with none.
					ColName.ColumnName = "Source Table";
					ColValue.ColumnName = "Foreign Table";
				}
			}
      
			// Assigning the table raises DataSourceChanged, which resizes the columns after the
			// rows are bound.
			dgCollection.DataSource = dGrid; 
		}
		/// <summary>
		/// Hack to resize grid columns to smallest size
		/// </summary>
		private void dgCollection_DataSourceChanged(object sender, System.EventArgs e) {
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic; 
			try {
				Type t = dgCollection.GetType(); 
				// Looks up a non-public instance method by name. If it is not found, m is null and
				// Invoke throws, which the catch below traces without stopping the form from
				// loading.
				System.Reflection.MethodInfo m = t.GetMethod("ColAutoResize", flags);
   
				int x = dgCollection.FirstVisibleColumn;
				for (; x < dgCollection.VisibleColumnCount; x++){
					m.Invoke(dgCollection, new Object[]{x});
				}
			} catch (Exception ex) {
				System.Diagnostics.Trace.Write("Failed Resizing Columns: " + ex.ToString());
			}
		}

		private void dgCollection_Navigate(object sender, NavigateEventArgs ne) {
		
		}
	}
}
