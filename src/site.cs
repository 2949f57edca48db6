/*
 * Holds the configuration model of a CMS generator. A single shared site instance, CurrentSite,
 * carries the site-wide settings, and nested types carry tables, columns, foreign keys, child
 * links, lookup queries, user groups and per-table access; attributes and GetLocalizedName
 * overrides expose all of these to a property grid. The loaders read table and column metadata
 * over ODBC, from SQL Server's information_schema or from MySQL SHOW statements, and pick default
 * display, edit and validate method ids from columnTypes.xml, with method details read from
 * methods.xml. The update variants merge a fresh read into the existing objects, keeping user
 * choices, and prune tables and columns the database no longer has. getQueries then builds
 * foreign-key lookups and each table's master query. buildMasterQuery reads the table at
 * CurrentSite.iCurrentTableIndex, so every caller points that index at the right table first.
 */
namespace WELVATO.CMSCreator2 {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Xml;
	using System.Collections;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Data.Odbc;
	using System.Data.OleDb;
	using Raccoom.Windows.Forms;
	using CustomControls.ApplicationBlocks;
	
	/// <summary>
	/// Serializable, so a site's fields, apart from those marked NonSerialized, make up its saved
	/// state, and the nested types declared here are marked serializable as well. Deriving from
	/// DynamicTypeDescriptor and implementing IComponent lets a property grid show the public
	/// properties. The grid takes categories, descriptions and editors from their attributes, and
	/// display labels from GetLocalizedName.
	/// </summary>
	[Serializable()]
	public class site : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
	{
		/// <summary>
		/// The one shared instance, built when the type is first used, so the constructor's
		/// directory scan and XML loads run at that moment. Nested types, masterQuery and most
		/// schema methods read this field rather than their own instance, and Reset swaps it for a
		/// new one.
		/// </summary>
		public static site CurrentSite = new site();

		/// <summary>
		/// Backing field for SiteCreated, also public so it can be set without the property.
		/// </summary>
		public bool bSiteCreated =  false;
		/// <summary>
		/// OwnerTitle and FullVersion are the two values Reset copies to the fresh instance; every
		/// other setting starts over.
		/// </summary>
		internal string OwnerTitle = "";
		internal bool FullVersion = false;
		/// <summary>
		/// Server kind. buildMasterQuery and getQueries compare it with "MYSQL" and, on a match,
		/// strip square brackets from the SQL they produce; any other value keeps the bracketed
		/// form.
		/// </summary>
		internal string ServerType = "SQL SERVER";		

		/* Site properties */
		private string sFilePath = "";
		/// <summary>
		/// Returned as-is by TableAccess, so code that changes that list changes this one.
		/// </summary>
		public ArrayList alTableAccess = new ArrayList();
		/// <summary>
		/// Connection object edited through ModifyConnection, which swaps in the edited copy when
		/// one comes back.
		/// </summary>
		public DBConnection _con;
		public string strSiteName;
		public string strPublishDirectory;
		/// <summary>
		/// Connection string behind DatabaseConnectionString. Each schema reader puts this value
		/// into a new OdbcConnection, so it must be set before any load or update.
		/// </summary>
		public string strConnection;
		public string styleName;
		public string strStyleName;
		/// <summary>
		/// Set to true by ModifyConnection and exposed through NeedsSave; nothing in this class
		/// sets it back to false.
		/// </summary>
		private bool _needsSave;
		/// <summary>
		/// One column, "stylename", with a row per subdirectory of Resources\styles, filled by the
		/// constructor.
		/// </summary>
		public System.Data.DataTable dtStyles = new System.Data.DataTable("styles");
		/// <summary>
		/// Default of three name-value columns across the search table.
		/// </summary>
		private int iSearchPanelWidth = 3;
		private string sSiteURL = "";
		/// <summary>
		/// The loaded tables as classTable items. Positions in this list are what getTableID
		/// returns and what iCurrentTableIndex points at, so removing or inserting tables shifts
		/// those numbers.
		/// </summary>
		public ArrayList arraylistAllTables;
		/// <summary>
		/// Style names in the order the directory scan added them, not in the sorted view order.
		/// </summary>
		public string[] strarrStyle;
		/// <summary>
		/// iCurrentTableIndex selects the table that buildMasterQuery and the ColumnPrefix setter
		/// act on; it must be a valid position in arraylistAllTables whenever they run.
		/// </summary>
		public int iCurrentColumnIndex, iCurrentTableIndex;
		public string InstallDirectory;
		public System.ComponentModel.ISite _curISBNSite;
		public bool Published = false;
		public classLoginConfig ClassLoginConfig = new classLoginConfig();
		public classUserGroups ClassUserGroups = new classUserGroups();
		/// <summary>
		/// Default welcome page markup, editable through WelcomeHTML.
		/// </summary>
		private string sWelcomeHTML = "<p><b><font size=\"+1\">Welcome.</font></b></p><p>To start, select a table to work on from the menu located at the top of this page. From there you can search, view, edit, sort, filter, add and delete data.</p><p>To configure your CMS, select the table you wish to configure in the CMSCreator application and set your preferences. You can change a large number of options. The best way to get started is to experiment with different settings. Publish the solution for your site by clicking on &quot;Publish&quot;. Update code for just one page by clicking on &quot;Write Page&quot;.</p><p>You can even edit this welcome text by selecting &quot;Site&quot; in the tree view, selecting Welcome HTML in the grid and clicking the edit button.</p><p>We hope you enjoy using CMSCreator. Feedback is always welcome at our website - <a href=\"http://www.vendor.example/feedback.aspx?productid=1\" target=\"_blank\">click here</a>.</p><br>The team at <a href=\"http://www.vendor.example/\" target=\"_blank\">www.vendor.example</a>.";
		/// <summary>
		/// Holds one of the two formats the DateFormat setter accepts.
		/// </summary>
		private string sDateFormat = "DDMMYYYY";
		private string sLocaleString = "en-AU";

		/// <summary>
		/// Summary object whose counts are recomputed from CurrentSite on each read.
		/// </summary>
		public classDatabaseInformation ClassDatabaseInformation = new classDatabaseInformation();

		/* Database schema and available methods */
		[NonSerialized()]public XmlDocument DocColumnTypes = new XmlDocument();
		/// <summary>
		/// DocColumnTypes comes from columnTypes.xml and DocMethods from methods.xml. Neither is
		/// saved with the site. The lookups below take ChildNodes[1] of each and reach fields by
		/// their position among a record's children, so the element order in both files is part of
		/// the contract.
		/// </summary>
		[NonSerialized()]public XmlDocument DocMethods = new XmlDocument();

		/// <summary>
		/// Version number, kept out of the serialized state.
		/// </summary>
		[NonSerialized()]public double Version = 2.4;

