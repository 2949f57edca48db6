/*
 * Main window of a desktop tool that configures a database-backed site and saves that
 * configuration as a binary .cms file. All site data is reached through site.CurrentSite. The form
 * mirrors it in a tree whose nodes carry a kind string in UserData and a list index in Tag, and
 * the property grid and the context menu find the live object from those two values. New, Open and
 * the database rescan each fill site.CurrentSite first, then call loadSite and refreshUserGroups
 * to rebuild the tree; Close disposes and resets the site and disables the commands that need one.
 * Saving depends on a registration check made at load time against a value in the current user's
 * registry hive, and a serialization binder limits which types an opened file may produce.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Raccoom.Windows.Forms;
using System.Data.Odbc;
using TD.SandBar;
using System.IO;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Handlers that read indices from tree nodes assume the tree was built from the current
	/// site.CurrentSite; New, Open, Close and the rescan rebuild or clear the tree whenever that
	/// object changes.
	/// </summary>
	public class CMSManager : System.Windows.Forms.Form
	{
		public const int REG_ERR_NULL_REFERENCE = 12;
		public const int REG_ERR_SECURITY = 13;
		public const int REG_ERR_UNKNOWN = 14;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ImageList ilIcons;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Separator for splitting a registry path such as "Software\A\B" into the subkey names
		/// ReadFromRegistry opens one at a time.
		/// </summary>
		private char[] Delimit = new char[]{'\\'};
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.MenuBar menuBar1;
		private TD.SandBar.MenuBarItem miFile;
		private TD.SandBar.MenuButtonItem miNew;
		private TD.SandBar.MenuButtonItem miOpen;
		private TD.SandBar.MenuButtonItem miSave;
		private TD.SandBar.MenuButtonItem miSaveAs;
		private TD.SandBar.MenuButtonItem miClose;
		private TD.SandBar.MenuBarItem miEdit;
		private TD.SandBar.MenuButtonItem miEditScripts;
		private TD.SandBar.MenuBarItem miHelp;
		private TD.SandBar.MenuButtonItem miHelpFile;
		private TD.SandBar.MenuButtonItem miFeedback;
		private TD.SandBar.MenuButtonItem miWebsite;
		private TD.SandBar.MenuButtonItem miAbout;
		private TD.SandBar.MenuButtonItem menuItem11;
		private TD.SandBar.ToolBar tbMain;
		private TD.SandBar.ButtonItem tbNew;
		private TD.SandBar.ButtonItem tbOpen;
		private TD.SandBar.ButtonItem tbSave;
		private TD.SandBar.ButtonItem tbPreviewPage;
		private TD.SandBar.ButtonItem tbPublish;
		private TD.SandBar.ContainerBarClientPanel containerBarClientPanel1;
		private TD.SandBar.ContainerBar conBarConfig;
		private System.Windows.Forms.Splitter splitter4;
		internal System.Windows.Forms.ImageList ilStandard;
		internal CSharpCustomPanelControl.CustomPanel cpnlBlue;
		private TD.SandBar.ContextMenuBarItem ctxtTree;
		private TD.SandBar.MenuButtonItem menuButtonItem1;
		private TD.SandBar.MenuButtonItem menuButtonItem2;
		private TD.SandBar.MenuButtonItem menuButtonItem3;
		private TD.SandBar.MenuButtonItem menuButtonItem4;
		private TD.SandBar.MenuButtonItem menuButtonItem5;
		private TD.SandBar.MenuButtonItem menuButtonItem6;
		private TD.SandBar.MenuButtonItem menuButtonItem7;
		private TD.SandBar.MenuButtonItem miCheckForUpdates;
		private TD.SandBar.ButtonItem tbScanForChanges;
		/// <summary>
		/// Shows whatever object showControls picks for the selected node; edits here change
		/// site.CurrentSite in place, and PropertyValueChanged then marks the site as needing a
		/// save.
		/// </summary>
		private System.Windows.Forms.PropertyGrid pgProperties;
		private System.Windows.Forms.Splitter splitter5;
		/// <summary>
		/// Layout built by loadSite and refreshUserGroups: Nodes[0] is the Site node. Its Nodes[0]
		/// holds one checkbox node per table, each with column children, and its Nodes[1] holds one
		/// node per user group, each with a child per table-access entry. UserData names the node
		/// kind ("site", "tables", "table", "column", "usergroups", "usergroup", "tableaccess"),
		/// and Tag holds the index into the matching list; for a child, the parent's Tag gives the
		/// outer index.
		/// </summary>
		private Raccoom.Windows.Forms.TreeViewRadioBox tvDatabase2;
		private System.Windows.Forms.Panel pnlTree;
		private TD.SandBar.MenuButtonItem miShowTips;
		private TD.SandBar.MenuButtonItem miVideoDemonstration;

		/// <summary>
		/// Panels and every command that needs an open site start hidden or disabled; LoadInSite
		/// and miNew_Click turn them on, and miClose_Click turns them off again.
		/// </summary>
		public CMSManager()
		{

			InitializeComponent();
			panel1.Visible = false;
			conBarConfig.Visible = false;
			miSave.Enabled = false;
			miClose.Enabled = false;
			tbSave.Enabled = false;
			miSaveAs.Enabled = false;
			tbPreviewPage.Enabled = false;
            tbScanForChanges.Enabled = false;
			tbPublish.Enabled = false;
		}


		/// <summary>
		/// Windows Forms dialogs need a single-threaded apartment on the UI thread, which STAThread
		/// provides.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			
			CMSManager cmsManager = new CMSManager();
			// Only a single argument shorter than 500 characters is taken as a file to open. It is
			// stored and opened later in CMSManager_Load, after the registration check, because
			// LoadInSite copies the registration fields from the running site onto the loaded one.
			if (args.Length == 1 && args[0].Length < 500)
			{
				cmsManager.SiteToLoad = args[0].ToString();
			}
			Application.Run(cmsManager);
		}

		/// <summary>
		/// Releases the designer-created components, which include both image lists, then lets the
		/// base form release its controls.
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


		/// <summary>
		/// Builds and docks the controls: the gradient panel fills the space between the toolbar
		/// docks and the status bar, and inside it the tree fills the left side, with a splitter
		/// and the Properties bar on the right. It also wires every event handler the form uses,
		/// attaches ctxtTree as the tree's context menu through the menu bar, and loads both image
		/// lists and the icon from the form's resources. The image indexes used by the tree code
		/// refer to ilIcons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMSManager));
			this.ilIcons = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlTree = new System.Windows.Forms.Panel();
			this.tvDatabase2 = new Raccoom.Windows.Forms.TreeViewRadioBox();
			this.splitter4 = new System.Windows.Forms.Splitter();
			this.conBarConfig = new TD.SandBar.ContainerBar();
			this.containerBarClientPanel1 = new TD.SandBar.ContainerBarClientPanel();
			this.pgProperties = new System.Windows.Forms.PropertyGrid();
			this.sandBarManager1 = new TD.SandBar.SandBarManager();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.tbMain = new TD.SandBar.ToolBar();
			this.tbNew = new TD.SandBar.ButtonItem();
			this.tbOpen = new TD.SandBar.ButtonItem();
			this.tbSave = new TD.SandBar.ButtonItem();
			this.tbPreviewPage = new TD.SandBar.ButtonItem();
			this.tbPublish = new TD.SandBar.ButtonItem();
			this.tbScanForChanges = new TD.SandBar.ButtonItem();
			this.menuBar1 = new TD.SandBar.MenuBar();
			this.ctxtTree = new TD.SandBar.ContextMenuBarItem();
			this.miFile = new TD.SandBar.MenuBarItem();
			this.miNew = new TD.SandBar.MenuButtonItem();
			this.miOpen = new TD.SandBar.MenuButtonItem();
			this.miSave = new TD.SandBar.MenuButtonItem();
			this.miSaveAs = new TD.SandBar.MenuButtonItem();
			this.miClose = new TD.SandBar.MenuButtonItem();
			this.miEdit = new TD.SandBar.MenuBarItem();
			this.miEditScripts = new TD.SandBar.MenuButtonItem();
			this.miHelp = new TD.SandBar.MenuBarItem();
			this.miHelpFile = new TD.SandBar.MenuButtonItem();
			this.miShowTips = new TD.SandBar.MenuButtonItem();
			this.miAbout = new TD.SandBar.MenuButtonItem();
			this.miWebsite = new TD.SandBar.MenuButtonItem();
			this.miFeedback = new TD.SandBar.MenuButtonItem();
			this.miCheckForUpdates = new TD.SandBar.MenuButtonItem();
			this.menuItem11 = new TD.SandBar.MenuButtonItem();
			this.ilStandard = new System.Windows.Forms.ImageList(this.components);
			this.cpnlBlue = new CSharpCustomPanelControl.CustomPanel();
			this.menuButtonItem1 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem2 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem3 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem4 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem5 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem6 = new TD.SandBar.MenuButtonItem();
			this.menuButtonItem7 = new TD.SandBar.MenuButtonItem();
			this.splitter5 = new System.Windows.Forms.Splitter();
			this.miVideoDemonstration = new TD.SandBar.MenuButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			this.panel1.SuspendLayout();
			this.pnlTree.SuspendLayout();
			this.conBarConfig.SuspendLayout();
			this.containerBarClientPanel1.SuspendLayout();
			this.topSandBarDock.SuspendLayout();
			this.cpnlBlue.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilIcons
			// 
			this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
			this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.statusBarPanel1.Text = "TorroRia";
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.Text = "CMSCreator";
			// 
			// statusBarPanel3
			// 
			this.statusBarPanel3.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Sunken;
			this.statusBarPanel3.Width = 20;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 632);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																																								 this.statusBarPanel1,
																																								 this.statusBarPanel2,
																																								 this.statusBarPanel3});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(992, 22);
			this.statusBar1.TabIndex = 6;
			this.statusBar1.Text = "statusBar1";
			this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar1_PanelClick);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pnlTree);
			this.panel1.Controls.Add(this.splitter4);
			this.panel1.Controls.Add(this.conBarConfig);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(992, 582);
			this.panel1.TabIndex = 11;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// pnlTree
			// 
			this.pnlTree.AccessibleName = "";
			this.pnlTree.Controls.Add(this.tvDatabase2);
			this.pnlTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTree.Location = new System.Drawing.Point(0, 0);
			this.pnlTree.Name = "pnlTree";
			this.pnlTree.Size = new System.Drawing.Size(468, 582);
			this.pnlTree.TabIndex = 6;
			// 
			// tvDatabase2
			// 
			this.tvDatabase2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvDatabase2.ImageList = this.ilIcons;
			this.tvDatabase2.Location = new System.Drawing.Point(0, 0);
			this.tvDatabase2.Name = "tvDatabase2";
			this.menuBar1.SetSandBarMenu(this.tvDatabase2, this.ctxtTree);
			this.tvDatabase2.SelectedNode = null;
			this.tvDatabase2.ShowLines = false;
			this.tvDatabase2.ShowPlusMinus = false;
			this.tvDatabase2.ShowRootLines = false;
			this.tvDatabase2.Size = new System.Drawing.Size(468, 582);
			this.tvDatabase2.TabIndex = 5;
			this.tvDatabase2.Resize += new System.EventHandler(this.tvDatabase2_Resize);
			this.tvDatabase2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvDatabase2_MouseDown);
			this.tvDatabase2.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvDatabase2_AfterSelect);
			this.tvDatabase2.ItemChecked += new System.Windows.Forms.TreeViewEventHandler(this.tvDatabase2_ItemChecked);
			this.tvDatabase2.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvDatabase2_BeforeCheck);
			this.tvDatabase2.Click += new System.EventHandler(this.tvDatabase2_Click);
			// 
			// splitter4
			// 
			this.splitter4.BackColor = System.Drawing.Color.White;
			this.splitter4.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter4.Location = new System.Drawing.Point(468, 0);
			this.splitter4.Name = "splitter4";
			this.splitter4.Size = new System.Drawing.Size(4, 582);
			this.splitter4.TabIndex = 3;
			this.splitter4.TabStop = false;
			this.splitter4.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter4_SplitterMoved);
			// 
			// conBarConfig
			// 
			this.conBarConfig.Closable = false;
			this.conBarConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
																															 this.containerBarClientPanel1});
			this.conBarConfig.Guid = new System.Guid("b0d9efa7-3597-4a54-b3b3-4c66ba17eb21");
			this.conBarConfig.Location = new System.Drawing.Point(472, 0);
			this.conBarConfig.Name = "conBarConfig";
			this.conBarConfig.Size = new System.Drawing.Size(520, 582);
			this.conBarConfig.TabIndex = 2;
			this.conBarConfig.Text = "Properties";
			// 
			// containerBarClientPanel1
			// 
			this.containerBarClientPanel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																																														this.pgProperties});
			this.containerBarClientPanel1.Location = new System.Drawing.Point(3, 28);
			this.containerBarClientPanel1.Name = "containerBarClientPanel1";
			this.containerBarClientPanel1.Size = new System.Drawing.Size(514, 551);
			this.containerBarClientPanel1.TabIndex = 0;
			// 
			// pgProperties
			// 
			this.pgProperties.BackColor = System.Drawing.Color.White;
			this.pgProperties.CommandsBackColor = System.Drawing.Color.White;
			this.pgProperties.CommandsVisibleIfAvailable = true;
			this.pgProperties.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.pgProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgProperties.LargeButtons = false;
			this.pgProperties.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgProperties.Location = new System.Drawing.Point(0, 0);
			this.pgProperties.Name = "pgProperties";
			this.pgProperties.Size = new System.Drawing.Size(514, 551);
			this.pgProperties.TabIndex = 2;
			this.pgProperties.Text = "properties";
			this.pgProperties.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgProperties.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgProperties_PropertyValueChanged);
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
			this.bottomSandBarDock.Location = new System.Drawing.Point(0, 632);
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			this.bottomSandBarDock.Size = new System.Drawing.Size(992, 0);
			this.bottomSandBarDock.TabIndex = 14;
			// 
			// leftSandBarDock
			// 
			this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftSandBarDock.Location = new System.Drawing.Point(0, 50);
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			this.leftSandBarDock.Size = new System.Drawing.Size(0, 582);
			this.leftSandBarDock.TabIndex = 12;
			// 
			// rightSandBarDock
			// 
			this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightSandBarDock.Location = new System.Drawing.Point(992, 50);
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			this.rightSandBarDock.Size = new System.Drawing.Size(0, 582);
			this.rightSandBarDock.TabIndex = 13;
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.AddRange(new System.Windows.Forms.Control[] {
																																									this.tbMain,
																																									this.menuBar1});
			this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
			this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			this.topSandBarDock.Size = new System.Drawing.Size(992, 50);
			this.topSandBarDock.TabIndex = 15;
			this.topSandBarDock.Click += new System.EventHandler(this.topSandBarDock_Click);
			// 
			// tbMain
			// 
			this.tbMain.Buttons.AddRange(new TD.SandBar.ToolbarItemBase[] {
																																 this.tbNew,
																																 this.tbOpen,
																																 this.tbSave,
																																 this.tbPreviewPage,
																																 this.tbPublish,
																																 this.tbScanForChanges});
			this.tbMain.DockLine = 1;
			this.tbMain.Guid = new System.Guid("f984f8f4-7a73-42ed-bac4-998bf227838d");
			this.tbMain.ImageList = this.ilIcons;
			this.tbMain.Location = new System.Drawing.Point(2, 24);
			this.tbMain.Name = "tbMain";
			this.tbMain.Size = new System.Drawing.Size(470, 26);
			this.tbMain.TabIndex = 1;
			// 
			// tbNew
			// 
			this.tbNew.ImageIndex = 11;
			this.tbNew.Text = "New";
			this.tbNew.ToolTipText = "Create a new CMS";
			this.tbNew.Activate += new System.EventHandler(this.tbNew_Activate);
			// 
			// tbOpen
			// 
			this.tbOpen.ImageIndex = 10;
			this.tbOpen.Text = "Open";
			this.tbOpen.ToolTipText = "Open an existing CMS";
			this.tbOpen.Activate += new System.EventHandler(this.tbOpen_Activate);
			// 
			// tbSave
			// 
			this.tbSave.ImageIndex = 9;
			this.tbSave.Text = "Save";
			this.tbSave.ToolTipText = "Save the current CMS";
			this.tbSave.Activate += new System.EventHandler(this.tbSave_Activate);
			// 
			// tbPreviewPage
			// 
			this.tbPreviewPage.BeginGroup = true;
			this.tbPreviewPage.ImageIndex = 8;
			this.tbPreviewPage.Text = "Write Page";
			this.tbPreviewPage.ToolTipText = "Generate the page for the selected table";
			this.tbPreviewPage.Activate += new System.EventHandler(this.tbPreviewPage_Activate);
			// 
			// tbPublish
			// 
			this.tbPublish.ImageIndex = 7;
			this.tbPublish.Text = "Publish";
			this.tbPublish.ToolTipText = "Publish the site";
			this.tbPublish.Activate += new System.EventHandler(this.tbPublish_Activate);
			// 
			// tbScanForChanges
			// 
			this.tbScanForChanges.ImageIndex = 4;
			this.tbScanForChanges.Text = "Scan For Changes";
			this.tbScanForChanges.Activate += new System.EventHandler(this.tbScanForChanges_Activate);
			// 
			// menuBar1
			// 
			this.menuBar1.Buttons.AddRange(new TD.SandBar.ToolbarItemBase[] {
																																	this.miFile,
																																	this.miEdit,
																																	this.miHelp,
																																	this.ctxtTree});
			this.menuBar1.Guid = new System.Guid("9e7f87d9-d4f2-4e55-a1d0-7f444c15f783");
			this.menuBar1.ImageList = this.ilStandard;
			this.menuBar1.Location = new System.Drawing.Point(2, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.Size = new System.Drawing.Size(990, 24);
			this.menuBar1.TabIndex = 0;
			// 
			// ctxtTree
			// 
			this.ctxtTree.Activate += new System.EventHandler(this.ctxtTree_Activate);
			this.ctxtTree.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.ctxtTree_BeforePopup);
			// 
			// miFile
			// 
			this.miFile.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																																		 this.miNew,
																																		 this.miOpen,
																																		 this.miSave,
																																		 this.miSaveAs,
																																		 this.miClose});
			this.miFile.Text = "&File";
			// 
			// miNew
			// 
			this.miNew.ImageIndex = 0;
			this.miNew.Text = "&New";
			this.miNew.Activate += new System.EventHandler(this.miNew_Click);
			// 
			// miOpen
			// 
			this.miOpen.ImageIndex = 1;
			this.miOpen.Text = "&Open";
			this.miOpen.Activate += new System.EventHandler(this.miOpen_Click);
			// 
			// miSave
			// 
			this.miSave.ImageIndex = 2;
			this.miSave.Text = "&Save";
			this.miSave.Activate += new System.EventHandler(this.miSave_Click);
			// 
			// miSaveAs
			// 
			this.miSaveAs.Text = "Save &As";
			this.miSaveAs.Activate += new System.EventHandler(this.miSaveAs_Click);
			// 
			// miClose
			// 
			this.miClose.Text = "&Close";
			this.miClose.Activate += new System.EventHandler(this.miClose_Click);
			// 
			// miEdit
			// 
			this.miEdit.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																																				this.miEditScripts});
			this.miEdit.Text = "Edit";
			// 
			// miEditScripts
			// 
			this.miEditScripts.ImageIndex = 5;
			this.miEditScripts.Text = "Edit Scripts";
			this.miEditScripts.Activate += new System.EventHandler(this.miEditScripts_Click);
			// 
			// miHelp
			// 
			this.miHelp.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																																				this.miHelpFile,
																																				this.miShowTips,
																																				this.miVideoDemonstration,
																																				this.miAbout,
																																				this.miWebsite,
																																				this.miFeedback,
																																				this.miCheckForUpdates,
																																				this.menuItem11});
			this.miHelp.Text = "Help";
			// 
			// miHelpFile
			// 
			this.miHelpFile.Text = "&Help";
			this.miHelpFile.Activate += new System.EventHandler(this.miHelpFile_Activate);
			// 
			// miShowTips
			// 
			this.miShowTips.Text = "Show Tips";
			this.miShowTips.Activate += new System.EventHandler(this.miShowTips_Activate);
			// 
			// miAbout
			// 
			this.miAbout.BeginGroup = true;
			this.miAbout.Text = "&About";
			this.miAbout.Activate += new System.EventHandler(this.miAbout_Click);
			// 
			// miWebsite
			// 
			this.miWebsite.BeginGroup = true;
			this.miWebsite.Text = "&Website";
			this.miWebsite.Activate += new System.EventHandler(this.miWebsite_Activate);
			// 
			// miFeedback
			// 
			this.miFeedback.Text = "&Feedback";
			this.miFeedback.Activate += new System.EventHandler(this.miFeedback_Activate);
			// 
			// miCheckForUpdates
			// 
			this.miCheckForUpdates.BeginGroup = true;
			this.miCheckForUpdates.Text = "&Check for Updates";
			this.miCheckForUpdates.Activate += new System.EventHandler(this.miCheckForUpdates_Activate);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "&Activate Software";
			this.menuItem11.Activate += new System.EventHandler(this.menuItem11_Click);
			// 
			// ilStandard
			// 
			this.ilStandard.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilStandard.ImageSize = new System.Drawing.Size(16, 16);
			this.ilStandard.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStandard.ImageStream")));
			this.ilStandard.TransparentColor = System.Drawing.Color.Silver;
			// 
			// cpnlBlue
			// 
			this.cpnlBlue.BackColor = System.Drawing.SystemColors.Highlight;
			this.cpnlBlue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.cpnlBlue.Controls.AddRange(new System.Windows.Forms.Control[] {
																																				 this.panel1});
			this.cpnlBlue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cpnlBlue.GradientMode = CSharpCustomPanelControl.LinearGradientMode.BackwardDiagonal;
			this.cpnlBlue.Location = new System.Drawing.Point(0, 50);
			this.cpnlBlue.Name = "cpnlBlue";
			this.cpnlBlue.Size = new System.Drawing.Size(992, 582);
			this.cpnlBlue.TabIndex = 16;
			// 
			// menuButtonItem1
			// 
			this.menuButtonItem1.Text = "Write Page";
			// 
			// menuButtonItem2
			// 
			this.menuButtonItem2.Text = "Publish";
			// 
			// menuButtonItem3
			// 
			this.menuButtonItem3.ImageIndex = 5;
			this.menuButtonItem3.Text = "Configure Display";
			// 
			// menuButtonItem4
			// 
			this.menuButtonItem4.ImageIndex = 5;
			this.menuButtonItem4.Text = "Configure Edit";
			// 
			// menuButtonItem5
			// 
			this.menuButtonItem5.ImageIndex = 5;
			this.menuButtonItem5.Text = "Configure Validate";
			// 
			// menuButtonItem6
			// 
			this.menuButtonItem6.ImageIndex = 7;
			this.menuButtonItem6.Text = "Remove From CMS";
			// 
			// menuButtonItem7
			// 
			this.menuButtonItem7.ImageIndex = 8;
			this.menuButtonItem7.Text = "Add to CMS";
			// 
			// splitter5
			// 
			this.splitter5.Location = new System.Drawing.Point(0, 0);
			this.splitter5.Name = "splitter5";
			this.splitter5.Size = new System.Drawing.Size(3, 582);
			this.splitter5.TabIndex = 6;
			this.splitter5.TabStop = false;
			// 
			// miVideoDemonstration
			// 
			this.miVideoDemonstration.Text = "Video Demonstration";
			this.miVideoDemonstration.Activate += new System.EventHandler(this.miVideoDemonstration_Activate);
			// 
			// CMSManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(992, 654);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.leftSandBarDock,
																																	this.rightSandBarDock,
																																	this.bottomSandBarDock,
																																	this.cpnlBlue,
																																	this.topSandBarDock,
																																	this.statusBar1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(690, 490);
			this.Name = "CMSManager";
			this.Text = "TorroRia CMSCreator";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.CMSManager_Load);
			this.Activated += new System.EventHandler(this.CMSManager_Activated);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			this.panel1.ResumeLayout(false);
			this.pnlTree.ResumeLayout(false);
			this.conBarConfig.ResumeLayout(false);
			this.containerBarClientPanel1.ResumeLayout(false);
			this.topSandBarDock.ResumeLayout(false);
			this.cpnlBlue.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region other


		/// <summary>
		/// Runs before the window first shows: it decides registration, sets the title, then either
		/// opens the file given on the command line or, for an empty start, shows tips if the
		/// ShowStartUpTips setting reads true.
		/// </summary>
		private void CMSManager_Load(object sender, System.EventArgs e)
		{
			Utility.Registration productRegistration = new Utility.Registration();
			string sInstallationKey = productRegistration.GenerateInstallationID("CMSCreator");
			// An exact string match between the generated installation ID and the stored
			// ProductKey is the only path here that sets FullVersion, which the save commands and
			// single-page writing check.
			if (sInstallationKey == ReadFromRegistry(REGUTIL_KEYS.HKCU, "Software\\WELVATO\\CMSCreator", "ProductKey", ""))
			{
				site.CurrentSite.OwnerTitle = "TorroRia CMSCreator:- " + ReadFromRegistry(REGUTIL_KEYS.HKCU, "Software\\WELVATO\\CMSCreator", "LicensedTo", "");
				site.CurrentSite.FullVersion = true;
				// Once the copy is registered the Activate Software item is hidden, so activation
				// is offered only to unregistered copies.
				menuItem11.Visible = false;
			}
			else
			{
				site.CurrentSite.OwnerTitle = "TorroRia CMSCreator:- Unregistered";
			}

			this.Text = site.CurrentSite.OwnerTitle;
			// With sorting on, a node's position can differ from its list index, which is why
			// handlers read the index from Tag and not from the node's position.
			tvDatabase2.Sorted = true;

			// Sizes the first status panel to the current bar width; the same call runs whenever
			// the tree is resized.
			ResizeStatusBar();
			if (SiteToLoad != "" )
			{
				// Runs after the registration fields above are set, since LoadInSite carries them
				// over from the running site.
				LoadInSite( SiteToLoad);
			}
			else
			{
				// Reads the first value of the ShowStartUpTips setting and converts it, so the
				// setting must hold "true" or "false" in any letter case; other text makes
				// Convert.ToBoolean throw.
				if (System.Convert.ToBoolean(System.Configuration.ConfigurationSettings.AppSettings.GetValues("ShowStartUpTips")[0].ToLower()))
				{
					Tips.DoTips();
				}


			}
		}

		private void Navigate(string url)
		{
			object targetFrame = System.Reflection.Missing.Value;
		}

		/// <summary>
		/// Set once a site's tree and panels are shown and cleared on close; CMSManager_Activated
		/// re-reads user groups only while it is true.
		/// </summary>
		private bool bLoaded = false;
		/// <summary>
		/// Path from the command line, filled in Main before Application.Run and read once in
		/// CMSManager_Load; empty means start with no site.
		/// </summary>
		private string SiteToLoad = "";

		/// <summary>
		/// Creating a site first closes the current one. The wizard then collects connection
		/// details, the table list is read for the server type, and queries are generated behind a
		/// progress window. Finally the tree is built, the login queries are set up, and the form
		/// switches to its site-open state.
		/// </summary>
		private void miNew_Click(object sender, System.EventArgs e)
		{
			if (site.CurrentSite.NeedsSave)
			{
				if (Confirm.DoConfirm("Save changes to " + site.CurrentSite.SiteName + " ?"))
				{
					miSave_Click(this, new EventArgs());
				}
			}
			// miClose_Click asks again when changes remain unsaved and returns without closing if
			// the user says no; NeedsSave still being true afterwards is how this method learns
			// the close was refused.
			miClose_Click(this, new EventArgs());
			if (site.CurrentSite.NeedsSave)
				return;
			if ( SiteWizard.DoSiteWizard() == true )
			{
				progressbar pb = new progressbar();
				try
				{
					pb.Show();
					pb.lblTask.Text = "Connecting to database...";
					// Only "SQL SERVER" and "MYSQL" are matched, exactly and case-sensitively;
					// each reader reports its progress through the progress window.
					if ( site.CurrentSite.ServerType == "SQL SERVER")
					{
						site.CurrentSite.getSQLTables(pb);
					}
					if (site.CurrentSite.ServerType == "MYSQL")
					{
						site.CurrentSite.getMySQLTables(pb);
					}
					pb.lblTask.Text = "Generating Queries";
					site.CurrentSite.getQueries();

					pb.Close();
				}
				catch (System.Exception cex)
				{
					pb.Close();
					MessageBox.Show("Create CMS failed :" + System.Environment.NewLine + cex.Message);
					// After a failure the whole New flow restarts and opens the wizard again; when
					// the wizard returns false, the chain ends.
					this.miNew_Click(this, new EventArgs());
					return;
				}

				site.CurrentSite.initialSetup();
				// loadSite builds the tree from the table list read above; it must run before
				// refreshUserGroups, which fills a branch that loadSite creates.
				loadSite();
				try
				{
					// Both builders start from an empty query; their results become the login
					// configuration that refreshUserGroups uses next to fill the Users/ Groups
					// branch.
					site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups = UserGroupBuilder.DoUserGroupBuilder("");
					site.CurrentSite.ClassLoginConfig.SQLQueryUsers = UserBuilder.DoUserBuilder("");
					this.panel1.Visible = true;
					this.conBarConfig.Visible = true;
					refreshUserGroups();
					// A new site starts as unsaved so that closing it or opening another one
					// prompts first. Write Page stays off until a table or column is selected,
					// when showControls enables it.
					site.CurrentSite.NeedsSave = true;
					this.miSave.Enabled = true;
					this.tbSave.Enabled = true;
					this.miSaveAs.Enabled = true;
					this.miClose.Enabled = true;
					this.tbPreviewPage.Enabled = false;
					this.tbPublish.Enabled = true;
                    					this.tbScanForChanges.Enabled = true;
					this.bLoaded = true;
				}
				catch (System.Exception ex)
				{
					// Any failure at this stage shows the full exception, then clears NeedsSave so
					// that miClose_Click tears down the half-built site without asking.
					MessageBox.Show(ex.ToString());
					site.CurrentSite.NeedsSave = false;
					this.miClose_Click(this, new EventArgs());
				}
			}


		}

		/// <summary>
		/// Unregistered copies can't save. With a known FilePath the site is written over that
		/// file, since File.Create truncates an existing file; if the file can't be opened, the
		/// user is sent to Save As instead. With no path, Save As is used directly.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			if (!site.CurrentSite.FullVersion)
			{
				MessageBox.Show("You must activate the product first.");
				return;
			}



				if (site.CurrentSite.FilePath != "" )
				{
					Stream myStream;
					try
					{
						myStream = File.Create(site.CurrentSite.FilePath);
					}
					catch (System.Exception)
					{
						miSaveAs_Click(this, new EventArgs());
						return;
					}

					if(myStream != null)
					{

						// The whole object graph under site.CurrentSite is written with
						// BinaryFormatter, the same format LoadInSite reads back through
						// SiteFileBinder; every type reachable from the site must be serializable
						// for this to succeed.
						System.Runtime.Serialization.IFormatter brSave = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

						brSave.Serialize(myStream, site.CurrentSite);
						myStream.Close();
						// Only a completed write clears NeedsSave, so if Serialize throws, the
						// site still counts as unsaved.
						site.CurrentSite.NeedsSave = false;
					}


				}
				else
				{
					miSaveAs_Click(this, new EventArgs());
				}


		}

		/// <summary>
		/// Uses the same save-then-close opening steps as miNew_Click and stops if the close was
		/// refused. Cancelling the dialog leaves FileName empty, so nothing is loaded and the form
		/// stays with no site.
		/// </summary>
		private void miOpen_Click(object sender, System.EventArgs e)
		{
			if (site.CurrentSite.NeedsSave)
			{
				if (Confirm.DoConfirm("Save changes to " + site.CurrentSite.SiteName + " ?"))
				{
					miSave_Click(this, new EventArgs());
				}
			}
			miClose_Click(this, new EventArgs());
			if (site.CurrentSite.NeedsSave)
				return;
			OpenFileDialog openDlg = new OpenFileDialog();
			openDlg.Filter = "CMSCreator config files (*.cms)|*.cms";
			openDlg.Title = "Open a CMS Configuration File";
			openDlg.ShowDialog();

			if (openDlg.FileName != "")
			{
				LoadInSite(openDlg.FileName);
			}


		}

		/// <summary>
		/// Replaces site.CurrentSite with the object read from FileName, then restores
		/// per-installation fields, rebuilds the tree and user groups, and switches the form to its
		/// site-open state.
		/// </summary>
		private void LoadInSite(string FileName)
		{
			//Read the file from disk
			System.IO.Stream myStream = File.Open(FileName, System.IO.FileMode.Open);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter brLoad = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The binder lets the stream produce only types from the site's own assembly plus a
			// short list of framework types; any other type makes Deserialize throw, which the
			// catch below turns into the cannot-be-read message.
			brLoad.Binder = new SiteFileBinder();
			// Kept because the assignment below replaces site.CurrentSite, and values from the
			// running object are still needed after that.
			site running = site.CurrentSite;
			try
			{
				// On failure site.CurrentSite is never reassigned, so the running site stays
				// current.
				site.CurrentSite = (site)brLoad.Deserialize(myStream);
			}
			catch (System.Exception)
			{
				myStream.Close();
				MessageBox.Show("This file cannot be read.\nIt may have been created with an old version of CMSCreator.");
				return;
			}
			myStream.Close();
			// Registration, install folder and version belong to this copy, not to the file.
			site.CurrentSite.OwnerTitle = running.OwnerTitle;
			site.CurrentSite.FullVersion = running.FullVersion;
			site.CurrentSite.InstallDirectory = running.InstallDirectory;
			site.CurrentSite.Version = running.Version;
			// FilePath comes from where the file was opened, not from its content, so a later Save
			// writes back to this same path.
			site.CurrentSite.FilePath = FileName;
			// The tree is built from the loaded table list before the two XML documents are read;
			// those documents come from the install folder, not from the file.
			loadSite();
			string installDir = site.CurrentSite.InstallDirectory;
			site.CurrentSite.DocColumnTypes = new System.Xml.XmlDocument();
			// XmlDocument.Load throws if columnTypes.xml or methods.xml is missing from the
			// install folder.
			site.CurrentSite.DocColumnTypes.Load( installDir + @"\columnTypes.xml");

			site.CurrentSite.DocMethods = new System.Xml.XmlDocument();
			site.CurrentSite.DocMethods.Load(installDir + @"\methods.xml");
			bLoaded = true;
			this.panel1.Visible = true;
			this.conBarConfig.Visible = true;
			refreshUserGroups();
			// An opened site starts clean, so closing it straight away does not prompt.
			site.CurrentSite.NeedsSave = false;
			this.miSave.Enabled = true;
			this.miClose.Enabled = true;
			this.miSaveAs.Enabled = true;
			this.tbSave.Enabled = true;
			this.tbPreviewPage.Enabled = false;
			this.tbPublish.Enabled = true;
			this.tbScanForChanges.Enabled = true;


		}
		/// <summary>
		/// Gives the first status panel whatever width the other panels leave. For example, with
		/// the other two panels at 100 and 20 pixels on a 992-pixel bar, the first becomes 872
		/// wide. The width changes only when the remainder exceeds the first panel's MinWidth; on a
		/// very narrow bar the panel keeps its old width.
		/// </summary>
		private void ResizeStatusBar()
		{
			int iPanels = this.statusBar1.Panels.Count;
			// With one panel or none there is nothing to share out.
			if (iPanels > 1)
			{
				int iWidth = 0;
				for ( int i = 1; i < iPanels; i++)
				{
					iWidth += this.statusBar1.Panels[i].Width;
				}
				if (this.statusBar1.Panels[0].MinWidth < this.statusBar1.Width - iWidth)
				{
					this.statusBar1.Panels[0].Width = this.statusBar1.Width - iWidth;
				}
			}
		}
		#endregion other
		#region treeview


		private void tvDatabase_Resize(object sender, System.EventArgs e)
		{
			ResizeStatusBar();
		}

		private void tbMain_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Chooses what the property grid shows from the node's UserData. For tables and columns it
		/// also records iCurrentTableIndex and iCurrentColumnIndex on the site, which the Configure
		/// As handlers read later. Indices come from Tag: a column's Tag indexes its table's
		/// Columns list and its parent's Tag indexes arraylistAllTables, and a table-access node
		/// works the same way with the user group list. Write Page is enabled only for table and
		/// column nodes.
		/// </summary>
		private void showControls(Raccoom.Windows.Forms.TreeNodeBase tnSelected )
		{
			if ( tnSelected.UserData.ToString() == "site")
			{
				this.pgProperties.SelectedObject = site.CurrentSite;
				this.tbPreviewPage.Enabled = false;

			}
			if ( tnSelected.UserData.ToString() == "tables")
			{
				this.pgProperties.SelectedObject = site.CurrentSite.ClassDatabaseInformation;
				this.tbPreviewPage.Enabled = false;

			}
			if ( tnSelected.UserData.ToString() == "usergroups")
			{
				this.pgProperties.SelectedObject = site.CurrentSite.ClassLoginConfig;
				this.tbPreviewPage.Enabled = false;

			}
			if ( tnSelected.UserData.ToString() == "usergroup")
			{
				// Usergroup nodes store an int in Tag while other nodes store a string; calling
				// ToString before int.Parse handles both.
				this.pgProperties.SelectedObject = site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tnSelected).Tag.ToString())];
				this.tbPreviewPage.Enabled = false;
			}

			if ( tnSelected.UserData.ToString() == "tableaccess")
			{
				this.pgProperties.SelectedObject =  ((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tnSelected).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tnSelected).Tag.ToString())];
				this.tbPreviewPage.Enabled = false;
			}

			if ( tnSelected.UserData.ToString() == "column")
			{
				this.tbPreviewPage.Enabled = true;

				// The parent of a column node is its table node, so the parent's Tag is the table
				// index.
				site.CurrentSite.iCurrentTableIndex = int.Parse(((TreeNode)tnSelected).Parent.Tag.ToString());
				site.CurrentSite.iCurrentColumnIndex = int.Parse(((TreeNode)tnSelected).Tag.ToString());
				site.classTable cTable = (site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex];
				site.classColumns cColumn = (site.classColumns)cTable.Columns[site.CurrentSite.iCurrentColumnIndex];
				this.pgProperties.SelectedObject = cColumn;
				// Identity and TIMESTAMP columns, and required columns with no default, get
				// IncludeOnEditPage and IncludeOnInsertPage locked read-only in the grid. A lock
				// is added once as a new property command, and later selections find it by name
				// and set ReadOnly again. Only IncludeOnEditPage is looked up, because the two
				// commands are added as a pair.
				if ( cColumn.ColumnName == cTable.IdentityColumn  || cColumn.DataType.ToUpper() == "TIMESTAMP")
				{
					if ( cColumn.PropertyCommands.Contains("IncludeOnEditPage"))
					{
						cColumn.PropertyCommands["IncludeOnEditPage"].ReadOnly = true;
						cColumn.PropertyCommands["IncludeOnInsertPage"].ReadOnly = true;
					}
					else
					{
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnEditPage",true,true));
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnInsertPage",true,true));
					}
				}
					
				else
				
				if ( cColumn.FieldIsNullable == false && cColumn.ColumnDefault == "")
				{
					if ( cColumn.PropertyCommands.Contains("IncludeOnEditPage"))
					{
						cColumn.PropertyCommands["IncludeOnEditPage"].ReadOnly = true;
						cColumn.PropertyCommands["IncludeOnInsertPage"].ReadOnly = true;
					}
					else
					{
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnEditPage",true,true));
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnInsertPage",true,true));
					}



				}
				// With no identity column on the table, the column's detail-page option is locked
				// read-only as well.
				if ( cTable.IdentityColumn.ToString() == "")
				{
					if ( cColumn.PropertyCommands.Contains("IncludeOnDetailPage"))
					{
						cColumn.PropertyCommands["IncludeOnDetailPage"].ReadOnly = true;
						cColumn.PropertyCommands["IncludeOnDetailPage"].ReadOnly = true;
					}
					else
					{
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnDetailPage",true,true));
						cColumn.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("IncludeOnDetailPage",true,true));
					}



				}
				// Makes the grid pick up the ReadOnly changes made after the object was assigned
				// to it.
				this.pgProperties.Refresh();
			}
			if ( tnSelected.UserData.ToString() == "table")
			{
				this.tbPreviewPage.Enabled = true;
				site.CurrentSite.iCurrentTableIndex = int.Parse(((TreeNode)tnSelected).Tag.ToString());
				// Selecting a table resets the current column to 0, so the stored column index
				// belongs to the selected table.
				site.CurrentSite.iCurrentColumnIndex = 0;
				site.classTable cTable = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tnSelected).Tag.ToString())];
				// A table without an identity column can't have its HasDetailPage option changed
				// in the grid.
				if ( cTable.IdentityColumn.ToString() == "")
				{
					if ( cTable.PropertyCommands.Contains("HasDetailPage"))
					{
						cTable.PropertyCommands["HasDetailPage"].ReadOnly = true;
						cTable.PropertyCommands["HasDetailPage"].ReadOnly = true;
					}
					else
					{
						cTable.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("HasDetailPage",true,true));
						cTable.PropertyCommands.Add(new CustomControls.HelperClasses.PropertyCommand("HasDetailPage",true,true));
					}



				}
				this.pgProperties.SelectedObject = cTable;

			}
		}
		/// <summary>
		/// Brings the group list in line with the usergroup query, then rebuilds the Users/ Groups
		/// branch. Unless the login configuration uses simple user groups, the query runs over ODBC
		/// with DatabaseConnectionString and must return USERGROUP_ID and USERGROUP_NAME columns.
		/// Groups are matched by name, ignoring case: a new name becomes a new group with one
		/// table-access entry per table, and existing groups keep their settings.
		/// </summary>
		public void refreshUserGroups()
		{
			if (!site.CurrentSite.ClassLoginConfig.bSimpleUsergroups)
			{
				OdbcConnection cn = new OdbcConnection();
				cn.ConnectionString = site.CurrentSite.DatabaseConnectionString;
				OdbcCommand rq = new OdbcCommand(site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups, cn);
				cn.Open();
				// Collects every returned name, lowercased and between bars, such as
				// "|admin|staff|". The bars on both sides make the later lookup match whole names
				// only, so "|staff|" is not found inside "|staffing|".
				string userGroupsConfigured = "|";
				bool hasGroup = false;
				try
				{
					OdbcDataReader dr = rq.ExecuteReader();
					while (dr.Read())
					{
						hasGroup = false;
						foreach (site.UserGroup iug in site.CurrentSite.ClassUserGroups.UserGroups)
						{
							if (iug.UserGroupName.ToLower() == dr["USERGROUP_NAME"].ToString().ToLower())
							{
								hasGroup = true;
								break;
							}
						}
						if (! hasGroup )
						{
							site.UserGroup nug = new site.UserGroup();
							nug.UserGroupID = dr["USERGROUP_ID"].ToString();
							nug.UserGroupName = dr["USERGROUP_NAME"].ToString();
							ArrayList al = new ArrayList();
							foreach (site.classTable ct in site.CurrentSite.arraylistAllTables)
							{
								site.classTableAccess ca = new site.classTableAccess();
								ca.TableName = ct.TableName.ToString();
								al.Add(ca);
							}
							nug.alTableAccess = al;
							site.CurrentSite.ClassUserGroups.UserGroups.Add(nug);
						}
						userGroupsConfigured = userGroupsConfigured + dr["USERGROUP_NAME"].ToString().ToLower() + "|";
					}
					// Removes groups the query no longer returns, one at a time. Removing from the
					// list ends the foreach, so the scan restarts after each removal and stops
					// only when a full pass removes nothing. For example, with groups Admin, Guest
					// and Staff and the names string "|admin|staff|", the first pass removes Guest
					// and the second pass ends the loop.
					hasGroup = false;
					while (hasGroup == false)
					{
						hasGroup = true;
						foreach (site.UserGroup iug in site.CurrentSite.ClassUserGroups.UserGroups)
						{
							if (userGroupsConfigured.IndexOf("|" + iug.UserGroupName.ToLower() + "|" ) == -1)
							{
								site.CurrentSite.ClassUserGroups.UserGroups.Remove(iug);
								hasGroup = false; 
								break;
							}
						}


					}

				}
				catch (System.Exception)
				{
					// On a query failure the message is shown and the tree branch is left as it
					// was.
					MessageBox.Show("Could not retrieve usergroups. Please check the query and database connection");
					cn.Close();
					return;
				}
				cn.Close();
			}
			// Nodes[0].Nodes[1] is the Users/ Groups node that loadSite creates, so loadSite must
			// have run before this method.
			tvDatabase2.Nodes[0].Nodes[1].Nodes.Clear();

			int usergroupIndex = 0;
			foreach (site.UserGroup ug in site.CurrentSite.ClassUserGroups.UserGroups)
			{
				Raccoom.Windows.Forms.TreeNodeNormal parent = new Raccoom.Windows.Forms.TreeNodeNormal(ug.UserGroupName);
				// The group's position in UserGroups, the same index that showControls and the
				// access handlers parse back out of Tag.
				parent.Tag = usergroupIndex;
				parent.UserData = "usergroup";
				parent.SelectedImageIndex = 3;
				parent.ImageIndex = 3;
				int iCaIndex = 0;
				foreach (site.classTableAccess ca in ((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[usergroupIndex]).alTableAccess)
				{
					Raccoom.Windows.Forms.TreeNodeNormal child = new Raccoom.Windows.Forms.TreeNodeNormal(ca.TableName);
					child.UserData = "tableaccess";
					// The child's Tag is its index in this group's alTableAccess, stored as a
					// string, while the group's Tag is an int.
					child.Tag = iCaIndex.ToString();
					child.SelectedImageIndex = 6;
					child.ImageIndex = 6;
					parent.Nodes.Add(child);
					iCaIndex ++;
				}



				tvDatabase2.Nodes[0].Nodes[1].Nodes.Add(parent);
				usergroupIndex ++;
			}
			foreach (Raccoom.Windows.Forms.TreeNodeNormal parent in tvDatabase2.Nodes[0].Nodes[1].Nodes)
			{
				parent.Collapse();
			}
		}


		/// <summary>
		/// Adds a new Site root with Tables and Users/ Groups branches, and fills Tables from
		/// arraylistAllTables with one checkbox node per table and one child per column. It does
		/// not clear the tree itself, so callers clear it first, as miClose_Click and
		/// tbScanForChanges_Activate do; refreshUserGroups fills the Users/ Groups branch
		/// afterwards.
		/// </summary>
		internal void loadSite()
		{



			tvDatabase2.BeginUpdate();
			Raccoom.Windows.Forms.TreeNodeGroup sitenode = new Raccoom.Windows.Forms.TreeNodeGroup("Site");
			sitenode.SelectedImageIndex = 4;
			sitenode.ImageIndex = 4;
			sitenode.UserData = "site";

			tvDatabase2.Nodes.Add(sitenode);
			//Make the groups and folders
			Raccoom.Windows.Forms.TreeNodeGroup tablenode = new Raccoom.Windows.Forms.TreeNodeGroup("Tables");
			

			tablenode.UserData = "tables";
			tablenode.SelectedImageIndex = 1;
			tablenode.ImageIndex = 1;
			sitenode.Nodes.Add(tablenode);
			Raccoom.Windows.Forms.TreeNodeGroup usersnode = new Raccoom.Windows.Forms.TreeNodeGroup("Users/ Groups");
			usersnode.SelectedImageIndex = 2;
			usersnode.ImageIndex = 2;
			usersnode.UserData = "usergroups";
			sitenode.Nodes.Add(usersnode);
			// Lets the Checked assignments below past tvDatabase2_BeforeCheck, which otherwise may
			// cancel check changes depending on the last mouse-press position.
			MouseOverride = true;
			int i = 0;
			int j = 0;
			foreach (site.classTable ct in site.CurrentSite.arraylistAllTables)
			{

				Raccoom.Windows.Forms.TreeNodeCheckBox makeNode = new Raccoom.Windows.Forms.TreeNodeCheckBox(ct.TableName);
				// The table's index in arraylistAllTables, stored as a string.
				makeNode.Tag = i.ToString();
				makeNode.SelectedImageIndex = 6;
				makeNode.ImageIndex = 6;
				makeNode.UserData = "table";
				tablenode.Nodes.Add(makeNode);
				// The checkbox starts at the table's IncludeInSite value; tvDatabase2_ItemChecked
				// writes later user changes back to it.
				makeNode.Checked = ct.IncludeInSite;
				i ++;
				j = 0;
				foreach (site.classColumns cCol in ct.Columns)
				{
					Raccoom.Windows.Forms.TreeNodeNormal childnode = new Raccoom.Windows.Forms.TreeNodeNormal(cCol.ColumnName);
					childnode.SelectedImageIndex = 5;
					childnode.ImageIndex = 5;
					childnode.UserData = "column";
					childnode.Tag = j.ToString();
					makeNode.Nodes.Add(childnode);
					j ++;
				}

			}
			tvDatabase2.SelectedNode = tvDatabase2.Nodes[0];
			tvDatabase2.EndUpdate();
			// Table nodes are collapsed after EndUpdate, so only the table names show at first.
			foreach (Raccoom.Windows.Forms.TreeNodeCheckBox tn in tvDatabase2.Nodes[0].Nodes[0].Nodes)
			{
				tn.Collapse();
			}
			MouseOverride = false;
		}
		private void tvDatabase_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}
		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		
		}

		#endregion treeview
		#region properties

		private void tvDatabase_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			showControls(tvDatabase2.SelectedNode);
		}
		#endregion properties
		#region propertyGrid
		/// <summary>
		/// Any grid edit marks the site unsaved. When a table is selected, its checkbox is reset
		/// from IncludeInSite, so editing that property in the grid also updates the tree;
		/// MouseOverride keeps BeforeCheck from cancelling the change.
		/// </summary>
		private void pgProperties_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			this.pgProperties.Refresh();
			site.CurrentSite.NeedsSave = true;

			if (tvDatabase2.SelectedNode.UserData.ToString() == "table")
			{
				MouseOverride = true;
				((TreeNode)tvDatabase2.SelectedNode).Checked =((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).IncludeInSite;
				MouseOverride = false;
			}



		}
		#endregion propertyGrid
		#region menu

		/// <summary>
		/// Asks only when there are unsaved changes, and returns without doing anything if the user
		/// declines; callers such as miNew_Click and miOpen_Click then see NeedsSave still true.
		/// Otherwise the tree is emptied, the grid released, the site disposed and replaced through
		/// site.Reset, and the form returns to its no-site state.
		/// </summary>
		private void miClose_Click(object sender, System.EventArgs e)
		{
			if (site.CurrentSite.NeedsSave && !Confirm.DoConfirm("Site not saved. Continue?"))
			{
				return;
			}

			tvDatabase2.Nodes.Clear();
			

			// The grid lets go of its object before the site is disposed, so it no longer shows
			// part of the disposed site.
			this.pgProperties.SelectedObject = null;
			site.CurrentSite.Dispose();
			site.Reset();
			this.bLoaded = false;
			this.panel1.Visible = false;
			this.conBarConfig.Visible = false;
			// Applies to the object that is current after Reset.
			site.CurrentSite.NeedsSave = false;
			this.miSaveAs.Enabled = false;
			this.miClose.Enabled = false;
			this.miSave.Enabled = false;
			this.tbSave.Enabled = false;
			this.tbPreviewPage.Enabled = false;
            this.tbScanForChanges.Enabled = false;
			this.tbPublish.Enabled = false;
		}





		/// <summary>
		/// When the window regains focus with a site loaded and the grid's selected row is one of
		/// the two login-query properties, user groups are re-read, picking up a query edited in
		/// the grid. The match is on the row's label text, so renaming those labels would stop this
		/// refresh.
		/// </summary>
		private void CMSManager_Activated(object sender, System.EventArgs e)
		{
			if (this.bLoaded)
			{
				if (this.pgProperties.SelectedGridItem.Label.ToString() == "SQL query for logins" || this.pgProperties.SelectedGridItem.Label.ToString() == "SQL query for usergroups")
				{
					this.refreshUserGroups();
				}
			}
		}

		/// <summary>
		/// Uses the same registration check as Save. The chosen path becomes FilePath before
		/// writing, so later plain Save calls reuse it; cancelling the dialog leaves the name empty
		/// and nothing is written.
		/// </summary>
		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			if (!site.CurrentSite.FullVersion)
			{
				MessageBox.Show("You must activate the product first.");
				return;
			}
			SaveFileDialog saveDlg = new SaveFileDialog();
			saveDlg.Filter = "CMSCreator config files (*.cms)|*.cms";
			saveDlg.Title = "Save a CMS Configuration File";
			saveDlg.ShowDialog();
			if (saveDlg.FileName != "")
			{
				System.IO.Stream myStream;
				myStream = File.Create(saveDlg.FileName);

				if(myStream != null)
				{
					site.CurrentSite.FilePath = saveDlg.FileName;
					System.Runtime.Serialization.IFormatter brSave = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					brSave.Serialize(myStream, site.CurrentSite);
					myStream.Close();
					site.CurrentSite.NeedsSave = false;
				}
			}

		}



		private void miEditScripts_Click(object sender, System.EventArgs e)
		{
			scriptEditor.DoScriptEditor();
		}


		private void miAbout_Click(object sender, System.EventArgs e)
		{
			About.DoAbout();
		}

		/// <summary>
		/// Shows the activation dialog modally, then re-reads OwnerTitle for the window title,
		/// picking up any change the dialog made to it.
		/// </summary>
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			Activation activation = new Activation();
			activation.ShowDialog();
			this.Text = site.CurrentSite.OwnerTitle;
			this.Refresh();
		}
		#endregion menu
		#region splitters
		#region registry
		/// <summary>
		/// Opens each backslash-separated segment of RegPath in turn from the chosen hive and reads
		/// KeyName from the last one, using DefaultValue when the value is absent. If a segment is
		/// missing, OpenSubKey returns null and the next call throws; the empty catch then leaves
		/// result as "", so a missing key path gives "" rather than DefaultValue.
		/// </summary>
		private string ReadFromRegistry(REGUTIL_KEYS Key, string RegPath, string KeyName, string DefaultValue)
		{
			string[] regStrings;
			string result = "";
			regStrings = RegPath.Split(Delimit);
			Microsoft.Win32.RegistryKey[] regKeys = new Microsoft.Win32.RegistryKey[RegPath.Length + 1];
			// regKeys[0] is the hive, and regKeys[i + 1] is the key opened for segment i.
			regKeys[0] = SelectKey(Key);
			try
			{
				for (int i = 0; i < regStrings.Length; i++)
				{
					regKeys[i + 1] = regKeys[i].OpenSubKey(regStrings[i]);
					if (i == regStrings.Length - 1)
					{
						// The cast expects a string value; a value of another type makes it throw,
						// which the catch also turns into "".
						result = (string)regKeys[i + 1].GetValue(KeyName, DefaultValue);
					}
				}
			}
			catch (System.Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Maps the enum to the matching root hive; any value outside the five named ones falls
		/// back to the current user hive.
		/// </summary>
		private Microsoft.Win32.RegistryKey SelectKey(REGUTIL_KEYS Key)
		{
			switch (Key)
			{
				case REGUTIL_KEYS.HKCR:
					return Microsoft.Win32.Registry.ClassesRoot;
				case REGUTIL_KEYS.HKCU:
					return Microsoft.Win32.Registry.CurrentUser;
				case REGUTIL_KEYS.HKLM:
					return Microsoft.Win32.Registry.LocalMachine;
				case REGUTIL_KEYS.HKU:
					return Microsoft.Win32.Registry.Users;
				case REGUTIL_KEYS.HKCC:
					return Microsoft.Win32.Registry.CurrentConfig;
				default:
					return Microsoft.Win32.Registry.CurrentUser;
			}
		}

		/// <summary>
		/// Names the five root hives that SelectKey can return.
		/// </summary>
		public enum REGUTIL_KEYS
		{
			HKCR,
			HKCU,
			HKLM,
			HKU,
			HKCC
		}
		#endregion registry
		#endregion splitters


		private void tbNew_Activate(object sender, System.EventArgs e)
		{
			miNew_Click(this, new EventArgs());
		}

		private void tbOpen_Activate(object sender, System.EventArgs e)
		{
			miOpen_Click(this, new EventArgs());
		}

		private void tbSave_Activate(object sender, System.EventArgs e)
		{
			miSave_Click(this, new EventArgs());
		}

		private void tbPreviewPage_Activate(object sender, System.EventArgs e)
		{
			// Writing a single page needs the site to have been published first.
			if (site.CurrentSite.Published)
			{
				GeneratePage.PublishPage();
			}
			else
			{
				MessageBox.Show("Please publish the site before generating single pages.");
			}
		}

		private void tbPublish_Activate(object sender, System.EventArgs e)
		{
			Publish.DoPublish();
		}

		private void splitter4_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			
		}


		private void cmTree_Popup(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Rebuilds the tree's context menu each time it opens, from the kind and state of the
		/// selected node; the menu is emptied first so entries never pile up between openings.
		/// Right-clicking selects the node first in tvDatabase2_MouseDown, so the menu matches the
		/// node under the cursor. For toggles, the entry offered is the opposite of the current
		/// value, for example Deny Edit when Edit is on.
		/// </summary>
		private void ctxtTree_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
		{
			Raccoom.Windows.Forms.TreeNodeBase selectedNode = tvDatabase2.SelectedNode;
			((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Clear();
			if (selectedNode.UserData.ToString() == "site")
			{
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Connection...", new EventHandler(this.ConfigureConnection_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Publish To...", new EventHandler(this.PublishTo_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Welcome HTML...", new EventHandler(this.WelcomeHTML_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Publish Site", new EventHandler(this.PublishSite_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Rescan Database", new EventHandler(this.UpdateTableList_Click));
			}
			if (selectedNode.UserData.ToString() == "tables")
			{
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude all Tables", new EventHandler(this.ExcludeAllTables_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include all Tables", new EventHandler(this.IncludeAllTables_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Collapse all Tables", new EventHandler(this.CollapseAllTables_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Expand all Tables", new EventHandler(this.ExpandAllTables_Click));
			}
			if (selectedNode.UserData.ToString() == "usergroups")
			{
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Users...", new EventHandler(this.ConfigureLogins_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Usergroups...", new EventHandler(this.ConfigureUsergroups_Click));
			}
			if (selectedNode.UserData.ToString() == "usergroup")
			{

			}
			if (selectedNode.UserData.ToString() == "tableaccess")
			{
				site.classTableAccess tableaccess = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)selectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)selectedNode).Tag.ToString())];
				// With View off, only Allow View is offered; the other permissions can be changed
				// only while the group can view the table.
				if (tableaccess.View)
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Deny View", new System.EventHandler(this.DenyView_Click));
					if (tableaccess.Delete)
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Deny Delete", new System.EventHandler(this.DenyDelete_Click));
					}
					else
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Allow Delete", new System.EventHandler(this.AllowDelete_Click));
					}
					if (tableaccess.Detail)
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Deny Detail", new System.EventHandler(this.DenyDetail_Click));
					}
					else
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Allow Detail", new System.EventHandler(this.AllowDetail_Click));
					}
					if (tableaccess.Edit)
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Deny Edit", new System.EventHandler(this.DenyEdit_Click));
					}
					else
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Allow Edit", new System.EventHandler(this.AllowEdit_Click));
					}
					if (tableaccess.Insert)
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Deny Insert", new System.EventHandler(this.DenyInsert_Click));
					}
					else
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Allow Insert", new System.EventHandler(this.AllowInsert_Click));
					}
					if (tableaccess.IsInMenu)
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude from Menu", new System.EventHandler(this.ExcludeFromMenu_Click));
					}
					else
					{
						((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include in Menu", new System.EventHandler(this.IncludeInMenu_Click));
					}
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Allow View", new System.EventHandler(this.AllowView_Click));
				}

			}
			// The three Configure As entries act on iCurrentTableIndex and iCurrentColumnIndex,
			// which showControls set when this column was selected.
			if (selectedNode.UserData.ToString() == "column")
			{
				this.tbPreviewPage.Enabled = true;
				site.classColumns cCol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)selectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)selectedNode).Tag.ToString())];
				
				if (cCol.IncludeOnViewPage)
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude from View", new System.EventHandler(this.ExcludeFromView_Click));
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include in View", new System.EventHandler(this.IncludeInView_Click));
				}
				if (cCol.IncludeOnDetailPage)
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude from Detail", new System.EventHandler(this.ExcludeFromDetail_Click));
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include in Detail", new System.EventHandler(this.IncludeInDetail_Click));
				}
				if (cCol.IncludeInSearch)
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude from Search", new System.EventHandler(this.ExcludeFromSearch_Click));
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include in Search", new System.EventHandler(this.IncludeInSearch_Click));
				}
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Generate Select List", new System.EventHandler(this.GenerateSelectList_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Write Page", new System.EventHandler(this.TestPage_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Display As Options", new System.EventHandler(updateDisplayAs));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Edit As Options", new System.EventHandler(updateEditAs));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Validate As Options", new System.EventHandler(updateValidateAs));
			}
			if (selectedNode.UserData.ToString() == "table")
			{
				// Table entries index arraylistAllTables by the node's own Tag.
				site.classTable cTable = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)selectedNode).Tag.ToString())];

				if (cTable.IncludeInSite)
				{

					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Exclude from Site", new System.EventHandler(this.ExcludeFromSite_Click));
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Include in Site", new System.EventHandler(this.IncludeInSite_Click));
				}
				if (cTable.ConfirmDelete)
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("No Confirmation on Delete", new System.EventHandler(this.NoConfirmOnDelete_Click));
				}
				else
				{
					((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Confirm on Delete", new System.EventHandler(this.ConfirmOnDelete_Click));
				}
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Set Field Order...", new System.EventHandler(this.SetFieldOrder_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Child Tables...", new System.EventHandler(this.ConfigureChildTables_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Configure Table Query...", new System.EventHandler(this.ConfigureTableQuery_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("Write Page", new System.EventHandler(this.TestPage_Click));
				((TD.SandBar.MenuItemBase)ctxtTree).MenuItems.Add("View Data", new System.EventHandler(this.ViewTableData_Click));

			}
		}

		/// <summary>
		/// The context menu's Rescan Database entry reuses the toolbar scan.
		/// </summary>
		private void UpdateTableList_Click(object sender, System.EventArgs e)
		{
			tbScanForChanges_Activate(sender, e);
		}

		private void TestPage_Click(object sender, System.EventArgs e)
		{
			// Writes the page only for a registered copy whose site was published. Otherwise the
			// message names the missing step: registration when the site is already published, and
			// publishing when it is not.
			if (site.CurrentSite.FullVersion & site.CurrentSite.Published)
			{
				GeneratePage.PublishPage();
			}
			else
			{
				if (site.CurrentSite.Published)
				{
					MessageBox.Show("You need to register to use this functionality.");
				}
				else
				{
					MessageBox.Show("Please publish the site before generating single pages.");
				}

			}
			this.pgProperties.Refresh();

		}

		/// <summary>
		/// Opens a query test window on the selected table's master query, so a table node must be
		/// selected.
		/// </summary>
		private void ViewTableData_Click(object sender, System.EventArgs e)
		{
			QueryTest qTest = new WELVATO.CMSCreator2.QueryTest();
			site.classTable cTable = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
          
			qTest.setQuery = cTable.MasterQuery.sMasterQuery;
			qTest.ShowDialog();
		}

		private void PublishSite_Click(object sender, System.EventArgs e)
		{
			Publish.DoPublish();
			this.pgProperties.Refresh();
		}

		/// <summary>
		/// Ticks every table node under MouseOverride, so BeforeCheck doesn't cancel the changes.
		/// </summary>
		private void IncludeAllTables_Click(object sender, System.EventArgs e)
		{
			MouseOverride = true;
			foreach (Raccoom.Windows.Forms.TreeNodeCheckBox iNode in tvDatabase2.Nodes[0].Nodes[0].Nodes)
			{
				iNode.Checked = true;
			}
			this.pgProperties.Refresh();
			MouseOverride = false;
		}

		/// <summary>
		/// Clears every table checkbox under MouseOverride, the reverse of IncludeAllTables_Click.
		/// </summary>
		private void ExcludeAllTables_Click(object sender, System.EventArgs e)
		{
			MouseOverride = true;
			foreach (Raccoom.Windows.Forms.TreeNodeCheckBox iNode in tvDatabase2.Nodes[0].Nodes[0].Nodes)
			{
				iNode.Checked = false;
			}
			this.pgProperties.Refresh();
			MouseOverride = false;
		}

		/// <summary>
		/// Expand and collapse act only on the table nodes in the Tables branch.
		/// </summary>
		private void ExpandAllTables_Click(object sender, System.EventArgs e)
		{
			foreach (Raccoom.Windows.Forms.TreeNodeCheckBox iNode in tvDatabase2.Nodes[0].Nodes[0].Nodes)
			{
				iNode.Expand();
			}
			this.pgProperties.Refresh();
		}

		private void CollapseAllTables_Click(object sender, System.EventArgs e)
		{
			foreach (Raccoom.Windows.Forms.TreeNodeCheckBox iNode in tvDatabase2.Nodes[0].Nodes[0].Nodes)
			{
				iNode.Collapse();
			}
			this.pgProperties.Refresh();
		}



		/// <summary>
		/// Every Allow and Deny handler below finds the access entry the same way: the parent
		/// node's Tag picks the user group, the node's own Tag picks the entry in its
		/// alTableAccess, then one flag is set and the grid refreshed.
		/// </summary>
		private void DenyDelete_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Delete = false;
			this.pgProperties.Refresh();

		}

		private void DenyView_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.View = false;
			this.pgProperties.Refresh();
		}

		private void AllowView_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.View = true;
			this.pgProperties.Refresh();
		}

		private void AllowDelete_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Delete = true;
			this.pgProperties.Refresh();
		}

		private void DenyDetail_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Detail = false;
			this.pgProperties.Refresh();
		}

		private void AllowDetail_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Detail = true;
			this.pgProperties.Refresh();
		}

		private void DenyEdit_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Edit = false;
			this.pgProperties.Refresh();
		}

		private void AllowEdit_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Edit = true;
			this.pgProperties.Refresh();
		}

		private void DenyInsert_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Insert = false;
			this.pgProperties.Refresh();
		}

		private void AllowInsert_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.Insert = true;
			this.pgProperties.Refresh();
		}
		private void ExcludeFromMenu_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.IsInMenu = false;
			this.pgProperties.Refresh();
		}
		private void IncludeInMenu_Click(object sender, System.EventArgs e)
		{
			site.classTableAccess cta = (site.classTableAccess)((site.UserGroup)site.CurrentSite.ClassUserGroups.UserGroups[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).alTableAccess[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			cta.IsInMenu = true;
			this.pgProperties.Refresh();
		}
		/// <summary>
		/// The builder starts from the current users query; an empty result counts as cancel and
		/// keeps the old query.
		/// </summary>
		private void ConfigureLogins_Click(object sender, System.EventArgs e)
		{
			string q = UserBuilder.DoUserBuilder(site.CurrentSite.ClassLoginConfig.SQLQueryUsers);
			if (q != "")
			{
				site.CurrentSite.ClassLoginConfig.SQLQueryUsers = q;
			}
			this.pgProperties.Refresh();

		}

		/// <summary>
		/// Works like ConfigureLogins_Click for the usergroup query, then re-reads groups so the
		/// tree follows the query even if it was left unchanged.
		/// </summary>
		private void ConfigureUsergroups_Click(object sender, System.EventArgs e)
		{
			string q = UserGroupBuilder.DoUserGroupBuilder(site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups);
			if (q != "")
			{
				site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups = q;
			}
			this.refreshUserGroups();

			this.pgProperties.Refresh();
		}

		private void WelcomeHTML_Click(object sender, System.EventArgs e)
		{
			WelcomeHTML.DoWelcomeHTML();
			this.pgProperties.Refresh();
		}

		/// <summary>
		/// The dialog starts at the current folder. The chosen folder is stored with exactly one
		/// trailing backslash, so "C:\web" and "C:\web\" both become "C:\web\"; cancelling keeps
		/// the old folder.
		/// </summary>
		private void PublishTo_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fb = new FolderBrowserDialog();
			fb.SelectedPath = site.CurrentSite.PublishDirectory;
			fb.Description = "Please select the directory.";
			DialogResult dr = fb.ShowDialog();
			if (dr == DialogResult.OK)
			{
				site.CurrentSite.PublishDirectory = fb.SelectedPath.TrimEnd('\\', '/') + "\\";
			}
			this.pgProperties.Refresh();
		}

		private void ConfigureConnection_Click(object sender, System.EventArgs e)
		{
			// An empty string from ModifyConnection counts as cancel and keeps strConnection.
			string q = site.CurrentSite.ModifyConnection();
			if (q != "")
			{
				site.CurrentSite.strConnection = q;
			}

			this.pgProperties.Refresh();
		}

		/// <summary>
		/// The column handlers below find the column by the parent's Tag into arraylistAllTables
		/// and the node's own Tag into that table's Columns, then set one inclusion flag.
		/// </summary>
		private void ExcludeFromView_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeOnViewPage = false;
			this.pgProperties.Refresh();
		}
		private void IncludeInView_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeOnViewPage = true;
			this.pgProperties.Refresh();
		}
		private void IncludeInDetail_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeOnDetailPage = true;
			this.pgProperties.Refresh();
		}
		private void ExcludeFromDetail_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeOnDetailPage = false;
			this.pgProperties.Refresh();
		}
		private void ExcludeFromSearch_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeInSearch = false;
			this.pgProperties.Refresh();
		}
		private void IncludeInSearch_Click(object sender, System.EventArgs e)
		{
			site.classColumns ccol = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Parent.Tag.ToString())]).Columns[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ccol.IncludeInSearch = true;
			this.pgProperties.Refresh();
		}
		private void GenerateSelectList_Click(object sender, System.EventArgs e)
		{
			JoinBuilder.DoJoinBuilder();
			this.pgProperties.Refresh();

		}
		/// <summary>
		/// Sets IncludeInSite and the node's checkbox together, under MouseOverride so BeforeCheck
		/// doesn't cancel the change.
		/// </summary>
		private void ExcludeFromSite_Click(object sender, System.EventArgs e)
		{
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ct.IncludeInSite = false;
			MouseOverride = true;
			((TreeNode)tvDatabase2.SelectedNode).Checked =false;
			MouseOverride = false;
			this.pgProperties.Refresh();
		}
		private void IncludeInSite_Click(object sender, System.EventArgs e)
		{
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ct.IncludeInSite = true;
			MouseOverride = true;
			((TreeNode)tvDatabase2.SelectedNode).Checked =true;
			MouseOverride = false;
			this.pgProperties.Refresh();
		}
		/// <summary>
		/// The table handlers here index arraylistAllTables by the selected node's Tag.
		/// </summary>
		private void NoConfirmOnDelete_Click(object sender, System.EventArgs e)
		{
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ct.ConfirmDelete = false;
			this.pgProperties.Refresh();
		}
		private void ConfirmOnDelete_Click(object sender, System.EventArgs e)
		{
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			ct.ConfirmDelete = true;
			this.pgProperties.Refresh();
		}
		private void SetFieldOrder_Click(object sender, System.EventArgs e)
		{
			FieldOrderer.DoFieldOrderer();
			this.pgProperties.Refresh();

		}

		private void ConfigureChildTables_Click(object sender, System.EventArgs e)
		{
			// The child-table dialog receives the selected table's ChildTables collection.
			ChildTables.DoChildTables(((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())]).ChildTables);
			this.pgProperties.Refresh();
		}

		private void ConfigureTableQuery_Click(object sender, System.EventArgs e)
		{
			site.classTable ct = (site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(((TreeNode)tvDatabase2.SelectedNode).Tag.ToString())];
			QueryBuilder.DoQueryBuilder(ct.MasterQuery.sMasterQuery,"",3);
			this.pgProperties.Refresh();

		}

		private void tvDatabase_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Point the selected node to the right-clicked node

				tvDatabase2.SelectedNode = (Raccoom.Windows.Forms.TreeNodeBase)tvDatabase2.GetNodeAt(e.X, e.Y);
			}

		}

		private void ctxtTree_Activate(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Asks the web service for the latest version. The synchronous GetVersion call comes
		/// first, so if the service can't be reached, the catch reports it before any asynchronous
		/// call starts. The answer is then handled in ServiceCallback, with the proxy passed as the
		/// state object so the callback can end the call.
		/// </summary>
		private void miCheckForUpdates_Activate(object sender, System.EventArgs e)
		{
			try
			{
				WELVATO.CMSCreator2.WELVATOWeb.WELVATO rs = new WELVATO.CMSCreator2.WELVATOWeb.WELVATO();
				rs.GetVersion(1);
				AsyncCallback callback = new AsyncCallback(ServiceCallback);
				rs.BeginGetVersion(1, callback, rs);
			}
			catch (System.Exception)
			{
				MessageBox.Show("There was a problem checking for updates. Please try again later.");
			}
		}
		/// <summary>
		/// The callback may run on a worker thread, so it re-posts itself to the UI thread with
		/// BeginInvoke and returns; the second run does the work, because the message boxes belong
		/// on that thread. The reply is parsed as a number and compared with Version: "2.1" against
		/// 2.0 offers the download, while "2.0" reports that the copy is current.
		/// </summary>
		public void ServiceCallback(IAsyncResult ar)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new AsyncCallback(ServiceCallback), ar);
				return;
			}
			WELVATO.CMSCreator2.WELVATOWeb.WELVATO web = (WELVATO.CMSCreator2.WELVATOWeb.WELVATO)ar.AsyncState;
			string sVersion;
			try
			{
				sVersion = web.EndGetVersion(ar);
			}
			catch (System.Exception)
			{
				MessageBox.Show("There was a problem checking for updates. Please try again later.");
				return;
			}

			if (double.Parse(sVersion) > site.CurrentSite.Version)
			{
				 if (Confirm.DoConfirm("A new version is available. Do you want to download it?"))
				{
					MessageBox.Show("Please save your work, close CMSCreator and uninstall the current version before installing the latest version.");
					// Opens the download page in the browser, passing the running version.
					System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/download.aspx?product=cmscreator&thisversion=" + site.CurrentSite.Version.ToString());
				}
			}
			else
			{
				MessageBox.Show("You have the latest version of this software.");
			}

		}
		/// <summary>
		/// The tree is cleared first because loadSite adds a new root instead of replacing the old
		/// one. If the scan throws, ScanForChanges returns before loadSite and the tree stays empty
		/// until the next load.
		/// </summary>
		private void tbScanForChanges_Activate(object sender, System.EventArgs e)
		{
			tvDatabase2.BeginUpdate();
            tvDatabase2.Nodes.Clear();
            ScanForChanges();
			tvDatabase2.EndUpdate();
		}

        /// <summary>
        /// Follows the same progress-window steps as the table reading in miNew_Click, but calls
        /// the update readers for the server type, then regenerates queries and rebuilds the tree
        /// and user groups from the resulting lists.
        /// </summary>
        private void ScanForChanges()
        {
            progressbar pb = new progressbar();
            try
            {
                pb.Show();
                pb.lblTask.Text = "Connecting to database...";
                if (site.CurrentSite.ServerType == "SQL SERVER")
                {
                    site.CurrentSite.updateTablesSQL(pb);
                }
                if (site.CurrentSite.ServerType == "MYSQL")
                {
                    site.CurrentSite.updateTablesMYSQL(pb);
                }
                pb.lblTask.Text = "Generating Queries";
                site.CurrentSite.getQueries();

                pb.Close();
            }
            catch (System.Exception cex)
            {
                pb.Close();
                MessageBox.Show("Update CMS failed :" + System.Environment.NewLine + cex.Message);
                return;
            }
            loadSite();
            refreshUserGroups();
            this.pgProperties.Refresh();
        }
		/// <summary>
		/// Acts on the column whose indices showControls stored last, which is the right-clicked
		/// column because a right-click selects the node before the menu opens.
		/// </summary>
		private void updateDisplayAs(object sender, System.EventArgs e)
		{

			site.classColumns cColumn = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];

			cColumn.DisplayAsFunction.aDisplayAsOptions = ConfigureField.DoConfigure(cColumn.DisplayAsFunction.aDisplayAsOptions); //gets the current display options for the field and opens configure dialog
			this.pgProperties.Refresh();

		}

		private void updateEditAs(object sender, System.EventArgs e)
		{
			// Uses the same lookup as updateDisplayAs, for the edit options.
			site.classColumns cColumn = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			cColumn.EditAsFunction.aEditAsOptions = ConfigureField.DoConfigure(cColumn.EditAsFunction.aEditAsOptions); //gets the current edit options for the field and opens configure dialog
			this.pgProperties.Refresh();
		}

		private void updateValidateAs(object sender, System.EventArgs e)
		{
			// Uses the same lookup as updateDisplayAs, for the validation options.
			site.classColumns cColumn = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			cColumn.ValidateAsFunction.aValidateAsOptions = ConfigureField.DoConfigure(cColumn.ValidateAsFunction.aValidateAsOptions); //gets the current validate options for the field and opens configure dialog
			this.pgProperties.Refresh();
		}

		private void miWebsite_Activate(object sender, System.EventArgs e)
		{
            System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/?from=application");
		}


		private void miFeedback_Activate(object sender, System.EventArgs e)
		{
            System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/contact.aspx?from=application");
		}

		private void miHelpFile_Activate(object sender, System.EventArgs e)
		{
			// The path is quoted so that an install folder containing spaces reaches the help
			// viewer as one argument.
			System.Diagnostics.Process.Start("hh.exe", "\"" + site.CurrentSite.InstallDirectory + "\\CMSCreator.chm\"");
		}

		private void tvDatabase2_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			
			// Each selection change refreshes the grid through showControls, including the change
			// tvDatabase2_MouseDown makes on a right-click.
			showControls(tvDatabase2.SelectedNode);
		}

		private void tvDatabase2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right-click selects the node under the cursor, so the context menu and its
			// handlers act on that node.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Point the selected node to the right-clicked node

				tvDatabase2.SelectedNode = (Raccoom.Windows.Forms.TreeNodeBase)tvDatabase2.GetNodeAt(e.X, e.Y);
			}
			// Every button press records the x position for tvDatabase2_BeforeCheck.
			MouseX = e.X;
		}

		private void tvDatabase2_Resize(object sender, System.EventArgs e)
		{
			ResizeStatusBar();
		}

		/// <summary>
		/// Writes the checkbox state into IncludeInSite of the table indexed by the node's Tag;
		/// loadSite makes checkbox nodes only for tables, so the Tag is read as a table index.
		/// </summary>
		private void tvDatabase2_ItemChecked(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			((site.classTable)site.CurrentSite.arraylistAllTables[int.Parse(e.Node.Tag.ToString())]).IncludeInSite = e.Node.Checked;
			this.pgProperties.Refresh();
		}

		private void tvDatabase2_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// X position of the last mouse press on the tree, used by tvDatabase2_BeforeCheck.
		/// </summary>
		private int MouseX = 0;
		/// <summary>
		/// Set around code that changes checkboxes itself, so tvDatabase2_BeforeCheck lets those
		/// changes through.
		/// </summary>
		private bool MouseOverride = false;

		private void tvDatabase2_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Cancels a check change when the last mouse press was more than 50 pixels from the
			// tree's left edge, unless MouseOverride is set. A press at x = 30 lets the change
			// through; one at x = 120 blocks it.
			if (this.MouseX > 50 && this.MouseOverride == false)
			{
				e.Cancel = true;
			}

		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void topSandBarDock_Click(object sender, System.EventArgs e)
		{
		
		}

		private void miShowTips_Activate(object sender, System.EventArgs e)
		{
			Tips.DoTips();
		}

		private void miVideoDemonstration_Activate(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/videodemonstration.aspx?product=cmscreator&thisversion=" + site.CurrentSite.Version.ToString());
		}


	}

	/// <summary>
	/// Lets a site file make only the types that a site is made of.
	/// </summary>
	internal class SiteFileBinder : System.Runtime.Serialization.SerializationBinder
	{
		/// <summary>
		/// Framework types a site file may contain besides the site's own types, matched by full
		/// name in BindToType.
		/// </summary>
		private static Type[] aSiteTypes = { typeof(ArrayList), typeof(Hashtable), typeof(System.Data.DataTable), typeof(Version), typeof(CustomControls.HelperClasses.PropertyCommands) };

		/// <summary>
		/// Resolves typeName in the assembly that defines site; a name matching one of the listed
		/// framework types by full name resolves to that type instead. Anything else stays null and
		/// throws, which makes Deserialize fail in LoadInSite. For example,
		/// "System.Collections.Hashtable" is not found in the site's assembly but matches the list,
		/// while a name found in neither place is refused. assemblyName is not consulted.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type t = typeof(site).Assembly.GetType(typeName);
			foreach (Type st in aSiteTypes)
			{
				if (st.FullName == typeName)
				{
					t = st;
				}
			}
			if (t == null)
			{
				throw new System.Runtime.Serialization.SerializationException("A site file can't hold " + typeName + ".");
			}
			return t;
		}
	}
}
