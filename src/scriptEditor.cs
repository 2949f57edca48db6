/*
 * Provides a modal editor for the script methods held in methods.xml. The top shows a tree of
 * method types, methods and their client and server code, and the bottom holds a variable list, a
 * style box and a keyword-coloured code box. DoScriptEditor loads both XML files into the one
 * shared Editor form and shows it. Selecting a code node reads that method's elements into the
 * editors by child position. Key handlers set static dirty flags, and focus-loss and tree-change
 * handlers write edited text back into the in-memory document and set bNeedsSave. Save writes both
 * documents to disk, and closing with nothing unsaved copies them onto the current site, while the
 * nested Methods class adds and deletes whole methods in both documents and the tree.
 */
namespace WELVATO.CMSCreator2 {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;
	using System.Data;
	using System.Xml;
	using System.Diagnostics;
	using Raccoom.Windows.Forms;
	using System.Resources;

	[Serializable]
	public class scriptEditor:System.Windows.Forms.Form {
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel pnlTop;
		private System.Windows.Forms.StatusBarPanel pnlBottom;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbStyle;
		private System.Windows.Forms.TextBox tbDefault;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbHelpText;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox lbVars;
		private System.Windows.Forms.RichTextBox rtbCode;

		/// <summary>
		/// These dirty flags are static so the static focus handlers can read them; each is set by
		/// key handlers and cleared only by its update method after the text has been written into
		/// DocMethods.
		/// </summary>
		private static bool bCodeChanged = false;
		private static bool bStyleChanged = false;
		private static bool bHelpTextChanged = false;
		private static bool bDefaultChanged = false;
		/// <summary>
		/// Set whenever DocMethods or a property changes in memory and cleared by Save; the Closing
		/// handler asks before closing while it is set and copies the documents to the site only
		/// when it is clear.
		/// </summary>
		internal bool bNeedsSave = false;
		/// <summary>
		/// Variables of the code node currently shown, as varCollection entries read from child 5
		/// or 6; listVars binds them to lbVars and the update methods mirror detail edits into
		/// them.
		/// </summary>
		internal System.Collections.ArrayList alVars = new ArrayList();

		[Serializable]
		internal class varCollection {
			internal string sVariable;
			internal string sDefaultValue;
			internal string sHelpText;

			public varCollection() {
			}
		}



		/// <summary>
		/// Entries of the current method's style list (child 7); only the first entry's default
		/// value is shown, in tbStyle.
		/// </summary>
		internal System.Collections.ArrayList alStyle = new ArrayList();
		public static Methods method = new Methods();
		/// <summary>
		/// The single form reused on every opening; the static handlers and the Methods class reach
		/// the controls and documents through this field.
		/// </summary>
		public static scriptEditor Editor = new scriptEditor();
		/// <summary>
		/// Both documents are loaded by DoScriptEditor, edited only in memory and written to disk
		/// only by Save; they are excluded from serialization.
		/// </summary>
		[NonSerialized]
		public XmlDocument DocColumnTypes = new XmlDocument();
		[NonSerialized]
		public XmlDocument DocMethods = new XmlDocument();
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private System.Windows.Forms.ImageList imageList1;
		private TD.SandBar.ContainerBar containerBar1;
		private TD.SandBar.ContainerBarClientPanel containerBarClientPanel1;
		private System.Windows.Forms.PropertyGrid pgExplorer;
		private TD.SandBar.MenuBar menuBar1;
		private TD.SandBar.MenuBarItem miFile;
		private TD.SandBar.MenuButtonItem miSave;
		private TD.SandBar.MenuButtonItem miClose;
		internal System.Windows.Forms.TreeView tvExplorer;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.Label label3;
		private TD.SandBar.MenuBarItem miHelp;
		private TD.SandBar.MenuButtonItem miHelpFile;


