/*
 * Checks that a rescan of the database keeps what the user configured while following changes to
 * the schema. The test makes a site with File > New, then changes table and column settings and
 * two select-list links. It then alters the database over ODBC: a new column, a new 27-column
 * table with a foreign key, and a dropped table. It rescans first from the toolbar and then
 * through UpdateTableList on the root, calling AssertKept after each. A UI-thread timer closes
 * message boxes and records their text, and finally undoes the schema changes and closes the site.
 */
using System.Collections;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	public class RescanTests
	{
		static void Sql(string sql)
		{
			// Each statement gets its own connection, opened and disposed within the call.
			using (OdbcConnection c = new OdbcConnection(Harness.Connection))
			{
				c.Open();
				new OdbcCommand(sql, c).ExecuteNonQuery();
			}
		}

		static TreeView Tree { get { return (TreeView)Harness.Get(Harness.Main, "tvDatabase2"); } }

		static int TableID(string name) { return (int)Harness.Call(site.CurrentSite, "getTableID", name); }

		static int ColumnID(string table, string column) { return (int)Harness.Call(site.CurrentSite, "getColumnID", column, Table(table)); }

		static site.classTable Table(string name)
		{
			// -1 from getTableID means no such table and gives null; AssertKept uses this to prove
			// a dropped table is gone.
			return TableID(name) == -1 ? null : (site.classTable)site.CurrentSite.arraylistAllTables[TableID(name)];
		}

		static site.classColumns Column(string table, string column)
		{
			int i = ColumnID(table, column);
			// The column ID indexes the table's own Columns list; -1 gives null.
			return i == -1 ? null : (site.classColumns)((ArrayList)Harness.Get(Table(table), "Columns"))[i];
		}

		// Selects a column's node in the tree, as a click on it does.
		static void Select(string table, string column)
		{
			// Tables are the children of the root's first child; when no table and column pair
			// matches, the selection stays as it was.
			foreach (TreeNode t in Tree.Nodes[0].Nodes[0].Nodes)
				foreach (TreeNode c in t.Nodes)
					if (t.Text == table && c.Text == column)
						Tree.SelectedNode = c;
		}

		// Column context > Generate Select List: a simple link to categories.
		static void Lookup(string column, string display)
		{
			Select("products", column);
			// The answer describes a link to categories with category_id as the value; display
			// picks the column shown.
			Harness.Answer<Form>("JoinBuilder", f =>
			{
				((CheckBox)Harness.Find(f, "cbDisabled")).Checked = false;
				((ListBox)Harness.Find(f, "lbTables")).SelectedValue = "categories";
				((ListBox)Harness.Find(f, "lbValueColumn")).SelectedValue = "category_id";
				((ListBox)Harness.Find(f, "lbDisplayColumn")).SelectedValue = display;
				((Button)Harness.Find(f, "btnOkay")).PerformClick();
			});
			Harness.Click("GenerateSelectList_Click");
		}

		static void AssertKept()
		{
			// Exactly one root node must remain, so a rescan rebuilds the tree rather than adding
			// a second root.
			Assert.Single(Tree.Nodes);
			Assert.Null(Table("rescan_old"));
			Assert.NotNull(Column("rescan_new", "title"));
			site.classTable p = Table("products");
			Assert.Equal("Goods", p.ConfiguredName);
			Assert.Equal(25, p.PageSize);
			Assert.False(p.HasSearchTools);
			Assert.NotNull(Column("products", "weight"));
			site.classColumns price = Column("products", "price");
			Assert.Equal("Cost", price.DisplayColumnAs);
			Assert.False(price.IncludeOnViewPage);
			Assert.False(price.IncludeOnDetailPage);
			site.classColumns name = Column("products", "product_name");
			Assert.True(name.CustomQuery.bEnabled);
			Assert.Equal("categories", name.CustomQuery.sTableName);
			// Setting up the select list turns the column's DataType into "CUSTOM SELECT", and the
			// rescan must not reset it.
			Assert.Equal("CUSTOM SELECT", name.DataType);
			Assert.Equal("category_id", Column("products", "category_id").CustomQuery.sDisplayColumnName);
			Assert.Equal("Text box", Column("products", "category_id").EditAsFunction.FormatMethod);
			Assert.Equal("Multi-line text box", Column("categories", "category_name").EditAsFunction.FormatMethod);
			Assert.True(Table("rescan_new").HasSearchTools);
			Assert.Equal("Text box", Column("rescan_new", "title").EditAsFunction.FormatMethod);
			// A foreign key past the 25th column gets an alias of its own, and the query runs.
			Assert.Equal("left join categories A27 on A.category_id=A27.category_id", Column("rescan_new", "category_id").CustomQuery.sJoin.Trim());
			Sql(Table("rescan_new").MasterQuery.sMasterQuery);
		}

		[Fact]
		public void RescanFromBothRoutesKeepsSettingsAndFollowsTheSchema()
		{
			// Created before New so the scanned schema includes it; the later rescan must then
			// drop it.
			Sql("CREATE OR REPLACE TABLE rescan_old (id INT PRIMARY KEY)");
			// If New or a rescan reports a failure (New's wizard then reopens), the test fails instead of waiting.
			string failed = null;
			// A Windows Forms timer ticks on the UI thread, so it runs while the dialogs and
			// message loops of New and the rescans are open.
			Timer guard = new Timer();
			try
			{
				Harness.Answer<Form>("SiteWizard", f =>
				{
					Harness.Find(f, "tbSiteName").Text = "rescan";
					Harness.Find(f, "tbConnection").Text = Harness.Connection;
					((TabControl)Harness.Find(f, "tabControl1")).SelectedIndex = 1;
					Harness.Find(f, "tbDirectoryPre").Text = Path.Combine(Path.GetTempPath(), "rescan-site");
					Harness.Find(f, "tbSiteURLPre").Text = "http://localhost/rescan/";
					// Here both builder answers are registered while the wizard is open, before
					// btnCreateSite opens them.
					Harness.Answer<Form>("UserGroupBuilder", g =>
					{
						((CheckBox)Harness.Find(g, "cbSimpleUsergroups")).Checked = true;
						((Button)Harness.Find(g, "btnOkay")).PerformClick();
					});
					Harness.Answer<Form>("UserBuilder", g =>
					{
						((CheckBox)Harness.Find(g, "cbSimpleUsers")).Checked = true;
						Harness.Find(g, "tbPassword").Text = "admin";
						((Button)Harness.Find(g, "btnOkay")).PerformClick();
					});
					((Button)Harness.Find(f, "btnCreateSite")).PerformClick();
				});
				guard.Interval = 100;
				guard.Tick += delegate
				{
					// Each tick closes at most one form: any visible message box, recording its
					// text, and, once a failure is recorded, also the wizard that New reopens.
					foreach (Form f in Application.OpenForms)
						if (f.Visible && (f.GetType().Name == "MessageBoxForm" || (failed != null && f.GetType().Name == "SiteWizard")))
						{
							// ?? keeps the first message and skips reading msgbox_text from the
							// wizard, which is only closed.
							failed = failed ?? (string)Harness.Get(f, "msgbox_text");
							f.Close();
							return;
						}
				};
				guard.Start();
				Harness.Click("miNew_Click");
				Assert.Null(failed);
				// rescan_old existed when New scanned, so it starts in the site.
				Assert.NotNull(Table("rescan_old"));

				// These settings are the ones AssertKept checks after each rescan.
				site.classTable p = Table("products");
				p.ConfiguredName = "Goods";
				p.PageSize = 25;
				p.HasSearchTools = false;
				Select("products", "price");
				Column("products", "price").DisplayColumnAs = "Cost";
				Harness.Click("ExcludeFromView_Click");
				Harness.Click("ExcludeFromDetail_Click");
				Lookup("product_name", "category_name");
				Lookup("category_id", "category_id");
				Column("products", "category_id").EditAsFunction.FormatMethod = "Text box";
				Column("categories", "category_name").EditAsFunction.FormatMethod = "Multi-line text box";

				// The schema changes: products gains a nullable column, rescan_new is created with
				// a foreign key after 26 other columns, and rescan_old is dropped.
				Sql("ALTER TABLE products ADD COLUMN weight INT NULL");
				Sql("CREATE OR REPLACE TABLE rescan_new (id INT PRIMARY KEY, title VARCHAR(20), c1 INT, c2 INT, c3 INT, c4 INT, c5 INT, c6 INT, c7 INT, c8 INT, c9 INT, c10 INT, c11 INT, c12 INT, "
					+ "c13 INT, c14 INT, c15 INT, c16 INT, c17 INT, c18 INT, c19 INT, c20 INT, c21 INT, c22 INT, c23 INT, c24 INT, category_id INT, FOREIGN KEY (category_id) REFERENCES categories (category_id))");
				Sql("DROP TABLE rescan_old");
				Harness.Click("tbScanForChanges_Activate");
				AssertKept();
				// The second route is UpdateTableList on the root node, so the root is selected
				// first.
				Tree.SelectedNode = Tree.Nodes[0];
				Harness.Click("UpdateTableList_Click");
				Assert.Null(failed);
				AssertKept();
			}
			finally
			{
				guard.Dispose();
				// Cleanup uses IF EXISTS so it works whichever step the test stopped at.
				Sql("DROP TABLE IF EXISTS rescan_old, rescan_new");
				Sql("ALTER TABLE products DROP COLUMN IF EXISTS weight");
				if ((bool)Harness.Get(site.CurrentSite, "NeedsSave"))
					Harness.Answer<Form>("Confirm", f => ((Button)Harness.Find(f, "btnOkay")).PerformClick());
				Harness.Click("miClose_Click");
			}
		}
	}
}