		/// <summary>
		/// Private, so new instances come only from the CurrentSite initializer and from Reset. It
		/// finds the install folder, lists the style directories into dtStyles, loads both XML
		/// files and builds strarrStyle from the style rows.
		/// </summary>
		private site()
		{
			// Removes a \bin\Debug or \bin\Release segment, so a run from build output looks for
			// Resources and the XML files in the project folder above bin.
			InstallDirectory = Application.StartupPath.Replace("\\bin\\Debug", "").Replace("\\bin\\Release", "");
			string[] strEntries;
			DataColumn dcStyleName = new DataColumn("stylename");
			dtStyles.Columns.Add(dcStyleName);
			// GetFileSystemEntries returns files and folders alike. The loop keeps only the
			// folders, and each folder name is a style. A missing styles folder throws here.
			strEntries = System.IO.Directory.GetFileSystemEntries(InstallDirectory + "\\Resources\\styles");
			DataRow drStyle;
			foreach (string strEntry in strEntries)
			{
				if (System.IO.Directory.Exists(strEntry))
				{
					drStyle = dtStyles.NewRow();
					drStyle["stylename"] = System.IO.Path.GetFileName(strEntry);
					dtStyles.Rows.Add(drStyle);
				}
			}
			// Sorts only the default view used for binding; Rows keeps insertion order.
			dtStyles.DefaultView.Sort = "stylename";
			// Clearing XmlResolver stops the load from fetching external DTDs or entities.
			DocColumnTypes.XmlResolver = null;
			// Sits outside any try, so a missing or malformed columnTypes.xml aborts construction.
			DocColumnTypes.Load(InstallDirectory + "\\columnTypes.xml");
			// A failure loading methods.xml is shown in a message box and construction goes on
			// with DocMethods left empty.
			try
			{
				DocMethods.XmlResolver = null;
				DocMethods.Load(InstallDirectory + "\\methods.xml");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			arraylistAllTables = new ArrayList();

			string strStyles = "";
			foreach (DataRow drStyleRow in dtStyles.Rows)
			{
				strStyles += drStyleRow["stylename"].ToString() + "|";
			}
			// Drops the trailing separator before splitting. Example: folders blue and green give
			// "blue|green|", then "blue|green", then {"blue", "green"}.
			strStyles = strStyles.Substring(0, strStyles.Length - 1);
			strarrStyle = strStyles.Split("|".ToCharArray());
		}

		/// <summary>
		/// Raised by Dispose, as IComponent requires.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// IComponent's site slot, hidden from the property grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public virtual ISite Site
		{ 
			get
			{ 
				return _curISBNSite;	
			} set
			{ 
				this._curISBNSite = value;
			}
		}
		
		/// <summary>
		/// Only raises Disposed; nothing is released.
		/// </summary>
		public virtual void Dispose() 
		{
			if (Disposed != null)
				Disposed (this,EventArgs.Empty);
		}

		/// <summary>
		/// Close starts the next site from a fresh instance that keeps this copy's registration.
		/// The constructor reloads the install folder's data.
		/// </summary>
		internal static void Reset()
		{
			// The new instance is built before CurrentSite is replaced, so if its constructor
			// throws, the old site stays current.
			site fresh = new site();
			fresh.OwnerTitle = CurrentSite.OwnerTitle;
			fresh.FullVersion = CurrentSite.FullVersion;
			CurrentSite = fresh;
		}


		/// <summary>
		/// Stored as entered, without checks; the editor attribute gives the grid a connection
		/// picker.
		/// </summary>
		[Editor(typeof(ConnectionPickUITypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("(none)")]
		[Description("Specifies the Connection String to the database.")]
		[Category("Site Settings")]
		public string DatabaseConnectionString
		{
			get
			{
				return strConnection;
			}
			set
			{
				strConnection = value;

			}
		}

		/// <summary>
		/// Stored as entered; the editor attribute gives the grid a picker.
		/// </summary>
		[Category("Site Settings")]
		[Description("Specifies the directory to publish to.")]
		[Editor(typeof(FilePickUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("(none)")]
		public string PublishDirectory
		{
			get
			{
				return strPublishDirectory;
			}
			set
			{
				strPublishDirectory = value;
			}
		}

		/// <summary>
		/// Any integer is accepted; there is no range check.
		/// </summary>
		[Description("Specifies the width (number of name-value columns) of the search table")]
		[Category("Site Settings")]
		[DefaultValue("3")]
		public int SearchPanelWidth
		{
			get
			{
				return this.iSearchPanelWidth;
			}
			set
			{
				this.iSearchPanelWidth = value;

			}
		}

		/// <summary>
		/// Has a getter only, so the grid shows the name but cannot change it; the value lives in
		/// strSiteName.
		/// </summary>
		[Category("Site Settings")]
		[Description("Specifies the name of the site. This also corresponds to the name of the directory to be created.")]
		[DefaultValue("(none)")]
		public string SiteName
		{
			get
			{
				return strSiteName;
			}
		}

		/// <summary>
		/// Stored as entered; the http form named in the description is not enforced here.
		/// </summary>
		[Category("Site Settings")]
		[DefaultValue("(none)")]
		[Description("Specifies the URL of the site. This should be in the form of http://...")]
		public string SiteURL
		{
			get
			{
				return sSiteURL;
			}
			set
			{
				sSiteURL = value;
			}
		}
		/// <summary>
		/// Only the two exact upper-case strings are stored. Anything else, such as "ddmmyyyy" or
		/// "YYYYMMDD", is ignored without error, and the previous format stays.
		/// </summary>
		[Description("Specifies the date format for date controls. Valid entries are: MMDDYYYY, DDMMYYYY")]
		[Category("Site Settings")]
		[DefaultValue("(none)")]
		public string DateFormat
		{
			get
			{
				return sDateFormat;
			}
			set
			{
				switch (value)
				{
					case "MMDDYYYY":
						this.sDateFormat = value;
						break;
					case "DDMMYYYY":
						this.sDateFormat = value;
						break;
				}
			}
		}
		/// <summary>
		/// No validation; the value is kept as typed.
		/// </summary>
		[Description("The Locale of the server. Valid settings are en-AU, en-US etc.")]
		[Category("Site Settings")]
		[DefaultValue("(none)")]
		public string LocaleString
		{
			get
			{
				return sLocaleString;
			}
			set
			{
				sLocaleString = value;
			}
		}
		/// <summary>
		/// Edited through a dedicated HTML editor in the grid.
		/// </summary>
		[Category("Site Settings")]
		[DefaultValue("(none)")]
		[Description("The HTML to display on the welcome page.")]
		[Editor(typeof(WelcomeHTMLUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string WelcomeHTML
		{
			get
			{
				return sWelcomeHTML;
			}
			set
			{
				sWelcomeHTML = value;
			}
		}

		/// <summary>
		/// Internal wrapper over the public bSiteCreated field.
		/// </summary>
		internal bool SiteCreated
		{
			get
			{
				return this.bSiteCreated;
			}
			set
			{
				this.bSiteCreated = value;
			}
		}


		/// <summary>
		/// Path of the file the site is tied to; empty until set.
		/// </summary>
		internal string FilePath
		{
			get
			{
				return this.sFilePath;
			}
			set
			{
				this.sFilePath = value;
			}
		}

		/// <summary>
		/// The setter accepts any string; StyleConverter governs how the grid edits the value.
		/// </summary>
		[Category("Site Settings")]
		[DefaultValue("(none)")]
		[TypeConverter(typeof(StyleConverter))]
		[Description("This specifies the colors and layout of the site.")]
		public string StyleName
		{
			get
			{
				return this.strStyleName;
			}
			set
			{
				this.strStyleName = value;

			}
		}
	
		/// <summary>
		/// Returns the alTableAccess list itself, not a copy.
		/// </summary>
		internal System.Collections.ArrayList TableAccess
		{
			get
			{
				return this.alTableAccess;
			}

		}

	
		/// <summary>
		/// Maps property names to the labels shown in the grid; names not listed fall back to the
		/// base descriptor.
		/// </summary>
		public override string GetLocalizedName(string Name)
		{
			switch (Name)
			{
				case "SiteName":
					return "Name of site";
				case "StyleName":
					return "Selected style";
				case "PublishDirectory":
					return "Publish to:";
				case "DatabaseConnectionString":
					return "Connection string";
				case "WelcomeHTML":
					return "Welcome HTML";
				case "DateFormat":
					return "Date Control Format";
				case "LocaleString":
					return "System Locale";
				case "SearchPanelWidth":
					return "Search Panel Width";
				default:
					return base.GetLocalizedName (Name);
			}
		}


		/// <summary>
		/// Summary shown in the grid. Its counts are read from CurrentSite.arraylistAllTables on
		/// each get, so values written through the setters last only until the next read. Setting
		/// TablePrefix also rewrites table display names.
		/// </summary>
		[Serializable()]
			public class classDatabaseInformation : DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{
			private int iNumberOfTables = 0;
			private int iNumberInSite = 0;
			private string sTablePrefix = "";
			private ISite _curISBNSite;

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}
	
			public override string GetLocalizedName(string Name)
			{
				switch (Name)
				{
					case "NumberOfTables":
						return "Number of tables";
					case "IncludeInSite":
						return "Number of tables included in site";
					case "TablePrefix":
						return "Table Prefix";
					default:
						return base.GetLocalizedName (Name);
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Database Information")]
			[Description("The number of available tables in the database.")]
			[ReadOnly(true)]
			public int NumberOfTables
			{
				get
				{
					// Recounted on every read. Example: with 12 loaded tables it returns 12,
					// whatever was set before.
					this.iNumberOfTables = CurrentSite.arraylistAllTables.Count;
					return this.iNumberOfTables;
				}
				set
				{
					this.iNumberOfTables = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Database Information")]
			[Description("The number of tables included in the site.")]
			[ReadOnly(true)]
			public int IncludeInSite
			{
				get
				{
					// Counts the tables whose IncludeInSite is true.
					int i = 0;
					foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
					{
						if (oClassTable.IncludeInSite)
							i++;
					}
					this.iNumberInSite = i;
					return this.iNumberInSite;
				}
				set
				{
					this.iNumberInSite = value;
				}
			}
	
			[Category("Table Prefix")]
			[DefaultValue("(none)")]
			[Description("Enter the table prefix to scrub them from generated names.")]
			public string TablePrefix
			{
				get
				{
					return this.sTablePrefix;
				}
				// Strips the prefix from every table's ConfiguredName at the moment it is set,
				// then stores it. The removal happens once: setting a different prefix later
				// neither restores earlier names nor undoes a strip.
				set
				{
					foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
					{
						// The match ignores case, and the name must be longer than the prefix.
						// Example: prefix "cms_" turns "CMS_Orders" into "Orders", leaves a name
						// that is exactly "cms_" as it is, and leaves "orders" unchanged. An empty
						// prefix matches every name but strips nothing.
						if (oClassTable.ConfiguredName.Length > value.Length)
							if (oClassTable.ConfiguredName.Substring(0, value.Length).ToUpper() == value.ToUpper())
								oClassTable.ConfiguredName = oClassTable.ConfiguredName.Substring(value.Length, oClassTable.ConfiguredName.Length - value.Length);
					}
					this.sTablePrefix = value;
				}
			}
		}

		/// <summary>
		/// Passes the current connection to Connect.EditTarget. A non-null result replaces _con,
		/// sets NeedsSave and yields its connection string. A null result leaves everything
		/// unchanged and yields "". strConnection is not updated here.
		/// </summary>
		internal string ModifyConnection()
		{
			DBConnection con = Connect.EditTarget(_con);
			if( con != null)
			{
				_con = con; 
				_needsSave = true;
				return con.DatabaseConnectionString();
			}
			return "";
		}

		#region schema maps

		/// <summary>
		/// One database table: its schema facts (name, keys, columns, foreign keys) and its page
		/// settings. The schema loaders create and refresh these objects; Columns is internal and
		/// not shown in the grid.
		/// </summary>
		[Serializable()]
		public class classTable : DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{

			/* Backup properties */
			private masterQuery oMasterQuery = new masterQuery();
			private ArrayList alForeignKeys;
			private ArrayList alTableColumns;
			private ArrayList alChildTables;
			private string strTableName;
			private bool bInclude;
			private bool bHasDetailPage;
			private bool bConfirmDelete;
			private bool bHasSearchTools;
			private int iPageSize;
			private bool bInGridEditing;
			private string sColumnPrefix = "";
			private string strConfiguredName;
			private string strPrimaryKey;
			private string strIdentity;
			/// <summary>
			/// Prompt text shown in the grid beside the field-order editor button.
			/// </summary>
			private string sSetOrder = "Click the button to configure.";
			private ISite _curISBNSite;

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}
	
	
			/// <summary>
			/// Grid labels for this type's properties; other names fall back to the base.
			/// </summary>
			public override string GetLocalizedName(string Name)
				{
				switch (Name)
					{
					case "ConfiguredName":
						return "Display table as";
					case "IncludeInSite":
						return "Include in site";
					case "HasSearchTools":
						return "Generate search tools";
					case "InGridEditing":
						return "Edit in grid";
					case "MasterQuery":
						return "Table query";
					case "ChildTables":
						return "Child Tables";
					case "ForeignKeys":
						return "Foreign keys";
					case "IdentityColumn":
						return "Identity column";
					case "PrimaryKeyColumn":
						return "Primary key column";
					case "TableName":
						return "Table name";
					case "ColumnPrefix":
						return "Column Prefix";
					case "HasDetailPage":
						return "Has detail view";
					case "HasQuickFilter":
						return "Has quick filter controls";
					case "SetOrder":
						return "Set field order";
					case "PageSize":
						return "Rows per page";
					case "ConfirmDelete":
						return "Confirm on delete";
					default:
						return base.GetLocalizedName (Name);
				}
			}
	
			/// <summary>
			/// Database name of the table. getTableID, RemoveDeletedTables and the foreign-key
			/// lookups match on it; it is read-only in the grid.
			/// </summary>
			[Description("The name of the table in the database.")]
			[DefaultValue("(none)")]
			[Category("Table Information")]
			[ReadOnly(true)]
			public string TableName
			{
				get
				{
					return this.strTableName;
				}
				set
				{
					this.strTableName = value;
				}
			}
	
			/// <summary>
			/// Counted by classDatabaseInformation.IncludeInSite; the loaders set it to true for
			/// each table they add.
			/// </summary>
			[Category("Configuration")]
			[DefaultValue("(none)")]
			[Description("Whether to include this table in the CMS.")]
			public bool IncludeInSite
			{
				get
				{
					return this.bInclude;
				}
				set
				{
					this.bInclude = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Configuration")]
			[Description("Whether to pop-up a delete confirmation box.")]
			public bool ConfirmDelete
			{
				get
				{
					return this.bConfirmDelete;
				}
				set
				{
					this.bConfirmDelete = value;
				}
			}
	
			/// <summary>
			/// For a new table, the loaders set this to true only when it has fewer than five
			/// columns and no column uses edit method 10.
			/// </summary>
			[Category("Configuration")]
			[Description("Whether to edit this table in the datagrid.")]
			[DefaultValue("(none)")]
			public bool InGridEditing
			{
				get
				{
					return this.bInGridEditing;
				}
				set
				{
					this.bInGridEditing = value;
				}
			}
	
			/// <summary>
			/// Built by the table loaders from the foreign keys of other tables that point at this
			/// one.
			/// </summary>
			[ReadOnly(true)]
			[Editor(typeof(ChildTableUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[Category("Configuration")]
			[DefaultValue("(none)")]
			[Description("Click the button to set up child tables for this table")]
			public ArrayList ChildTables
			{
				get
				{
					return this.alChildTables;
				}
				set
				{
					this.alChildTables = value;
				}
			}
	
			[Description("Whether to generate search tools for this table on the view page.")]
			[DefaultValue("(none)")]
			[Category("Configuration")]
			public bool HasSearchTools
			{
				get
				{
					return this.bHasSearchTools;
				}
				set
				{
					this.bHasSearchTools = value;
				}
			}
	
			/// <summary>
			/// For a new table, the loaders set this to true when it has more than four columns.
			/// </summary>
			[Category("Configuration")]
			[Description("Whether to include a detail page. There must be an identity column in the table to be able to use a detail page.")]
			[DefaultValue("(none)")]
			public bool HasDetailPage
			{
				get
				{
					return this.bHasDetailPage;
				}
				set
				{
					this.bHasDetailPage = value;
				}
			}
	
			/// <summary>
			/// Starts as TableName; the TablePrefix setter strips prefixes from it.
			/// </summary>
			[DefaultValue("(none)")]
			[Description("The name to display the table as in the CMS. For example, a table named 'cms_orders' may be displayed as 'Orders'.")]
			[Category("Configuration")]
			public string ConfiguredName
			{
				get
				{
					return this.strConfiguredName;
				}
				set
				{
					this.strConfiguredName = value;
				}
			}
	
			/// <summary>
			/// First primary key column found for the table, or empty.
			/// </summary>
			[ReadOnly(true)]
			[Category("Table Information")]
			[DefaultValue("(none)")]
			[Description("Primary key information (if available).")]
			public string PrimaryKeyColumn
			{
				get
				{
					return this.strPrimaryKey;
				}
				set
				{
					this.strPrimaryKey = value;
				}
			}
	
			/// <summary>
			/// The column loaders leave any column with this name off every page.
			/// </summary>
			[ReadOnly(true)]
			[Category("Table Information")]
			[DefaultValue("(none)")]
			[Description("Identity column information (if available).")]
			public string IdentityColumn
			{
				get
				{
					return this.strIdentity;
				}
				set
				{
					this.strIdentity = value;
				}
			}
	
			/// <summary>
			/// The loaders give new tables 10.
			/// </summary>
			[DefaultValue("(none)")]
			[Category("Configuration")]
			[Description("The number of rows per page.")]
			public int PageSize
			{
				get
				{
					return this.iPageSize;
				}
				set
				{
					this.iPageSize = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Description("Click the button to order the fields as they will be displayed on the page")]
			[Editor(typeof(FieldOrderUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[Category("Configuration")]
			[ReadOnly(true)]
			public string SetOrder
			{
				get
				{
					return this.sSetOrder;
				}
				set
				{
					this.sSetOrder = value;
				}
			}
	
			/// <summary>
			/// Holds the parts of this table's select statement; getQueries and the update loaders
			/// rebuild it.
			/// </summary>
			[TypeConverter(typeof(CustomizeMasterQueryConverter))]
			[Editor(typeof(TableQueryUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[DefaultValue("(none)")]
			[Category("Configuration")]
			[Description("The SQL query to return the table information.")]
			[ReadOnly(true)]
			public masterQuery MasterQuery
			{
				get
				{
					return this.oMasterQuery;
				}
				set
				{
					this.oMasterQuery = value;
				}
			}
	
			/// <summary>
			/// List of classDependencies, one per foreign key column in this table; getDependency
			/// searches it by source column.
			/// </summary>
			[Category("Table Information")]
			[Editor(typeof(ForeignKeyCollectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[DefaultValue("(none)")]
			[ReadOnly(true)]
			[Description("Foreign key information (if available).")]
			public ArrayList ForeignKeys
			{
				get
				{
					return this.alForeignKeys;
				}
				set
				{
					this.alForeignKeys = value;
				}
			}
	
			/// <summary>
			/// Null until a column loader runs. updateColumnsSQL and updateColumnsMySQL treat null
			/// as a first load and apply the table-wide defaults only then.
			/// </summary>
			internal ArrayList Columns
			{
				get
				{
					return this.alTableColumns;
				}
				set
				{
					this.alTableColumns = value;
				}
			}
	
			[Description("Enter the column prefix to scrub them from generated names.")]
			[Category("Column Prefix")]
			[DefaultValue("(none)")]
			public string ColumnPrefix
			{
				get
				{
				return this.sColumnPrefix;
				}
				// Strips the prefix from DisplayColumnAs of the columns of the table at
				// CurrentSite.iCurrentTableIndex, so that index must point at this table before
				// the prefix is set. Display names are rewritten once; a later prefix change does
				// not restore them.
				set
				{
				foreach (site.classColumns sc in 
					((site.classTable)CurrentSite.arraylistAllTables[CurrentSite.iCurrentTableIndex]).alTableColumns)
				{
					// Same rule as TablePrefix: the match ignores case, and the name must be
					// longer than the prefix. Example: "cms_" turns "cms_firstname" into
					// "firstname".
					if (sc.DisplayColumnAs.Length > value.Length)
					if (sc.DisplayColumnAs.Substring(0, value.Length).ToUpper() == value.ToUpper())
					sc.DisplayColumnAs = sc.DisplayColumnAs.Substring(value.Length, sc.DisplayColumnAs.Length - value.Length);
				}
				this.sColumnPrefix = value;
				}
			}
		}

		/// <summary>
		/// One foreign key: SourceTableName.SourceColumnName references
		/// ForeignTableName.ForeignKeyColumn.
		/// </summary>
		[Serializable()]
		public class classDependencies
		{
			private string sForeignTableName;
			private string sForeignKeyColumn;
			private string sSourceTableName;
			private string sSourceColumnName;

			[ReadOnly(true)]
			[Category("Dependency Settings")]
			[DefaultValue("(none)")]
			public string ForeignTableName
			{
				get
				{
					return this.sForeignTableName;

				}
				set
				{
					this.sForeignTableName = value;
				}
			}

			[DefaultValue("(none)")]
			[ReadOnly(true)]
			[Category("Dependency Settings")]
			public string ForeignKeyColumn
			{
				get
				{
					return this.sForeignKeyColumn;

				}
				set
				{
					this.sForeignKeyColumn = value;
				}
			}
			
			[DefaultValue("(none)")]
			[Category("Dependency Settings")]
			[ReadOnly(true)]
			public string SourceTableName
			{
				get
				{
					return this.sSourceTableName;

				}
				set
				{
					this.sSourceTableName = value;
				}
			}
			
			[Category("Dependency Settings")]
			[ReadOnly(true)]
			[DefaultValue("(none)")]
			public string SourceColumnName
			{
				get
				{
					return this.sSourceColumnName;

				}
				set
				{
					this.sSourceColumnName = value;
				}
			}
		}

		/// <summary>
		/// Reverse view of a foreign key, stored on the referenced table. LinkedTableName and
		/// LinkedKeyColumn name the referencing table and column, and SourceKeyColumnName names the
		/// referenced column. ColumnText starts as the referencing table's name.
		/// </summary>
		[Serializable()]
		public class classChildTables
		{
			private string sLinkedTableName, sLinkedKeyColumn, sSourceKeyColumnName;
			private string sColumnText = "";

			[DefaultValue("(none)")]
			[ReadOnly(true)]
			[Category("Linked Table")]
			public string LinkedTableName
			{
				get
				{
				return sLinkedTableName;
				}
				set
				{
				sLinkedTableName = value;
				}
			}
			[Category("Linked Table")]
			[DefaultValue("(none)")]
			[ReadOnly(true)]
			public string LinkedKeyColumn
			{
				get
				{
				return this.sLinkedKeyColumn;
				}
				set
				{
				this.sLinkedKeyColumn = value;
				}
			}
			[DefaultValue("(none)")]
			[Category("Source Table")]
			[ReadOnly(true)]
			public string SourceKeyColumnName
			{
				get
				{
				return this.sSourceKeyColumnName;
				}
				set
				{
				this.sSourceKeyColumnName = value;
				}
			}
			[Category("Configuration")]
			[DefaultValue("(none)")]
			public string ColumnText
			{
				get
				{
				return this.sColumnText;
				}
				set
				{
				this.sColumnText = value;
				}
			}
		}
		
		/// <summary>
		/// A column's lookup against another table, filled by getQueries. sSelect lists value and
		/// name pairs, sJoin joins the lookup table to the main alias A, and sSelectElements is the
		/// extra select item. buildMasterQuery uses sJoin and sSelectElements only while bEnabled
		/// is true.
		/// </summary>
		[Serializable()]
		public class customQuery
		{
			public bool bEnabled;
			public string sJoin = "";
			public string sSelect = "";
			public bool bSimple = true;
			public string sTableName = "";
			public string sValueColumnName = "";
			public string sDisplayColumnName = "";
			public string sSelectElements = "";
		}

		/// <summary>
		/// One column: its database facts, page inclusion flags, display name, and the method ids
		/// chosen for display, edit and validation.
		/// </summary>
		[Serializable()]
			[DefaultProperty("DisplayColumnAs")]
			public class classColumns : DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{

			/* Backup properties */
			private string sColumnName;
			private string sDisplayColumnAs;
			private bool bIncludeOnViewPage;
			private bool bIncludeOnEditPage;
			private bool bIncludeOnInsertPage;
			private bool bIncludeOnDetailPage;
			private bool bFieldIsNullable;
			private bool bIncludeInSearch;
			/// <summary>
			/// Zero-based position in the read order from when the column was first seen; the
			/// update loaders leave it alone for existing columns.
			/// </summary>
			internal int iOrder;
			private string sColumnDefault;
			private string sDataType;
			private string sColumnInfo;
			private int iPrecision;
			private int iScale;
			private string sMaxLength;
			private DisplayAsOptions displayAsOptions = new DisplayAsOptions();
			private EditAsOptions editAsOptions = new EditAsOptions();	
			private ValidateAsOptions validateAsOptions = new ValidateAsOptions();
			/// <summary>
			/// Database data type kept aside, so it survives when DataType is set to "CUSTOM
			/// SELECT" for a lookup column.
			/// </summary>
			internal string sBackupDataType = "";
			private customQuery oCustomQuery = new customQuery();	
			private ISite _curISBNSite;

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}

			public override string GetLocalizedName(string Name)
			{
				switch (Name)
				{
					case "IncludeOnViewPage":
						return "Include on view page";
					case "IncludeOnDetailPage":
						return "Include on detail page";
					case "QuickSearch":
						return "Add quick-filter controls";
					case "IncludeOnEditPage":
						return "Include on edit page";
					case "IncludeOnInsertPage":
						return "Include on insert page";
					case "ColumnDefault":
						return "Column default";
					case "ColumnInfo":
						return "Column info";
					case "ColumnName":
						return "ColumnName";
					case "Precision":
						return "Precision";
					case "Scale":
						return "Scale";
					case "DataType":
						return "Data Type";
					case "FieldIsNullable":
						return "Field is nullable";
					case "MaxLength":
						return "Maximum length";
					case "DisplayColumnAs":
						return "Display column as";
					case "IncludeInSearch":
						return "Include in the search tools";
					case "DisplayAsFunction":
						return "Use this method to display";
					case "EditAsFunction":
						return "Use this method to edit/insert";
					case "ValidateAsFunction":
						return "Use this method to validate";
					case "CustomQuery":
						return "Generate select list";
					case "DisplayForeignColumn":
						return "Display foreign column";
					default:
						return base.GetLocalizedName (Name);
				}
			}

			/// <summary>
			/// Looks up the key Description + "_Descr" in the shared dictionary and falls back to
			/// the base text when that lookup returns null.
			/// </summary>
			public override string GetLocalizedDescription(string Description)
			{
				string strTranslated = CustomControls.Globalization.Dictionary.Translate(Description + "_Descr");
				if (strTranslated != null)
					return strTranslated;
				return base.GetLocalizedDescription (Description);
			}

			[Description("The name of the column in the table")]
			[DefaultValue("(none)")]
			[Category("Column Information")]
			[ReadOnly(true)]
			public string ColumnName
			{
				get
				{
					return this.sColumnName;
				}
				set
				{
					this.sColumnName = value;
				}
			}
	
			[Description("The name to use for this column on the page. For example, if you have a column named 'cms_firstname' you may display it as 'first name'.")]
			[DefaultValue("(none)")]
			[Category("Column Settings")]
			public string DisplayColumnAs
			{
				get
				{
					return this.sDisplayColumnAs;
				}
				set
				{
					this.sDisplayColumnAs = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Column Settings")]
			[Description("Whether to generate search controls for this field.")]
			public bool IncludeInSearch
			{
				get
				{
					return this.bIncludeInSearch;
				}
				set
				{
					this.bIncludeInSearch = value;
				}
			}
	
			[Category("Accessibility Settings")]
			[Description("Whether to include this page on the view page.")]
			public bool IncludeOnViewPage
			{
				get
				{
					return this.bIncludeOnViewPage;
				}
				set
				{
					this.bIncludeOnViewPage = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Accessibility Settings")]
			[Description("Whether to include this column on the detail page. There must be an identity column in the table to be able to use a detail page.")]
			public bool IncludeOnDetailPage
			{
				get
				{
					return this.bIncludeOnDetailPage;
				}
				set
				{
					this.bIncludeOnDetailPage = value;
				}
			}
	
			[Category("Accessibility Settings")]
			[Description("Whether to include this page on the edit page. You cannot edit or insert into identity or timestamp columns. If this column does not have a default value and it does not accept nulls then it must be included.")]
			public bool IncludeOnEditPage
			{
				get
				{
					return this.bIncludeOnEditPage;
				}
				set
				{
					this.bIncludeOnEditPage = value;
				}
			}
	
			[Category("Accessibility Settings")]
			[Description("Whether to include this page on the insert page. You cannot edit or insert into identity or timestamp columns. If this column does not have a default value and it does not accept nulls then it must be included.")]
			public bool IncludeOnInsertPage
			{
				get
				{
					return this.bIncludeOnInsertPage;
				}
				set
				{
					this.bIncludeOnInsertPage = value;
				}
			}
	
			[ReadOnly(true)]
			[Description("Whether the column is nullable or not.")]
			[Category("Column Information")]
			[DefaultValue("(none)")]
			public bool FieldIsNullable
			{
				get
				{
					return this.bFieldIsNullable;
				}
				set
				{
					this.bFieldIsNullable = value;
				}
			}
	
			[Category("Column Information")]
			[ReadOnly(true)]
			[DefaultValue("(none)")]
			[Description("The default value of the column.")]
			public string ColumnDefault
			{
				get
				{
					return this.sColumnDefault;
				}
				set
				{
					this.sColumnDefault = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Column Information")]
			[ReadOnly(true)]
			[Description("The data type of the column.")]
			public string DataType
			{
				get
				{
					return this.sDataType;
				}
				set
				{
					this.sDataType = value;
				}
			}
	
			[ReadOnly(true)]
			[Description("The maximum length of information that can be stored in the column. This information is only available for certain data types.")]
			[Category("Column Information")]
			[DefaultValue("(none)")]
			public string MaxLength
			{
				get
				{
					return this.sMaxLength;
				}
				set
				{
					this.sMaxLength = value;
				}
			}
	
			[ReadOnly(true)]
			[Description("The precision value (only applies to numerics and decimals)")]
			[Category("Column Information")]
			[DefaultValue("(none)")]
			public int Precision
			{
				get
				{
					return this.iPrecision;
				}
				set
				{
					this.iPrecision = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Column Information")]
			[ReadOnly(true)]
			[Description("The scale value (only applies to numerics and decimals)")]
			public int Scale
			{
				get
				{
					return this.iScale;
				}
				set
				{
					this.iScale = value;
				}
			}
	
			[Description("Reference column information.")]
			[Category("Column Information")]
			[ReadOnly(true)]
			public string ColumnInfo
			{
				get
				{
					return this.sColumnInfo;
				}
				set
				{
					this.sColumnInfo = value;
				}
			}
	
			[ReadOnly(true)]
			[Description("You can customise the query for the table to return an alternative value for this column.")]
			[TypeConverter(typeof(CustomizeQueryConverter))]
			[Editor(typeof(CustomizeColumnQueryUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[DefaultValue("(none)")]
			[Category("Query Settings")]
			public customQuery CustomQuery
			{
				get
				{
					return this.oCustomQuery;
				}
				set
				{
					this.oCustomQuery = value;
				}
			}
	
			/// <summary>
			/// FormatMethodIndex on this and the validate and display options holds a method id
			/// from methods.xml; the loaders fill it from getDefault.
			/// </summary>
			[TypeConverter(typeof(EditAsOptionsConverter))]
			[DefaultValue("(none)")]
			[Description("The method used to edit the information from this column.")]
			[ReadOnly(true)]
			[Category("Interface Configuration.")]
			public EditAsOptions EditAsFunction
			{
				get
				{
					return this.editAsOptions;
				}
				set
				{
					this.editAsOptions = value;
				}
			}

			[TypeConverter(typeof(ValidateAsOptionsConverter))]
			[DefaultValue("(none)")]
			[Description("The method used to perform the validation of information from this column.")]
			[ReadOnly(true)]
			[Category("Interface Configuration.")]
			public ValidateAsOptions ValidateAsFunction
			{
				get
				{
					return this.validateAsOptions;
				}
				set
				{
					this.validateAsOptions = value;
				}
			}
	
			[DefaultValue("(none)")]
			[Description("The method used to format the display of information from this column.")]
			[TypeConverter(typeof(DisplayAsOptionsConverter))]
			[ReadOnly(true)]
			[Category("Interface Configuration.")]
			public DisplayAsOptions DisplayAsFunction
			{
				get
				{
					return this.displayAsOptions;
				}
				set
				{
					this.displayAsOptions = value;
				}
			}
		}

		/// <summary>
		/// Three text parts of a table's select statement, and the statement assembled from them.
		/// </summary>
		[Serializable()]
		public class masterQuery
		{
			private string sSelectBody = "";
			private string sSelectPreBody = "";
			private string sSelectPostBody = "";
			public string sMasterQuery = "";

			/// <summary>
			/// Builds "Select &lt;pre-body&gt; &lt;body&gt;", adds the select element of each
			/// enabled lookup column, then " From [table] A", each enabled join and the post-body,
			/// and tidies spacing and commas. Example: body "A.[id], A.[catid]" with a lookup on
			/// catid gives "Select A.[id], A.[catid], C.[title] as REPLACE_CATID From [items] A
			/// left join [cat] C on A.[catid]=C.[id]", plus a trailing space.
			/// </summary>
			public void buildMasterQuery()
				{
					sMasterQuery = "Select " + sSelectPreBody + " " + sSelectBody;
					// The columns come from the table at CurrentSite.iCurrentTableIndex, not from
					// whichever table owns this object, so the caller must set that index first,
					// as getQueries and the update loaders do.
					foreach (site.classColumns sc in 
						((site.classTable)CurrentSite.arraylistAllTables[CurrentSite.iCurrentTableIndex]).Columns)
					{
						if (sc.CustomQuery.bEnabled)
						{
							sMasterQuery += ", " + sc.CustomQuery.sSelectElements.ToString();
						}
					}

					sMasterQuery += " From [" + ((site.classTable)CurrentSite.arraylistAllTables[CurrentSite.iCurrentTableIndex]).TableName + "] A ";
					foreach (site.classColumns sc in 
						((site.classTable)CurrentSite.arraylistAllTables[CurrentSite.iCurrentTableIndex]).Columns)
					{
						if (sc.CustomQuery.bEnabled)
						{
							sMasterQuery += " " + sc.CustomQuery.sJoin;
						}
					}
					sMasterQuery += " " + sSelectPostBody;
					// Collapses doubled spaces, removes the ",," left by an empty select element,
					// and removes the comma before From when the body ends in one.
					sMasterQuery = sMasterQuery.Replace("  ", " ");
					sMasterQuery = sMasterQuery.Replace(",,", ",");
					sMasterQuery = sMasterQuery.Replace(", From", " From");

					// For MySQL every square bracket is dropped, including any inside the pre- or
					// post-body text.
					if (CurrentSite.ServerType == "MYSQL")
					{
						sMasterQuery = sMasterQuery.Replace("[", "").Replace("]", "");
					}
				}
			public string SelectBody
			{
				get
				{
					return sSelectBody;
				}
				set
				{
					sSelectBody = value;
				}
			}
			public string SelectPreBody
			{
				get
				{
					return sSelectPreBody;
				}
				set
				{
					sSelectPreBody = value;
				}
			}
			public string SelectPostBody
			{
				get
				{
					return sSelectPostBody;
				}
				set
				{
					sSelectPostBody = value;
				}
			}
		}

		/// <summary>
		/// Wrapper holding the list of UserGroup objects.
		/// </summary>
		[Serializable()]
			public class classUserGroups
		{
			private ArrayList alUserGroups = new ArrayList();
			public ArrayList UserGroups
			{
				get
				{
					return this.alUserGroups;
				}
				set
				{
					this.alUserGroups = value;
				}
			}
		}

		/// <summary>
		/// One group's permissions on one table. Every flag starts true, and the setters keep View
		/// on whenever Detail, Edit, Insert or Delete is turned on.
		/// </summary>
		[Serializable()]
		[DefaultProperty("View")]
		public class classTableAccess: DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{
			private string sTableName;
			private bool bView = true, bEdit = true, bInsert = true, bDelete = true, bDetail = true, bIsInMenu = true;
			private ISite _curISBNSite;

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}

			public override string GetLocalizedName(string Name)
			{
				switch (Name)
				{
					case "IsInMenu":
						return "Include in menu";
					default:
						return base.GetLocalizedName (Name);
				}
			}


			[Description("The name of the table")]
			[DefaultValue("(none)")]
			[ReadOnly(true)]
			[Category("Information")]
			public string TableName
			{
				get
				{
					return this.sTableName;
				}
				set
				{
					this.sTableName = value;
				}
			}

			[DefaultValue("(none)")]
			[Category("Configuration")]
			[Description("Whether to include this table in the menu.")]
			public bool IsInMenu
			{
				get
				{
					return this.bIsInMenu;
				}
				set
				{
					this.bIsInMenu = value;
				}
			}
	
			[Category("Access Settings")]
			[DefaultValue("(none)")]
			[Description("Whether the user can view this table or not. Editing, inserting, viewing detail and deleting are all dependant on viewing.")]
			public bool View
			{
				get
				{
					return this.bView;
				}
				// Turning View off clears Edit, Insert, Delete and Detail, and turning it back on
				// restores none of them. Example: with Edit true, setting View to false and then
				// to true leaves Edit false.
				set
				{
				this.bView = value;
				if (!this.bView)
				{
					this.bEdit = false;
					this.bInsert = false;
					this.bDelete = false;
					this.bDetail = false;
				}
				}
			}
	
			[Category("Access Settings")]
			[DefaultValue("(none)")]
			[Description("Whether the user can view a detail summary of a record from this table. The detail is dependant on viewing.")]
			public bool Detail
			{
				get
				{
				return this.bDetail;
				}
				// Turning Detail on forces View on; turning it off leaves View alone. Edit, Insert
				// and Delete below follow the same rule.
				set
				{
				this.bDetail = value;
				if (this.bDetail == true)
				this.bView = true;
				}
			}
	
			[DefaultValue("(none)")]
			[Category("Access Settings")]
			[Description("Whether the user can edit this table or not. Editing is dependant on viewing.")]
			public bool Edit
			{
				get
				{
					return this.bEdit;
				}
				set
				{
				this.bEdit = value;
				if (this.bEdit == true)
					this.bView = true;
				}
			}
	
			[DefaultValue("(none)")]
			[Description("Whether the user can insert into this table or not. Inserting is dependant on viewing.")]
			[Category("Access Settings")]
			public bool Insert
			{
				get
				{
					return this.bInsert;
				}
				set
				{
				this.bInsert = value;
				if (this.bInsert == true)
					this.bView = true;
				}
			}

			[Category("Access Settings")]
			[Description("Whether the user can delete from this table or not. Deleting is dependant on viewing.")]
			[DefaultValue("(none)")]
			public bool Delete
			{
				get
				{
					return this.bDelete;
				}
				set
				{
					this.bDelete = value;
					if (this.bDelete == true)
						this.bView = true;

				}
			}
		}

		/// <summary>
		/// A user group with its per-table access list. initialSetup and the update loaders add
		/// classTableAccess entries, and RemoveDeletedTables drops entries whose table is gone.
		/// </summary>
		[Serializable()]
			public class UserGroup : DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{
			private string sUserGroupName;
			private string sUserGroupID;
			private ISite _curISBNSite;

			[ReadOnly(true)]
			[Category("Information")]
			[DefaultValue("(none)")]
			[Description("The name of the usergroup")]
			public string UserGroupName
			{
				get
				{
					return this.sUserGroupName;
				}
				set
				{
					this.sUserGroupName = value;
				}
			}

			[Description("The ID of the usergroup")]
			[Category("Information")]
			[ReadOnly(true)]
			[DefaultValue("(none)")]
			public string UserGroupID
			{
				get
				{
					return this.sUserGroupID;
				}
				set
				{
					this.sUserGroupID = value;
				}
			}

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}

			public override string GetLocalizedName(string Name)
			{
				switch (Name)
				{
					case "UserGroupID":
						return "Usergroup ID";
					case "UserGroupName":
						return "Usergroup name";
					default:
						return base.GetLocalizedName (Name);
				}
			}

			public ArrayList alTableAccess = new ArrayList();
		}

		/// <summary>
		/// Login and user-group settings. The fields are internal, and initialSetup sets the two
		/// simple-mode flags on them directly.
		/// </summary>
		[Serializable()]
		public class classLoginConfig : DynamicTypeDescriptor, System.ComponentModel.IComponent, System.IDisposable
		{
			/* Backup properties */
			internal string sUserTable;
			internal string sUsernameColumn;
			internal string sUserPasswordColumn;
			internal string sUserIDColumn;
			internal string sUserUsergroupIDColumn;
			private string sSQLQUERYUsers;
			internal string sUsergroupTable;
			internal string sUsergroupColumn;
			internal string sUsergroupIDColumn;
			internal string sUsergroupWhereClause;
			internal string sAdminPassword = "";
			private string sSQLQUERYUsergroups;
			internal bool bSimpleUsers;
			internal bool bSimpleUsergroups;
			private ISite _curISBNSite;

			public event EventHandler Disposed;

			[Browsable(false)]
			public virtual ISite Site
			{
				get
				{
					return _curISBNSite;
				}
				set
				{
					this._curISBNSite = value;
				}
			}

			public virtual void Dispose()
			{
				if (Disposed != null)
					Disposed (this, EventArgs.Empty);
			}

			public override string GetLocalizedName(string Name)
			{
				switch (Name)
				{
					case "SQLQueryUsers":
						return "SQL query for logins";
					case "SQLQueryUsergroups":
						return "SQL query for usergroups";
					case "AdminPassword":
						return "Admin Password";
					default:
						return base.GetLocalizedName (Name);
				}
			}

			[Category("Access Settings")]
			[DefaultValue("(none)")]
			[Editor(typeof(UserAccessUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[ReadOnly(true)]
			[Description("The query used to check user credentials")]
			public string SQLQueryUsers
			{
				get
				{
					return this.sSQLQUERYUsers;
				}
				// An empty query switches bSimpleUsers on; a non-empty one does not switch it off.
				set
				{
					this.sSQLQUERYUsers = value;
					if (value == "")
						this.bSimpleUsers = true;
				}
			}

			[Description("The password to use when there is no available user information.")]
			[DefaultValue("(none)")]
			[Category("Simple Users Admin Password")]
			public string AdminPassword
			{
				get
				{
					return this.sAdminPassword;
				}
				// Empty input is ignored, and a value is stored only while bSimpleUsers is true;
				// otherwise the assignment is dropped without error.
				set
				{
					if (value == "")
						return;
					if (this.bSimpleUsers)
						sAdminPassword = value;
				}
			}


			[Category("Access Settings")]
			[Editor(typeof(UserGroupUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[DefaultValue("(none)")]
			[Description("The query used to retrieve usergroup information")]
			[ReadOnly(true)]
			public string SQLQueryUsergroups
			{
				get
				{
					return this.sSQLQUERYUsergroups;
				}
				// An empty query switches bSimpleUsergroups on; a non-empty one does not switch it
				// off.
				set
				{
					this.sSQLQUERYUsergroups = value;
					if (value == "")
						this.bSimpleUsergroups = true;
				}
			}
		}

		/// <summary>
		/// One variable of a method, as getVars reads it: name, value and help text.
		/// </summary>
		[Serializable()]
			public class classVars
		{
			public string VAR_NAME;
			public string VAR_VALUE;
			public string VAR_HELPTEXT;
		}

		#endregion

		#region schema functions

		/// <summary>
		/// Finds the methods.xml record whose first child equals the id, then reads its sixth,
		/// seventh and eighth children as settable, static and log variables. Returns a list of
		/// exactly three lists in that order; an unknown id gives three empty lists.
		/// </summary>
		internal ArrayList getVars(int iMethodID)
		{
			ArrayList alSettableVars = new ArrayList();
			ArrayList alStaticVars = new ArrayList();
			ArrayList alLogVars = new ArrayList();

			ArrayList returnArray = new ArrayList();

			// ChildNodes[1] is the document's second top-level node, taken as the element that
			// holds the method records; this relies on exactly one node, such as the XML
			// declaration, coming before it.
			XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				
			foreach( XmlNode xmlScanAll in xmlScanAllNodes )
			{
				
				IEnumerator enumerator = xmlScanAll.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				if (xmlSource.InnerText == iMethodID.ToString())
				{
					// Five more moves go from the id, child one, to child six.
					for (int iX = 0; iX < 5; iX++)
						enumerator.MoveNext();
					XmlNode xmlThisNode = (XmlNode)enumerator.Current;
					IEnumerator enumer = xmlThisNode.GetEnumerator();
					// Each variable takes three consecutive children: name, then value, then help
					// text.
					while (enumer.MoveNext())
					{
						XmlNode xmlThisNode2 = (XmlNode)enumer.Current;
						site.classVars oClassVars = new site.classVars();
						oClassVars.VAR_NAME = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_VALUE = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_HELPTEXT = xmlThisNode2.InnerText;
						alSettableVars.Add(oClassVars);
					}

					enumerator.MoveNext();
					xmlThisNode = (XmlNode)enumerator.Current;
					enumer = xmlThisNode.GetEnumerator();
					while (enumer.MoveNext())
					{
						XmlNode xmlThisNode2 = (XmlNode)enumer.Current;
						site.classVars oClassVars = new site.classVars();
						oClassVars.VAR_NAME = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_VALUE = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_HELPTEXT = xmlThisNode2.InnerText;
						alStaticVars.Add (oClassVars);
					}

					enumerator.MoveNext();
					xmlThisNode = (XmlNode)enumerator.Current;
					enumer = xmlThisNode.GetEnumerator();
					while (enumer.MoveNext())
					{
						XmlNode xmlThisNode2 = (XmlNode)enumer.Current;
						site.classVars oClassVars = new site.classVars();
						oClassVars.VAR_NAME = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_VALUE = xmlThisNode2.InnerText;
						enumer.MoveNext();
						xmlThisNode2 = (XmlNode)enumer.Current;
						oClassVars.VAR_HELPTEXT = xmlThisNode2.InnerText;
						alLogVars.Add (oClassVars);
					}

					

					returnArray.Add(alSettableVars);
					returnArray.Add(alStaticVars);
					returnArray.Add(alLogVars);
					return returnArray;
				
				}
			}
			returnArray.Add(alSettableVars);
			returnArray.Add(alStaticVars);
			returnArray.Add(alLogVars);
			return returnArray;
				
		}


		/// <summary>
		/// Chooses the default method id for a column type. The type's record in columnTypes.xml
		/// has the type name first; DISPLAY, EDIT and VALIDATE select child two, three or four,
		/// which lists candidate ids. A candidate whose name flag is a suffix of the column name
		/// wins; otherwise the id three children further on is returned. An unlisted type, or a
		/// default that fails to parse, gives 0.
		/// </summary>
		internal int getDefault(string strColumnType, string strMethodType, string strColumnName)
		{
			int iMethodTypeNumber = 0;
			int iReturn = 0;
			switch(strMethodType)
			{
				case "DISPLAY":
					iMethodTypeNumber = 2;
					break;
				case "EDIT":
					iMethodTypeNumber = 3;
					break;
				case "VALIDATE":
					iMethodTypeNumber = 4;
					break;
			}
			XmlNode xmlColumnType  = this.DocColumnTypes.ChildNodes[1];	
				
			foreach( XmlNode xmlDataType in xmlColumnType )
			{
				
				IEnumerator enumerator = xmlDataType.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				if (xmlSource.InnerText == strColumnType)
				{
					// Starting from child one, n - 1 moves land on child n. Example: EDIT sets n
					// to 3, so two moves reach child three, and the fallback below then sits at
					// child six.
					for (int iX = 1; iX < iMethodTypeNumber; iX++)
						enumerator.MoveNext();
					XmlNode xmlThisNode = (XmlNode)enumerator.Current;
					IEnumerator enumer = xmlThisNode.GetEnumerator();
					while (enumer.MoveNext())
					{
						XmlNode xmlThisNode2 = (XmlNode)enumer.Current;
						try
						{
							// GetColumnNameFlag returns the candidate's flag in upper case, and
							// the column name is upper-cased too, so the match ignores case.
							// Example: a flag "EMAIL" matches "ContactEmail". A flag longer than
							// the name throws in Substring, and the catch moves on to the next
							// candidate. An empty flag never wins.
							string strColumnNameFlag = GetColumnNameFlag(int.Parse(xmlThisNode2.InnerText));
							if ((strColumnName.ToUpper().Substring(strColumnName.Length-strColumnNameFlag.Length, strColumnNameFlag.Length) == strColumnNameFlag) && strColumnNameFlag != "")
							{
								iReturn = int.Parse(xmlThisNode2.InnerText);
								return iReturn;
							}
						}
						catch (Exception e)
						{}
					}

					// Three more moves from child n reach the type's default: child five for
					// DISPLAY, six for EDIT, seven for VALIDATE.
					for (int iX = 0; iX < 3; iX++)
						enumerator.MoveNext();
					try
					{
						xmlThisNode = (XmlNode)enumerator.Current;
						iReturn = int.Parse(xmlThisNode.InnerText);
					}
					catch (Exception e)
					{
						iReturn = 0;
					}
					return iReturn;
				
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the upper-cased text of the ninth child of the method record with this id, or ""
		/// when no record matches.
		/// </summary>
		internal string GetColumnNameFlag(int iMethodID)
			{
				XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				
				foreach( XmlNode xmlScanAll in xmlScanAllNodes )
				{
				
					IEnumerator enumerator = xmlScanAll.GetEnumerator();
					enumerator.MoveNext();
					XmlNode xmlSource = (XmlNode)enumerator.Current;
					if (xmlSource.InnerText == iMethodID.ToString())
					{
						for (int iX = 0; iX < 8; iX++)
							enumerator.MoveNext();
						XmlNode xmlThisNode = (XmlNode)enumerator.Current;
						return xmlThisNode.InnerText.ToUpper();
					
					}
				}
				return "";
			}
		
		/// <summary>
		/// Seeds CurrentSite with one group, "Administration" with id "0", holding a
		/// classTableAccess with all permissions on for each loaded table, and turns on simple
		/// users and user groups. Each call appends another such group, and tables must be loaded
		/// first or the group's list is empty.
		/// </summary>
		internal void initialSetup()
		{
			site.UserGroup ugAdminGroup = new site.UserGroup();
			ugAdminGroup.UserGroupID = "0";
			ugAdminGroup.UserGroupName = "Administration";
			CurrentSite.ClassLoginConfig.bSimpleUsergroups = true;
			CurrentSite.ClassLoginConfig.bSimpleUsers = true;
			ArrayList tempAccessList = new ArrayList();
			foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
			{
				site.classTableAccess oClassTableAccess = new site.classTableAccess();
				oClassTableAccess.TableName = oClassTable.TableName.ToString();
				tempAccessList.Add (oClassTableAccess);
			}
			ugAdminGroup.alTableAccess = tempAccessList;
			CurrentSite.ClassUserGroups.UserGroups.Add(ugAdminGroup);
		}

		/// <summary>
		/// Returns the eighth child of the column type's record, matched exactly (callers pass the
		/// type in upper case), or a fixed message when the type is not listed.
		/// </summary>
		internal string getDataTypeInfo(string strColumnType)
		{

			XmlNode xmlColumnType  = this.DocColumnTypes.ChildNodes[1];	
				
			foreach( XmlNode xmlDataType in xmlColumnType )
			{
				
				IEnumerator enumerator = xmlDataType.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				if (xmlSource.InnerText == strColumnType)
				{
					for (int iX = 0; iX < 7; iX++)
						enumerator.MoveNext();
					xmlSource = (XmlNode)enumerator.Current;
					return xmlSource.InnerText;
				
				}
			}
			return "No column type information available";
		}

		/// <summary>
		/// First-load column read from SQL Server's information_schema. Columns and ChildTables are
		/// replaced, so earlier column settings on this object are lost. It sets per-column
		/// defaults, the table's select body, and its grid, detail and search flags.
		/// </summary>
		internal void getSQLColumns(site.classTable tableStruct)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = CurrentSite.DatabaseConnectionString;
			cmd.Connection = conn;

			string sTableName = tableStruct.TableName;
			
			System.Data.DataSet dsColumns = new System.Data.DataSet();
			// ODBC binds parameters by position at the "?" marker; the parameter's name plays no
			// part in binding.
			string strColumnSQL = "select * from information_schema.columns where Table_Name=?";
			OdbcDataAdapter daColumns = new OdbcDataAdapter(strColumnSQL, conn);
			daColumns.SelectCommand.Parameters.AddWithValue("@Table_Name", sTableName);
			// The connection is opened before the try, and the finally closes it whether or not
			// Fill succeeds.
			conn.Open();
			try
			{
				daColumns.Fill(dsColumns);
			}
			finally
			{
				conn.Close();
			}
			DataTable dtColumns = dsColumns.Tables[0];
			DataView dvColumns = new DataView(dtColumns);
			tableStruct.Columns = new System.Collections.ArrayList();
			tableStruct.ChildTables = new ArrayList();

			site.classColumns columnStruct;
			string strAllSelect = "";
			int iTableOrder = 0;
			bool bTooMuchInGridText = false;
			int iNumberOfNullableFields = 0;
			int iOurTableColumns = 0;
			foreach( System.Data.DataRowView drViewRow in dvColumns)
			{
				columnStruct = new site.classColumns();
				// MaxLength takes the character length, else the numeric precision, else "0".
				if (drViewRow["CHARACTER_MAXIMUM_LENGTH"].ToString() != "")
					columnStruct.MaxLength = drViewRow["CHARACTER_MAXIMUM_LENGTH"].ToString();
				else if (drViewRow["NUMERIC_PRECISION"].ToString() != "")
					columnStruct.MaxLength = drViewRow["NUMERIC_PRECISION"].ToString();
				else
					columnStruct.MaxLength = "0";
				columnStruct.iOrder = int.Parse(drViewRow["ORDINAL_POSITION"].ToString());
				columnStruct.ColumnDefault = drViewRow["COLUMN_DEFAULT"].ToString();
				columnStruct.ColumnName = drViewRow["COLUMN_NAME"].ToString();
				columnStruct.DisplayColumnAs = drViewRow["COLUMN_NAME"].ToString();
				columnStruct.DataType = drViewRow["DATA_TYPE"].ToString();
				try
				{
					columnStruct.Precision = int.Parse(drViewRow["NUMERIC_PRECISION"].ToString());
					columnStruct.Scale = int.Parse(drViewRow["NUMERIC_SCALE"].ToString());
				}
				catch (Exception e)
				{}
				columnStruct.sBackupDataType = drViewRow["DATA_TYPE"].ToString();
				strAllSelect = strAllSelect + "A.[" + columnStruct.ColumnName + "], ";
				// Replaces the ORDINAL_POSITION value read above with a zero-based counter, so
				// iOrder follows the read order from 0.
				columnStruct.iOrder = iTableOrder;
				iTableOrder++;
				columnStruct.DisplayAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "DISPLAY", columnStruct.ColumnName);
				columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "EDIT", columnStruct.ColumnName);
				// A character type shorter than 500 takes the VARCHAR edit default instead of its
				// own. Example: an nchar column of length 20 gets VARCHAR's edit method, while a
				// varchar of length 800 keeps its own type's default.
				if (columnStruct.MaxLength != "" && columnStruct.DataType.ToUpper().IndexOf("CHAR") != -1)
					if (int.Parse(columnStruct.MaxLength) < 500)
						columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault("VARCHAR", "EDIT", columnStruct.ColumnName);
				// An edit method id of 10 on any column turns off in-grid editing for the whole
				// table at the end.
				if (columnStruct.EditAsFunction.FormatMethodIndex == 10)
					bTooMuchInGridText = true;
				columnStruct.ColumnInfo = this.getDataTypeInfo(columnStruct.DataType.ToUpper());
				
				if( drViewRow["IS_NULLABLE"].ToString() == "NO" )
				{
					columnStruct.FieldIsNullable = false;
				}
				else
				{
					columnStruct.FieldIsNullable = true;
					iNumberOfNullableFields++;
				}
				// Nullable columns get validation method 27; required ones get their type's
				// default.
				if (columnStruct.FieldIsNullable)
				{
					columnStruct.ValidateAsFunction.FormatMethodIndex = 27;
				}
				else
				{
					columnStruct.ValidateAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "VALIDATE", columnStruct.ColumnName);
				}
				// The identity column and timestamp columns are left off every page; all other
				// columns start on the view, edit, insert and detail pages.
				if (drViewRow["COLUMN_NAME"].ToString() == tableStruct.IdentityColumn || drViewRow["DATA_TYPE"].ToString().ToUpper() == "TIMESTAMP")
				{
					columnStruct.IncludeOnEditPage = false;
					columnStruct.IncludeOnViewPage = false;
					columnStruct.IncludeOnInsertPage = false;
					columnStruct.IncludeOnDetailPage = false;
				}
				else
				{
					columnStruct.IncludeOnEditPage = true;
					columnStruct.IncludeOnViewPage = true;
					iOurTableColumns++;
					columnStruct.IncludeOnInsertPage = true;
					if (!columnStruct.FieldIsNullable && columnStruct.ColumnDefault == "")
					{
						columnStruct.IncludeOnEditPage = true;
						columnStruct.IncludeOnInsertPage = true;
					}
					columnStruct.IncludeOnDetailPage = true;
				}
				// Search covers visible columns except image and binary types.
				if ((columnStruct.DataType.ToUpper() != "IMAGE") && (columnStruct.IncludeOnViewPage) && (columnStruct.DataType.ToUpper().IndexOf("BINARY") == -1))
					columnStruct.IncludeInSearch = true;
				else
					columnStruct.IncludeInSearch = false;

				tableStruct.Columns.Add(columnStruct);
			}
			// Wide tables hide nullable columns from view and search when there are more than 8
			// visible columns, more than 4 of them not nullable by the count, and at least one
			// nullable. Example: 10 visible with 3 nullable gives 10 - 3 = 7 > 4, so the 3
			// nullable columns are hidden; 9 visible with 5 nullable gives 4, and nothing changes.
			if (iOurTableColumns > 8)
			{
				if ((iOurTableColumns - iNumberOfNullableFields > 4) &&(iNumberOfNullableFields > 0))
				{
					foreach( site.classColumns oListColumn in tableStruct.Columns)
					{
						if (oListColumn.FieldIsNullable)
						{
							oListColumn.IncludeOnViewPage = false;
							oListColumn.IncludeInSearch = false;
						}
						
					}
				}
			}
			// Drops the trailing ", " from the column list. Example: "A.[id], A.[name], " becomes
			// "A.[id], A.[name]".
			tableStruct.MasterQuery.SelectBody = strAllSelect.Substring(0, strAllSelect.Length - 2);
			// These counts cover every column read, hidden ones included. Example: 4 columns give
			// grid editing and no detail page; 5 give a detail page and no grid editing.
			tableStruct.InGridEditing = (iTableOrder < 5) && !bTooMuchInGridText;
			tableStruct.HasDetailPage = iTableOrder > 4;
			tableStruct.HasSearchTools = true;
		}
		/// <summary>
		/// MySQL variant of getSQLColumns, reading SHOW FULL COLUMNS. Besides the same defaults, it
		/// parses the type text, marks an auto_increment column as the table's identity, and sets
		/// page flags from the column's Privileges.
		/// </summary>
		internal void getMySQLColumns(site.classTable tableStruct)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = CurrentSite.DatabaseConnectionString;
			cmd.Connection = conn;

			string sTableName = tableStruct.TableName;
			
			System.Data.DataSet dsColumns = new System.Data.DataSet();
			// Backticks inside the name are doubled so the name stays inside the quoted
			// identifier.
			string strColumnSQL = "SHOW FULL COLUMNS FROM `" + sTableName.Replace("`", "``") + "`";
			OdbcDataAdapter daColumns = new OdbcDataAdapter(strColumnSQL, conn);
			conn.Open();
			try
			{
				daColumns.Fill(dsColumns);
			}
			finally
			{
				conn.Close();
			}
			DataTable dtColumns = dsColumns.Tables[0];
			DataView dvColumns = new DataView(dtColumns);
			tableStruct.Columns = new System.Collections.ArrayList();
			tableStruct.ChildTables = new ArrayList();

			site.classColumns columnStruct;
			string strAllSelect = "";
			int iTableOrder = 0;
			bool bTooMuchInGridText = false;
			int iNumberOfNullableFields = 0;
			int iOurTableColumns = 0;
			string strWorkingString = "";
			foreach( System.Data.DataRowView drViewRow in dvColumns)
			{
				columnStruct = new site.classColumns();
				columnStruct.ColumnDefault = drViewRow["Default"].ToString();
				columnStruct.ColumnName = drViewRow["Field"].ToString();
				columnStruct.DisplayColumnAs = drViewRow["Field"].ToString();
				strWorkingString = drViewRow["Type"].ToString();
				// Splits the type text at the first parenthesis. Examples: "varchar(50)" gives
				// type varchar and MaxLength "50"; "decimal(10,2)" gives Precision 10, Scale 2 and
				// MaxLength "12"; "int(11) unsigned" gives int and "11"; "text" gives MaxLength
				// "0" with zero precision and scale. The type stays lower case, and later
				// comparisons upper-case it.
				if (strWorkingString.IndexOf("(") != -1)
				{
					columnStruct.DataType = strWorkingString.Substring(0, strWorkingString.IndexOf("("));
					strWorkingString = strWorkingString.Substring(strWorkingString.IndexOf("(") + 1);
					columnStruct.MaxLength = strWorkingString.Substring(0, strWorkingString.IndexOf(")"));
					if (columnStruct.MaxLength.IndexOf(",") != -1)
					{
						try
						{
							columnStruct.Precision = int.Parse(columnStruct.MaxLength.Split(",".ToCharArray())[0]);
							columnStruct.Scale = int.Parse(columnStruct.MaxLength.Split(",".ToCharArray())[1]);
							columnStruct.MaxLength = (columnStruct.Precision + columnStruct.Scale).ToString();
						}
						catch	(Exception e)
						{}
					}
				}
				else
				{
					columnStruct.DataType = strWorkingString;
					columnStruct.MaxLength = "0";
					columnStruct.Precision = 0;
					columnStruct.Scale = 0;
				}
				columnStruct.sBackupDataType = columnStruct.DataType;
				// MySQL time columns are selected through TIME_FORMAT under their own name;
				// buildMasterQuery removes the brackets later.
				if (columnStruct.DataType == "time")
					strAllSelect += "TIME_FORMAT([" + columnStruct.ColumnName + "], '%H:%i:%s') as [" + columnStruct.ColumnName + "], ";
				else
					strAllSelect += "A.[" + columnStruct.ColumnName + "], ";
				columnStruct.iOrder = iTableOrder;
				iTableOrder++;
				columnStruct.DisplayAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "DISPLAY", columnStruct.ColumnName);
				columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "EDIT", columnStruct.ColumnName);
				if (columnStruct.MaxLength != "" && columnStruct.DataType.ToUpper().IndexOf("CHAR") != -1)
					if (int.Parse(columnStruct.MaxLength) < 500)
						columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault("VARCHAR", "EDIT", columnStruct.ColumnName);
				if (columnStruct.EditAsFunction.FormatMethodIndex == 10)
					bTooMuchInGridText = true;
				columnStruct.ColumnInfo = this.getDataTypeInfo(columnStruct.DataType.ToUpper());
				
				if( drViewRow["Null"].ToString() == "YES" )
				{
					columnStruct.FieldIsNullable = true;
					iNumberOfNullableFields++;
				}
				else
				{
					columnStruct.FieldIsNullable = false;
				}
				// Any auto_increment column becomes the identity; with more than one, the last one
				// wins.
				if (drViewRow["Extra"].ToString().ToLower().IndexOf("auto_increment") != -1)
				{
					tableStruct.IdentityColumn = columnStruct.ColumnName;
				}
				if (columnStruct.FieldIsNullable)
				{
					columnStruct.ValidateAsFunction.FormatMethodIndex = 27;
				}
				else
				{
					columnStruct.ValidateAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "VALIDATE", columnStruct.ColumnName);
				}
				if (columnStruct.ColumnName == tableStruct.IdentityColumn || columnStruct.DataType.ToUpper() == "TIMESTAMP" || drViewRow["Extra"].ToString().ToLower().IndexOf("auto_increment") != -1)
				{
					columnStruct.IncludeOnEditPage = false;
					columnStruct.IncludeOnViewPage = false;
					columnStruct.IncludeOnInsertPage = false;
					columnStruct.IncludeOnDetailPage = false;
				}
				else
				{
					// Privileges is a text list such as "select,insert,update,references". View
					// and detail need select, edit needs select and update, and insert needs
					// select and insert. A column that is not nullable and has no default is
					// forced onto edit and insert.
					strWorkingString = drViewRow["Privileges"].ToString();
					columnStruct.IncludeOnEditPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("update") != -1);
					columnStruct.IncludeOnViewPage = strWorkingString.IndexOf("select") != -1;
					iOurTableColumns++;
					columnStruct.IncludeOnInsertPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("insert") != -1);
					if (!columnStruct.FieldIsNullable && columnStruct.ColumnDefault == "")
					{
						columnStruct.IncludeOnEditPage = true;
						columnStruct.IncludeOnInsertPage = true;
					}
					columnStruct.IncludeOnDetailPage = strWorkingString.IndexOf("select") != -1;
				}
				if ((columnStruct.DataType.ToUpper() != "IMAGE") && (columnStruct.IncludeOnViewPage) && (columnStruct.DataType.ToUpper().IndexOf("BINARY") == -1))
					columnStruct.IncludeInSearch = true;
				else
					columnStruct.IncludeInSearch = false;

				tableStruct.Columns.Add(columnStruct);
			}
			if (iOurTableColumns > 8)
			{
				if ((iOurTableColumns - iNumberOfNullableFields > 4) &&(iNumberOfNullableFields > 0))
				{
					foreach( site.classColumns oListColumn in tableStruct.Columns)
					{
						if (oListColumn.FieldIsNullable)
						{
							oListColumn.IncludeOnViewPage = false;
							oListColumn.IncludeInSearch = false;
						}
						
					}
				}
			}
			tableStruct.MasterQuery.SelectBody = strAllSelect.Substring(0, strAllSelect.Length - 2);
			tableStruct.InGridEditing = (iTableOrder < 5) && !bTooMuchInGridText;
			tableStruct.HasDetailPage = iTableOrder > 4;
			tableStruct.HasSearchTools = true;
		}

		/// <summary>
		/// Refreshes a table's columns from information_schema while keeping the user's choices.
		/// Existing columns are matched by exact name and updated in place, and new ones get full
		/// defaults. Table-wide defaults and the hiding of nullable columns apply only when Columns
		/// was null, and columns no longer in the database are removed at the end.
		/// </summary>
		internal void updateColumnsSQL(site.classTable tableStruct)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = CurrentSite.DatabaseConnectionString;
			cmd.Connection = conn;

			string sTableName = tableStruct.TableName;
			
			System.Data.DataSet dsColumns = new System.Data.DataSet();
			string strColumnSQL = "select * from information_schema.columns where Table_Name=?";
			OdbcDataAdapter daColumns = new OdbcDataAdapter(strColumnSQL, conn);
			daColumns.SelectCommand.Parameters.AddWithValue("@Table_Name", sTableName);
			conn.Open();
			try
			{
				daColumns.Fill(dsColumns);
			}
			finally
			{
				conn.Close();
			}
			DataTable dtColumns = dsColumns.Tables[0];
			DataView dvColumns = new DataView(dtColumns);
			bool bNewTable = tableStruct.Columns == null;
			if (bNewTable)
				tableStruct.Columns = new System.Collections.ArrayList();
			tableStruct.ChildTables = new ArrayList();

			site.classColumns columnStruct;
			string strAllSelect = "";
			int iTableOrder = 0;
			bool bTooMuchInGridText = false;
			int iNumberOfNullableFields = 0;
			int iOurTableColumns = 0;
			int iColumnID = 0;
			string strPrevDataType = "";
			string strDatabaseColumnNames = "|";
			foreach( System.Data.DataRowView drViewRow in dvColumns)
			{
				// getColumnID returns the column's position in the existing list, or -1 for a
				// column not seen before.
				iColumnID = getColumnID(drViewRow["COLUMN_NAME"].ToString(), tableStruct);
				// Collects names as "|a|b|c|" for the removal pass at the end.
				strDatabaseColumnNames += drViewRow["COLUMN_NAME"].ToString() + "|";
				if (iColumnID == -1)
				{
					columnStruct = new site.classColumns();
				}
				else
				{
					columnStruct = (site.classColumns)tableStruct.Columns[iColumnID];
				}
				if (drViewRow["CHARACTER_MAXIMUM_LENGTH"].ToString() != "")
					columnStruct.MaxLength = drViewRow["CHARACTER_MAXIMUM_LENGTH"].ToString();
				else if (drViewRow["NUMERIC_PRECISION"].ToString() != "")
					columnStruct.MaxLength = drViewRow["NUMERIC_PRECISION"].ToString();
				else
					columnStruct.MaxLength = "0";
				columnStruct.ColumnDefault = drViewRow["COLUMN_DEFAULT"].ToString();
				columnStruct.ColumnName = drViewRow["COLUMN_NAME"].ToString();
				// The display name is set only for new columns, so display text the user changed
				// survives the refresh.
				if (iColumnID == -1)
					columnStruct.DisplayColumnAs = drViewRow["COLUMN_NAME"].ToString();
				if (iColumnID != -1)
					strPrevDataType = columnStruct.DataType;
				else
					strPrevDataType = "";
				columnStruct.DataType = drViewRow["DATA_TYPE"].ToString();
				try
				{
					columnStruct.Precision = int.Parse(drViewRow["NUMERIC_PRECISION"].ToString());
					columnStruct.Scale = int.Parse(drViewRow["NUMERIC_SCALE"].ToString());
				}
				catch (Exception e)
				{}
				columnStruct.sBackupDataType = drViewRow["DATA_TYPE"].ToString();
				// getQueries set a lookup column's DataType to "CUSTOM SELECT", and
				// strPrevDataType captured that value above; setting it again here keeps the
				// comparison below from treating the column as retyped.
				if (columnStruct.CustomQuery.bEnabled)
					columnStruct.DataType = "CUSTOM SELECT";
				strAllSelect = strAllSelect + "A.[" + columnStruct.ColumnName + "], ";
				// Existing columns keep their order.
				if (iColumnID == -1)
					columnStruct.iOrder = iTableOrder;
				iTableOrder++;
				// A new column, or one whose type changed, gets the defaults; the rest keep the user's methods.
				bool bNewOrRetyped = (iColumnID == -1) || ((strPrevDataType != "") && (strPrevDataType.ToUpper() != columnStruct.DataType.ToUpper()));
				if (bNewOrRetyped)
					columnStruct.DisplayAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "DISPLAY", columnStruct.ColumnName);
				if (bNewOrRetyped)
					columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "EDIT", columnStruct.ColumnName);
				if (columnStruct.MaxLength != "" && columnStruct.DataType.ToUpper().IndexOf("CHAR") != -1)
					if (int.Parse(columnStruct.MaxLength) < 500 && bNewOrRetyped)
						columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault("VARCHAR", "EDIT", columnStruct.ColumnName);
				if (columnStruct.EditAsFunction.FormatMethodIndex == 10)
					bTooMuchInGridText = true;
				columnStruct.ColumnInfo = this.getDataTypeInfo(columnStruct.DataType.ToUpper());
				
				if( drViewRow["IS_NULLABLE"].ToString() == "NO" )
				{
					columnStruct.FieldIsNullable = false;
				}
				else
				{
					columnStruct.FieldIsNullable = true;
					iNumberOfNullableFields++;
				}
				// New nullable columns get validation 27; existing nullable ones keep what they
				// have.
				if (columnStruct.FieldIsNullable)
				{
					if (iColumnID == -1)
					{
						columnStruct.ValidateAsFunction.FormatMethodIndex = 27;
					}
				}
				else
				{
					if (bNewOrRetyped)
						columnStruct.ValidateAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "VALIDATE", columnStruct.ColumnName);
				}
				if (drViewRow["COLUMN_NAME"].ToString() == tableStruct.IdentityColumn || drViewRow["DATA_TYPE"].ToString().ToUpper() == "TIMESTAMP")
				{
					columnStruct.IncludeOnEditPage = false;
					columnStruct.IncludeOnViewPage = false;
					columnStruct.IncludeOnInsertPage = false;
					columnStruct.IncludeOnDetailPage = false;
				}
				else
				{

					// Page flags are set only for new columns, and an existing column counts
					// toward the visible total only if it is still on the view page. The not-null,
					// no-default rule still forces edit and insert on for every column.
					if (iColumnID == -1)
					{
						columnStruct.IncludeOnEditPage = true;
						columnStruct.IncludeOnViewPage = true;
						columnStruct.IncludeOnInsertPage = true;
						columnStruct.IncludeOnDetailPage = true;
						iOurTableColumns++;
					}
					else if (columnStruct.IncludeOnViewPage)
						iOurTableColumns++;
					if (!columnStruct.FieldIsNullable && columnStruct.ColumnDefault == "")
					{
						columnStruct.IncludeOnEditPage = true;
						columnStruct.IncludeOnInsertPage = true;
					}
				}
				// Search is switched on only for new qualifying columns, but switched off for any
				// column that no longer qualifies.
				if ((columnStruct.DataType.ToUpper() != "IMAGE") && (columnStruct.IncludeOnViewPage) && (columnStruct.DataType.ToUpper().IndexOf("BINARY") == -1))
				{
					if (iColumnID == -1)
						columnStruct.IncludeInSearch = true;
				}
				else
					columnStruct.IncludeInSearch = false;

				if (iColumnID == -1)
					tableStruct.Columns.Add(columnStruct);
			}
			
			// The wide-table rule runs only on a first load, so nullable columns the user later
			// shows stay shown.
			if (iOurTableColumns > 8 && bNewTable)
			{
				if ((iOurTableColumns - iNumberOfNullableFields > 4) &&(iNumberOfNullableFields > 0))
				{
					foreach( site.classColumns oListColumn in tableStruct.Columns)
					{
						if (oListColumn.FieldIsNullable)
						{
							oListColumn.IncludeOnViewPage = false;
							oListColumn.IncludeInSearch = false;
						}
						
					}
				}
			}
			tableStruct.MasterQuery.SelectBody = strAllSelect.Substring(0, strAllSelect.Length - 2);
			if (bNewTable)
			{
				tableStruct.InGridEditing = (iTableOrder < 5) && !bTooMuchInGridText;
				tableStruct.HasDetailPage = iTableOrder > 4;
				tableStruct.HasSearchTools = true;
			}

			// Removing from a list during foreach breaks the enumerator, so each removal restarts
			// the scan. The match ignores case and takes whole names: with "|id|name|", a column
			// "Name" stays and "title" is removed.
			bool bHasCompletedCheck = false;
			while (!bHasCompletedCheck)
			{
				bHasCompletedCheck = true;
				foreach (site.classColumns sOurColumn in tableStruct.Columns)
				{
					if (strDatabaseColumnNames.ToLower().IndexOf("|" + sOurColumn.ColumnName.ToLower() + "|") == -1)
					{
						tableStruct.Columns.Remove(sOurColumn);
						bHasCompletedCheck = false;
						break;
					}
				}
			}
		}
		

		/// <summary>
		/// MySQL counterpart of updateColumnsSQL, reading SHOW FULL COLUMNS. It resets and
		/// re-detects the identity column on each run, and for existing columns the Privileges text
		/// can turn page flags off but never on.
		/// </summary>
		internal void updateColumnsMySQL(site.classTable tableStruct)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = CurrentSite.DatabaseConnectionString;
			cmd.Connection = conn;

			string sTableName = tableStruct.TableName;
			
			System.Data.DataSet dsColumns = new System.Data.DataSet();
			string strColumnSQL = "SHOW FULL COLUMNS FROM `" + sTableName.Replace("`", "``") + "`";
			OdbcDataAdapter daColumns = new OdbcDataAdapter(strColumnSQL, conn);
			conn.Open();
			try
			{
				daColumns.Fill(dsColumns);
			}
			finally
			{
				conn.Close();
			}
			DataTable dtColumns = dsColumns.Tables[0];
			DataView dvColumns = new DataView(dtColumns);
			bool bNewTable = tableStruct.Columns == null;
			if (bNewTable)
				tableStruct.Columns = new System.Collections.ArrayList();
			tableStruct.ChildTables = new ArrayList();

			site.classColumns columnStruct;
			string strAllSelect = "";
			int iTableOrder = 0;
			bool bTooMuchInGridText = false;
			int iNumberOfNullableFields = 0;
			int iOurTableColumns = 0;
			int iColumnID = 0;
			string strPrevDataType = "";
			string strDatabaseColumnNames = "|";
			string strWorkingString = "";
			// Cleared first so the identity reflects only an auto_increment column found in this
			// read.
			tableStruct.IdentityColumn = "";
			foreach( System.Data.DataRowView drViewRow in dvColumns)
			{
				iColumnID = getColumnID(drViewRow["Field"].ToString(), tableStruct);
				strDatabaseColumnNames += drViewRow["Field"].ToString() + "|";
				if (iColumnID == -1)
				{
					columnStruct = new site.classColumns();
				}
				else
				{
					columnStruct = (site.classColumns)tableStruct.Columns[iColumnID];
				}
				columnStruct.ColumnDefault = drViewRow["Default"].ToString();
				columnStruct.ColumnName = drViewRow["Field"].ToString();
				if (iColumnID == -1)
					columnStruct.DisplayColumnAs = drViewRow["Field"].ToString();
				if (iColumnID != -1)
					strPrevDataType = columnStruct.DataType;
				else
					strPrevDataType = "";
				strWorkingString = drViewRow["Type"].ToString();
				if (strWorkingString.IndexOf("(") != -1)
				{
					columnStruct.DataType = strWorkingString.Substring(0, strWorkingString.IndexOf("("));
					strWorkingString = strWorkingString.Substring(strWorkingString.IndexOf("(") + 1);
					columnStruct.MaxLength = strWorkingString.Substring(0, strWorkingString.IndexOf(")"));
					if (columnStruct.MaxLength.IndexOf(",") != -1)
					{
						try
						{
							columnStruct.Precision = int.Parse(columnStruct.MaxLength.Split(",".ToCharArray())[0]);
							columnStruct.Scale = int.Parse(columnStruct.MaxLength.Split(",".ToCharArray())[1]);
							columnStruct.MaxLength = (columnStruct.Precision + columnStruct.Scale).ToString();
						}
						catch	(Exception e)
						{}
					}
				}
				else
				{
					columnStruct.DataType = strWorkingString;
					columnStruct.MaxLength = "0";
					columnStruct.Precision = 0;
					columnStruct.Scale = 0;
				}
				columnStruct.sBackupDataType = columnStruct.DataType;
				if (columnStruct.CustomQuery.bEnabled)
					columnStruct.DataType = "CUSTOM SELECT";
				// Select items here carry no brackets, unlike those from the SQL Server loaders.
				strAllSelect = strAllSelect + "A." + columnStruct.ColumnName + ", ";
				if (iColumnID == -1)
					columnStruct.iOrder = iTableOrder;
				iTableOrder++;
				// A new column, or one whose type changed, gets the defaults; the rest keep the user's methods.
				bool bNewOrRetyped = (iColumnID == -1) || ((strPrevDataType != "") && (strPrevDataType.ToUpper() != columnStruct.DataType.ToUpper()));
				if (bNewOrRetyped)
					columnStruct.DisplayAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "DISPLAY", columnStruct.ColumnName);
				if (bNewOrRetyped)
					columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "EDIT", columnStruct.ColumnName);
				if (columnStruct.MaxLength != "" && columnStruct.DataType.ToUpper().IndexOf("CHAR") != -1)
					if (int.Parse(columnStruct.MaxLength) < 500 && bNewOrRetyped)
						columnStruct.EditAsFunction.FormatMethodIndex = this.getDefault("VARCHAR", "EDIT", columnStruct.ColumnName);
				if (columnStruct.EditAsFunction.FormatMethodIndex == 10)
					bTooMuchInGridText = true;
				columnStruct.ColumnInfo = this.getDataTypeInfo(columnStruct.DataType.ToUpper());
				
				if( drViewRow["Null"].ToString() == "YES" )
				{
					columnStruct.FieldIsNullable = true;
					iNumberOfNullableFields++;
				}
				else
				{
					columnStruct.FieldIsNullable = false;
				}
				if (columnStruct.FieldIsNullable)
				{
					if (iColumnID == -1)
					{
						columnStruct.ValidateAsFunction.FormatMethodIndex = 27;
					}
				}
				else
				{
					if (bNewOrRetyped)
						columnStruct.ValidateAsFunction.FormatMethodIndex = this.getDefault(columnStruct.DataType.ToUpper(), "VALIDATE", columnStruct.ColumnName);
				}
				// Later auto_increment columns overwrite earlier ones.
				if (drViewRow["Extra"].ToString().ToLower().IndexOf("auto_increment") != -1)
				{
					tableStruct.IdentityColumn = columnStruct.ColumnName;
				}
				if (columnStruct.ColumnName == tableStruct.IdentityColumn || columnStruct.DataType.ToUpper() == "TIMESTAMP" || drViewRow["Extra"].ToString().IndexOf("auto_increment") != -1)
				{
					columnStruct.IncludeOnEditPage = false;
					columnStruct.IncludeOnViewPage = false;
					columnStruct.IncludeOnInsertPage = false;
					columnStruct.IncludeOnDetailPage = false;
				}
				else
				{
					if (iColumnID == -1)
					{
						strWorkingString = drViewRow["Privileges"].ToString();
						columnStruct.IncludeOnEditPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("update") != -1);
						columnStruct.IncludeOnViewPage = strWorkingString.IndexOf("select") != -1;
						iOurTableColumns++;
						columnStruct.IncludeOnInsertPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("insert") != -1);
						if (!columnStruct.FieldIsNullable && columnStruct.ColumnDefault == "")
						{
							columnStruct.IncludeOnEditPage = true;
							columnStruct.IncludeOnInsertPage = true;
						}
						columnStruct.IncludeOnDetailPage = strWorkingString.IndexOf("select") != -1;
					}
					else
					{
						// For an existing column, each page flag that is on stays on only if the
						// privileges still allow it, and a flag that is off is not turned back on.
						// Example: IncludeOnEditPage true with privileges "select,insert" becomes
						// false.
						strWorkingString = drViewRow["Privileges"].ToString();
						if (columnStruct.IncludeOnEditPage)
							columnStruct.IncludeOnEditPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("update") != -1);
						if (columnStruct.IncludeOnViewPage)
						{	
							columnStruct.IncludeOnViewPage = strWorkingString.IndexOf("select") != -1;
							iOurTableColumns++;
						}
						if (columnStruct.IncludeOnInsertPage)
							columnStruct.IncludeOnInsertPage = (strWorkingString.IndexOf("select") != -1 && strWorkingString.IndexOf("insert") != -1);
						if (!columnStruct.FieldIsNullable && columnStruct.ColumnDefault == "")
						{
							columnStruct.IncludeOnEditPage = true;
							columnStruct.IncludeOnInsertPage = true;
						}
						if (columnStruct.IncludeOnDetailPage)
							columnStruct.IncludeOnDetailPage = strWorkingString.IndexOf("select") != -1;
					}
				}
				if ((columnStruct.DataType.ToUpper() != "IMAGE") && (columnStruct.IncludeOnViewPage) && (columnStruct.DataType.ToUpper().IndexOf("BINARY") == -1))
				{
					if (iColumnID == -1)
						columnStruct.IncludeInSearch = true;
				}
				else
					columnStruct.IncludeInSearch = false;

				if (iColumnID == -1)
					tableStruct.Columns.Add(columnStruct);
			}
			
			if (iOurTableColumns > 8 && bNewTable)
			{
				if ((iOurTableColumns - iNumberOfNullableFields > 4) &&(iNumberOfNullableFields > 0))
				{
					foreach( site.classColumns oListColumn in tableStruct.Columns)
					{
						if (oListColumn.FieldIsNullable)
						{
							oListColumn.IncludeOnViewPage = false;
							oListColumn.IncludeInSearch = false;
						}
						
					}
				}
			}
			tableStruct.MasterQuery.SelectBody = strAllSelect.Substring(0, strAllSelect.Length - 2);
			if (bNewTable)
			{
				tableStruct.InGridEditing = (iTableOrder < 5) && !bTooMuchInGridText;
				tableStruct.HasDetailPage = iTableOrder > 4;
				tableStruct.HasSearchTools = true;
			}

			bool bHasCompletedCheck = false;
			while (!bHasCompletedCheck)
			{
				bHasCompletedCheck = true;
				foreach (site.classColumns sOurColumn in tableStruct.Columns)
				{
					if (strDatabaseColumnNames.ToLower().IndexOf("|" + sOurColumn.ColumnName.ToLower() + "|") == -1)
					{
						tableStruct.Columns.Remove(sOurColumn);
						bHasCompletedCheck = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Must run after every table and its columns are loaded, because a lookup's display column
		/// is picked from the referenced table's columns. It finishes each table by rebuilding its
		/// master query.
		/// </summary>
		internal void getQueries()
		{
			int iTableCount = 0;
			bool bHasFoundPrettyName;
			string strQuery;
			foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
			{
				int iColumnCount = 0;
				
				foreach (site.classColumns oClassColumn in oClassTable.Columns)
				{
					// Only columns with a foreign key get a lookup query. All others get a
					// disabled query, so every column ends with a non-null CustomQuery. A lookup
					// already enabled (by the user, or by an earlier pass) is kept.
					site.classDependencies oClassDependencies = getDependency(oClassTable, oClassColumn.ColumnName);
					if (oClassDependencies != null)
					{
						site.customQuery oCustomQuery = new site.customQuery();
						bHasFoundPrettyName = false;
						// The lookup shows the first column of the referenced table, other than
						// the key, whose type contains CHAR or TEXT; failing that, the first
						// column other than the key; failing that, the table's first column. If
						// the referenced table is not loaded, the key column itself is shown.
						foreach (site.classTable oTempClassTable in CurrentSite.arraylistAllTables)
						{
							if (oTempClassTable.TableName == oClassDependencies.ForeignTableName)
							{
								foreach (site.classColumns oTempClassColumn in oTempClassTable.Columns)
								{
									if (oTempClassColumn.ColumnName != oClassDependencies.ForeignKeyColumn)
									{
										if (oTempClassColumn.DataType.ToUpper().IndexOf("CHAR") != -1 || oTempClassColumn.DataType.ToUpper().IndexOf("TEXT") != -1)
										{
											oCustomQuery.sDisplayColumnName = oTempClassColumn.ColumnName;
											bHasFoundPrettyName = true;
											break;
										}
									}
								}
								if (!bHasFoundPrettyName)
								{
									foreach (site.classColumns oTempClassColumn in oTempClassTable.Columns)
									{
										if (oTempClassColumn.ColumnName != oClassDependencies.ForeignKeyColumn)
										{
											oCustomQuery.sDisplayColumnName = oTempClassColumn.ColumnName;
											bHasFoundPrettyName = true;
											break;
										}
									}
								}
								if (bHasFoundPrettyName)
									break;
								else
								{
									oCustomQuery.sDisplayColumnName = ((site.classColumns)oTempClassTable.Columns[0]).ColumnName;
									bHasFoundPrettyName = true;
									break;
								}
							}
						}
						if (!bHasFoundPrettyName)
						{
							oCustomQuery.sDisplayColumnName = oClassDependencies.ForeignKeyColumn;
						}
						oCustomQuery.sTableName = oClassDependencies.ForeignTableName;
						oCustomQuery.sValueColumnName = oClassDependencies.ForeignKeyColumn;
						
						oCustomQuery.bSimple = true;
						// Example: key id and display column title in table cat give "select
						// A.[id] as DISPLAY_VALUE, A.[title] as DISPLAY_NAME from [cat] A", with
						// the brackets removed for MySQL.
						strQuery = "select A.[" + oCustomQuery.sValueColumnName + "] as DISPLAY_VALUE";
						strQuery += ", A.[" + oCustomQuery.sDisplayColumnName + "] as DISPLAY_NAME";
						strQuery += " from [" + oCustomQuery.sTableName + "] A";
						if (CurrentSite.ServerType == "MYSQL")
							strQuery = strQuery.Replace("[", "").Replace("]", "");
						oCustomQuery.sSelect = strQuery;
						
						// The join alias comes from the column's position, so lookups in one table
						// never share an alias. Example: catid at column index 1 gives "left join
						// [cat] C on A.[catid]=C.[id]".
						strQuery = "left join [" + oCustomQuery.sTableName + "] " +
							getAlias(iColumnCount) + 
							" on A.[" + oClassDependencies.SourceColumnName + "]=" +
							getAlias(iColumnCount) +
							".[" + oClassDependencies.ForeignKeyColumn + "]";
						if (CurrentSite.ServerType == "MYSQL")
							strQuery = strQuery.Replace("[", "").Replace("]", "");
						oCustomQuery.sJoin = strQuery;

						// Example: the same column gives "C.[title] as REPLACE_CATID", the item
						// buildMasterQuery adds to the select list.
						strQuery = getAlias(iColumnCount) + 
							".[" + oCustomQuery.sDisplayColumnName + "] as REPLACE_" +
							oClassDependencies.SourceColumnName.ToUpper();
						if (CurrentSite.ServerType == "MYSQL")
							strQuery = strQuery.Replace("[", "").Replace("]", "");
						oCustomQuery.sSelectElements = strQuery;

						oCustomQuery.bEnabled =  true;
						// A new lookup gets the "CUSTOM SELECT" methods, resolved before DataType is
						// overwritten below. The database type survives only in sBackupDataType.
						if (!oClassColumn.CustomQuery.bEnabled)
						{
							oClassColumn.CustomQuery = oCustomQuery;
							oClassColumn.DisplayAsFunction.FormatMethodIndex = CurrentSite.getDefault("CUSTOM SELECT", "DISPLAY", oClassColumn.ColumnName);
							oClassColumn.ValidateAsFunction.FormatMethodIndex = CurrentSite.getDefault("CUSTOM SELECT", "VALIDATE", oClassColumn.ColumnName);
							oClassColumn.EditAsFunction.FormatMethodIndex = CurrentSite.getDefault("CUSTOM SELECT", "EDIT", oClassColumn.ColumnName);
						}
						// DataType is set on every pass, including for lookups kept from before,
						// so ColumnInfo follows the custom type.
						oClassColumn.DataType = "CUSTOM SELECT";
						oClassColumn.ColumnInfo = CurrentSite.getDataTypeInfo(oClassColumn.DataType.ToUpper());
					}
					else
					{
						// A column without a foreign key gets a query that is off, unless it
						// already had one switched on.
						customQuery oCustomQueryOff = new customQuery();
						oCustomQueryOff.bSimple = true;
						oCustomQueryOff.bEnabled = false;
						if (!oClassColumn.CustomQuery.bEnabled)
							oClassColumn.CustomQuery = oCustomQueryOff;
					}
					iColumnCount++;
				}
				// buildMasterQuery reads the table at iCurrentTableIndex. iTableCount matches this
				// table's position because the loop walks the list in order.
				CurrentSite.iCurrentTableIndex = iTableCount;
				oClassTable.MasterQuery.buildMasterQuery();
				iTableCount++;
			}
		}

		/// <summary>
		/// Aliases are handed out per column position within one table's query.
		/// </summary>
		internal string getAlias(int i)
		{
			string[] strAliases = new string[] {"A", "B", "C", "D", "E", "F", "G", "H", "I", 
				"J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};
			// Alias index i is shifted by one, so column 0 gets "B" and "A" stays free for the
			// main table. Example: getAlias(0) is "B" and getAlias(2) is "D". Past "Z", from i of
			// 25 on, the alias is "A" and the number, as getAlias(25) is "A26".
			return i+1 < strAliases.Length ? strAliases[i+1] : "A" + (i+1).ToString();

		}

		/// <summary>
		/// Returns the first foreign key whose source column equals the name exactly, or null when
		/// the column has none.
		/// </summary>
		internal site.classDependencies getDependency(site.classTable tableStruct, string sColumnName)
		{
			foreach (site.classDependencies oClassDependencies in tableStruct.ForeignKeys)
			{
				if (oClassDependencies.SourceColumnName == sColumnName)
				{
					return oClassDependencies;
				}
			}
			return null;
		}

		/// <summary>
		/// Full load from SQL Server. It reads all foreign keys, primary keys and identity columns
		/// in three queries, then lists user tables and builds a fresh classTable for each, with
		/// columns from getSQLColumns. Previous tables are discarded, and a second pass links child
		/// tables. Returns true; errors are thrown to the caller.
		/// </summary>
		internal bool getSQLTables(progressbar pbLoadSQL)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcCommand dcmd = new OdbcCommand();
			OdbcCommand pcmd = new OdbcCommand();
			OdbcCommand icmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = DatabaseConnectionString;
			cmd.Connection = conn;
			dcmd.Connection = conn;
			pcmd.Connection = conn;
			icmd.Connection = conn;

			System.Data.DataSet dsDependencyInfo = new System.Data.DataSet();
			System.Data.DataSet dsPrimaryInfo = new System.Data.DataSet();
			System.Data.DataSet dsIdentityInfo = new System.Data.DataSet();
			
			System.Data.DataView dvDependencyInfo = new DataView();
			System.Data.DataView dvPrimaryInfo = new DataView();
			System.Data.DataView dvIdentity = new DataView();

			string dependencyQuery = "";
			// Pairs each foreign key column (a) through its constraint (b) with the column of the
			// referenced unique key (c). Rows where both sides are in the same table are left out,
			// so self-references are not recorded.
			dependencyQuery = "select distinct " +
				"c.table_catalog, c.table_schema, c.column_name as ForeignKeyColumn, " +
				"c.Table_Name as ForeignTableName, a.Table_Name as SourceTableName, a.column_name as SourceColumnName " +
				"from information_schema.key_column_usage a " +
				"join information_schema.referential_constraints b on b.constraint_name=a.constraint_name " +
				"join information_schema.key_column_usage c on b.unique_constraint_name=c.constraint_name AND a.Table_Name <> c.Table_Name " +
				"order by a.Table_Name";
			OdbcDataAdapter dda = new OdbcDataAdapter(dependencyQuery, conn);
			try
			{
				conn.Open();
			}
			catch (OdbcException e)
			{
				throw e;
			}
			pbLoadSQL.lblTask.Text = "Loading Dependencies";
			dda.Fill(dsDependencyInfo);
			conn.Close();
			DataTable dtDependencyInfo = dsDependencyInfo.Tables[0];			

			// Every primary key column with its table; the loop takes the first row per table.
			string strPrimaryKeys = "select c.column_name as PrimaryKeyColumn, c.Table_Name from INFORMATION_SCHEMA.TABLE_CONSTRAINTS " +
				"pk , INFORMATION_SCHEMA.KEY_COLUMN_USAGE c where CONSTRAINT_TYPE = 'PRIMARY KEY' " +
				"and c.Table_Name = pk.Table_Name and c.CONSTRAINT_NAME = pk.CONSTRAINT_NAME";
			OdbcDataAdapter pda = new OdbcDataAdapter(strPrimaryKeys, conn);
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Primary Keys";
			pda.Fill(dsPrimaryInfo);
			conn.Close();
			DataTable dtPrimaryInfo = dsPrimaryInfo.Tables[0];
			
			// Identity columns found through COLUMNPROPERTY, limited to the dbo schema.
			string strIdentityKeys = "select COLUMN_NAME as IdentityColumn, Table_Name from INFORMATION_SCHEMA.COLUMNS " +
				"where TABLE_SCHEMA = 'dbo' and COLUMNPROPERTY(object_id(Table_Name), COLUMN_NAME, 'IsIdentity') = 1 " +
				"order by Table_Name";
			OdbcDataAdapter ida = new OdbcDataAdapter(strIdentityKeys, conn);
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Identities";
			ida.Fill(dsIdentityInfo);
			conn.Close();
			DataTable dtIdentityInfo = dsIdentityInfo.Tables[0];
			
		
			// Lists the user base tables; for each row read, numrows resets the progress bar
			// maximum.
			cmd.CommandText = "select TABLE_NAME, @@ROWCOUNT as numrows from information_schema.tables " +
				"where table_type = 'BASE TABLE' and objectproperty(object_id(TABLE_SCHEMA + '.' + TABLE_NAME), 'IsUserTable') = 1";
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Tables";
			OdbcDataReader dr = cmd.ExecuteReader();
			
			// Clears the list, so any earlier table configuration is dropped.
			arraylistAllTables.Clear();
			site.classTable oClassTable;
			site.classDependencies oClassDependencies;
			int iRowCount = 0;
			pbLoadSQL.pb.Minimum = 0;
			pbLoadSQL.pb.Step = 1;

			try
			{
			while (dr.Read())
			{
				iRowCount = int.Parse(dr["numrows"].ToString());
				pbLoadSQL.pb.Maximum = iRowCount;

				oClassTable = new site.classTable();
				oClassTable.IncludeInSite = true;
				oClassTable.ConfirmDelete = true;
				oClassTable.TableName = dr["Table_Name"].ToString();
				oClassTable.ConfiguredName = oClassTable.TableName;
				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Primaries";
				dvPrimaryInfo = new DataView(dtPrimaryInfo);
				// Single quotes are doubled so a name with an apostrophe stays inside the filter
				// literal. Example: O'Hare becomes Table_Name='O''Hare'.
				dvPrimaryInfo.RowFilter = "Table_Name='" + oClassTable.TableName.Replace("'", "''") + "'";
				// Only the first matching row is used, so a composite key records one column.
				if (dvPrimaryInfo.Count != 0)
				{
					oClassTable.PrimaryKeyColumn = dvPrimaryInfo[0]["PrimaryKeyColumn"].ToString();
				}
				else
				{
					oClassTable.PrimaryKeyColumn = "";
				}

				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Identities";
				dvIdentity = new DataView(dtIdentityInfo);
				dvIdentity.RowFilter = "Table_Name='" + oClassTable.TableName.Replace("'", "''") + "'";
				if (dvIdentity.Count != 0)
				{
					oClassTable.IdentityColumn = dvIdentity[0]["IdentityColumn"].ToString();
				}
				else
				{
					oClassTable.IdentityColumn = "";
				}

				// get the dependencies
				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Foreign Keys";
				oClassTable.ForeignKeys = new System.Collections.ArrayList();
				dvDependencyInfo = new DataView(dtDependencyInfo);
				dvDependencyInfo.RowFilter = "SourceTableName='" + oClassTable.TableName.Replace("'", "''") + "'";
				foreach (System.Data.DataRowView drViewRow in dvDependencyInfo)
				{
					oClassDependencies = new site.classDependencies();
					oClassDependencies.ForeignTableName = drViewRow["ForeignTableName"].ToString();
					oClassDependencies.ForeignKeyColumn = drViewRow["ForeignKeyColumn"].ToString();
					oClassDependencies.SourceColumnName = drViewRow["SourceColumnName"].ToString();
					oClassDependencies.SourceTableName = drViewRow["SourceTableName"].ToString();
					oClassTable.ForeignKeys.Add(oClassDependencies);
				}
				oClassTable.PageSize = 10;

				pbLoadSQL.lblTask.Text = "Retrieving schema: " + oClassTable.TableName;
				this.getSQLColumns(oClassTable);
				pbLoadSQL.pb.PerformStep();
				arraylistAllTables.Add(oClassTable);
			}
			}
			catch (System.Exception e)
			{
				conn.Close();
				throw e;
			}

			conn.Close();
			
			// Add the child records.
			pbLoadSQL.lblTask.Text = "Building child table references";
			// Runs after all tables exist, because each foreign key adds a classChildTables entry
			// to the table it references. A foreign key to a table not in the list adds nothing.
			foreach (site.classTable oClassTable2 in CurrentSite.arraylistAllTables)
			{
				foreach (site.classDependencies oClassDependencies2 in oClassTable2.ForeignKeys)
				{
					site.classChildTables oChildTables = new site.classChildTables();
					oChildTables.ColumnText = oClassDependencies2.SourceTableName;
					oChildTables.LinkedKeyColumn = oClassDependencies2.SourceColumnName;
					oChildTables.LinkedTableName = oClassDependencies2.SourceTableName;
					oChildTables.SourceKeyColumnName = oClassDependencies2.ForeignKeyColumn;
					
					foreach (site.classTable oClassTable3 in CurrentSite.arraylistAllTables)
					{
						if (oClassTable3.TableName == oClassDependencies2.ForeignTableName)
						{
							oClassTable3.ChildTables.Add(oChildTables);
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Full load from MySQL. It lists tables with SHOW TABLES, reads each SHOW CREATE TABLE
		/// text for the primary key and foreign keys, gets columns from getMySQLColumns, and links
		/// child tables in a second pass. The connection stays open through the table loop.
		/// </summary>
		internal bool getMySQLTables(progressbar pbLoadSQL)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcCommand dcmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			conn.ConnectionString = DatabaseConnectionString;
			cmd.Connection = conn;
			dcmd.Connection = conn;
			conn.Open();
			System.Data.DataSet dsTableInfo = new System.Data.DataSet();
			System.Data.DataSet dsCreateTable = new System.Data.DataSet();
			cmd.CommandText = "SHOW TABLES";
			pbLoadSQL.lblTask.Text = "Loading Tables";
			OdbcDataAdapter daTables = new OdbcDataAdapter();
			OdbcDataAdapter daCreateTable = new OdbcDataAdapter();
			daTables.SelectCommand = cmd;
			daTables.Fill(dsTableInfo);
			int iRowCount = dsTableInfo.Tables[0].Rows.Count;
			pbLoadSQL.pb.Maximum = iRowCount;
			pbLoadSQL.pb.Minimum = 0;
			pbLoadSQL.pb.Step = 1;

			
			arraylistAllTables.Clear();
			site.classTable oClassTable;
			site.classDependencies oClassDependencies;
			string strCreate = "";
			string strCreateLine = "";
			string strWorkingString = "";
			string[] strCreatePieces;

			try
			{
			foreach (System.Data.DataRow drDataRow in dsTableInfo.Tables[0].Rows)
			{
				oClassTable = new site.classTable();
				oClassTable.IncludeInSite = true;
				oClassTable.ConfirmDelete = true;
				oClassTable.TableName = drDataRow[0].ToString();
				oClassTable.ConfiguredName = oClassTable.TableName;

				// get create statement
				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing MySQL Configuration";
				dcmd.CommandText = "SHOW CREATE TABLE `" + oClassTable.TableName.Replace("`", "``") + "`";
				daCreateTable.SelectCommand = dcmd;
				// The tables are cleared so each Fill lands in Tables[0]; column 1 of its single
				// row is the CREATE statement.
				dsCreateTable.Tables.Clear();
				daCreateTable.Fill(dsCreateTable);
				strCreate = dsCreateTable.Tables[0].Rows[0][1].ToString();
				// Splitting on the carriage return and line feed characters leaves empty pieces
				// between them, and those match neither test below.
				strCreatePieces = strCreate.Split(System.Environment.NewLine.ToCharArray());
				oClassTable.IdentityColumn = "";
				oClassTable.PrimaryKeyColumn = "";
				oClassTable.ForeignKeys = new System.Collections.ArrayList();
				oClassTable.ChildTables = new System.Collections.ArrayList();
				foreach(string s in strCreatePieces)
				{
					strCreateLine = s.Trim();
					// Example: "PRIMARY KEY (`id`)" gives id.
					if (strCreateLine.StartsWith("PRIMARY KEY"))
					{
						strWorkingString = strCreateLine.Substring(strCreateLine.IndexOf("(`")+2);
						strWorkingString = strWorkingString.Substring(0, strWorkingString.IndexOf("`)"));
						oClassTable.PrimaryKeyColumn = strWorkingString;
					}
					// Example: "CONSTRAINT `fk1` FOREIGN KEY (`catid`) REFERENCES `cat` (`id`)"
					// gives source column catid, foreign table cat and key column id. The offsets
					// 13 and 12 are the lengths of " FOREIGN KEY " and " REFERENCES ".
					if (strCreateLine.IndexOf(" FOREIGN KEY ") != -1)
					{
						oClassDependencies = new site.classDependencies();
						oClassDependencies.SourceTableName = oClassTable.TableName;
						strWorkingString = strCreateLine.Substring(strCreateLine.IndexOf(" FOREIGN KEY ")+13);
						string s2 = strWorkingString.Substring(0, strWorkingString.IndexOf(" REFERENCES "));
						s2 = s2.Substring(s2.IndexOf("(`")+2);
						s2 = s2.Substring(0, s2.IndexOf("`)"));
						oClassDependencies.SourceColumnName = s2;
						s2 = strWorkingString.Substring(strWorkingString.IndexOf(" REFERENCES ")+12);
						s2 = s2.Substring(0, s2.IndexOf("(`"));
						s2 = s2.Replace("`", "");
						oClassDependencies.ForeignTableName = s2.Trim();
						s2 = strWorkingString.Substring(strWorkingString.IndexOf(" REFERENCES ")+12);
						s2 = s2.Substring(s2.IndexOf("(`")+2);
						s2 = s2.Substring(0, s2.IndexOf("`)"));
						oClassDependencies.ForeignKeyColumn = s2;
						oClassTable.ForeignKeys.Add(oClassDependencies);
					}
				}
				oClassTable.PageSize = 10;

				pbLoadSQL.lblTask.Text = "Retrieving schema: " + oClassTable.TableName;
				this.getMySQLColumns(oClassTable);
				pbLoadSQL.pb.PerformStep();
				arraylistAllTables.Add(oClassTable);
			}
			}
			catch (System.Exception e)
			{
				conn.Close();
				throw e;
			}

			conn.Close();
			
			pbLoadSQL.lblTask.Text = "Building child table references";
			foreach (site.classTable oClassTable2 in CurrentSite.arraylistAllTables)
			{
				foreach (site.classDependencies oClassDependencies2 in oClassTable2.ForeignKeys)
				{
					site.classChildTables oChildTables = new site.classChildTables();
					oChildTables.ColumnText = oClassDependencies2.SourceTableName;
					oChildTables.LinkedKeyColumn = oClassDependencies2.SourceColumnName;
					oChildTables.LinkedTableName = oClassDependencies2.SourceTableName;
					oChildTables.SourceKeyColumnName = oClassDependencies2.ForeignKeyColumn;
					
					foreach (site.classTable oClassTable3 in CurrentSite.arraylistAllTables)
					{
						if (oClassTable3.TableName == oClassDependencies2.ForeignTableName)
						{
							oClassTable3.ChildTables.Add(oChildTables);
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Refresh from SQL Server that keeps existing configuration. Tables found by name are
		/// updated in place, and new tables get defaults plus an access entry in every user group.
		/// updateColumnsSQL merges each table's columns, and its master query is rebuilt. Child
		/// links are then rebuilt, and tables missing from the database are removed.
		/// </summary>
		internal bool updateTablesSQL(progressbar pbLoadSQL)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcCommand dcmd = new OdbcCommand();
			OdbcCommand pcmd = new OdbcCommand();
			OdbcCommand icmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			
			conn.ConnectionString = DatabaseConnectionString;
			cmd.Connection = conn;
			dcmd.Connection = conn;
			pcmd.Connection = conn;
			icmd.Connection = conn;

			System.Data.DataSet dsDependencyInfo = new System.Data.DataSet();
			System.Data.DataSet dsPrimaryInfo = new System.Data.DataSet();
			System.Data.DataSet dsIdentityInfo = new System.Data.DataSet();
			
			System.Data.DataView dvDependencyInfo = new DataView();
			System.Data.DataView dvPrimaryInfo = new DataView();
			System.Data.DataView dvIdentity = new DataView();

			string dependencyQuery = "";
			dependencyQuery = "select distinct " +
				"c.table_catalog, c.table_schema, c.column_name as ForeignKeyColumn, " +
				"c.Table_Name as ForeignTableName, a.Table_Name as SourceTableName, a.column_name as SourceColumnName " +
				"from information_schema.key_column_usage a " +
				"join information_schema.referential_constraints b on b.constraint_name=a.constraint_name " +
				"join information_schema.key_column_usage c on b.unique_constraint_name=c.constraint_name AND a.Table_Name <> c.Table_Name " +
				"order by a.Table_Name";
			OdbcDataAdapter dda = new OdbcDataAdapter(dependencyQuery, conn);
			try
			{
				conn.Open();
			}
			catch (OdbcException e)
			{
				throw e;
			}
			pbLoadSQL.lblTask.Text = "Loading Dependencies";
			dda.Fill(dsDependencyInfo);
			conn.Close();
			DataTable dtDependencyInfo = dsDependencyInfo.Tables[0];			

			string strPrimaryKeys = "select c.column_name as PrimaryKeyColumn, c.Table_Name from INFORMATION_SCHEMA.TABLE_CONSTRAINTS " +
				"pk , INFORMATION_SCHEMA.KEY_COLUMN_USAGE c where CONSTRAINT_TYPE = 'PRIMARY KEY' " +
				"and c.Table_Name = pk.Table_Name and c.CONSTRAINT_NAME = pk.CONSTRAINT_NAME";
			OdbcDataAdapter pda = new OdbcDataAdapter(strPrimaryKeys, conn);
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Primary Keys";
			pda.Fill(dsPrimaryInfo);
			conn.Close();
			DataTable dtPrimaryInfo = dsPrimaryInfo.Tables[0];
			
			string strIdentityKeys = "select COLUMN_NAME as IdentityColumn, Table_Name from INFORMATION_SCHEMA.COLUMNS " +
				"where TABLE_SCHEMA = 'dbo' and COLUMNPROPERTY(object_id(Table_Name), COLUMN_NAME, 'IsIdentity') = 1 " +
				"order by Table_Name";
			OdbcDataAdapter ida = new OdbcDataAdapter(strIdentityKeys, conn);
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Identities";
			ida.Fill(dsIdentityInfo);
			conn.Close();
			DataTable dtIdentityInfo = dsIdentityInfo.Tables[0];
			
		
			cmd.CommandText = "select TABLE_NAME, @@ROWCOUNT as numrows from information_schema.tables " +
				"where table_type = 'BASE TABLE' and objectproperty(object_id(TABLE_SCHEMA + '.' + TABLE_NAME), 'IsUserTable') = 1";
			conn.Open();
			pbLoadSQL.lblTask.Text = "Loading Tables";
			OdbcDataReader dr = cmd.ExecuteReader();

			site.classTable oClassTable;
			site.classDependencies oClassDependencies;
			int iRowCount = 0;
			int iTableID;
			pbLoadSQL.pb.Minimum = 0;
			pbLoadSQL.pb.Step = 1;
			string strDatabaseTableNames = "|";
			try
			{
			while (dr.Read())
			{
				// Collects names as "|t1|t2|" for RemoveDeletedTables.
				strDatabaseTableNames += dr["Table_Name"].ToString() + "|";
				iRowCount = int.Parse(dr["numrows"].ToString());
				pbLoadSQL.pb.Maximum = iRowCount;

				iTableID = CurrentSite.getTableID(dr["Table_Name"].ToString());
				if (iTableID != -1)
				{
					oClassTable = (site.classTable)CurrentSite.arraylistAllTables[iTableID];
				}
				else
					oClassTable = new site.classTable();
				// Defaults apply only to tables not seen before; existing ones keep their
				// settings.
				if (iTableID == -1)
				{
					oClassTable.IncludeInSite = true;
					oClassTable.ConfirmDelete = true;
					oClassTable.TableName = dr["Table_Name"].ToString();
					oClassTable.ConfiguredName = oClassTable.TableName;
					oClassTable.PageSize = 10;
				}
				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Primaries";
				dvPrimaryInfo = new DataView(dtPrimaryInfo);
				dvPrimaryInfo.RowFilter = "Table_Name='" + oClassTable.TableName.Replace("'", "''") + "'";
				if (dvPrimaryInfo.Count != 0)
				{
					oClassTable.PrimaryKeyColumn = dvPrimaryInfo[0]["PrimaryKeyColumn"].ToString();
				}
				else
				{
					oClassTable.PrimaryKeyColumn = "";
				}

				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Identities";
				dvIdentity = new DataView(dtIdentityInfo);
				dvIdentity.RowFilter = "Table_Name='" + oClassTable.TableName.Replace("'", "''") + "'";
				if (dvIdentity.Count != 0)
				{
					oClassTable.IdentityColumn = dvIdentity[0]["IdentityColumn"].ToString();
				}
				else
				{
					oClassTable.IdentityColumn = "";
				}

				// get the dependencies
				pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing Foreign Keys";
				oClassTable.ForeignKeys = new System.Collections.ArrayList();
				dvDependencyInfo = new DataView(dtDependencyInfo);
				dvDependencyInfo.RowFilter = "SourceTableName='" + oClassTable.TableName.Replace("'", "''") + "'";
				if (iTableID != -1)
				{
					oClassTable.ForeignKeys.Clear();
					oClassTable.ChildTables.Clear();
				}
				foreach (System.Data.DataRowView drViewRow in dvDependencyInfo)
				{
					oClassDependencies = new site.classDependencies();
					oClassDependencies.ForeignTableName = drViewRow["ForeignTableName"].ToString();
					oClassDependencies.ForeignKeyColumn = drViewRow["ForeignKeyColumn"].ToString();
					oClassDependencies.SourceColumnName = drViewRow["SourceColumnName"].ToString();
					oClassDependencies.SourceTableName = drViewRow["SourceTableName"].ToString();
					oClassTable.ForeignKeys.Add(oClassDependencies);
				}
				pbLoadSQL.lblTask.Text = "Retrieving schema: " + oClassTable.TableName;
				this.updateColumnsSQL(oClassTable);
				pbLoadSQL.pb.PerformStep();
				// A new table is appended and given a default access entry, with all permissions
				// on, in each existing group.
				if (iTableID == -1)
				{
					arraylistAllTables.Add(oClassTable);
					foreach (site.UserGroup uGroupInfo in CurrentSite.ClassUserGroups.UserGroups)
					{
						site.classTableAccess oClassTableAccess = new site.classTableAccess();
						oClassTableAccess.TableName = oClassTable.TableName.ToString();
						uGroupInfo.alTableAccess.Add(oClassTableAccess);
					}
				}
				// buildMasterQuery reads the table at iCurrentTableIndex, so the index is pointed
				// at this table, once it is in the list, before its query is rebuilt.
				CurrentSite.iCurrentTableIndex = arraylistAllTables.IndexOf(oClassTable);
				oClassTable.MasterQuery.buildMasterQuery();
			}
			}
			catch (System.Exception e)
			{
				conn.Close();
				throw e;
			}

			conn.Close();
			
			// Add the child records.
			pbLoadSQL.lblTask.Text = "Building child table references";
			// Runs after every table has been through updateColumnsSQL, which gives each one a
			// fresh ChildTables list, so the links are rebuilt from empty.
			foreach (site.classTable oClassTable2 in CurrentSite.arraylistAllTables)
			{
				foreach (site.classDependencies oClassDependencies2 in oClassTable2.ForeignKeys)
				{
					site.classChildTables oChildTables = new site.classChildTables();
					oChildTables.ColumnText = oClassDependencies2.SourceTableName;
					oChildTables.LinkedKeyColumn = oClassDependencies2.SourceColumnName;
					oChildTables.LinkedTableName = oClassDependencies2.SourceTableName;
					oChildTables.SourceKeyColumnName = oClassDependencies2.ForeignKeyColumn;
					
					foreach (site.classTable oClassTable3 in CurrentSite.arraylistAllTables)
					{
						if (oClassTable3.TableName == oClassDependencies2.ForeignTableName)
						{
							oClassTable3.ChildTables.Add(oChildTables);
							break;
						}
					}
				}
			}
			RemoveDeletedTables(strDatabaseTableNames);
			return true;
		}

		/// <summary>
		/// MySQL counterpart of updateTablesSQL. It parses SHOW CREATE TABLE as getMySQLTables does
		/// and merges columns with updateColumnsMySQL.
		/// </summary>
		internal bool updateTablesMYSQL(progressbar pbLoadSQL)
		{
			OdbcCommand cmd = new OdbcCommand();
			OdbcCommand dcmd = new OdbcCommand();
			OdbcConnection conn = new OdbcConnection();
			conn.ConnectionString = DatabaseConnectionString;
			cmd.Connection = conn;
			dcmd.Connection = conn;
			conn.Open();
			System.Data.DataSet dsTableInfo = new System.Data.DataSet();
			System.Data.DataSet dsCreateTable = new System.Data.DataSet();
			cmd.CommandText = "SHOW TABLES";
			pbLoadSQL.lblTask.Text = "Loading Tables";
			OdbcDataAdapter daTables = new OdbcDataAdapter();
			OdbcDataAdapter daCreateTable = new OdbcDataAdapter();
			daTables.SelectCommand = cmd;
			daTables.Fill(dsTableInfo);
			int iRowCount = dsTableInfo.Tables[0].Rows.Count;
			pbLoadSQL.pb.Maximum = iRowCount;
			pbLoadSQL.pb.Minimum = 0;
			pbLoadSQL.pb.Step = 1;

			site.classTable oClassTable;
			site.classDependencies oClassDependencies;
			int iTableID = 0;
			pbLoadSQL.pb.Minimum = 0;
			pbLoadSQL.pb.Step = 1;
			string strDatabaseTableNames = "|";
			string strCreate = "";
			string strCreateLine = "";
			string strWorkingString = "";
			string[] strCreatePieces;

			try
			{
				foreach (System.Data.DataRow drDataRow in dsTableInfo.Tables[0].Rows)
				{
					strDatabaseTableNames += drDataRow[0].ToString() + "|";
					iTableID = CurrentSite.getTableID(drDataRow[0].ToString());
					if (iTableID != -1)
					{
						oClassTable = (site.classTable)CurrentSite.arraylistAllTables[iTableID];
					}
					else
						oClassTable = new site.classTable();
					if (iTableID == -1)
					{
						oClassTable.IncludeInSite = true;
						oClassTable.ConfirmDelete = true;
						oClassTable.TableName = drDataRow[0].ToString();
						oClassTable.ConfiguredName = oClassTable.TableName;
						oClassTable.PageSize = 10;
					}

					// get create statement
					pbLoadSQL.lblTask.Text = oClassTable.TableName + ": Parsing MySQL Configuration";
					dcmd.CommandText = "SHOW CREATE TABLE `" + oClassTable.TableName.Replace("`", "``") + "`";
					daCreateTable.SelectCommand = dcmd;
					dsCreateTable.Tables.Clear();
					daCreateTable.Fill(dsCreateTable);
					strCreate = dsCreateTable.Tables[0].Rows[0][1].ToString();
					strCreatePieces = strCreate.Split(System.Environment.NewLine.ToCharArray());
					// Keys and child links are reset and re-read for every table, new or existing.
					oClassTable.IdentityColumn = "";
					oClassTable.PrimaryKeyColumn = "";
					oClassTable.ForeignKeys = new System.Collections.ArrayList();
					oClassTable.ChildTables = new System.Collections.ArrayList();
					foreach(string s in strCreatePieces)
					{
						strCreateLine = s.Trim();
						if (strCreateLine.StartsWith("PRIMARY KEY"))
						{
							strWorkingString = strCreateLine.Substring(strCreateLine.IndexOf("(`")+2);
							strWorkingString = strWorkingString.Substring(0, strWorkingString.IndexOf("`)"));
							oClassTable.PrimaryKeyColumn = strWorkingString;
						}
						if (strCreateLine.IndexOf(" FOREIGN KEY ") != -1)
						{
							oClassDependencies = new site.classDependencies();
							oClassDependencies.SourceTableName = oClassTable.TableName;
							strWorkingString = strCreateLine.Substring(strCreateLine.IndexOf(" FOREIGN KEY ")+13);
							string s2 = strWorkingString.Substring(0, strWorkingString.IndexOf(" REFERENCES "));
							s2 = s2.Substring(s2.IndexOf("(`")+2);
							s2 = s2.Substring(0, s2.IndexOf("`)"));
							oClassDependencies.SourceColumnName = s2;
							s2 = strWorkingString.Substring(strWorkingString.IndexOf(" REFERENCES ")+12);
							s2 = s2.Substring(0, s2.IndexOf("(`"));
							s2 = s2.Replace("`", "");
							oClassDependencies.ForeignTableName = s2.Trim();
							s2 = strWorkingString.Substring(strWorkingString.IndexOf(" REFERENCES ")+12);
							s2 = s2.Substring(s2.IndexOf("(`")+2);
							s2 = s2.Substring(0, s2.IndexOf("`)"));
							oClassDependencies.ForeignKeyColumn = s2;
							oClassTable.ForeignKeys.Add(oClassDependencies);
						}
					}
					pbLoadSQL.lblTask.Text = "Retrieving schema: " + oClassTable.TableName;
					this.updateColumnsMySQL(oClassTable);
					pbLoadSQL.pb.PerformStep();
					if (iTableID == -1)
					{
						arraylistAllTables.Add(oClassTable);
						foreach (site.UserGroup uGroupInfo in CurrentSite.ClassUserGroups.UserGroups)
						{
							site.classTableAccess oClassTableAccess = new site.classTableAccess();
							oClassTableAccess.TableName = oClassTable.TableName.ToString();
							uGroupInfo.alTableAccess.Add(oClassTableAccess);
						}
					}
					// buildMasterQuery reads the table at iCurrentTableIndex, so the index is pointed
					// at this table, once it is in the list, before its query is rebuilt.
					CurrentSite.iCurrentTableIndex = arraylistAllTables.IndexOf(oClassTable);
					oClassTable.MasterQuery.buildMasterQuery();
				}
			}
			catch (System.Exception e)
			{
				conn.Close();
				throw e;
			}

			conn.Close();
			
			pbLoadSQL.lblTask.Text = "Building child table references";
			foreach (site.classTable oClassTable2 in CurrentSite.arraylistAllTables)
			{
				foreach (site.classDependencies oClassDependencies2 in oClassTable2.ForeignKeys)
				{
					site.classChildTables oChildTables = new site.classChildTables();
					oChildTables.ColumnText = oClassDependencies2.SourceTableName;
					oChildTables.LinkedKeyColumn = oClassDependencies2.SourceColumnName;
					oChildTables.LinkedTableName = oClassDependencies2.SourceTableName;
					oChildTables.SourceKeyColumnName = oClassDependencies2.ForeignKeyColumn;
					
					foreach (site.classTable oClassTable3 in CurrentSite.arraylistAllTables)
					{
						if (oClassTable3.TableName == oClassDependencies2.ForeignTableName)
						{
							oClassTable3.ChildTables.Add(oChildTables);
							break;
						}
					}
				}
			}
			RemoveDeletedTables(strDatabaseTableNames);
			return true;
		}

	
		/// <summary>
		/// Removes tables, and group access entries, whose name is not in CurrentTables, a
		/// "|"-wrapped list such as "|orders|items|". The match ignores case and takes whole names,
		/// so "Orders" stays and "order" is removed. Each removal restarts the scan, since a list
		/// cannot change under a running foreach.
		/// </summary>
		internal void RemoveDeletedTables(string CurrentTables)
		{

			bool bHasCompletedCheck = false;
			while (!bHasCompletedCheck)
			{
				bHasCompletedCheck = true;
				foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
				{
					if (CurrentTables.ToLower().IndexOf("|" + oClassTable.TableName.ToLower() + "|") == -1)
					{
						CurrentSite.arraylistAllTables.Remove(oClassTable);
						bHasCompletedCheck = false;
						break;
					}
				}
			}

			// Sanitize user groups
			bHasCompletedCheck = false;
			while (!bHasCompletedCheck)
			{
				bHasCompletedCheck = true;
				foreach (site.UserGroup oUIGroup in CurrentSite.ClassUserGroups.UserGroups)
				{
					foreach (site.classTableAccess oTA in oUIGroup.alTableAccess)
					{
						if (CurrentTables.ToLower().IndexOf("|" + oTA.TableName.ToLower() + "|") == -1)
						{
							oUIGroup.alTableAccess.Remove(oTA);
							bHasCompletedCheck = false;
							break;
						}
					}
				}
			}
		}

		#endregion

		#region functions

		/// <summary>
		/// Returns the names of the methods offered for a column type and method kind, positioned
		/// as in getDefault but with a type match that ignores case. Ids that fail to parse are
		/// skipped. A listed type with no usable ids gives {"No Available Methods."}, and an
		/// unlisted type gives a single empty string.
		/// </summary>
		internal string[] sAvailableMethods(string strColumnType, string strMethodType)
		{
			string strBack = "";
			int iMethodTypeNumber = 0;

			switch (strMethodType.ToUpper())
			{
				case "DISPLAY":
					iMethodTypeNumber = 2;
					break;
				case "EDIT":
					iMethodTypeNumber = 3;
					break;
				case "VALIDATE":
					iMethodTypeNumber = 4;
					break;
			}
			XmlNode xmlColumnType  = this.DocColumnTypes.ChildNodes[1];	
				
			foreach( XmlNode xmlDataType in xmlColumnType )
			{
				
				IEnumerator enumerator = xmlDataType.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				if (xmlSource.InnerText.ToUpper() == strColumnType.ToUpper())
				{
					for (int i = 1; i < iMethodTypeNumber; i++)
						enumerator.MoveNext();
					xmlSource = (XmlNode)enumerator.Current;
					IEnumerator enumer = xmlSource.GetEnumerator();
					while (enumer.MoveNext())
					{
						XmlNode xmlThisNode = (XmlNode)enumer.Current;
						try
						{
							strBack += this.getMethodName(int.Parse(xmlThisNode.InnerXml)) + "|";
						}
						catch (Exception e)
						{}
					}
					try
					{
						// Drops the trailing "|"; on an empty string Substring throws, and the
						// catch supplies the fallback text.
						strBack = strBack.Substring(0, strBack.Length - 1);
					}
					catch (Exception e)
					{
						strBack = "No Available Methods.";
					}
					return strBack.Split("|".ToCharArray());
				}
			}
			return strBack.Split("|".ToCharArray());
		}

		/// <summary>
		/// Returns the second child of the matching method record, or "" for an unknown id.
		/// </summary>
		internal string getMethodName(int iMethodID)
		{
			XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				
			foreach( XmlNode xmlScanAll in xmlScanAllNodes )
			{
				
				IEnumerator enumerator = xmlScanAll.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				if (xmlSource.InnerText == iMethodID.ToString())
				{
					enumerator.MoveNext();
					xmlSource = (XmlNode)enumerator.Current;
					return xmlSource.InnerText;
				
				}
			}
			return "";
		}

		/// <summary>
		/// Returns the fourth child of the matching record, or "" for an unknown id.
		/// </summary>
		internal string getMethodClientCode(int iMethodID)
			{
				XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				string strRet = "";
				foreach( XmlNode xmlScanAll in xmlScanAllNodes )
				{
				
					IEnumerator enumerator = xmlScanAll.GetEnumerator();
					enumerator.MoveNext();
					XmlNode xmlSource = (XmlNode)enumerator.Current;
					if (xmlSource.InnerText == iMethodID.ToString())
					{
						for (int i = 0; i < 3; i++)
							enumerator.MoveNext();
						xmlSource = (XmlNode)enumerator.Current;
						strRet = xmlSource.InnerText;
					
						break;
					}
				}
				return strRet;
			}

		/// <summary>
		/// Returns the fifth child of the matching record, or "" for an unknown id.
		/// </summary>
		internal string getMethodServerCode(int iMethodID)
			{
				XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				string strRet = "";
				foreach( XmlNode xmlScanAll in xmlScanAllNodes )
				{
				
					IEnumerator enumerator = xmlScanAll.GetEnumerator();
					enumerator.MoveNext();
					XmlNode xmlSource = (XmlNode)enumerator.Current;
					if (xmlSource.InnerText == iMethodID.ToString())
					{
						for (int i = 0; i < 4; i++)
							enumerator.MoveNext();
						xmlSource = (XmlNode)enumerator.Current;
						strRet = xmlSource.InnerText;
					
						break;
					}
				}
				return strRet;
			}
	
		/// <summary>
		/// Returns the text of the second child of the record's eighth child. An unknown id, or a
		/// record where that read fails, gives "".
		/// </summary>
		internal string getMethodStyleCode(int iMethodID)
			{
				XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				string strRet = "";
				foreach( XmlNode xmlScanAll in xmlScanAllNodes )
				{
				
					IEnumerator enumerator = xmlScanAll.GetEnumerator();
					enumerator.MoveNext();
					XmlNode xmlSource = (XmlNode)enumerator.Current;
					if (xmlSource.InnerText == iMethodID.ToString())
					{
						for (int i = 0; i < 7; i++)
							enumerator.MoveNext();
						try
						{
							xmlSource = (XmlNode)enumerator.Current;
							IEnumerator enumerator2 = xmlSource.GetEnumerator();
							enumerator2.MoveNext();
							enumerator2.MoveNext();
							xmlSource = (XmlNode)enumerator2.Current;
							strRet = xmlSource.InnerText;
						}
						catch (Exception e)
						{
							strRet = "";
						}
						break;
					}
				}
				return strRet;
			}

		/// <summary>
		/// Reverse lookup: returns the id of the first record whose second child (name) and third
		/// child (type) both match, ignoring case, or 0 when none does.
		/// </summary>
		internal int getMethodIndex(string strMethod, string strMethodType)
		{
			XmlNode xmlScanAllNodes  = this.DocMethods.ChildNodes[1];	
				
			foreach( XmlNode xmlScanAll in xmlScanAllNodes )
			{
				
				IEnumerator enumerator = xmlScanAll.GetEnumerator();
				enumerator.MoveNext();
				XmlNode xmlSource = (XmlNode)enumerator.Current;
				enumerator.MoveNext();
				XmlNode xmlMethodName = (XmlNode)enumerator.Current;
				enumerator.MoveNext();
				XmlNode xmlType = (XmlNode)enumerator.Current;
				if (xmlMethodName.InnerText.ToUpper() == strMethod.ToUpper() && strMethodType.ToUpper() == xmlType.InnerText.ToUpper())
					return int.Parse(xmlSource.InnerText);
			}
			return 0;

		}

		/// <summary>
		/// Position in CurrentSite.arraylistAllTables of the first table with exactly this name,
		/// matched case-sensitively, or -1.
		/// </summary>
		internal int getTableID(string strTableName)
		{
			int i = 0;
			foreach (site.classTable oClassTable in CurrentSite.arraylistAllTables)
			{
				if (oClassTable.TableName == strTableName)
				{
					return i;
				}
				i++;
			}
			return -1;
		}

		/// <summary>
		/// Position in the table's Columns of the first column with exactly this name, or -1;
		/// Columns must not be null.
		/// </summary>
		internal int getColumnID(string strColumnName, site.classTable tableStruct)
		{
			int i = 0;
			foreach (site.classColumns oClassColumns in tableStruct.Columns)
			{
				if (oClassColumns.ColumnName == strColumnName)
				{
					return i;
				}
				i++;
			}
			return -1;
		}

		/// <summary>
		/// Wraps _needsSave; within this class, ModifyConnection is the only code that sets it.
		/// </summary>
		internal bool NeedsSave
		{
			get
			{
				return _needsSave;
			}
			set
			{
				_needsSave = value;
			}
		}
		#endregion
	}
}
