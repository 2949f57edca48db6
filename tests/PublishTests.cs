/*
 * Builds a MySQL site through File > New in each test's constructor, then drives publishing. The
 * full Publish writes a tree of files into a temp folder, which is then compiled with mcs. Write
 * Page is refused until a publish, and after one it rewrites only the selected table's pages.
 * SiteBuilder is also called directly to check the code generated for a site without user groups
 * or an identity column. Dispose answers any save prompt and closes the site, so every test starts
 * and ends with no site open.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// Each test starts with a new site and closes it.
	public class PublishTests : IDisposable
	{
		/// <summary>
		/// Keyed by CMS_DB_PORT so runs against different databases get separate folders; the
		/// trailing "/" lets Read and File.Exists append relative names directly, e.g.
		/// "pages/default.aspx".
		/// </summary>
		static readonly string Pub = Path.Combine(Path.GetTempPath(), "cmspublish-" + Environment.GetEnvironmentVariable("CMS_DB_PORT")) + "/";

		// File > New on the sample database, simple user groups, simple login with password "admin".
		public PublishTests()
		{
			// Output of an earlier run is removed so the File.Exists checks and the timestamp
			// comparison see only files this test wrote.
			if (Directory.Exists(Pub))
				Directory.Delete(Pub, true);
			Harness.Answer<Form>("SiteWizard", f =>
			{
				Harness.Find(f, "tbSiteName").Text = "Shop";
				Harness.Find(f, "tbConnection").Text = Harness.Connection;
				Harness.Find(f, "tbDirectory").Text = Pub;
				((RadioButton)Harness.Find(f, "rbMySQL")).Checked = true;
				// Each nested answer is set up before the click that opens its dialog:
				// UserGroupBuilder before btnCreateSite, UserBuilder before the group builder's
				// btnOkay.
				Harness.Answer<Form>("UserGroupBuilder", g =>
				{
					((CheckBox)Harness.Find(g, "cbSimpleUsergroups")).Checked = true;
					Harness.Answer<Form>("UserBuilder", u =>
					{
						((CheckBox)Harness.Find(u, "cbSimpleUsers")).Checked = true;
						Harness.Find(u, "tbPassword").Text = "admin";
						((Button)Harness.Find(u, "btnOkay")).PerformClick();
					});
					((Button)Harness.Find(g, "btnOkay")).PerformClick();
				});
				((Button)Harness.Find(f, "btnCreateSite")).PerformClick();
			});
			Harness.Click("miNew_Click");
		}

		public void Dispose()
		{
			// Closing a site with unsaved changes shows Confirm; it is answered first so
			// miClose_Click does not wait on it.
			if ((bool)Harness.Get(site.CurrentSite, "NeedsSave"))
				Harness.Answer<Form>("Confirm", f => ((Button)Harness.Find(f, "btnOkay")).PerformClick());
			Harness.Click("miClose_Click");
		}

		// The toolbar's Publish, or Write Page, with the dialog's defaults (Visual Studio's stand-in is run).
		static void Run(string dialog, string button, string handler)
		{
			Harness.Answer<Form>(dialog, f =>
			{
				((Button)Harness.Find(f, button)).PerformClick();
				// Closing the form after the click lets the handler return even if the button
				// leaves its dialog open.
				f.Close();
			});
			Harness.Click(handler);
		}

		static string Read(string file)
		{
			return File.ReadAllText(Pub + file);
		}

		[Fact]
		public void PublishWritesTheSiteWhoseCodeCompiles()
		{
			Run("Publish", "btnPublish", "tbPublish_Activate");
			Assert.True(site.CurrentSite.Published);
			foreach (string f in new string[] { "default.aspx", "web.config", "Global.asax", "library.cs", "SHOPWELVATO.sln", "SHOPWELVATO.csproj", "includes/style.css", "controls/Top.ascx", "pages/default.aspx", "pages/Menu.ascx", "pages/web.config", "pages/products_view.aspx", "pages/controls/products_view.ascx" })
				Assert.True(File.Exists(Pub + f), f);
			// The password "admin" set in the constructor appears in the code-behind of the home
			// page.
			Assert.Contains("admin", Read("default.aspx.cs"));
			Assert.Contains("Feature disabled in in trial version", Read("pages/controls/products_view.ascx.cs"));
			// Built as Visual Studio would build the project.
			Process mcs = Process.Start(new ProcessStartInfo("mcs", "-target:library -r:System.Web.dll -r:System.Data.dll -out:" + Path.GetTempPath() + "cmspublish.dll -recurse:'" + Pub + "*.cs'") { UseShellExecute = false, RedirectStandardOutput = true });
			// Output is read to the end before WaitForExit, since a full redirected pipe would
			// otherwise block the compiler.
			string output = mcs.StandardOutput.ReadToEnd();
			mcs.WaitForExit();
			Assert.True(mcs.ExitCode == 0, output);
		}

		[Fact]
		public void WritePageNeedsAPublishThenRewritesTheSelectedTablesPage()
		{
			// Before any publish, the toolbar's Write Page and the table context item
			// TestPage_Click must both refuse with the same message.
			string toolbar = null, context = null, unregistered = null;
			Harness.AnswerMessage(m => toolbar = m);
			Harness.Click("tbPreviewPage_Activate");
			Harness.AnswerMessage(m => context = m);
			Harness.Click("TestPage_Click");
			Assert.Equal("Please publish the site before generating single pages.", toolbar);
			Assert.Equal(toolbar, context);
			Run("Publish", "btnPublish", "tbPublish_Activate");
			TreeView tree = (TreeView)Harness.Get(Harness.Main, "tvDatabase2");
			// Tables sit under the first child of the tree's root; the next line relies on this
			// selection having made products the current table.
			foreach (TreeNode node in tree.Nodes[0].Nodes[0].Nodes)
				if (node.Text == "products")
					tree.SelectedNode = node;
			((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).ConfiguredName = "Goods";
			// The categories page's write time is kept to prove later that Write Page left other
			// tables' pages untouched.
			DateTime other = File.GetLastWriteTimeUtc(Pub + "pages/categories_view.aspx");
			Harness.AnswerMessage(m => unregistered = m);
			// After a publish the context item still refuses, now with the registration message,
			// while the toolbar route below writes the page.
			Harness.Click("TestPage_Click");
			Assert.Equal("You need to register to use this functionality.", unregistered);
			Run("GeneratePage", "btnPublish", "tbPreviewPage_Activate");
			Assert.Contains("view Goods", Read("pages/products_view.aspx"));
			Assert.Contains("Goods", Read("pages/controls/products_view.ascx"));
			Assert.Equal(other, File.GetLastWriteTimeUtc(Pub + "pages/categories_view.aspx"));
		}

		// Global.asax names the database type with no user groups, and the update's WHERE for a table without identity, on MySQL.
		[Fact]
		public void GeneratedCodeFollowsMySqlWithoutGroupsOrIdentity()
		{
			// Groups and the identity column are saved and cleared here, and restored in finally
			// whether or not an assert fails.
			ArrayList groups = site.CurrentSite.ClassUserGroups.UserGroups;
			site.classTable table = (site.classTable)site.CurrentSite.arraylistAllTables[(int)Harness.Call(site.CurrentSite, "getTableID", "categories")];
			string identity = table.IdentityColumn;
			site.CurrentSite.ClassUserGroups.UserGroups = new ArrayList();
			table.IdentityColumn = "";
			try
			{
				SiteBuilder sb = new SiteBuilder();
				// No publish runs in this test and Pub was emptied in the constructor, so the
				// Global.asax.cs read below was written by these two calls.
				sb.PrepareSite();
				sb.GeneratePage(table);
				Assert.Contains("DatabaseType = \"MYSQL\"", Read("Global.asax.cs"));
				string update = (string)Harness.Get(sb, "UpdateSQL");
				// With no identity column, the update's WHERE uses category_name with an ODBC "?"
				// placeholder.
				Assert.True(update.Contains("WHERE category_name=?"), update);
			}
			finally
			{
				site.CurrentSite.ClassUserGroups.UserGroups = groups;
				table.IdentityColumn = identity;
			}
		}
	}
}
