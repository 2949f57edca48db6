/*
 * Lets the user choose which data types a script method applies to, and edits the column-type XML
 * held by scriptEditor.Editor in place. The method comes from the node selected in the editor's
 * tvExplorer. That node's Tag is the numeric method id, and its parent's Tag names the kind:
 * DISPLAY, EDIT or VALIDATE. Each child of DocColumnTypes.ChildNodes[1] is a data type: child 0
 * holds its name, children 1 to 3 list the mapped method ids for each kind, and children 4 to 6
 * hold the default method id for each kind. Two DataTables back the list boxes, and each edit also
 * sets bNeedsSave.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace WELVATO.CMSCreator2
{
	public class Mapping : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lbAvailable;
		private System.Windows.Forms.ListBox lbMapped;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblMethod;
		private System.Windows.Forms.CheckBox cbDefault;
		/// <summary>
		/// Rows for data types not mapped to the method; Value and Display both hold the type name.
		/// </summary>
		private System.Data.DataTable dtAvailable = new System.Data.DataTable();
		/// <summary>
		/// Rows for data types already mapped to the method, in the same two-column shape.
		/// </summary>
		private System.Data.DataTable dtMapped = new System.Data.DataTable();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Mapping()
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbAvailable = new System.Windows.Forms.ListBox();
            this.lbMapped = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblMethod = new System.Windows.Forms.Label();
            this.cbDefault = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Available Data Types";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(296, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Apply Method To";
            // 
            // lbAvailable
            // 
            this.lbAvailable.Location = new System.Drawing.Point(8, 64);
            this.lbAvailable.Name = "lbAvailable";
            this.lbAvailable.Size = new System.Drawing.Size(184, 199);
            this.lbAvailable.TabIndex = 2;
            // 
            // lbMapped
            // 
            this.lbMapped.Location = new System.Drawing.Point(248, 64);
            this.lbMapped.Name = "lbMapped";
            this.lbMapped.Size = new System.Drawing.Size(184, 173);
            this.lbMapped.TabIndex = 3;
            this.lbMapped.SelectedIndexChanged += new System.EventHandler(this.lbMapped_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(200, 64);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(40, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = ">>";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(200, 96);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(40, 23);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "<<";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(360, 272);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblMethod
            // 
            this.lblMethod.Location = new System.Drawing.Point(16, 8);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(416, 23);
            this.lblMethod.TabIndex = 7;
            this.lblMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbDefault
            // 
            this.cbDefault.Location = new System.Drawing.Point(248, 248);
            this.cbDefault.Name = "cbDefault";
            this.cbDefault.Size = new System.Drawing.Size(184, 24);
            this.cbDefault.TabIndex = 9;
            this.cbDefault.Text = "Is default method for data type";
            this.cbDefault.Click += new System.EventHandler(this.cbDefault_Click);
            this.cbDefault.CheckedChanged += new System.EventHandler(this.cbDefault_CheckedChanged);
            // 
            // Mapping
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(448, 304);
            this.Controls.Add(this.cbDefault);
            this.Controls.Add(this.lblMethod);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lbMapped);
            this.Controls.Add(this.lbAvailable);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "Mapping";
            this.Text = "Mapping";
            this.Load += new System.EventHandler(this.Mapping_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens the form modally and disposes it afterwards, because a form shown with ShowDialog
		/// is not disposed when it closes. A method node with a parent must already be selected in
		/// tvExplorer.
		/// </summary>
		public static void DoMapping()
		{
			Mapping m = new Mapping();
			m.ShowDialog();
			m.Dispose();
		}

		private void Mapping_Load(object sender, System.EventArgs e)
		{
			loadLists();
			// The mapped list must be filled before the default check box can be synced to the
			// type selected in it.
			lbMapped_SelectedIndexChanged(this,System.EventArgs.Empty);
		}

		private void loadLists()
		{
			string strValue = "";
			// Its Tag must parse as an integer, or int.Parse throws before the form fills.
			int intmethodid = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());
            string methodtype = scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString();
			lblMethod.Text = "Method : " + scriptEditor.Editor.tvExplorer.SelectedNode.Text.ToString();
	
			// Position of the child that lists mapped ids for this kind: DISPLAY 1, EDIT 2,
			// VALIDATE 3.
			int methodindex = 0;
			switch(methodtype)
			{
				case "DISPLAY" : 
					methodindex=1;
					break;
				case "EDIT" : 
					methodindex=2;
					break;
				case "VALIDATE" : 
					methodindex=3;
					break;

			}

			// Each table gets its own column objects, since a DataColumn can belong to only one
			// table.
			DataColumn dtcValue = new DataColumn();
			DataColumn dtcDisplay = new DataColumn();
			dtcValue.ColumnName = "Value";
			dtcDisplay.ColumnName = "Display";
			dtAvailable.Columns.Add(dtcValue);
			dtAvailable.Columns.Add(dtcDisplay);
			DataColumn dtcValue1 = new DataColumn();
			DataColumn dtcDisplay1 = new DataColumn();
			dtcValue1.ColumnName = "Value";
			dtcDisplay1.ColumnName = "Display";
			dtMapped.Columns.Add(dtcValue1);
			dtMapped.Columns.Add(dtcDisplay1);
		
				
			foreach(XmlNode x in scriptEditor.Editor.DocColumnTypes.ChildNodes[1])
			{
				IEnumerator colenum = x.GetEnumerator();
			
                // The first move lands on child 0, the type name.
                colenum.MoveNext();
                XmlNode nodTemp = (XmlNode)colenum.Current;
				strValue = nodTemp.InnerText;
				// Each further move advances one child, so methodindex moves reach child
				// methodindex; for EDIT, two moves reach child 2.
				for(int i=0;i<methodindex;i++)
				{
					colenum.MoveNext();
				}
				nodTemp = (XmlNode)colenum.Current;
			
				IEnumerator en = nodTemp.GetEnumerator();
				bool blnMapped = false;
				while(en.MoveNext())
				{
					XmlNode child = (XmlNode)en.Current;
					// Children whose text is not an integer, such as empty ones, make int.Parse
					// throw and are skipped.
					try
					{
						if(int.Parse(child.InnerText) == intmethodid)
						{
							blnMapped = true;
							break;
						}
					}
					catch(Exception){}
				}
				
				// Each type goes into exactly one of the two tables, depending on whether any
				// child matched the id.
				if(blnMapped)
				{
					DataRow dr = dtMapped.NewRow(); 
					dr[dtcValue1] = strValue;
					dr[dtcDisplay1] = strValue;
					dtMapped.Rows.Add(dr);
				}
				else
				{
					DataRow dr = dtAvailable.NewRow(); 
					dr[dtcValue] = strValue;
					dr[dtcDisplay] = strValue;
					dtAvailable.Rows.Add(dr);
				}
			
				}
			lbAvailable.DisplayMember = "Display";
			lbAvailable.ValueMember = "Value";
			lbAvailable.DataSource = dtAvailable;

			lbMapped.DisplayMember = "Display";
			lbMapped.ValueMember = "Value";		
			lbMapped.DataSource = dtMapped;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Moves the selected available type into the mapped list. In the XML it appends an element
		/// named after the kind, for example EditMethodID, with the method id as its text.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(lbAvailable.Items.Count==0 || lbAvailable.SelectedValue==null)
				return;
			string strValue = "";
			string method = "";
			int methodid = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());
            string methodtype = scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString();
	
			int methodindex = 0;
			switch(methodtype)
			{
				case "DISPLAY" : 
					method = "DisplayMethodID";
					methodindex=1;
					break;
				case "EDIT" : 
					method = "EditMethodID";
					methodindex=2;
					break;
				case "VALIDATE" : 
					method = "ValidateMethodID";
					methodindex=3;
					break;

			}
		
			
			foreach(XmlNode x in scriptEditor.Editor.DocColumnTypes.ChildNodes[1])
			{

				IEnumerator colenum = x.GetEnumerator();
			
                colenum.MoveNext();
                XmlNode nodTemp = (XmlNode)colenum.Current;
				strValue = nodTemp.InnerText;
				// Types are matched by name, and the break means only the first type with that
				// name is changed.
				if(strValue==lbAvailable.SelectedValue.ToString())
				{
				 
					for(int i=0;i<methodindex;i++)
					{
						colenum.MoveNext();
					}
					nodTemp = (XmlNode)colenum.Current;
					System.Xml.XmlElement xml = scriptEditor.Editor.DocColumnTypes.CreateElement(method);
					xml.InnerText = methodid.ToString();
					nodTemp.AppendChild(xml);
					break;
				}

			}

			DataRow dr = dtMapped.NewRow(); 
			dr[0] = lbAvailable.SelectedValue.ToString();
			dr[1] = lbAvailable.SelectedValue.ToString();
			dtMapped.Rows.Add(dr);
		
			// The list box shows dtAvailable in row order, so its selected index identifies the
			// row to delete.
			dtAvailable.Rows[lbAvailable.SelectedIndex].Delete();
			lbAvailable.Refresh();
			lbMapped.Refresh();
			// Marks the editor's document as changed.
			scriptEditor.Editor.bNeedsSave = true;
		
	
		}

		/// <summary>
		/// Reverses btnAdd. It removes the first child in the kind's list whose text equals the
		/// method id. If the type's default for that kind is the same method, it clears that
		/// default as well.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(lbMapped.Items.Count==0 || lbMapped.SelectedValue==null)
				return;

			int intmethodid = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());
            string methodtype = scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString();
			string strValue = "";

			int methodindex = 0;
			switch(methodtype)
			{
				case "DISPLAY" : 
					methodindex=1;
					break;
				case "EDIT" : 
					methodindex=2;
					break;
				case "VALIDATE" : 
					methodindex=3;
					break;

			}
			
			foreach(XmlNode x in scriptEditor.Editor.DocColumnTypes.ChildNodes[1])
			{

                IEnumerator colenum = x.GetEnumerator();

                colenum.MoveNext();
                XmlNode nodTemp = (XmlNode)colenum.Current;
				strValue = nodTemp.InnerText;
			
				if(strValue==lbMapped.SelectedValue.ToString())
				{
				 
					for(int i=0;i<methodindex;i++)
					{
						colenum.MoveNext();
					}
					nodTemp = (XmlNode)colenum.Current;
					
					IEnumerator en = nodTemp.GetEnumerator();
					while(en.MoveNext())
					{
						XmlNode child = (XmlNode)en.Current;
						if (child.InnerText == intmethodid.ToString())
						{
							nodTemp.RemoveChild(child);
							break;
						}

					}
					// Three more moves go from the list child to the default child of the same
					// kind; for DISPLAY that is child 1 to child 4.
					for(int i=0;i<3;i++)
					{
						colenum.MoveNext();
					}
					nodTemp = (XmlNode)colenum.Current;
					if(nodTemp.InnerText==intmethodid.ToString())
					{
						nodTemp.InnerText = "";
						break;
					}
					else
						break;
				}

			}

			DataRow dr = dtAvailable.NewRow(); 
			dr[0] = lbMapped.SelectedValue.ToString();
			dr[1] = lbMapped.SelectedValue.ToString();
			dtAvailable.Rows.Add(dr);
		
			dtMapped.Rows[lbMapped.SelectedIndex].Delete();
			lbAvailable.Refresh();
			lbMapped.Refresh();
			scriptEditor.Editor.bNeedsSave = true;
	
		}

		private void cbDefault_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The write is driven by Click rather than CheckedChanged, so setting Checked from code in
		/// lbMapped_SelectedIndexChanged does not alter the XML. By the time Click is raised, the
		/// box already holds its new state.
		/// </summary>
		private void cbDefault_Click(object sender, System.EventArgs e)
		{
			checkDefault();
		}
		/// <summary>
		/// Writes the check box state into the default slot of the selected mapped type: the method
		/// id when checked, an empty string when cleared.
		/// </summary>
		private void checkDefault()
		{
			if(lbMapped.Items.Count==0)
				return;
	
			int intmethodid = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());
            string methodtype = scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString();
			string strValue = "";

			// The default slots follow the mapping lists: DISPLAY 4, EDIT 5, VALIDATE 6.
			int methodindex = 0;
			switch(methodtype)
			{
				case "DISPLAY" : 
					methodindex=4;
					break;
				case "EDIT" : 
					methodindex=5;
					break;
				case "VALIDATE" : 
					methodindex=6;
					break;

			}
			foreach(XmlNode x in scriptEditor.Editor.DocColumnTypes.ChildNodes[1])
			{

                IEnumerator colenum = x.GetEnumerator();

                colenum.MoveNext();
                XmlNode nodTemp = (XmlNode)colenum.Current;
				strValue = nodTemp.InnerText;
			
				if(strValue==lbMapped.SelectedValue.ToString())
				{
				 
					for(int i=0;i<methodindex;i++)
					{
						colenum.MoveNext();
					}
					nodTemp = (XmlNode)colenum.Current;
					if(cbDefault.Checked)
					{
						nodTemp.InnerText = intmethodid.ToString();
					}
					else
					{
						nodTemp.InnerText = "";
					}
					scriptEditor.Editor.bNeedsSave = true;
					break;
				}

			}
		}

		/// <summary>
		/// Ticks the check box only when the selected type's default slot for this kind holds
		/// exactly the method id as text. Any other value, including an empty slot, leaves it
		/// cleared.
		/// </summary>
		private void lbMapped_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lbMapped.Items.Count==0)
				return;
			int intmethodid = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());
            string methodtype = scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString();
			string strValue = "";

			int methodindex = 0;
			switch(methodtype)
			{
				case "DISPLAY" : 
					methodindex=4;
					break;
				case "EDIT" : 
					methodindex=5;
					break;
				case "VALIDATE" : 
					methodindex=6;
					break;

			}
			
			foreach(XmlNode x in scriptEditor.Editor.DocColumnTypes.ChildNodes[1])
			{
                IEnumerator colenum = x.GetEnumerator();
              
                colenum.MoveNext();
                XmlNode nodTemp = (XmlNode)colenum.Current;
				strValue = nodTemp.InnerText;
			
				if(strValue==lbMapped.SelectedValue.ToString())
				{
				 
					for(int i=0;i<methodindex;i++)
					{
						colenum.MoveNext();
					}
					nodTemp = (XmlNode)colenum.Current;
				
					try
					{

						if(nodTemp.InnerText == intmethodid.ToString())
						{
							cbDefault.Checked = true;
						}
						else
						{
							cbDefault.Checked = false;
						}
					}
					catch(Exception){cbDefault.Checked = false;}
					break;
				}

			}		
		}
	}
}
