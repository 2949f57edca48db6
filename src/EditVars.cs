/*
 * Edits the variables of the method selected in the script editor's tree, keeping three stores in
 * step: the editor's XML document DocMethods, its shared ArrayList of varCollection entries, and a
 * local DataTable bound to the list box. Load fills the table from the ArrayList. Add and Delete
 * change the XML, then change the ArrayList and table at matching positions, and set bNeedsSave.
 * doEditVars shows the form modally, then has the editor rebuild its own list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Data;


namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Summary description for EditVars.
	/// </summary>
	public class EditVars : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbVars;
		private System.Windows.Forms.TextBox tbVar;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnClose;

		/// <summary>
		/// This is the editor's own ArrayList, so changes made here reach it; its positions match
		/// the rows of dtVars.
		/// </summary>
		private ArrayList alVars = scriptEditor.Editor.alVars;
		private DataTable dtVars = new DataTable();



		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditVars()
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
			this.lbVars = new System.Windows.Forms.ListBox();
			this.tbVar = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbVars
			// 
			this.lbVars.Location = new System.Drawing.Point(8, 8);
			this.lbVars.Name = "lbVars";
			this.lbVars.Size = new System.Drawing.Size(256, 160);
			this.lbVars.TabIndex = 0;
			// 
			// tbVar
			// 
			this.tbVar.Location = new System.Drawing.Point(8, 176);
			this.tbVar.Name = "tbVar";
			this.tbVar.Size = new System.Drawing.Size(136, 20);
			this.tbVar.TabIndex = 1;
			this.tbVar.Text = "";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(168, 176);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(40, 23);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(216, 176);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(48, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(192, 208);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// EditVars
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 234);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.tbVar);
			this.Controls.Add(this.lbVars);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "EditVars";
			this.Text = "Configure Variables";
			this.Load += new System.EventHandler(this.EditVars_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public static void doEditVars()
		{
			EditVars ev = new EditVars();
			ev.ShowDialog();
			ev.Dispose();
			scriptEditor.Editor.listVars();
		}

		/// <summary>
		/// Adds both columns on every call, so it must run only once, from Load. Each variable name
		/// fills both Value and Display.
		/// </summary>
		private void listVars()
		{
			DataColumn colVars = new System.Data.DataColumn();
			DataColumn colVarDisplay = new System.Data.DataColumn();

			colVars.ColumnName = "Value";
			colVarDisplay.ColumnName = "Display";
			this.dtVars.Columns.Add(colVars);
			this.dtVars.Columns.Add(colVarDisplay);

			foreach(scriptEditor.varCollection vc in this.alVars)
			{
				DataRow drVar = this.dtVars.NewRow();

				drVar[colVars] = vc.sVariable;
				drVar[colVarDisplay] = vc.sVariable;

				this.dtVars.Rows.Add(drVar);
			}

			this.lbVars.DisplayMember = "Display";
			this.lbVars.ValueMember = "Value";
			this.lbVars.DataSource = dtVars;
		}

		private void EditVars_Load(object sender, System.EventArgs e)
		{
			this.listVars();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(this.tbVar.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a variable name.");
				return;
			}

			int iMethodID;

			// The parent node's Tag gives the method ID and the selected node's Tag picks the
			// client or server section; int.Parse throws if that ID is not numeric.
			iMethodID = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
			XmlDocument xmlDoc = scriptEditor.Editor.DocMethods;

			XmlNode xNode = xmlDoc.ChildNodes[1];
			int elementIndex = 0;
			// Zero-based position of the variable section inside a method entry: 5 for CLIENT, 6
			// for SERVER; any other tag leaves 0, which is the ID node itself.
			switch(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper())
			{
				case "CLIENT":
					elementIndex = 5;
					break;
				case "SERVER":
					elementIndex = 6;
					break;
			}
			// Each entry's first child holds its ID, compared as text; with no match the XML stays
			// unchanged but the variable is still added to the ArrayList and table below.
			foreach(XmlNode xNodeSub in xNode)
			{
				IEnumerator eNumSub = xNodeSub.GetEnumerator();
				eNumSub.MoveNext();
				XmlNode child = (XmlNode)eNumSub.Current;
				if(child.InnerText == iMethodID.ToString())
				{
					// Starting from child 0, elementIndex moves land on that position, e.g. the
					// sixth child for CLIENT.
					for(int j = 0; j < elementIndex; j++)
						eNumSub.MoveNext();


					child = (XmlNode)eNumSub.Current;
					// Each variable is three siblings in this order: Variable, DefaultValue,
					// HelpText; the delete handler walks the section in threes and relies on this
					// layout.
					XmlElement variable = xmlDoc.CreateElement("Variable");
					variable.InnerText = this.tbVar.Text;
					child.AppendChild(variable);
					XmlElement defaultValue = xmlDoc.CreateElement("DefaultValue");
					defaultValue.InnerText = "";
					child.AppendChild(defaultValue);
					XmlElement helpText = xmlDoc.CreateElement("HelpText");
					helpText.InnerText = "";
					child.AppendChild(helpText);
					break;
				}
			}

			//// also added in vars ArrayList, Datasets etc....
			scriptEditor.varCollection vNewVar = new scriptEditor.varCollection();
			vNewVar.sVariable = this.tbVar.Text;
			vNewVar.sDefaultValue = "" ;
			vNewVar.sHelpText = "";
			this.alVars.Add(vNewVar);

			DataRow drNew = this.dtVars.NewRow();
			drNew[0] = vNewVar.sVariable;
			drNew[1] = vNewVar.sVariable;
			this.dtVars.Rows.Add(drNew);
			this.lbVars.Refresh();
			scriptEditor.Editor.bNeedsSave = true;
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(this.lbVars.Items.Count > 0)
			{
				int iMethodID = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
				XmlDocument xmlDoc = scriptEditor.Editor.DocMethods;

				XmlNode xNode = xmlDoc.ChildNodes[1];
				int elementIndex = 0;
				switch(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper())
				{
					case "CLIENT":
						elementIndex = 5;
						break;
					case "SERVER":
						elementIndex = 6;
						break;
				}
				foreach(XmlNode xNodeSub in xNode)
				{
					IEnumerator eNumSub = xNodeSub.GetEnumerator();
					eNumSub.MoveNext();
					XmlNode child = (XmlNode)eNumSub.Current;
					if(child.InnerText == iMethodID.ToString())
					{
						for(int j = 0; j < elementIndex; j++)
							eNumSub.MoveNext();

						XmlNode xNodeVars = (XmlNode)eNumSub.Current;
						// On a name match the next two siblings are the default and help nodes and
						// all three are removed, then the loop stops because the collection
						// changed; otherwise two extra moves skip to the next Variable node.
						IEnumerator eNumSubVar = xNodeVars.GetEnumerator();
						while(eNumSubVar.MoveNext())
						{
							child = (XmlNode)eNumSubVar.Current;
							if(child.InnerText == this.lbVars.SelectedValue.ToString())
							{
								eNumSubVar.MoveNext();
								XmlNode DefVal = (XmlNode)eNumSubVar.Current;
								eNumSubVar.MoveNext();
								XmlNode HelpVal = (XmlNode)eNumSubVar.Current;

								xNodeVars.RemoveChild(child);
								xNodeVars.RemoveChild(DefVal);
								xNodeVars.RemoveChild(HelpVal);
								break;
							}
							eNumSubVar.MoveNext();
							eNumSubVar.MoveNext();
						}

						break;
					}
				}

				///// from the arrays
				DataRow drTemp = this.dtVars.Rows[this.lbVars.SelectedIndex];
				// The row is taken by index first, and the ArrayList is cut at the same index
				// before the row is removed, since removing the bound row can change what
				// SelectedIndex points to.
				this.alVars.RemoveAt(this.lbVars.SelectedIndex);
				this.dtVars.Rows.Remove(drTemp);
				this.lbVars.Refresh();
				scriptEditor.Editor.bNeedsSave = true;
			}
		}
	}
}
