/*
 * Exercises the main window's site, table and column settings against one sample site. SampleSite
 * is an xUnit class fixture, so the site is built once by File > New before the class's tests and
 * closed after them. Changes one test makes stay for later tests, and the tests that swap or
 * extend the site's lists put them back in finally. Select right-clicks a tree node to select it,
 * Menu runs an item of the tree's context menu for that node, and Set and Button drive the
 * property grid that the selection fills. Each test then checks the site object or the tree.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// A site made by File > New from the sample database, closed after the last test.
	public class SampleSite : IDisposable
	{
		/// <summary>
		/// Kept separate per CMS_DB_PORT, with a trailing "/" so "menu" and "grid" can be appended
		/// directly.
		/// </summary>
		public static readonly string Dir = Path.GetTempPath() + "cms-settings-" + Environment.GetEnvironmentVariable("CMS_DB_PORT") + "/";

		public SampleSite()
		{
			Harness.Answer<Form>("SiteWizard", f =>
			{
				Harness.Find(f, "tbSiteName").Text = "settings";
				Harness.Find(f, "tbConnection").Text = Harness.Connection;
				((TabControl)Harness.Find(f, "tabControl1")).SelectedIndex = 1;
				Harness.Find(f, "tbDirectoryPre").Text = Dir;
				Harness.Find(f, "tbSiteURLPre").Text = "http://localhost/settings/";
				// Default groups and users: the two builders are answered only with Okay.
				SettingsTests.Click(f, "btnCreateSite");
			});
			// These answers are registered before New rather than inside the wizard's answer.
			Harness.Answer<Form>("UserGroupBuilder", f => SettingsTests.Click(f, "btnOkay"));
			Harness.Answer<Form>("UserBuilder", f => SettingsTests.Click(f, "btnOkay"));
			Harness.Click("miNew_Click");
		}

		public void Dispose()
		{
			if ((bool)Harness.Get(site.CurrentSite, "NeedsSave"))
				Harness.Answer<Form>("Confirm", f => SettingsTests.Click(f, "btnOkay"));
			Harness.Click("miClose_Click");
		}
	}

	public class SettingsTests : IClassFixture<SampleSite>
	{
		static TreeView Tree { get { return (TreeView)Harness.Get(Harness.Main, "tvDatabase2"); } }
		static PropertyGrid Grid { get { return (PropertyGrid)Harness.Get(Harness.Main, "pgProperties"); } }
		static site S { get { return site.CurrentSite; } }

		public static void Click(Form f, string button) { ((Button)Harness.Find(f, button)).PerformClick(); }

		// Right-clicks the name of the tree node at the path below "Site", which selects it.
		static TreeNode Select(params string[] path)
		{
			TreeNode n = Tree.Nodes[0];
			foreach (string p in path)
				n = n.Nodes.Cast<TreeNode>().First(c => c.Text == p);
			// EnsureVisible makes Bounds valid on screen; the click lands 4 pixels inside the
			// label.
			n.EnsureVisible();
			Click(new MouseEventArgs(MouseButtons.Right, 1, n.Bounds.X + 4, n.Bounds.Y + 4, 0));
			// Fails unless the right-click itself changed the selection.
			Assert.Same(n, Tree.SelectedNode);
			return n;
		}

		// A click on the tree: the button comes up again, since a tree left pressed fails on a later mouse move.
		static void Click(MouseEventArgs e)
		{
			Harness.Call(Tree, "OnMouseDown", e);
			Harness.Call(Tree, "OnMouseUp", e);
		}

		// Runs the item of the context menu that ctxtTree_BeforePopup builds for the selected node.
		static void Menu(string text)
		{
			TD.SandBar.ContextMenuBarItem menu = (TD.SandBar.ContextMenuBarItem)Harness.Get(Harness.Main, "ctxtTree");
			// BeforePopup fills the menu for the selected node, so the items exist only after it
			// runs; the chosen item's ToolStripItem is then clicked.
			Harness.Call(Harness.Main, "ctxtTree_BeforePopup", menu, new TD.SandBar.MenuPopupEventArgs());
			((ToolStripItem)Harness.Get(menu.MenuItems.Cast<TD.SandBar.MenuButtonItem>().First(i => i.Text == text), "Item")).PerformClick();
		}

		static GridItem Item(string label, GridItem under = null)
		{
			if (under == null)
				for (under = Grid.SelectedGridItem; under.Parent != null; under = under.Parent) ;
			foreach (GridItem c in under.GridItems)
			{
				// Depth first: a Property item whose trimmed label matches is returned, otherwise
				// its children are searched, which reaches items under categories and expanded
				// sub-properties; null when nothing matches.
				GridItem r = c.Label.Trim() == label && c.GridItemType == GridItemType.Property ? c : Item(label, c);
				if (r != null) return r;
			}
			return null;
		}

		// Enters a value in the grid, as typing or picking it does, and reads it back from the grid.
		static void Set(string label, object value) { Set(Item(label), value); }
		static void Set(GridItem item, object value)
		{
			// SetValue goes through the grid as an edit would; reading Value back checks that the
			// grid shows what was set.
			Harness.Call(item, "SetValue", value, null);
			Assert.Equal(value, item.Value);
		}

		// Clicks the grid's "..." button of the item.
		static void Button(string label)
		{
			Grid.SelectedGridItem = Item(label);
			Harness.Call(Harness.Get(Grid, "property_grid_view"), "DialogButtonClicked", null, EventArgs.Empty);
		}

		static site.classTable Table(string name) { return S.arraylistAllTables.Cast<site.classTable>().First(t => t.TableName == name); }
		static ArrayList Columns(string table) { return (ArrayList)Harness.Get(Table(table), "Columns"); }
		static site.classColumns Column(string table, string name) { return Columns(table).Cast<site.classColumns>().First(c => c.ColumnName == name); }

		[Fact]
		public void TablesInOrOutBySiteMenuCheckBoxAndGrid()
		{
			TreeNode products = Select("Tables", "products");
			Menu("Exclude from Site");
			Assert.False(Table("products").IncludeInSite || products.Checked);
			Set("Include in site", true);
			Assert.True(products.Checked);
			// This is the check box left of the node's text; a left click there toggles the table
			// out of the site.
			System.Drawing.Rectangle box = (System.Drawing.Rectangle)Harness.Call(Tree, "CheckBoxBounds", products);
			Click(new MouseEventArgs(MouseButtons.Left, 1, box.X + 4, box.Y + 4, 0));
			Assert.False(Table("products").IncludeInSite || products.Checked);
			Menu("Include in Site");
			Assert.True(Table("products").IncludeInSite && products.Checked);
			Select("Tables");
			Menu("Exclude all Tables");
			// IncludeInSite here is a count: 0 after excluding all tables, and 4 after including
			// all the sample's tables.
			Assert.Equal(0, S.ClassDatabaseInformation.IncludeInSite);
			Menu("Include all Tables");
			Assert.Equal(4, S.ClassDatabaseInformation.IncludeInSite);
			Menu("Expand all Tables");
			Assert.True(products.IsExpanded);
			Menu("Collapse all Tables");
			Assert.False(products.IsExpanded);
		}

		[Fact]
		public void SiteSettingsStyleListAndConnectDialog()
		{
			Select();
			Set("SiteURL", "http://example.test/cms/");
			Set("Date Control Format", "MMDDYYYY");
			Set("System Locale", "en-US");
			Set("Search Panel Width", 2);
			GridItem style = Item("Selected style");
			// The style list offered by the grid must be exactly strarrStyle.
			Assert.Equal(S.strarrStyle, style.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)style).Cast<string>());
			Set(style, S.strarrStyle[0]);
			Assert.Equal("http://example.test/cms/ MMDDYYYY en-US 2", string.Join(" ", S.SiteURL, S.DateFormat, S.LocaleString, S.SearchPanelWidth));
			// Cleared so the equality below can only hold if the Connect dialog's answer wrote the
			// string.
			S.DatabaseConnectionString = "";
			Harness.Answer<Form>("Connect", f =>
			{
				Harness.Find(f, "tbServer").Text = "127.0.0.1";
				// The port falls back to 3306 when CMS_DB_PORT is unset.
				Harness.Find(f, "tbPort").Text = Environment.GetEnvironmentVariable("CMS_DB_PORT") ?? "3306";
				Harness.Find(f, "tbDatabase").Text = "cmssample";
				Harness.Find(f, "tbUser").Text = Harness.Find(f, "tbPassword").Text = "cms";
				Click(f, "btnOkay");
			});
			Button("Connection string");
			Assert.Equal(Harness.Connection, S.DatabaseConnectionString);
		}

		// Publish To... keeps the trailing separator that SiteBuilder appends names to.
		[Fact]
		public void PublishToFromMenuAndGridEndsWithASeparator()
		{
			Select();
			foreach (string route in new string[] { "menu", "grid" })
			{
				Directory.CreateDirectory(SampleSite.Dir + route);
				Set("Publish to:", SampleSite.Dir + route);
				// The folder dialog's OK button is found by its text.
				Harness.Answer<Form>("DialogForm", f => ((Button)f.Controls.Cast<Control>().First(c => c.Text == "OK")).PerformClick());
				if (route == "menu") Menu("Publish To..."); else Button("Publish to:");
				// E.g. Dir + "menu" comes back as Dir + "menu\\".
				Assert.Equal(SampleSite.Dir + route + "\\", S.PublishDirectory);
			}
		}

		[Fact]
		public void WelcomeHtmlFromMenuAndGrid()
		{
			Select();
			foreach (string route in new string[] { "menu", "grid" })
			{
				Harness.Answer<Form>("WelcomeHTML", f => { Harness.Find(f, "tbHTML").Text = route; Click(f, "btnOkay"); });
				if (route == "menu") Menu("Welcome HTML..."); else Button("Welcome HTML");
				Assert.Equal(route, S.WelcomeHTML);
			}
		}

		[Fact]
		public void TableAndColumnPrefixesAreStripped()
		{
			Select("Tables");
			Set("Table Prefix", "user");
			// Table prefix "user" strips to "groups" for usergroups and to "s" for users.
			Assert.Equal("groups s", Table("usergroups").ConfiguredName + " " + Table("users").ConfiguredName);
			Select("Tables", "usergroups");
			Set("Column Prefix", "GROUP_");
			// The prefix "GROUP_" also strips the lowercase group_ columns, giving "id" and
			// "name".
			Assert.Equal("id name", Column("usergroups", "group_id").DisplayColumnAs + " " + Column("usergroups", "group_name").DisplayColumnAs);
		}

		[Fact]
		public void TableOptionsFromMenuAndGrid()
		{
			site.classTable t = Table("categories");
			Select("Tables", "categories");
			// No Confirmation sets ConfirmDelete false; Confirm on Delete turns it back on before
			// the grid changes.
			Menu("No Confirmation on Delete");
			Assert.False(t.ConfirmDelete);
			Menu("Confirm on Delete");
			Set("Display table as", "Kinds");
			Set("Rows per page", 25);
			Set("Edit in grid", false);
			Set("Has detail view", true);
			Set("Generate search tools", false);
			Assert.Equal("True Kinds 25 False True False", string.Join(" ", t.ConfirmDelete, t.ConfiguredName, t.PageSize, t.InGridEditing, t.HasDetailPage, t.HasSearchTools));
			string identity = Table("users").IdentityColumn;
			// The identity column is blank only while users is selected and is put back before the
			// check, so the read-only state asserted is the one the grid got when the node was
			// selected.
			Table("users").IdentityColumn = "";
			Select("Tables", "users");
			Table("users").IdentityColumn = identity;
			Assert.True(Item("Has detail view").PropertyDescriptor.IsReadOnly);
		}

		static string Order(string table)
		{
			// iOrder is private and read by name; the ints sort by number, giving a comma list of
			// names in field order.
			return string.Join(",", Columns(table).Cast<site.classColumns>().OrderBy(c => Harness.Get(c, "iOrder")).Select(c => c.ColumnName));
		}

		// Selects the field in the FieldOrderer that open() shows, presses Move Up or
		// Move Down, then Okay; returns the list as it was shown.
		static string Move(string field, string button, Action open)
		{
			string shown = null;
			Harness.Answer<Form>("FieldOrderer", f =>
			{
				ListBox lb = (ListBox)Harness.Find(f, "lbOrder");
				string[] names = lb.Items.Cast<object>().Select(lb.GetItemText).ToArray();
				shown = string.Join(",", names);
				lb.SelectedIndex = Array.IndexOf(names, field);
				Click(f, button);
				Click(f, "btnOkay");
			});
			// open() runs after the answer is registered, since it is the click that shows
			// FieldOrderer.
			open();
			return shown;
		}

		[Fact]
		public void FieldOrderFromMenuAndGrid()
		{
			Select("Tables", "products");
			string before = Order("products");
			Move("price", "btnMoveUp", () => Menu("Set Field Order..."));
			// E.g. "…,description,price,…" becomes "…,price,description,…"; the Move Down below
			// then undoes it.
			Assert.Equal(before.Replace("description,price", "price,description"), Order("products"));
			Move("price", "btnMoveDown", () => Button("Set field order"));
			Assert.Equal(before, Order("products"));
		}

		// Past ten fields the list sorts by number, and the last field stays on the pages.
		[Fact]
		public void FieldOrderOfAWideTable()
		{
			ArrayList columns = Columns("categories");
			// Ten extra columns with iOrder 2 to 11 take categories to twelve fields, past ten.
			for (int i = 2; i < 12; i++)
			{
				site.classColumns c = new site.classColumns();
				c.ColumnName = "extra" + i;
				c.GetType().GetField("iOrder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, i);
				columns.Add(c);
			}
			try
			{
				Select("Tables", "categories");
				string order = Order("categories");
				// extra11 is last, so Move Down leaves both the list and the order as they were
				// shown.
				Assert.Equal(order, Move("extra11", "btnMoveDown", () => Menu("Set Field Order...")));
				Assert.Equal(order, Order("categories"));
				Assert.Equal(11, Harness.Get(columns[11], "iOrder"));
			}
			finally
			{
				// Indices 2 to 11 are the added columns; the table's own two remain.
				columns.RemoveRange(2, 10);
			}
		}

		[Fact]
		public void ChildTableLinkTextFromMenuAndGridIsKeptInTheList()
		{
			ArrayList links = Table("categories").ChildTables;
			Select("Tables", "categories");
			foreach (string route in new string[] { "menu", "grid" })
			{
				Harness.Answer<Form>("ChildTables", f =>
				{
					// Pending messages are processed before the grid's DataSource is read.
					Application.DoEvents();
					DataRowView row = ((DataView)((DataGrid)Harness.Find(f, "dgChildTables")).DataSource)[0];
					row["ColumnText"] = route;
					row.EndEdit();
					Click(f, "btnOkay");
				});
				if (route == "menu") Menu("Configure Child Tables..."); else Button("Child Tables");
				// The first child link is to products, and its text is the value just typed.
				Assert.Equal("products " + route, ((site.classChildTables)links[0]).LinkedTableName + " " + ((site.classChildTables)links[0]).ColumnText);
			}
			// The grid's editor hands back the list it edited, not a string.
			Harness.Answer<Form>("ChildTables", f => Click(f, "btnCancel"));
			// EditValue is called with GridServices to reach the editor directly; Cancel is
			// answered, and the same ArrayList instance must come back.
			Assert.Same(links, new ChildTableUITypeEditor().EditValue((ITypeDescriptorContext)Item("Child Tables"), new GridServices(), links));
		}

		class GridServices : IServiceProvider
		{
			/// <summary>
			/// Any service asked for gets the grid's view.
			/// </summary>
			public object GetService(Type t) { return Harness.Get(Grid, "property_grid_view"); }
		}

		[Fact]
		public void ForeignKeysShowInCollection()
		{
			Select("Tables", "products");
			string shown = null;
			Harness.Answer<Form>("collection", f =>
			{
				DataRow r = ((DataTable)((DataGrid)Harness.Find(f, "dgCollection")).DataSource).Rows[0];
				// Only the first foreign key row is read.
				shown = r["Source Table"] + " -> " + r["Foreign Table"];
				Click(f, "btnClose");
			});
			Button("Foreign keys");
			Assert.Equal("products [category_id] -> categories [category_id]", shown);
		}

		[Fact]
		public void ColumnPagesAndSearchFromMenuAndGrid()
		{
			site.classColumns price = Column("products", "price");
			Select("Tables", "products", "price");
			foreach (string page in new string[] { "View", "Detail", "Search" })
			{
				// on reads the flag that each page's menu item and grid entry switch.
				Func<bool> on = () => page == "View" ? price.IncludeOnViewPage : page == "Detail" ? price.IncludeOnDetailPage : price.IncludeInSearch;
				bool was = on();
				// The menu text follows the current state: "Exclude from" when the flag is on,
				// "Include in" when it is off.
				Menu((was ? "Exclude from " : "Include in ") + page);
				Assert.NotEqual(was, on());
				// The grid puts the flag back, so each page ends as it started.
				Set(page == "Search" ? "Include in the search tools" : "Include on " + page.ToLower() + " page", was);
				Assert.Equal(was, on());
			}
			Set("Include on edit page", false);
			Set("Include on insert page", false);
			foreach (string fixedColumn in new string[] { "product_id", "product_name", "category_id" })
			{
				Select("Tables", "products", fixedColumn);
				// The edit and insert flags of these three columns are read-only, unlike price's,
				// which were just set.
				Assert.True(Item("Include on edit page").PropertyDescriptor.IsReadOnly && Item("Include on insert page").PropertyDescriptor.IsReadOnly, fixedColumn);
			}
		}

		static string Vars(object options)
		{
			// Flattens option lists to "NAME=VALUE;" pairs, with nested lists in brackets, so two
			// lists compare as strings.
			return string.Concat(((ArrayList)options).Cast<object>().Select(o => o is ArrayList ? "[" + Vars(o) + "]" : ((site.classVars)o).VAR_NAME + "=" + ((site.classVars)o).VAR_VALUE + ";"));
		}

		[Fact]
		public void MethodsOfTheColumnTypeArePickedWithTheirOptions()
		{
			Select("Tables", "products", "added");
			foreach (string use in new string[] { "display", "edit/insert", "validate" })
			{
				GridItem function = Item("Use this method to " + use);
				// The options list is a member named "a" plus the function's type name.
				object fn = function.Value, options = Harness.Get(fn, "a" + fn.GetType().Name);
				function.Expanded = true;
				GridItem method = Item("Format Method", function);
				string[] offered = method.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)method).Cast<string>().ToArray();
				// The use's first word is the method type, e.g. "edit/insert" gives "edit".
				Assert.Equal((string[])Harness.Call(S, "sAvailableMethods", "datetime", use.Split('/')[0]), offered);
				// Any offered method other than the current one forces a change.
				Set(method, offered.First(m => m != (string)method.Value));
				Assert.Equal(method.Value, function.PropertyDescriptor.Converter.ConvertToString(fn));
				// Choosing a method replaces the options list with a new one holding that method's
				// variables.
				Assert.NotSame(options, Harness.Get(fn, "a" + fn.GetType().Name));
				Assert.Equal(Vars(Harness.Call(S, "getVars", Harness.Get(fn, "FormatMethodIndex"))), Vars(Harness.Get(fn, "a" + fn.GetType().Name)));
			}
		}

		// A grid change on a node that is not a table leaves the tables alone, even with none.
		[Fact]
		public void SiteSettingChangesWithoutTables()
		{
			Select();
			ArrayList tables = S.arraylistAllTables;
			// The shared list is put back in finally, before the assert, so later tests keep their
			// tables.
			S.arraylistAllTables = new ArrayList();
			try
			{
				Set("System Locale", "en-GB");
			}
			finally
			{
				S.arraylistAllTables = tables;
			}
			Assert.Equal("en-GB", S.LocaleString);
		}
	}
}