		/// <summary>
		/// Builds the controls only; the documents and tree are filled later, by DoScriptEditor and
		/// the Load handler.
		/// </summary>
		public scriptEditor() {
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(scriptEditor));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.pnlTop = new System.Windows.Forms.StatusBarPanel();
			this.pnlBottom = new System.Windows.Forms.StatusBarPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.tvExplorer = new System.Windows.Forms.TreeView();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.containerBar1 = new TD.SandBar.ContainerBar();
			this.containerBarClientPanel1 = new TD.SandBar.ContainerBarClientPanel();
			this.pgExplorer = new System.Windows.Forms.PropertyGrid();
			this.menuBar1 = new TD.SandBar.MenuBar();
			this.miFile = new TD.SandBar.MenuBarItem();
			this.miSave = new TD.SandBar.MenuButtonItem();
			this.miClose = new TD.SandBar.MenuButtonItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.rtbCode = new System.Windows.Forms.RichTextBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.lbVars = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbHelpText = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbDefault = new System.Windows.Forms.TextBox();
			this.tbStyle = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.sandBarManager1 = new TD.SandBar.SandBarManager();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.miHelp = new TD.SandBar.MenuBarItem();
			this.miHelpFile = new TD.SandBar.MenuButtonItem();
			((System.ComponentModel.ISupportInitialize) (this.pnlTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.pnlBottom)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel7.SuspendLayout();
			this.containerBar1.SuspendLayout();
			this.containerBarClientPanel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 664);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.pnlTop,
																						  this.pnlBottom});
			this.statusBar1.Size = new System.Drawing.Size(888, 22);
			this.statusBar1.TabIndex = 0;
			// 
			// pnlTop
			// 
			this.pnlTop.Text = "Explorer";
			// 
			// pnlBottom
			// 
			this.pnlBottom.Text = "Code Editor";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel7);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(888, 216);
			this.panel1.TabIndex = 1;
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.tvExplorer);
			this.panel7.Controls.Add(this.splitter3);
			this.panel7.Controls.Add(this.containerBar1);
			this.panel7.Controls.Add(this.menuBar1);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(888, 216);
			this.panel7.TabIndex = 1;
			this.panel7.Paint += new System.Windows.Forms.PaintEventHandler(this.panel7_Paint);
			// 
			// tvExplorer
			// 
			this.tvExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvExplorer.FullRowSelect = true;
			this.tvExplorer.HideSelection = false;
			this.tvExplorer.ImageIndex = -1;
			this.tvExplorer.Location = new System.Drawing.Point(0, 24);
			this.tvExplorer.Name = "tvExplorer";
			this.tvExplorer.SelectedImageIndex = -1;
			this.tvExplorer.Size = new System.Drawing.Size(573, 192);
			this.tvExplorer.TabIndex = 4;
			this.tvExplorer.TabStop = false;
			this.tvExplorer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvExplorer_AfterSelect);
			this.tvExplorer.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvExplorer_BeforeSelect);
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter3.Location = new System.Drawing.Point(573, 24);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(3, 192);
			this.splitter3.TabIndex = 8;
			this.splitter3.TabStop = false;
			// 
			// containerBar1
			// 
			this.containerBar1.AddRemoveButtonsVisible = false;
			this.containerBar1.Closable = false;
			this.containerBar1.Controls.Add(this.containerBarClientPanel1);
			this.containerBar1.Guid = new System.Guid("645a698b-065a-46cb-bad1-23d0b39ef205");
			this.containerBar1.Location = new System.Drawing.Point(576, 24);
			this.containerBar1.Name = "containerBar1";
			this.containerBar1.Size = new System.Drawing.Size(312, 192);
			this.containerBar1.TabIndex = 7;
			this.containerBar1.Text = "Properties";
			// 
			// containerBarClientPanel1
			// 
			this.containerBarClientPanel1.Controls.Add(this.pgExplorer);
			this.containerBarClientPanel1.Location = new System.Drawing.Point(3, 28);
			this.containerBarClientPanel1.Name = "containerBarClientPanel1";
			this.containerBarClientPanel1.Size = new System.Drawing.Size(306, 161);
			this.containerBarClientPanel1.TabIndex = 0;
			// 
			// pgExplorer
			// 
			this.pgExplorer.CommandsVisibleIfAvailable = true;
			this.pgExplorer.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.pgExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgExplorer.LargeButtons = false;
			this.pgExplorer.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgExplorer.Location = new System.Drawing.Point(0, 0);
			this.pgExplorer.Name = "pgExplorer";
			this.pgExplorer.Size = new System.Drawing.Size(306, 161);
			this.pgExplorer.TabIndex = 6;
			this.pgExplorer.TabStop = false;
			this.pgExplorer.Text = "propertyGrid1";
			this.pgExplorer.ToolbarVisible = false;
			this.pgExplorer.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgExplorer.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgExplorer.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgExplorer_PropertyValueChanged);
			// 
			// menuBar1
			// 
			this.menuBar1.Buttons.AddRange(new TD.SandBar.ToolbarItemBase[] {
																				this.miFile,
																				this.miHelp});
			this.menuBar1.Guid = new System.Guid("8eb9d0c1-28b8-4c6b-8ad7-e21e3e4d1622");
			this.menuBar1.ImageList = this.imageList1;
			this.menuBar1.Location = new System.Drawing.Point(0, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.Size = new System.Drawing.Size(888, 24);
			this.menuBar1.TabIndex = 0;
			// 
			// miFile
			// 
			this.miFile.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																				  this.miSave,
																				  this.miClose});
			this.miFile.Text = "&File";
			// 
			// miSave
			// 
			this.miSave.ImageIndex = 0;
			this.miSave.Text = "&Save";
			this.miSave.Activate += new System.EventHandler(this.miSave_Click);
			// 
			// miClose
			// 
			this.miClose.Text = "&Close";
			this.miClose.Activate += new System.EventHandler(this.miClose_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 216);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(888, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Controls.Add(this.splitter2);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 219);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(888, 445);
			this.panel2.TabIndex = 3;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.rtbCode);
			this.panel4.Controls.Add(this.panel6);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(203, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(685, 445);
			this.panel4.TabIndex = 2;
			// 
			// rtbCode
			// 
			this.rtbCode.AutoWordSelection = true;
			this.rtbCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbCode.HideSelection = false;
			this.rtbCode.Location = new System.Drawing.Point(0, 24);
			this.rtbCode.Name = "rtbCode";
			this.rtbCode.Size = new System.Drawing.Size(685, 421);
			this.rtbCode.TabIndex = 3;
			this.rtbCode.TabStop = false;
			this.rtbCode.Text = "";
			this.toolTip1.SetToolTip(this.rtbCode, "Code Editor");
			this.rtbCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtbCode_KeyDown);
			this.rtbCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rtbCode_KeyPress);
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.label2);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(685, 24);
			this.panel6.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label2.Location = new System.Drawing.Point(0, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(685, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Code Editor";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(200, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 445);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.lbVars);
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.tbHelpText);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.tbDefault);
			this.panel3.Controls.Add(this.tbStyle);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(200, 445);
			this.panel3.TabIndex = 0;
			this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 280);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(152, 16);
			this.label3.TabIndex = 13;
			this.label3.Text = "CSS Style";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbVars
			// 
			this.lbVars.Location = new System.Drawing.Point(16, 32);
			this.lbVars.Name = "lbVars";
			this.lbVars.Size = new System.Drawing.Size(168, 121);
			this.lbVars.TabIndex = 12;
			this.lbVars.TabStop = false;
			this.toolTip1.SetToolTip(this.lbVars, "Configured Variables");
			this.lbVars.DoubleClick += new System.EventHandler(this.lbVars_DoubleClick);
			this.lbVars.SelectedIndexChanged += new System.EventHandler(this.lbVars_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 160);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(152, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "Help Text";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbHelpText
			// 
			this.tbHelpText.Location = new System.Drawing.Point(16, 176);
			this.tbHelpText.Multiline = true;
			this.tbHelpText.Name = "tbHelpText";
			this.tbHelpText.Size = new System.Drawing.Size(168, 48);
			this.tbHelpText.TabIndex = 8;
			this.tbHelpText.TabStop = false;
			this.tbHelpText.Text = "";
			this.tbHelpText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbHelpText_KeyDown);
			this.tbHelpText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbHelpText_KeyPress);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 232);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(152, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "Default Value";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbDefault
			// 
			this.tbDefault.Location = new System.Drawing.Point(16, 248);
			this.tbDefault.Multiline = true;
			this.tbDefault.Name = "tbDefault";
			this.tbDefault.Size = new System.Drawing.Size(168, 32);
			this.tbDefault.TabIndex = 3;
			this.tbDefault.TabStop = false;
			this.tbDefault.Text = "";
			this.toolTip1.SetToolTip(this.tbDefault, "Enter the default value for your variable here");
			this.tbDefault.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbDefault_KeyDown);
			this.tbDefault.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbDefault_KeyPress);
			// 
			// tbStyle
			// 
			this.tbStyle.Location = new System.Drawing.Point(16, 296);
			this.tbStyle.Multiline = true;
			this.tbStyle.Name = "tbStyle";
			this.tbStyle.Size = new System.Drawing.Size(168, 48);
			this.tbStyle.TabIndex = 1;
			this.tbStyle.TabStop = false;
			this.tbStyle.Text = "";
			this.toolTip1.SetToolTip(this.tbStyle, "CSS style code");
			this.tbStyle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbStyle_KeyDown);
			this.tbStyle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbStyle_KeyPress);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(152, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Variables";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// sandBarManager1
			// 
			this.sandBarManager1.BottomContainer = this.bottomSandBarDock;
			this.sandBarManager1.LeftContainer = this.leftSandBarDock;
			this.sandBarManager1.OwnerForm = this;
			this.sandBarManager1.RightContainer = this.rightSandBarDock;
			this.sandBarManager1.TopContainer = this.topSandBarDock;
			// 
			// bottomSandBarDock
			// 
			this.bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomSandBarDock.Location = new System.Drawing.Point(0, 686);
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			this.bottomSandBarDock.Size = new System.Drawing.Size(888, 0);
			this.bottomSandBarDock.TabIndex = 6;
			// 
			// leftSandBarDock
			// 
			this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftSandBarDock.Location = new System.Drawing.Point(0, 0);
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			this.leftSandBarDock.Size = new System.Drawing.Size(0, 686);
			this.leftSandBarDock.TabIndex = 4;
			// 
			// rightSandBarDock
			// 
			this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightSandBarDock.Location = new System.Drawing.Point(888, 0);
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			this.rightSandBarDock.Size = new System.Drawing.Size(0, 686);
			this.rightSandBarDock.TabIndex = 5;
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
			this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			this.topSandBarDock.Size = new System.Drawing.Size(888, 0);
			this.topSandBarDock.TabIndex = 7;
			// 
			// miHelp
			// 
			this.miHelp.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																					 this.miHelpFile});
			this.miHelp.Text = "Help";
			// 
			// miHelpFile
			// 
			this.miHelpFile.Text = "&Help";
			this.miHelpFile.Activate += new System.EventHandler(this.miHelpFile_Activate);
			// 
			// scriptEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(888, 686);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "scriptEditor";
			this.Text = "Script Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.scriptEditor_Closing);
			this.Load += new System.EventHandler(this.scriptEditor_Load);
			((System.ComponentModel.ISupportInitialize) (this.pnlTop)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.pnlBottom)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.containerBar1.ResumeLayout(false);
			this.containerBarClientPanel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilds the tree from DocMethods and starts with every editor disabled, since no code
		/// node is selected yet; bNeedsSave is cleared because building the tree changes no data.
		/// </summary>
		private void scriptEditor_Load(object sender, System.EventArgs e) {
			buildTree();
			disableEditors();
			bNeedsSave = false;
		}

		private void buildTree() {

			// Clearing first means a repeated call rebuilds the tree rather than adding to it.
			tvExplorer.Nodes.Clear();

			// The document's second child is taken as the list of method elements, the same node
			// every reader and writer below starts from.
			XmlNode nodMethods = DocMethods.ChildNodes[1];
			XmlNode nodMethod, nodTemp;
			IEnumerator ienMethods = nodMethods.GetEnumerator();
			// main explorer node
			TreeNode ntDisplay = new TreeNode();
			// Root tags match the MethodType text, so AfterSelect can tell a type node by its tag
			// and addMethod can copy the tag into a new method's MethodType.
			ntDisplay.Text = "Display Methods";
			ntDisplay.Tag = "DISPLAY";
			tvExplorer.Nodes.Add(ntDisplay);

			TreeNode ntEdit = new TreeNode();
			ntEdit.Text = "Edit Methods";
			ntEdit.Tag = "EDIT";
			tvExplorer.Nodes.Add(ntEdit);

			TreeNode ntValidate = new TreeNode();
			ntValidate.Text = "Validate Methods";
			ntValidate.Tag = "VALIDATE";
			tvExplorer.Nodes.Add(ntValidate);

			while (ienMethods.MoveNext()) {
				nodMethod = (XmlNode) ienMethods.Current;
				// Only the first three children are read, in order: ID, name and type; int.Parse
				// throws if the first child is not a number.
				IEnumerator ienMethodChild = nodMethod.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode) ienMethodChild.Current;
				int iMethodID = int.Parse(nodTemp.InnerText);
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode) ienMethodChild.Current;
				string sMethodName = nodTemp.InnerText;
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode) ienMethodChild.Current;
				string sMethodType = nodTemp.InnerText;

				TreeNode ntMethod, ntCode;
				ntMethod = new TreeNode();
				ntMethod.Text = sMethodName;
				// The method node's tag holds its ID as text, which AfterSelect and the update
				// methods parse back to find the element.
				ntMethod.Tag = iMethodID.ToString();

					// These are the nodes where the code generated for the selected method is stored.
					ntCode = new TreeNode();
					// Code nodes are marked by the OrangeRed colour, and AfterSelect uses that
					// colour, not the tag, to tell them apart from method nodes.
					ntCode.Tag = "CLIENT";
					ntCode.ForeColor = Color.OrangeRed;
					ntCode.Text = "Client Code";
					ntMethod.Nodes.Add(ntCode);

					ntCode = new TreeNode();
					ntCode.Tag = "SERVER";
					ntCode.ForeColor = Color.OrangeRed;
					ntCode.Text = "Server Code";
					ntMethod.Nodes.Add(ntCode);

				// Type matching ignores case; a method whose type is none of the three is built
				// but never added to the tree, so it cannot be opened here.
				switch (sMethodType.ToUpper()) {
					case "DISPLAY": {
						ntDisplay.Nodes.Add(ntMethod);
						break;
					}
					case "EDIT": {
						ntEdit.Nodes.Add(ntMethod);
						break;
					}
					case "VALIDATE": {
						ntValidate.Nodes.Add(ntMethod);
						break;
					}
				}

			}
		}

		/// <summary>
		/// Static entry point: it loads both files from the site's install directory into the
		/// shared form, replacing whatever the documents held before, then shows the form modally
		/// and returns when it closes.
		/// </summary>
		public static void DoScriptEditor() {

			String sXmlDirectory;

			sXmlDirectory = site.CurrentSite.InstallDirectory;

			Editor.DocColumnTypes.Load(sXmlDirectory + "\\columnTypes.xml");
			Editor.DocMethods.Load(sXmlDirectory + "\\methods.xml");

			// wire-up stuff; the editor is opened again and again, so handlers from an earlier
			// opening are taken off first
			Editor.rtbCode.LostFocus -= new EventHandler(rtbCode_LostFocus);
			Editor.tbStyle.LostFocus -= new EventHandler(tbStyle_LostFocus);
			Editor.tbDefault.LostFocus -= new EventHandler(tbDefault_LostFocus);
			Editor.tbHelpText.LostFocus -= new EventHandler(tbHelpText_LostFocus);
			Editor.lbVars.GotFocus -= new EventHandler(lbVars_GotFocus);
			Editor.rtbCode.LostFocus += new EventHandler(rtbCode_LostFocus);
			Editor.tbStyle.LostFocus += new EventHandler(tbStyle_LostFocus);
			Editor.tbDefault.LostFocus += new EventHandler(tbDefault_LostFocus);
			Editor.tbHelpText.LostFocus += new EventHandler(tbHelpText_LostFocus);
			Editor.lbVars.GotFocus += new EventHandler(lbVars_GotFocus);

			Editor.ShowDialog();
		}

		/// <summary>
		/// Refills the code box from scratch: the text is split at each newline and every line is
		/// appended with keyword colouring by ParseLine, so "a\nb" gives two appended lines, "a"
		/// and "b".
		/// </summary>
		private void colourCode(string strCode) {

			this.rtbCode.Text = "";

			Regex regex = new Regex("\\n");
			string[] strLines = regex.Split(strCode);

			foreach (string strLine in strLines)
				this.ParseLine(strLine);

			// The line break ParseLine put after the last line is taken off the box, so code that
			// is shown and saved again does not grow a blank line each time; the catch absorbs the
			// exception an empty box would cause.
			try {
				rtbCode.Select(rtbCode.TextLength - 1, 1);
				rtbCode.SelectedText = "";
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Appends one line at the end of rtbCode, colouring keyword pieces blue bold and
		/// everything else black regular, then ends the line with \r.
		/// </summary>
		private void ParseLine(string line) {
			// Setup formatting and regex to split line

			Regex regex = new Regex("([ \\t{}():;])");

			// Split line by whitespaces and special text tokens
			string[] pieces = regex.Split(line);

			// Because the pattern captures its delimiters, Split keeps them as pieces: "if(x)"
			// gives "if", "(", "x", ")" and a trailing empty string, so "if" is tested on its own.
			for (int i = 0; i < pieces.Length; i++) {
				// Colour and font are reset before every piece so that a keyword's blue bold style
				// does not carry over to the text after it. The caret is put back at the end
				// first, since a piece that wraps the line can leave it before that piece.
				rtbCode.SelectionStart = rtbCode.TextLength;
				rtbCode.SelectionColor = Color.Black;
				rtbCode.SelectionFont = new Font("Verdana", 9, FontStyle.Regular);
				string[] keyWords = new string[] {
			                  	"public", "void", "using", "static", "class", "protected", "internal", "friend", "string", "if", "for", "foreach", "in", "else", "return", "this",
			                  	"true", "false", "bool", "try", "catch", "finally", "new"
			                  };
				foreach (string kw in keyWords) {
					// Only a whole piece equal to a keyword is coloured, case-sensitively; "If",
					// "ifx" or "string[]" stay black.
					if (kw == pieces[i]) {
						rtbCode.SelectionColor = Color.Blue;
						rtbCode.SelectionFont = new Font("Courier New", 9, FontStyle.Bold);
						break;
					}
				}
				rtbCode.SelectedText = pieces[i];
			}

			// get end of line character into file, add new line to richtextbox
			rtbCode.SelectionStart = rtbCode.TextLength;
			// This \r is the character colourCode takes off the very end of the box after the last
			// line.
			rtbCode.SelectedText = "\r";
		}

		/// <summary>
		/// Routes by node kind. A type node (tag DISPLAY, EDIT or VALIDATE) shows the type options,
		/// and a method node (any other tag, normal colour) shows that method's options. A code
		/// node (OrangeRed) loads its code, variables and style into the editors. Pending edits
		/// have already been written back by BeforeSelect before this runs.
		/// </summary>
		private void tvExplorer_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			// now that we've changed nodes, load the correct class for properties display
			string tagValue = this.tvExplorer.SelectedNode.Tag.ToString().ToUpper();
			if (tagValue == "DISPLAY" || tagValue == "EDIT" || tagValue == "VALIDATE") {
				showMethodTypeOptions.ShowMethodTypeOptions.sMethodType = tagValue;
				pgExplorer.SelectedObject = showMethodTypeOptions.ShowMethodTypeOptions;
				disableEditors();
			} else {
				if (this.tvExplorer.SelectedNode.ForeColor != Color.OrangeRed) {
					showMethodOptions.ShowMethodOptions.iMethodID = int.Parse(tvExplorer.SelectedNode.Tag.ToString());
					showMethodOptions.ShowMethodOptions.MethodName = tvExplorer.SelectedNode.Text.ToString();
					// Child 8 of the method element is its ColumnNameFlag.
					showMethodOptions.ShowMethodOptions.ColumnNameFlag = getMethodElement(
					    	int.Parse(tvExplorer.SelectedNode.Tag.ToString()), 8);
					pgExplorer.SelectedObject = showMethodOptions.ShowMethodOptions;
					disableEditors();
				} else {
					if (this.tvExplorer.SelectedNode.ForeColor == Color.OrangeRed) {
						// A code node's own tag is CLIENT or SERVER, so the method ID comes from
						// its parent.
						showCodeOptions.ShowCodeOptions.iMethodID = int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString());
						showCodeOptions.ShowCodeOptions.sCodeType = (tvExplorer.SelectedNode.Tag).ToString();
						pgExplorer.SelectedObject = showCodeOptions.ShowCodeOptions;
						// prime code editor
						if (tvExplorer.SelectedNode.Tag.ToString() == "CLIENT") {
							// Example: for the Client Code node of method 7, child 3 becomes the
							// code text and child 5 the variable list; Server Code uses 4 and 6
							// instead.
							colourCode(getMethodElement(
							           	int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString()), 3));
							alVars = getMethodElements(
							         	int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString()), 5);
							listVars();
						}
						if (tvExplorer.SelectedNode.Tag.ToString() == "SERVER") {
							colourCode(getMethodElement(
							           	int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString()), 4));
							alVars = getMethodElements(
							         	int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString()), 6);
							listVars();
						}

						// Style is shared by both code nodes of a method and always comes from
						// child 7; an empty style list leaves tbStyle blank.
						alStyle = getMethodElements(
						          	int.Parse(tvExplorer.SelectedNode.Parent.Tag.ToString()), 7);
						if (alStyle.Count > 0) {
							this.tbStyle.Text = ((varCollection)alStyle[0]).sDefaultValue;
						}
						else
							this.tbStyle.Text = "";

					}

					// Only a code node reaches this, so a plain method node keeps the editors
					// that disableEditors turned off.
					enableEditors();
				}
			}
		}

		/// <summary>
		/// Turns off every editing control; used whenever the selection is not a code node.
		/// </summary>
		private void disableEditors() {
			tbDefault.Enabled = false;
			tbHelpText.Enabled = false;
			tbStyle.Enabled = false;
			rtbCode.Enabled = false;
			lbVars.Enabled = false;
		}

		/// <summary>
		/// Enables the editors but keeps the default and help boxes off when lbVars lists no
		/// variable, since there would be no entry for their text to go into.
		/// </summary>
		private void enableEditors() {
			tbDefault.Enabled = true;
			tbHelpText.Enabled = true;
			tbStyle.Enabled = true;
			rtbCode.Enabled = true;
			lbVars.Enabled = true;

			if (this.lbVars.Items.Count == 0) {
				this.tbDefault.Enabled = false;
				this.tbHelpText.Enabled = false;
			} else {
				this.tbDefault.Enabled = true;
				this.tbHelpText.Enabled = true;
			}
		}

		/// <summary>
		/// Binds alVars to lbVars through a two-column table whose value and display are both the
		/// variable name. It then clears the detail boxes and runs the selection handler by hand so
		/// they show the selected variable at once.
		/// </summary>
		internal void listVars() {
			DataTable tblVars = new DataTable();
			DataColumn valColumn = new DataColumn();
			DataColumn dspColumn = new DataColumn();

			valColumn.ColumnName = "Value";
			dspColumn.ColumnName = "Display";
			tblVars.Columns.Add(valColumn);
			tblVars.Columns.Add(dspColumn);
			DataRow r;

			foreach (varCollection iVar in alVars) {
				r = tblVars.NewRow();
				r[valColumn] = iVar.sVariable;
				r[dspColumn] = iVar.sVariable;
				tblVars.Rows.Add(r);
			}

			this.lbVars.DisplayMember = "Display";
			this.lbVars.ValueMember = "Value";
			this.lbVars.DataSource = tblVars;

			tbDefault.Text = "";
			tbHelpText.Text = "";

			lbVars_SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Fills the default and help boxes from the first alVars entry whose name equals the
		/// selected value, so with duplicate names the later ones are never shown. When alVars is
		/// empty the loop body never runs, the selected value is not read, and both boxes are
		/// disabled.
		/// </summary>
		private void lbVars_SelectedIndexChanged(object sender, System.EventArgs e) {
			// find selected var and display properties
			foreach (varCollection iVar in alVars) {
				if (lbVars.SelectedValue.ToString() == iVar.sVariable) {
					tbDefault.Text = iVar.sDefaultValue;
					tbHelpText.Text = iVar.sHelpText;
					break;
				}
			}

			if (alVars.Count == 0) {
				tbDefault.Enabled = false;
				tbHelpText.Enabled = false;
			} else {
				tbDefault.Enabled = true;
				tbHelpText.Enabled = true;
			}
		}
		/// <summary>
		/// Finds the method whose first child equals the ID and returns the text of its second
		/// child, the name; an unknown ID gives an empty string.
		/// </summary>
		internal string getMethodName(int iMethodID) {
			XmlNode nodMethods, nodMethod, nodTemp;

			nodMethods = DocMethods.ChildNodes[1];
			IEnumerator ienMethods = nodMethods.GetEnumerator();
			string sMethodName = "";

			while (ienMethods.MoveNext()) {
				nodMethod = (XmlNode)ienMethods.Current;
				IEnumerator ienMethodChild = nodMethod.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					sMethodName = nodTemp.InnerText;
					return sMethodName;
				}
			}
			return sMethodName;
		}
		/// <summary>
		/// Returns the text of child iElementIndex of the method with the given ID. After the first
		/// MoveNext the enumerator is on child 0, so iElementIndex further moves land on that
		/// child; 3 gives the client code. An unknown ID gives an empty string.
		/// </summary>
		internal string getMethodElement(int iMethodID, int iElementIndex) {
			XmlNode nodMethods, nodMethod, nodTemp;

			nodMethods = DocMethods.ChildNodes[1];
			IEnumerator ienMethods = nodMethods.GetEnumerator();
			string sMethodElement = "";

			while (ienMethods.MoveNext()) {
				nodMethod = (XmlNode)ienMethods.Current;
				IEnumerator ienMethodChild = nodMethod.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int i = 0; i < iElementIndex; i++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					sMethodElement = nodTemp.InnerText;
					return sMethodElement;
				}
			}
			return sMethodElement;
		}
		/// <summary>
		/// Reads child iElementIndex of the method as a flat run of Variable, DefaultValue,
		/// HelpText triples and returns one varCollection per triple, so a list of six children
		/// gives two entries. An unknown ID or an empty list gives an empty ArrayList, and a method
		/// made by addMethod yields one entry with all three strings empty.
		/// </summary>
		internal ArrayList getMethodElements(int iMethodID, int iElementIndex) {
			XmlNode nodMethods, nodMethod, nodTemp;

			nodMethods = DocMethods.ChildNodes[1];
			IEnumerator ienMethods = nodMethods.GetEnumerator();
			IEnumerator ienVariables;

			ArrayList aVariables = new ArrayList();
			while (ienMethods.MoveNext()) {
				nodMethod = (XmlNode)ienMethods.Current;
				IEnumerator ienMethodChild = nodMethod.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int i = 0; i < iElementIndex; i++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					ienVariables = nodTemp.GetEnumerator();
					while (ienVariables.MoveNext()) {
						varCollection tmp = new varCollection();
						nodTemp = (XmlNode)ienVariables.Current;
						tmp.sVariable = nodTemp.InnerText;
						ienVariables.MoveNext();
						nodTemp = (XmlNode)ienVariables.Current;
						tmp.sDefaultValue = nodTemp.InnerText;
						ienVariables.MoveNext();
						nodTemp = (XmlNode)ienVariables.Current;
						tmp.sHelpText = nodTemp.InnerText;
						aVariables.Add(tmp);
					}
					break;
				}
			}
			return aVariables;
		}


		/// <summary>
		/// Writes both in-memory documents over the files DoScriptEditor loaded them from; only the
		/// flag is cleared here, and the site's copies are updated at closing.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e) {
			string sXmlDirectory = site.CurrentSite.InstallDirectory;

			DocMethods.Save(sXmlDirectory + "\\methods.xml");
			DocColumnTypes.Save(sXmlDirectory + "\\columnTypes.xml");
			bNeedsSave = false;
		}

		private void miClose_Click(object sender, System.EventArgs e) {
			// close
			Close();
		}

		/// <summary>
		/// Edits made through the property grid only mark the form as needing a save here.
		/// </summary>
		private void pgExplorer_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e) {
			bNeedsSave = true;
		}

		/// <summary>
		/// Static, like the other focus handlers, so the delegate DoScriptEditor builds to detach
		/// it compares equal to the one attached on an earlier opening.
		/// </summary>
		private static void rtbCode_LostFocus(object sender, System.EventArgs e) {
			updateCode();
		}

		/// <summary>
		/// Writes the code box text into child 3 (CLIENT) or 4 (SERVER) of the method owning the
		/// selected code node. It relies on the tree selection still being the edited node, which
		/// is why BeforeSelect calls it before the selection moves.
		/// </summary>
		private static void updateCode() {
			if (!bCodeChanged)
				return;
			int iMethodID = int.Parse(Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
			XmlDocument methDoc = Editor.DocMethods;
			XmlNode methodsRootNode = methDoc.ChildNodes[1];
			XmlNode methodNode, nodTemp;
			IEnumerator ienMethods = methodsRootNode.GetEnumerator();
			IEnumerator ienMethodChild;
			int elementIndex = 0;
			switch (Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper()) {
				case "CLIENT":
					elementIndex = 3;
					break;
				case "SERVER":
					elementIndex = 4;
					break;
			}
			while (ienMethods.MoveNext()) {
				methodNode = (XmlNode)ienMethods.Current;
				ienMethodChild = methodNode.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int iMove = 0; iMove < elementIndex; iMove++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					// The plain Text is stored, so colours are not saved; colourCode rebuilds them
					// on the next load.
					nodTemp.InnerText = Editor.rtbCode.Text;
					break;
				}
			}
			bCodeChanged = false;
			Editor.bNeedsSave = true;
		}

		/// <summary>
		/// Writes tbStyle into the style list (child 7) of the selected code node's method. The
		/// enumerator moves to the list's second child, the DefaultValue of the first triple, which
		/// is the value AfterSelect shows in tbStyle.
		/// </summary>
		private static void updateStyle() {
			if (!bStyleChanged)
				return;
			int iMethodID = int.Parse(Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
			XmlDocument methDoc = Editor.DocMethods;
			XmlNode methodsRootNode = methDoc.ChildNodes[1];
			XmlNode methodNode, nodTemp;
			IEnumerator ienMethods = methodsRootNode.GetEnumerator();
			IEnumerator ienMethodChild, ienStyle;
			int elementIndex = 7;

			while (ienMethods.MoveNext()) {
				methodNode = (XmlNode)ienMethods.Current;
				ienMethodChild = methodNode.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int iMove = 0; iMove < elementIndex; iMove++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					ienStyle = nodTemp.GetEnumerator();
					ienStyle.MoveNext();

					// Check STYLE_TAG , if not exist it must be added

					ienStyle.MoveNext();
					// If reading that child fails, nodTemp still holds the style list itself, and
					// the catch appends a new STYLE_TAG triple carrying the current style text to
					// it.
					try {
						nodTemp = (XmlNode)ienStyle.Current;
					} catch (Exception) {
						XmlElement variable;
						XmlElement defaultValue;
						XmlElement helpText;

						variable = methDoc.CreateElement("Variable");
						variable.InnerText = "STYLE_TAG";
						nodTemp.AppendChild(variable);
						defaultValue = methDoc.CreateElement("DefaultValue");
						defaultValue.InnerText = Editor.tbStyle.Text;
						nodTemp.AppendChild(defaultValue);
						helpText = methDoc.CreateElement("HelpText");
						helpText.InnerText = "CSS style code for the element.";
						nodTemp.AppendChild(helpText);
						break;
					}
					nodTemp.InnerText = Editor.tbStyle.Text;
					break;
				}
			}
			bStyleChanged = false;
			Editor.bNeedsSave = true;
		}

		/// <summary>
		/// Writes tbDefault into the selected variable's DefaultValue in list 5 (CLIENT) or 6
		/// (SERVER), walking the list three children at a time. A non-matching Variable is followed
		/// by two moves to the next Variable, and a match by one move to its DefaultValue. The text
		/// is then copied into the matching alVars entries so that reselecting the variable shows
		/// it.
		/// </summary>
		private static void updateDefault() {
			if (!bDefaultChanged)
				return;

			int iMethodID = int.Parse(Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
			XmlDocument methDoc = Editor.DocMethods;
			XmlNode methodsRootNode = methDoc.ChildNodes[1];
			XmlNode methodNode, nodTemp;
			IEnumerator ienMethods = methodsRootNode.GetEnumerator();
			IEnumerator ienMethodChild, ienVars;
			int elementIndex = 0;

			switch (Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper()) {
				case "CLIENT":
					elementIndex = 5;
					break;
				case "SERVER":
					elementIndex = 6;
					break;
			}


			while (ienMethods.MoveNext()) {
				methodNode = (XmlNode)ienMethods.Current;
				ienMethodChild = methodNode.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int iMove = 0; iMove < elementIndex; iMove++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					ienVars = nodTemp.GetEnumerator();
					while (ienVars.MoveNext()) {
						nodTemp = (XmlNode)ienVars.Current;
						if (nodTemp.InnerText == Editor.lbVars.SelectedValue.ToString()) {
							ienVars.MoveNext();
							nodTemp = (XmlNode)ienVars.Current;
							nodTemp.InnerText = Editor.tbDefault.Text;
							break;
						}
						ienVars.MoveNext();
						ienVars.MoveNext();
					}

					break;
				}
			}
			bDefaultChanged = false;
			foreach (varCollection iVar in Editor.alVars) {
				if (Editor.lbVars.SelectedValue.ToString() == iVar.sVariable) {
					iVar.sDefaultValue = Editor.tbDefault.Text;
				}
			}

			Editor.bNeedsSave = true;
		}

		/// <summary>
		/// Same walk as updateDefault, but a match moves two children on, to the HelpText of its
		/// triple, and the text is mirrored into alVars the same way.
		/// </summary>
		private static void updateHelpText() {
			if (!bHelpTextChanged)
				return;
			int iMethodID = int.Parse(Editor.tvExplorer.SelectedNode.Parent.Tag.ToString());
			XmlDocument methDoc = Editor.DocMethods;
			XmlNode methodsRootNode = methDoc.ChildNodes[1];
			XmlNode methodNode, nodTemp;
			IEnumerator ienMethods = methodsRootNode.GetEnumerator();
			IEnumerator ienMethodChild, ienVars;
			int elementIndex = 0;

			switch (Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper()) {
				case "CLIENT":
					elementIndex = 5;
					break;
				case "SERVER":
					elementIndex = 6;
					break;
			}

			while (ienMethods.MoveNext()) {
				methodNode = (XmlNode)ienMethods.Current;
				ienMethodChild = methodNode.GetEnumerator();
				ienMethodChild.MoveNext();
				nodTemp = (XmlNode)ienMethodChild.Current;
				if (nodTemp.InnerText == iMethodID.ToString()) {
					for (int iMove = 0; iMove < elementIndex; iMove++)
						ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					ienVars = nodTemp.GetEnumerator();
					while (ienVars.MoveNext()) {
						nodTemp = (XmlNode)ienVars.Current;
						if (nodTemp.InnerText == Editor.lbVars.SelectedValue.ToString()) {
							ienVars.MoveNext();
							ienVars.MoveNext();
							nodTemp = (XmlNode)ienVars.Current;
							nodTemp.InnerText = Editor.tbHelpText.Text;
							break;
						}
						ienVars.MoveNext();
						ienVars.MoveNext();
					}

					break;
				}
			}

			bHelpTextChanged = false;
			foreach (varCollection iVar in Editor.alVars) {
				if (Editor.lbVars.SelectedValue.ToString() == iVar.sVariable) {
					iVar.sHelpText = Editor.tbHelpText.Text;
				}
			}
			Editor.bNeedsSave = true;
		}

		/// <summary>
		/// Flushes each pending edit while SelectedNode is still the edited node; once AfterSelect
		/// has run, the update methods would locate the newly chosen method instead.
		/// </summary>
		private void tvExplorer_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			if (bCodeChanged)
				updateCode();
			if (bStyleChanged)
				updateStyle();
			if (bDefaultChanged)
				updateDefault();
			if (bHelpTextChanged)
				updateHelpText();
		}

		private static void tbStyle_LostFocus(object sender, System.EventArgs e) {
			updateStyle();
		}

		/// <summary>
		/// KeyPress and KeyDown both set the flags; a flag only says that a write-back is due, not
		/// that the text actually differs.
		/// </summary>
		private void tbHelpText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			bHelpTextChanged = true;
		}

		private void rtbCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			bCodeChanged = true;
		}

		private void tbStyle_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			bStyleChanged = true;
		}

		private void tbDefault_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			bDefaultChanged = true;
		}

		private static void tbDefault_LostFocus(object sender, System.EventArgs e) {
			updateDefault();
		}

		/// <summary>
		/// Pending detail edits are written while the previous variable is still selected, since
		/// updateDefault and updateHelpText find their target through lbVars.SelectedValue.
		/// </summary>
		private static void lbVars_GotFocus(object sender, System.EventArgs e) {
			if (bDefaultChanged)
				updateDefault();
			if (bHelpTextChanged)
				updateHelpText();
		}

		private static void tbHelpText_LostFocus(object sender, System.EventArgs e) {
			updateHelpText();
		}

		/// <summary>
		/// With unsaved changes the user is asked, and a refusal cancels the close. Clones of both
		/// documents go to the current site only when nothing is unsaved, so closing after agreeing
		/// to continue leaves the site's documents as they were.
		/// </summary>
		private void scriptEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (bNeedsSave)
				if (!Confirm.DoConfirm("Scripts not saved. Ok to continue.")) {
					e.Cancel = true;
				}
			

			if(bNeedsSave==false) {
				site.CurrentSite.DocColumnTypes = (XmlDocument)this.DocColumnTypes.Clone();
				site.CurrentSite.DocMethods = (XmlDocument)this.DocMethods.Clone();
			}
		}

		/// <summary>
		/// Appends the selected variable's name to the end of the code as plain text, without
		/// colouring, and marks the code for write-back.
		/// </summary>
		private void lbVars_DoubleClick(object sender, System.EventArgs e) {
			// insert var at end of code
			rtbCode.Text = this.rtbCode.Text + lbVars.SelectedValue.ToString();
			bCodeChanged = true;
		}

		private void rtbCode_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			bCodeChanged = true;
		}

		private void tbDefault_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			bDefaultChanged = true;
		}

		private void tbHelpText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			bHelpTextChanged = true;
		}

		private void tbStyle_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			bStyleChanged = true;
		}

		/// <summary>
		/// Operations on whole methods, working on the shared Editor's documents and tree through
		/// the static Editor field; each one expects a particular kind of tree node to be selected.
		/// </summary>
		[Serializable]
		public class Methods {
			private XmlDocument refDoc;

			public Methods() {
			}


			/// <summary>
			/// Expects a method node to be selected: its parent's tag gives the type and its own
			/// tag the ID. After confirmation it removes the ID from every column type's mapping
			/// list for that type and blanks the type's default where it names the ID. It then
			/// removes the method element from DocMethods and finally the tree node.
			/// </summary>
			public void deleteMethod() {

				int iMappingListMoves = 0;
				int iDefaultMoves = 0;

				// For each type, iMappingListMoves counts the moves from the start of a column-type entry
				// to that type's mapping list (child 1, 2 or 3, as getDefault and Mapping read it)
				// and iDefaultMoves the moves to its single default-method element (child 4, 5 or 6).
				switch (scriptEditor.Editor.tvExplorer.SelectedNode.Parent.Tag.ToString().ToUpper()) {
					case "DISPLAY":
						iMappingListMoves = 2;
						iDefaultMoves = 5;
						break;
					case "EDIT":
						iMappingListMoves = 3;
						iDefaultMoves = 6;
						break;
					case "VALIDATE":
						iMappingListMoves = 4;
						iDefaultMoves = 7;
						break;
				}

				int iMethodID = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());

				if (Confirm.DoConfirm("Delete method " + scriptEditor.Editor.tvExplorer.SelectedNode.Text + " ?" + "\n" + "(this will also delete all mappings)")) {
					// remove all mapping references in columnTypes first

					refDoc = scriptEditor.Editor.DocColumnTypes;
					// Index k of these arrays holds the node and the enumerator at depth k of the
					// walk.
					XmlNode[] rootNode = new XmlNode[10];
					rootNode[0] = refDoc.ChildNodes[1];
					IEnumerator[] node0 = new IEnumerator[10];
					node0[0] = rootNode[0].GetEnumerator();
					while (node0[0].MoveNext()) {
						rootNode[1] = (XmlNode)node0[0].Current;
						node0[1] = rootNode[1].GetEnumerator();
						for (int i = 0; i < iMappingListMoves; i++)
							node0[1].MoveNext();
						rootNode[2] = (XmlNode)node0[1].Current;
						node0[2] = rootNode[2].GetEnumerator();
						while (node0[2].MoveNext()) {
							rootNode[3] = (XmlNode)node0[2].Current;
							if (rootNode[3].InnerText == iMethodID.ToString()) {
								rootNode[2].RemoveChild(rootNode[3]);
							}
						}

						// The enumerator has already moved iMappingListMoves steps, so this moves only the
						// difference to reach iDefaultMoves; for EDIT that is 6 - 3 = 3 more steps.
						for (int i = 0; i < (iDefaultMoves - iMappingListMoves); i++)
							node0[1].MoveNext();
						rootNode[2] = (XmlNode)node0[1].Current;
						if (rootNode[2].InnerText == iMethodID.ToString())
							rootNode[2].InnerText = "";

					}

					// The method element is found by its first child, the ID, and only the first
					// match is removed from the methods list.
					refDoc = scriptEditor.Editor.DocMethods;
					rootNode[0] = refDoc.ChildNodes[1];
					node0[0] = rootNode[0].GetEnumerator();
					while (node0[0].MoveNext()) {
						rootNode[1] = (XmlNode)node0[0].Current;
						node0[1] = rootNode[1].GetEnumerator();
						node0[1].MoveNext();
						rootNode[2] = (XmlNode)node0[1].Current;
						if (rootNode[2].InnerText == iMethodID.ToString()) {
							rootNode[0].RemoveChild(rootNode[1]);
							break;
						}
					}
					// delete from tree structure
					scriptEditor.Editor.tvExplorer.SelectedNode.Remove();
					scriptEditor.Editor.tvExplorer.Refresh();
					scriptEditor.Editor.bNeedsSave = true;
				}

			}
			public void mapsTo() {
				Mapping.DoMapping();
			}

			/// <summary>
			/// Expects a type root node to be selected: its tag becomes the new MethodType and the
			/// new tree node goes under it. An empty name from the prompt adds nothing.
			/// </summary>
			public void addMethod() {
				refDoc = scriptEditor.Editor.DocMethods;

				string MethodName = GetValue.Get("Method Name");
				if (MethodName != "") {
					// The ID is one above the highest existing ID and is read before the new
					// element is attached.
					int newID = getNextMethodID();

					XmlNode methodsRoot = refDoc.LastChild;
					XmlElement Method = refDoc.CreateElement("Method");
					XmlElement MethodID = refDoc.CreateElement("MethodID");
					MethodID.InnerText = newID.ToString();
					Method.AppendChild(MethodID);
					XmlElement MethodName2 = refDoc.CreateElement("MethodName");
					MethodName2.InnerText = MethodName;
					Method.AppendChild(MethodName2);
					XmlElement MethodType = refDoc.CreateElement("MethodType");
					MethodType.InnerText = scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString().ToUpper();
					Method.AppendChild(MethodType);
					XmlElement MethodCodeClient = refDoc.CreateElement("MethodCodeClient");
					Method.AppendChild(MethodCodeClient);
					XmlElement MethodCodeServer = refDoc.CreateElement("MethodCodeServer");
					Method.AppendChild(MethodCodeServer);
					// Each variables list starts with one empty Variable, DefaultValue, HelpText
					// triple, so getMethodElements finds one unnamed entry and updateStyle finds a
					// DefaultValue to write.
					XmlElement VarsClient = refDoc.CreateElement("VarsClient");
					XmlElement Variables = refDoc.CreateElement("Variable");
					XmlElement DefaultValue = refDoc.CreateElement("DefaultValue");
					XmlElement HelpText = refDoc.CreateElement("HelpText");
					VarsClient.AppendChild(Variables);
					VarsClient.AppendChild(DefaultValue);
					VarsClient.AppendChild(HelpText);
					Method.AppendChild(VarsClient);
					XmlElement VarsServer = refDoc.CreateElement("VarsServer");
					Variables = refDoc.CreateElement("Variable");
					DefaultValue = refDoc.CreateElement("DefaultValue");
					HelpText = refDoc.CreateElement("HelpText");
					VarsServer.AppendChild(Variables);
					VarsServer.AppendChild(DefaultValue);
					VarsServer.AppendChild(HelpText);
					Method.AppendChild(VarsServer);
					XmlElement VarsStyle = refDoc.CreateElement("VarsStyle");
					Variables = refDoc.CreateElement("Variable");
					DefaultValue = refDoc.CreateElement("DefaultValue");
					HelpText = refDoc.CreateElement("HelpText");
					VarsStyle.AppendChild(Variables);
					VarsStyle.AppendChild(DefaultValue);
					VarsStyle.AppendChild(HelpText);
					Method.AppendChild(VarsStyle);

					methodsRoot.AppendChild(Method);

					// Appended after the element is attached, but still as the ninth child (index
					// 8), where AfterSelect reads ColumnNameFlag.
					XmlElement ColumnNameFlag = refDoc.CreateElement("ColumnNameFlag");
					ColumnNameFlag.InnerText = "";
					Method.AppendChild(ColumnNameFlag);

					TreeNode ntMethod = new TreeNode();
					ntMethod.Text = MethodName;
					ntMethod.Tag = newID.ToString();
					TreeNode ntCode = new TreeNode();
					ntCode.Tag = "CLIENT";
					ntCode.ForeColor = Color.OrangeRed;
					ntCode.Text = "Client Code";
					ntMethod.Nodes.Add(ntCode);

					ntCode = new TreeNode();
					ntCode.Tag = "SERVER";
					ntCode.ForeColor = Color.OrangeRed;
					ntCode.Text = "Server Code";
					ntMethod.Nodes.Add(ntCode);

					// Adding under the selected node keeps the tree in step with DocMethods
					// without rebuilding it.
					scriptEditor.Editor.tvExplorer.SelectedNode.Nodes.Add(ntMethod);
					scriptEditor.Editor.tvExplorer.Refresh();

					scriptEditor.Editor.bNeedsSave = true;
				}
			}
			/// <summary>
			/// Returns the largest MethodID in refDoc plus one, so addMethod must set refDoc first;
			/// IDs 3, 7 and 5 give 8, and an empty list gives 1.
			/// </summary>
			private int getNextMethodID() {
				XmlNode nodMethods, nodMethod, nodTemp;

				nodMethods = refDoc.ChildNodes[1];
				IEnumerator ienMethods = nodMethods.GetEnumerator();
				int newID = 0;
				while (ienMethods.MoveNext()) {
					nodMethod = (XmlNode)ienMethods.Current;
					IEnumerator ienMethodChild = nodMethod.GetEnumerator();
					ienMethodChild.MoveNext();
					nodTemp = (XmlNode)ienMethodChild.Current;
					if (int.Parse(nodTemp.InnerText) > newID)
						newID = int.Parse(nodTemp.InnerText);
				}
				return ++newID;
			}
			public void showVars() {
				EditVars.doEditVars();
			}

		}

		private void panel7_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
		}

		private void panel3_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
		}

		/// <summary>
		/// Starts the help viewer with the help file path in quotes, so an install directory
		/// containing spaces stays one argument.
		/// </summary>
		private void miHelpFile_Activate(object sender, System.EventArgs e) {
			// open help
			Process.Start("hh.exe", "\"" + site.CurrentSite.InstallDirectory + "\\CMSCreator.chm\"");
		}
	}
}
