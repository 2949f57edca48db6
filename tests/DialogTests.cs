/*
 * Drives the main window's menu handlers and property-grid "..." buttons by reflection, then
 * checks the site model that the query, lookup, field-option, user, group and access dialogs leave
 * behind. xUnit builds a new instance for each test, so the constructor makes a fresh site named
 * "dialogs" and Dispose closes it. Every modal dialog is answered by a callback queued with On
 * before the click that opens it, because that click blocks until the dialog closes. Answers for
 * dialogs that open from inside another dialog are queued inside the outer callback, just before
 * the press that opens them. The static accessors below re-read the tree, grid, products table and
 * current column on each use.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// Query, lookup, field-option, user, group and access dialogs, from the context menu and from
	// the property grid's buttons, on a site made by File > New from the sample database.
	public class DialogTests : IDisposable
	{
		static TreeView Tree { get { return (TreeView)Harness.Get(Harness.Main, "tvDatabase2"); } }
		static PropertyGrid Grid { get { return (PropertyGrid)Harness.Get(Harness.Main, "pgProperties"); } }
		/// <summary>
		/// Resolves the products table's index through the private getTableID on every read, so it
		/// follows the current site.
		/// </summary>
		static site.classTable Products { get { return (site.classTable)site.CurrentSite.arraylistAllTables[(int)Harness.Call(site.CurrentSite, "getTableID", "products")]; } }
		/// <summary>
		/// Depends on the site's iCurrentColumnIndex, so it is read only after a column node of
		/// products has been selected with Node.
		/// </summary>
		static site.classColumns Column { get { return (site.classColumns)((ArrayList)Harness.Get(Products, "Columns"))[site.CurrentSite.iCurrentColumnIndex]; } }

		/// <summary>
		/// Queues act for the next visible form of that type name, once only; it must be called
		/// before the step that shows the form.
		/// </summary>
		static void On(string form, Action<Form> act) { Harness.Answer<Form>(form, act); }
		static void Set(Form f, string box, string text) { Harness.Find(f, box).Text = text; }
		static void Press(Form f, string button) { ((Button)Harness.Find(f, button)).PerformClick(); }
		static void Pick(Form f, string list, string item) { ((ListBox)Harness.Find(f, list)).SelectedItem = item; }
		static void Check(Form f, string box, bool on) { ((CheckBox)Harness.Find(f, box)).Checked = on; }
		// Okay after a test that passed; else the dialog is closed, so a failure does not wait on a refusal.
		static void OkayIf(bool passed, Form f) { if (passed) Press(f, "btnOkay"); else f.Close(); }

		/// <summary>
		/// The wizard answer is queued before miNew_Click because New shows it modally. Inside it,
		/// the group and user builders are queued before btnCreateSite, which opens them in turn.
		/// </summary>
		public DialogTests()
		{
			On("SiteWizard", f =>
			{
				Set(f, "tbSiteName", "dialogs");
				Set(f, "tbConnection", Harness.Connection);
				((RadioButton)Harness.Find(f, "rbMySQL")).Checked = true;
				((TabControl)Harness.Find(f, "tabControl1")).SelectedIndex = 1;
				Set(f, "tbSiteURLPre", "http://localhost/dialogs/");
				// The output directory is under the temp path and keeps a trailing slash.
				Set(f, "tbDirectoryPre", Path.Combine(Path.GetTempPath(), "dialogs") + "/");
				On("UserGroupBuilder", g => Press(g, "btnOkay"));
				On("UserBuilder", u => Press(u, "btnOkay"));
				Press(f, "btnCreateSite");
			});
			Harness.Click("miNew_Click");
			Assert.Equal("dialogs", site.CurrentSite.SiteName);
		}

		/// <summary>
		/// Okays the Confirm dialog that closing a changed site can show, then closes the site so
		/// that the next test's New starts clean.
		/// </summary>
		public void Dispose()
		{
			On("Confirm", f => Press(f, "btnOkay"));
			Harness.Click("miClose_Click");
		}

		// Selects the tree node at the path, as a click or right-click does.
		static TreeNode Node(params string[] path)
		{
			TreeNode n = null;
			foreach (string p in path)
				n = (n == null ? Tree.Nodes : n.Nodes).Cast<TreeNode>().First(c => c.Text == p);
			Tree.SelectedNode = n;
			return n;
		}

		static string[] Children(TreeNode n) { return n.Nodes.Cast<TreeNode>().Select(c => c.Text).ToArray(); }

		// The grid row under the given labels, categories and expandable rows opened.
		static GridItem Row(params string[] labels)
		{
			// Climbs from whatever row is selected to the grid's root, so labels are always
			// matched from the top.
			GridItem item = Grid.SelectedGridItem;
			while (item.Parent != null) item = item.Parent;
			// Each label is searched under the row found for the previous one. A label that is not
			// found gives null, and the next step then throws.
			foreach (string l in labels) item = Find(item, l);
			return item;
		}

		static GridItem Find(GridItem parent, string label)
		{
			// Expands the row so its child items exist before they are searched.
			parent.Expanded = true;
			// Direct children are matched first, then categories are searched recursively.
			// Expandable rows that are not categories are entered only when their label is passed,
			// as in ("Use this method to display", "Configure").
			foreach (GridItem i in parent.GridItems)
				if (i.Label == label) return i;
				else if (i.GridItemType == GridItemType.Category && Find(i, label) != null) return Find(i, label);
			return null;
		}

		// Clicks the "..." button of a grid row.
		static void GridButton(params string[] labels)
		{
			// Selects the row first so that the dialog button acts on it.
			Row(labels).Select();
			// Reaches the grid's private view by field name and invokes its DialogButtonClicked
			// handler, as a press of "..." does.
			object view = Harness.Get(Grid, "property_grid_view");
			Harness.Call(view, "DialogButtonClicked", view, EventArgs.Empty);
		}

		// Answers the QueryTest window: did the test pass, and how many rows does it show.
		static void AnswerTest(Action<bool, int> seen)
		{
			On("QueryTest", q =>
			{
				// Passed means lblFailed is hidden. The row count is zero when the results grid
				// has no DataSource.
				seen(!Harness.Find(q, "lblFailed").Visible, ((DataTable)((DataGrid)Harness.Find(q, "dgResults")).DataSource ?? new DataTable()).Rows.Count);
				q.Close();
			});
		}

		/// <summary>
		/// The options field holds an ArrayList of ArrayLists. For example, list 2 of
		/// aEditAsOptions is the third inner list.
		/// </summary>
		static ArrayList Vars(object options, string field, int list) { return (ArrayList)((ArrayList)Harness.Get(options, field))[list]; }

		[Fact]
		public void TableQueryIsSavedOnlyAfterAPassedTestAndReopensFromTheGrid()
		{
			string refused = null, kept = null;
			bool passed = false;
			// Selects products so the menu handler works on that table.
			Node("Site", "Tables", "products");
			On("QueryBuilder", f =>
			{
				Set(f, "tbPostQuery", "where A.price > 10");
				// Okay before any test should be refused. The message answer is queued before the
				// press that raises it.
				Harness.AnswerMessage(m => refused = m);
				Press(f, "btnOkay");
				// Counts as passed only if the test succeeds and shows exactly one row for price >
				// 10.
				AnswerTest((p, rows) => passed = p && rows == 1);
				Press(f, "btnTest");
				OkayIf(passed, f);
			});
			Harness.Click("ConfigureTableQuery_Click");
			Assert.Contains("test this query", refused);
			Assert.True(passed);
			// The saved query keeps the category lookup's join ahead of the typed post-query.
			Assert.EndsWith("From products A left join categories G on A.category_id=G.category_id where A.price > 10", Products.MasterQuery.sMasterQuery.Trim());
			// Reopening from the grid's "Table query" row must show the post-query that was saved.
			On("QueryBuilder", f => { kept = Harness.Find(f, "tbPostQuery").Text; f.Close(); });
			GridButton("Table query");
			Assert.Equal("where A.price > 10", kept);
		}

		[Fact]
		public void AFailedTestClosesItsResultsAndLeavesTheEditorRefusingTheQuery()
		{
			string refused = null, refusedAgain = null;
			bool failed = false, passed = false, unreachable = false;
			Node("Site", "Tables", "products");
			On("QueryBuilder", f =>
			{
				Set(f, "tbPostQuery", "where A.bogus_col > 1");
				On("QueryTest", q =>
				{
					// Records whether the results window marks the query as failed.
					failed = Harness.Find(q, "lblFailed").Visible;
					// Focus leaves the results grid for Okay, as a click on it does.
					Harness.Find(q, "dgResults").Focus();
					Harness.Find(q, "btnClose").Focus();
					Press(q, "btnClose");
				});
				// The QueryTest answer queued above handles this failing test.
				Press(f, "btnTest");
				Harness.AnswerMessage(m => refused = m);
				Press(f, "btnOkay");
				// A database that can't be opened fails the test too, after one that passed.
				Set(f, "tbPostQuery", "");
				AnswerTest((p, rows) => passed = p);
				Press(f, "btnTest");
				site.CurrentSite.DatabaseConnectionString = Harness.Connection.Replace("cmssample", "nosuchdb");
				AnswerTest((p, rows) => unreachable = !p);
				Press(f, "btnTest");
				// The connection is restored before Okay, so the refusal comes from the last
				// failed test and not from the connection itself.
				site.CurrentSite.DatabaseConnectionString = Harness.Connection;
				Harness.AnswerMessage(m => refusedAgain = m);
				Press(f, "btnOkay");
				f.Close();
			});
			Harness.Click("ConfigureTableQuery_Click");
			Assert.True(failed);
			Assert.Contains("successfully test", refused);
			Assert.True(passed && unreachable);
			// The refusal after pass-then-fail repeats the first one word for word.
			Assert.Equal(refused, refusedAgain);
		}

		[Fact]
		public void ViewDataShowsTheRowsAskingForEachParameter()
		{
			int all = 0, one = 0;
			string asked = null;
			Node("Site", "Tables", "products");
			// The first View Data runs the table's own query and shows both sample rows.
			AnswerTest((p, rows) => all = rows);
			Harness.Click("ViewTableData_Click");
			// Gives the master query a parameter, so View Data must ask for its value before it
			// runs.
			Products.MasterQuery.sMasterQuery = "select A.product_id from products A where A.product_name=[PARAM_NAME]";
			// The results answer is queued inside GetValue, before its Okay, because Okay is what
			// runs the query.
			On("GetValue", g => { asked = Harness.Find(g, "lblPrompt").Text; Set(g, "tbValue", "Atlas"); AnswerTest((p, rows) => one = rows); Press(g, "btnOkay"); });
			Harness.Click("ViewTableData_Click");
			Assert.Equal(2, all);
			Assert.Equal("[PARAM_NAME]", asked);
			Assert.Equal(1, one);
		}

		[Fact]
		public void LookupKeepsItsCustomSelectElementAndUnlinkRestoresTheType()
		{
			string shown = null;
			// Selects the category_id column, which New turned into a lookup.
			Node("Site", "Tables", "products", "category_id");
			// Captured once, so the later asserts follow this column object.
			site.classColumns col = Column;
			// Turns simple join off and types a custom select element.
			On("JoinBuilder", f => { Check(f, "cbSimpleJoin", false); Set(f, "tbSelectElements", "UPPER(G.category_name) as REPLACE_CATEGORY_ID"); Press(f, "btnOkay"); });
			Harness.Click("GenerateSelectList_Click");
			On("JoinBuilder", f => { shown = Harness.Find(f, "tbSelectElements").Text; Press(f, "btnOkay"); });
			GridButton("Generate select list");
			Assert.Equal("UPPER(G.category_name) as REPLACE_CATEGORY_ID", shown);
			// The custom element is placed in the master query just before the join.
			Assert.Contains(", UPPER(G.category_name) as REPLACE_CATEGORY_ID From products A left join categories G", Products.MasterQuery.sMasterQuery);
			Assert.Equal("CUSTOM SELECT", col.DataType);
			// Disabling the lookup turns the column's type back into int and removes the join from
			// the master query.
			On("JoinBuilder", f => { Check(f, "cbDisabled", true); Press(f, "btnOkay"); });
			Harness.Click("GenerateSelectList_Click");
			Assert.False(col.CustomQuery.bEnabled);
			Assert.Equal("int", col.DataType.ToLower());
			Assert.DoesNotContain("join", Products.MasterQuery.sMasterQuery);
			// Re-enabling with simple join rebuilds sJoin from the foreign key and makes the
			// column a lookup again.
			On("JoinBuilder", f => { Check(f, "cbDisabled", false); Check(f, "cbSimpleJoin", true); Press(f, "btnOkay"); });
			GridButton("Generate select list");
			Assert.Equal("left join categories G on A.category_id=G.category_id", col.CustomQuery.sJoin);
			Assert.Equal("CUSTOM SELECT", col.DataType);
		}

		[Fact]
		public void FieldOptionsKeepWhatIsTypedFromTheMenuAndTheGrid()
		{
			bool validate = false;
			Node("Site", "Tables", "products", "product_name");
			site.classColumns col = Column;
			// Types into the second control of the style panel, then saves from the menu handler.
			On("ConfigureField", f => { Harness.Find(f, "pnlStyle").Controls[1].Text = "width:300px"; Press(f, "btnOkay"); });
			Harness.Click("updateEditAs");
			On("ConfigureField", f => { Harness.Find(f, "pnlStyle").Controls[1].Text = "color:red"; Press(f, "btnOkay"); });
			GridButton("Use this method to display", "Configure");
			// Cancel must leave the display style at the color:red value set through the grid.
			On("ConfigureField", f => { Harness.Find(f, "pnlStyle").Controls[1].Text = "lost"; Press(f, "btnCancel"); });
			Harness.Click("updateDisplayAs");
			On("ConfigureField", f => { validate = true; Press(f, "btnOkay"); });
			GridButton("Use this method to validate", "Configure");
			// The style is read from the first entry of the third options list.
			Assert.Equal("width:300px", ((site.classVars)Vars(col.EditAsFunction, "aEditAsOptions", 2)[0]).VAR_VALUE);
			Assert.Equal("color:red", ((site.classVars)Vars(col.DisplayAsFunction, "aDisplayAsOptions", 2)[0]).VAR_VALUE);
			Assert.True(validate);
			// A method made by Add Method starts with a variable with no name, shown as one label.
			site.classVars named = new site.classVars { VAR_NAME = "[VAR_ROWS]", VAR_VALUE = "3" };
			// Puts a nameless variable ahead of a named one in the first display options list.
			Vars(col.DisplayAsFunction, "aDisplayAsOptions", 0).AddRange(new[] { new site.classVars { VAR_NAME = "" }, named });
			// Single succeeds only because the nameless variable shows a label and no text box.
			On("ConfigureField", f => { Harness.Find(f, "pnlClientOptions").Controls.OfType<TextBox>().Single().Text = "7"; Press(f, "btnOkay"); });
			Harness.Click("updateDisplayAs");
			Assert.Equal("7", named.VAR_VALUE);
		}

		[Fact]
		public void UserLoginsNeedATestedQueryAndReopenFromTheGrid()
		{
			string refused = null, table = null;
			int rows = 0;
			Node("Site", "Users/ Groups");
			On("UserBuilder", f =>
			{
				// Clears simple users so logins come from the users table's columns.
				Check(f, "cbSimpleUsers", false);
				Pick(f, "lbTables", "users");
				Pick(f, "lbNameColumn", "user_name");
				Pick(f, "lbIDColumn", "user_id");
				Pick(f, "lbUserPassword", "user_password");
				// Okay before a tested query should be refused.
				Harness.AnswerMessage(m => refused = m);
				Press(f, "btnOkay");
				On("GetValue", g =>
				{
					Set(g, "tbValue", "anna");
					// The second GetValue asks for the password. Rows is set to -1 when the test
					// fails, so a failure never reads as one row.
					On("GetValue", h => { Set(h, "tbValue", "secret"); AnswerTest((p, r) => rows = p ? r : -1); Press(h, "btnOkay"); });
					Press(g, "btnOkay");
				});
				Press(f, "btnTest");
				// Saves only when the login test found exactly one user.
				OkayIf(rows == 1, f);
			});
			Harness.Click("ConfigureLogins_Click");
			// Reopening from the grid must preselect the users table.
			On("UserBuilder", f => { table = (string)((ListBox)Harness.Find(f, "lbTables")).SelectedItem; f.Close(); });
			GridButton("SQL query for logins");
			Assert.Contains("test this query", refused);
			Assert.Equal(1, rows);
			// The saved query matches both name and password parameters.
			Assert.EndsWith("from users A where A.user_name=[PARAM_USER_NAME] and A.user_password=[PARAM_USER_PASSWORD]", site.CurrentSite.ClassLoginConfig.SQLQueryUsers);
			Assert.Equal("users", table);
		}

		[Fact]
		public void UserGroupsFollowTheirTestedQueryFromTheMenuAndTheGrid()
		{
			string refused = null;
			bool passed = false;
			TreeNode groups = Node("Site", "Users/ Groups");
			On("UserGroupBuilder", f =>
			{
				// Takes groups from the usergroups table instead of the simple built-in group.
				Check(f, "cbSimpleUsergroups", false);
				Pick(f, "lbTables", "usergroups");
				Pick(f, "lbNameColumn", "group_name");
				Pick(f, "lbIDColumn", "group_id");
				Harness.AnswerMessage(m => refused = m);
				Press(f, "btnOkay");
				// Both sample groups must come back from the test.
				AnswerTest((p, r) => passed = p && r == 2);
				Press(f, "btnTest");
				OkayIf(passed, f);
			});
			Harness.Click("ConfigureUsergroups_Click");
			Assert.Contains("test this query", refused);
			// The Users/Groups node now lists the table's groups.
			Assert.Equal(new[] { "Editors", "Readers" }, Children(groups));
			// A where clause narrows the query to Editors. It is saved only after its own one-row
			// test passes.
			On("UserGroupBuilder", f => { Set(f, "tbWhereClause", "group_name = 'Editors'"); AnswerTest((p, r) => passed = p && r == 1); Press(f, "btnTest"); OkayIf(passed, f); });
			GridButton("SQL query for usergroups");
			Assert.Equal(new[] { "Editors" }, Children(groups));
			// Going back to simple groups leaves one Administration node with one child per table
			// in the site.
			On("UserGroupBuilder", f => { Check(f, "cbSimpleUsergroups", true); Press(f, "btnOkay"); });
			Harness.Click("ConfigureUsergroups_Click");
			Assert.Equal(new[] { "Administration" }, Children(groups));
			Assert.Equal(site.CurrentSite.arraylistAllTables.Count, groups.Nodes[0].Nodes.Count);
		}

		[Fact]
		public void AdminPasswordMayNotBeEmptyAndIsSetInTheGrid()
		{
			string refused = null;
			Node("Site", "Users/ Groups");
			On("UserBuilder", f =>
			{
				// An empty admin password is refused, and the dialog stays open for the next
				// value.
				Set(f, "tbPassword", "");
				Harness.AnswerMessage(m => refused = m);
				Press(f, "btnOkay");
				Set(f, "tbPassword", "first");
				Press(f, "btnOkay");
			});
			Harness.Click("ConfigureLogins_Click");
			Assert.Contains("admin password", refused);
			Assert.Equal("first", site.CurrentSite.ClassLoginConfig.AdminPassword);
			// Sets the value through the grid row's SetValue, called by reflection, and checks
			// that it reaches the login config.
			Harness.Call(Row("Admin Password"), "SetValue", "second", null);
			Assert.Equal("second", site.CurrentSite.ClassLoginConfig.AdminPassword);
		}

		[Fact]
		public void GroupRightsFollowTheContextMenuAndTheGridHelpFitsThem()
		{
			// The inner Node call is evaluated first, to find the first group's name. The outer
			// call then selects that group's products node.
			Node("Site", "Users/ Groups", Children(Node("Site", "Users/ Groups"))[0], "products");
			// The grid is showing this table-access object for the selected node.
			site.classTableAccess cta = (site.classTableAccess)Grid.SelectedObject;
			Harness.Click("DenyView_Click");
			// With view denied, the menu offers only Allow View.
			Assert.Equal("Allow View", Menu());
			foreach (string h in new[] { "AllowView", "AllowDelete", "AllowInsert", "ExcludeFromMenu" })
				Harness.Click(h + "_Click");
			// With view allowed, each of the six rights shows the action that would flip it.
			Assert.Equal("Deny View|Deny Delete|Allow Detail|Allow Edit|Deny Insert|Include in Menu", Menu());
			foreach (string h in new[] { "AllowDetail", "AllowEdit", "DenyInsert", "DenyDelete", "DenyDetail", "DenyEdit", "IncludeInMenu" })
				Harness.Click(h + "_Click");
			// The final state after all of these clicks: view and menu on, the other four rights
			// off.
			Assert.True(cta.View && !cta.Delete && !cta.Detail && !cta.Edit && !cta.Insert && cta.IsInMenu);
			// The grid's help text changes with the right that is selected.
			Assert.StartsWith("Whether the user can view this table", Row("View").PropertyDescriptor.Description);
			Assert.StartsWith("Whether the user can view a detail summary", Row("Detail").PropertyDescriptor.Description);
		}

		static string Menu()
		{
			// Runs the BeforePopup handler with null arguments so the menu is rebuilt for the
			// selected node. The item texts are then joined with "|".
			Harness.Call(Harness.Main, "ctxtTree_BeforePopup", null, null);
			return string.Join("|", ((TD.SandBar.MenuItemBase)Harness.Get(Harness.Main, "ctxtTree")).MenuItems.Cast<TD.SandBar.ToolbarItemBase>().Select(i => i.Text));
		}
	}
}
