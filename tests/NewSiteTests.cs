/*
 * Covers File > New and the site wizard: bad input in the wizard, the tree and table model that
 * New builds from the sample database, the connection builder, the wizard's server-type buttons,
 * and how NOT NULL columns load. Each test queues its dialog answers before the handler that opens
 * them modally. Tests that need a fresh site close the current one first, confirming only when it
 * needs saving. Table and Column search the current model by name, and Sql runs statements
 * directly on the sample database over ODBC.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	public class NewSiteTests
	{
		static void Pick(Form f, string list, string item) { ((ListBox)Harness.Find(f, list)).SelectedItem = item; }
		static void Press(Form f, string button) { ((Button)Harness.Find(f, button)).PerformClick(); }

		// Closes the current site as the user does, confirming "Site not saved. Continue?" when asked.
		static void CloseSite()
		{
			// NeedsSave is read by reflection. Confirm is answered only when it will actually
			// appear, so no answer is left waiting for a later dialog.
			if ((bool)Harness.Get(site.CurrentSite, "NeedsSave"))
				Harness.Answer<Form>("Confirm", f => Press(f, "btnOkay"));
			Harness.Click("miClose_Click");
		}

		/// <summary>
		/// A linear search by name that gives null when the table is absent. Column below works the
		/// same way.
		/// </summary>
		static site.classTable Table(string name)
		{
			foreach (site.classTable t in site.CurrentSite.arraylistAllTables)
				if (t.TableName == name) return t;
			return null;
		}

		static site.classColumns Column(site.classTable t, string name)
		{
			foreach (site.classColumns c in (ArrayList)Harness.Get(t, "Columns"))
				if (c.ColumnName == name) return c;
			return null;
		}

		// File > New on the sample database with a typed connection string, groups and users from tables.
		[Fact]
		public void NewBuildsTheTreeWithLookupsGroupsAndUsers()
		{
			// Closes any site left open, so New starts with none.
			CloseSite();
			string empty = null, wrong = null, userRows = null;
			var prompts = new System.Collections.Generic.List<string>();
			Harness.Answer<Form>("SiteWizard", f =>
			{
				// An empty site name should give "Please complete all fields."
				Harness.Find(f, "tbSiteName").Text = "";
				Harness.AnswerMessage(m => empty = m);
				Press(f, "btnCreateSite");
				Harness.Find(f, "tbSiteName").Text = "NewShop";
				((TabControl)Harness.Find(f, "tabControl1")).SelectedIndex = 1;
				Harness.Find(f, "tbDirectoryPre").Text = Path.Combine(Path.GetTempPath(), "cms-newshop") + "/";
				Harness.Find(f, "tbSiteURLPre").Text = "http://localhost:8080/";
				// A wrong password should give "Could not connect to database." The wizard then
				// stays open for the correct connection.
				Harness.Find(f, "tbConnection").Text = Harness.Connection.Replace("Pwd=cms", "Pwd=wrong");
				Harness.AnswerMessage(m => wrong = m);
				Press(f, "btnCreateSite");
				Harness.Find(f, "tbConnection").Text = Harness.Connection;
				Press(f, "btnCreateSite");
			});
			// Queued before miNew_Click together with the user builder. Each answer waits until
			// its own form appears after btnCreateSite.
			Harness.Answer<Form>("UserGroupBuilder", f =>
			{
				((CheckBox)Harness.Find(f, "cbSimpleUsergroups")).Checked = false;
				Pick(f, "lbTables", "usergroups");
				Pick(f, "lbNameColumn", "group_name");
				Pick(f, "lbIDColumn", "group_id");
				// The group test's results are closed without being checked.
				Harness.Answer<Form>("QueryTest", q => q.Close());
				Press(f, "btnTest");
				Press(f, "btnOkay");
			});
			Harness.Answer<Form>("UserBuilder", f =>
			{
				((CheckBox)Harness.Find(f, "cbSimpleUsers")).Checked = false;
				Pick(f, "lbTables", "users");
				Pick(f, "lbNameColumn", "user_name");
				Pick(f, "lbIDColumn", "user_id");
				Pick(f, "lbUserPassword", "user_password");
				Pick(f, "lbUserGroupIDColumn", "group_id");
				// The first GetValue asks for the user name and queues the password prompt. Both
				// prompts are recorded in the order they are shown.
				Harness.Answer<Form>("GetValue", g =>
				{
					prompts.Add(Harness.Find(g, "lblPrompt").Text);
					Harness.Find(g, "tbValue").Text = "anna";
					Harness.Answer<Form>("GetValue", g2 =>
					{
						prompts.Add(Harness.Find(g2, "lblPrompt").Text);
						Harness.Find(g2, "tbValue").Text = "secret";
						Harness.Answer<Form>("QueryTest", q =>
						{
							DataTable r = (DataTable)((DataGrid)Harness.Find(q, "dgResults")).DataSource;
							// Records the result as "rows group", for example "1 Editors".
							userRows = r.Rows.Count + " " + r.Rows[0]["USER_GROUP"];
							q.Close();
						});
						Press(g2, "btnOkay");
					});
					Press(g, "btnOkay");
				});
				Press(f, "btnTest");
				Press(f, "btnOkay");
			});
			Harness.Click("miNew_Click");

			Assert.Equal("Please complete all fields.", empty);
			Assert.Equal("Could not connect to database.", wrong);
			Assert.Equal(new[] { "[PARAM_USER_NAME]", "[PARAM_USER_PASSWORD]" }, prompts.ToArray());
			Assert.Equal("1 Editors", userRows);

			TreeNode root = ((TreeView)Harness.Get(Harness.Main, "tvDatabase2")).Nodes[0];
			Assert.Equal("Site", root.Text);
			// Tables appear in alphabetical order, all of them as checked checkbox nodes.
			Assert.Equal(new[] { "categories", "products", "usergroups", "users" }, Names(root.Nodes[0].Nodes));
			foreach (TreeNode t in root.Nodes[0].Nodes)
				Assert.True(t is Raccoom.Windows.Forms.TreeNodeCheckBox && t.Checked);
			// Products, at index 1, has six child nodes.
			Assert.Equal(6, root.Nodes[0].Nodes[1].Nodes.Count);
			Assert.Equal(new[] { "Editors", "Readers" }, Names(root.Nodes[1].Nodes));
			Assert.Equal(4, root.Nodes[1].Nodes[0].Nodes.Count);

			site.classTable products = Table("products");
			Assert.Equal("product_id", products.PrimaryKeyColumn);
			Assert.Equal("product_id", products.IdentityColumn);
			Assert.False(Column(products, "product_name").FieldIsNullable);
			Assert.True(Column(products, "description").FieldIsNullable);
			// The category_id foreign key becomes a lookup whose select returns the id as
			// DISPLAY_VALUE and the name as DISPLAY_NAME.
			site.classColumns fk = Column(products, "category_id");
			Assert.Equal("CUSTOM SELECT", fk.DataType);
			Assert.Equal("select A.category_id as DISPLAY_VALUE, A.category_name as DISPLAY_NAME from categories A", fk.CustomQuery.sSelect);
			// The same key makes products a child table of categories.
			Assert.Equal("products", ((site.classChildTables)Table("categories").ChildTables[0]).LinkedTableName);
			Assert.False((bool)Harness.Get(site.CurrentSite.ClassLoginConfig, "bSimpleUsergroups"));
			Assert.Contains("where A.user_name=[PARAM_USER_NAME]", site.CurrentSite.ClassLoginConfig.SQLQueryUsers);

			CloseSite();
		}

		static string[] Names(TreeNodeCollection nodes)
		{
			string[] s = new string[nodes.Count];
			for (int i = 0; i < s.Length; i++) s[i] = nodes[i].Text;
			return s;
		}

		// The wizard's "..." builds the connection in Connect, picking server and database.
		[Fact]
		public void ConnectBuildsTheConnectionStringForEitherServerType()
		{
			CloseSite();
			string mysql = null, sqlServer = null, type = null;
			Harness.Answer<Form>("SiteWizard", f =>
			{
				Harness.Answer<Form>("Connect", c =>
				{
					((RadioButton)Harness.Find(c, "rbSQL")).Checked = true;
					Harness.Find(c, "tbServer").Text = "dbhost";
					Harness.Find(c, "tbPort").Text = "1433";
					Harness.Find(c, "tbDatabase").Text = "shop";
					Harness.Find(c, "tbUser").Text = "sa";
					Harness.Find(c, "tbPassword").Text = "pw";
					Press(c, "btnOkay");
				});
				Press(f, "btnGetConnection");
				// Appends whether rbSQL is checked, which is why the expected string ends in
				// "True".
				sqlServer = Harness.Find(f, "tbConnection").Text + ((RadioButton)Harness.Find(f, "rbSQL")).Checked;
				Harness.Answer<Form>("Connect", c =>
				{
					((RadioButton)Harness.Find(c, "rbMySQL")).Checked = true;
					// The server is picked from PickServer. It is queued before btnServer, which
					// opens it.
					Harness.Answer<Form>("PickServer", p => { Pick(p, "lbServers", "127.0.0.1"); Press(p, "cmdPick"); });
					Press(c, "btnServer");
					Harness.Find(c, "tbPort").Text = Environment.GetEnvironmentVariable("CMS_DB_PORT") ?? "3306";
					Harness.Find(c, "tbUser").Text = "cms";
					Harness.Find(c, "tbPassword").Text = "cms";
					// A second PickServer picks the database, opened by btnDatabase.
					Harness.Answer<Form>("PickServer", p => { Pick(p, "lbServers", "cmssample"); Press(p, "cmdPick"); });
					Press(c, "btnDatabase");
					Press(c, "btnOkay");
				});
				Press(f, "btnGetConnection");
				mysql = Harness.Find(f, "tbConnection").Text + ((RadioButton)Harness.Find(f, "rbMySQL")).Checked;
				type = (string)Harness.Get(site.CurrentSite, "ServerType");
				// Cancels the wizard, so the built strings are checked without creating a site.
				Press(f, "btnCancel");
			});
			Harness.Click("miNew_Click");
			CloseSite();
			Assert.Equal("Driver={SQL Server};Server=dbhost,1433;Database=shop;Uid=sa;Pwd=pw;True", sqlServer);
			Assert.Equal(Harness.Connection + "True", mysql);
			Assert.Equal("MYSQL", type);
		}

		// The wizard's server-type buttons show the server type the site already has.
		[Fact]
		public void WizardShowsTheCurrentServerType()
		{
			bool shown = false;
			Harness.Answer<Form>("SiteWizard", f => { ((RadioButton)Harness.Find(f, "rbMySQL")).Checked = true; Press(f, "btnCancel"); });
			// The first run selects MySQL and cancels. The second run checks that this choice is
			// shown.
			Harness.Call(typeof(SiteWizard), "DoSiteWizard");
			Harness.Answer<Form>("SiteWizard", f =>
			{
				shown = ((RadioButton)Harness.Find(f, "rbMySQL")).Checked && !((RadioButton)Harness.Find(f, "rbSQL")).Checked;
				((RadioButton)Harness.Find(f, "rbSQL")).Checked = true;
				Press(f, "btnCancel");
			});
			Harness.Call(typeof(SiteWizard), "DoSiteWizard");
			Assert.True(shown);
		}

		// NOT NULL columns on both server types, and wide tables hide only their nullable columns.
		[Fact]
		public void NotNullColumnsAndTheWideTableRule()
		{
			CMSManager main = Harness.Main;
			string before = site.CurrentSite.DatabaseConnectionString;
			// Points the site at the sample database so the column loaders read the new table.
			site.CurrentSite.DatabaseConnectionString = Harness.Connection;
			// The table has six NOT NULL columns and three nullable ones.
			Sql("CREATE OR REPLACE TABLE wide (id INT AUTO_INCREMENT PRIMARY KEY, a1 INT NOT NULL, a2 INT NOT NULL, a3 INT NOT NULL, " +
				"a4 INT NOT NULL, a5 INT NOT NULL, a6 INT NOT NULL, n1 INT NULL, n2 INT NULL, n3 INT NULL)");
			try
			{
				// Runs both private loaders, each on a fresh classTable with id as its identity
				// column.
				foreach (string load in new[] { "getMySQLColumns", "getSQLColumns" })
				{
					site.classTable t = new site.classTable();
					t.TableName = "wide";
					t.IdentityColumn = "id";
					Harness.Call(site.CurrentSite, load, t);
					Assert.False(Column(t, "a1").FieldIsNullable);
					Assert.True(Column(t, "n1").FieldIsNullable);
					Assert.True(Column(t, "a1").IncludeOnViewPage);
					Assert.False(Column(t, "n1").IncludeOnViewPage);
				}
			}
			finally
			{
				Sql("DROP TABLE wide");
				site.CurrentSite.DatabaseConnectionString = before;
			}
		}

		static void Sql(string command)
		{
			// Opens a separate connection for each statement, disposed by using.
			using (OdbcConnection c = new OdbcConnection(Harness.Connection))
			{
				c.Open();
				new OdbcCommand(command, c).ExecuteNonQuery();
			}
		}
	}
}
