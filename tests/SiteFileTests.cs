/*
 * Tests the File menu against a real site file. MakeFile builds a site from the test database
 * using the private steps that New uses, copies it through BinaryFormatter and writes the copy to
 * a temporary .cms file. The tests open that file either at startup through the SiteToLoad field
 * or by typing its name into the File > Open dialog, then check the tree, the property grid and
 * the site's fields. site.CurrentSite is static state that Close replaces, so MakeFile closes
 * before building and again after writing. Private fields and handlers are reached through
 * reflection with Set, Field and the Harness helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// File > Open, Save, Save As, Close and a .cms file given at start.
	public class SiteFileTests
	{
		// A site read from the sample database as New reads it, written as Save writes it; made
		// elsewhere, it carries another copy's registration, install folder and path.
		static string MakeFile(bool elsewhere = false)
		{
			// Closing first gives site.CurrentSite a fresh site, not one left over from an earlier
			// test.
			Harness.Click("miClose_Click");
			site s = site.CurrentSite;
			s.strConnection = Harness.Connection;
			s.strSiteName = "shop";
			s.DateFormat = "MMDDYYYY";
			s.Published = true;
			// The progress bar is passed because getMySQLTables takes one, and it is disposed once
			// the call returns.
			using (progressbar pb = new progressbar())
				Harness.Call(s, "getMySQLTables", pb);
			Harness.Call(s, "initialSetup");
			// Serializing and then deserializing in memory makes a separate object graph, so the
			// changes below affect only what is written to the file and not site.CurrentSite.
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, s);
			ms.Position = 0;
			site copy = (site)bf.Deserialize(ms);
			Set(copy, "ServerType", "MYSQL");
			// With elsewhere set, these fields hold values that the open test expects this copy to
			// replace with its own registration, install folder and file path.
			if (elsewhere)
			{
				Set(copy, "FullVersion", true);
				Set(copy, "OwnerTitle", "Licensed elsewhere");
				Set(copy, "sFilePath", "/elsewhere/old.cms");
				copy.InstallDirectory = "/elsewhere";
			}
			// Every call writes to the same temporary path, so each MakeFile overwrites the file
			// made by the one before.
			string file = Path.Combine(Path.GetTempPath(), "sitefiletests.cms");
			using (Stream st = File.Create(file))
				bf.Serialize(st, copy);
			// Closing after writing means that opening the file loads it into a fresh site, not
			// into the one built here.
			Harness.Click("miClose_Click");
			return file;
		}

		static void Set(object o, string name, object v)
		{
			// GetField with these flags finds only private fields declared on the object's runtime
			// type, so a name it does not find there makes this line throw.
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);
		}

		static object Field(object dlg, string name)
		{
			// Reads private fields that FileDialog declares, from the dialog object taken from the
			// dialog window.
			return typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
		}

		// Opens the file through File > Open, naming it in the file dialog.
		static void OpenFromMenu(string file)
		{
			// The handler is registered before the click because the dialog window appears while
			// miOpen_Click is still running. The window's owner field leads to the dialog, whose
			// name box and Open button are then driven.
			Harness.Answer<Form>("DialogForm", f =>
			{
				object dlg = Harness.Get(f, "owner");
				((ComboBox)Field(dlg, "fileNameComboBox")).Text = file;
				((Button)Field(dlg, "openSaveButton")).PerformClick();
			});
			Harness.Click("miOpen_Click");
		}

		static TreeView Tree(CMSManager w)
		{
			return (TreeView)Harness.Get(w, "tvDatabase2");
		}

		static void AssertShowsTheSite(CMSManager w)
		{
			TreeView tree = Tree(w);
			Assert.Single(tree.Nodes);
			Assert.Equal("Site", tree.Nodes[0].Text);
			// The root's first child holds one node for each table, and its second child begins
			// with Administration.
			TreeNodeCollection tables = tree.Nodes[0].Nodes[0].Nodes;
			Assert.Equal(site.CurrentSite.arraylistAllTables.Count, tables.Count);
			Assert.Contains(tables.Cast<TreeNode>(), n => n.Text == "products");
			Assert.Equal("Administration", tree.Nodes[0].Nodes[1].Nodes[0].Text);
			// The grid must show the very site object, not a copy of it.
			Assert.Same(site.CurrentSite, ((PropertyGrid)Harness.Get(w, "pgProperties")).SelectedObject);
			Assert.Equal("shop", site.CurrentSite.SiteName);
			Assert.Equal("MMDDYYYY", site.CurrentSite.DateFormat);
			Assert.True(((TD.SandBar.MenuButtonItem)Harness.Get(w, "miSaveAs")).Enabled);
		}

		[Fact]
		public void StartWithAFileOpensItsSite()
		{
			string file = MakeFile();
			CMSManager w = new CMSManager();
			// SiteToLoad is set before Show, and DoEvents lets the window's startup work run
			// before the checks.
			Set(w, "SiteToLoad", file);
			w.Show();
			Application.DoEvents();
			AssertShowsTheSite(w);
			// The close is called on w, because this window is separate from Harness.Main.
			Harness.Call(w, "miClose_Click", w, EventArgs.Empty);
			w.Dispose();
		}

		[Fact]
		public void OpenShowsTheFilesSiteAndRefusesAFileThatIsNotASite()
		{
			OpenFromMenu(MakeFile());
			AssertShowsTheSite(Harness.Main);
			Harness.Click("miClose_Click");
			string other = Path.GetTempFileName(), seen = null;
			// GetTempFileName creates an empty file; this text makes it a file that is not a
			// serialized site.
			File.WriteAllText(other, "not a site");
			Harness.AnswerMessage(m => seen = m);
			OpenFromMenu(other);
			Assert.StartsWith("This file cannot be read.", seen);
			Assert.Empty(Tree(Harness.Main).Nodes);
			// A site file holding a type that no site is made of is refused too.
			string foreign = MakeFile();
			BinaryFormatter bf = new BinaryFormatter();
			site held;
			using (Stream st = File.OpenRead(foreign))
				held = (site)bf.Deserialize(st);
			// The file stays valid BinaryFormatter data, but a StringBuilder inside UserGroups is
			// a type that sites are not made of, and it must give the same refusal.
			held.ClassUserGroups.UserGroups.Add(new System.Text.StringBuilder("a group"));
			using (Stream st = File.Create(foreign))
				bf.Serialize(st, held);
			seen = null;
			Harness.AnswerMessage(m => seen = m);
			OpenFromMenu(foreign);
			Assert.StartsWith("This file cannot be read.", seen);
			Assert.Empty(Tree(Harness.Main).Nodes);
		}

		[Fact]
		public void OpenedSiteTakesTheFilesPathAndKeepsThisCopysRegistrationFolderAndVersion()
		{
			// The install folder is captured before opening so that it can be compared afterwards.
			string file = MakeFile(true), installDir = site.CurrentSite.InstallDirectory;
			OpenFromMenu(file);
			Assert.Equal(file, Harness.Get(site.CurrentSite, "FilePath"));
			Assert.False((bool)Harness.Get(site.CurrentSite, "FullVersion"));
			Assert.EndsWith(":- Unregistered", (string)Harness.Get(site.CurrentSite, "OwnerTitle"));
			Assert.Equal(installDir, site.CurrentSite.InstallDirectory);
			Assert.Equal(2.4, site.CurrentSite.Version);
			Harness.Click("miClose_Click");
		}

		[Fact]
		public void SaveIsRefusedUnregistered()
		{
			string file = MakeFile(), seen = null;
			OpenFromMenu(file);
			// The bytes are compared to show that a refused Save leaves the file untouched.
			byte[] before = File.ReadAllBytes(file);
			Harness.AnswerMessage(m => seen = m);
			Harness.Click("miSave_Click");
			Assert.Equal("You must activate the product first.", seen);
			Assert.Equal(before, File.ReadAllBytes(file));
			Harness.Click("miClose_Click");
		}

		[Fact]
		public void SaveAsIsRefusedUnregistered()
		{
			OpenFromMenu(MakeFile());
			string seen = null;
			Harness.AnswerMessage(m => seen = m);
			Harness.Click("miSaveAs_Click");
			Assert.Equal("You must activate the product first.", seen);
			Harness.Click("miClose_Click");
		}

		[Fact]
		public void CloseAsksWhenUnsavedThenClearsTreeAndGrid()
		{
			OpenFromMenu(MakeFile());
			// Calls the NeedsSave property setter by name, so that Close has unsaved changes to
			// ask about.
			Harness.Call(site.CurrentSite, "set_NeedsSave", true);
			string asked = null;
			Harness.Answer<Form>("Confirm", f => { asked = Harness.Find(f, "lblPrompt").Text; ((Button)Harness.Find(f, "btnOkay")).PerformClick(); });
			Harness.Click("miClose_Click");
			Assert.Equal("Site not saved. Continue?", asked);
			Assert.Empty(Tree(Harness.Main).Nodes);
			Assert.Null(((PropertyGrid)Harness.Get(Harness.Main, "pgProperties")).SelectedObject);
		}

		[Fact]
		public void CloseGivesTheNextSiteAFreshStartKeepingThisCopysData()
		{
			OpenFromMenu(MakeFile());
			site opened = site.CurrentSite;
			Harness.Click("miClose_Click");
			// Close put a new object in site.CurrentSite; the checks below show that it holds
			// defaults and not the file's values.
			site s = site.CurrentSite;
			Assert.NotSame(opened, s);
			Assert.Empty(s.ClassUserGroups.UserGroups);
			Assert.Empty(s.arraylistAllTables);
			Assert.Equal("", Harness.Get(s, "FilePath"));
			Assert.False(s.Published);
			Assert.Equal("SQL SERVER", Harness.Get(s, "ServerType"));
			Assert.EndsWith(":- Unregistered", (string)Harness.Get(s, "OwnerTitle"));
			Assert.Equal(opened.InstallDirectory, s.InstallDirectory);
			Assert.NotNull(s.DocColumnTypes.DocumentElement);
		}

		[Fact]
		public void NewAndOpenStopWhenCloseIsCancelled()
		{
			OpenFromMenu(MakeFile());
			Harness.Call(site.CurrentSite, "set_NeedsSave", true);
			// Every prompt is answered Cancel; the wizard or the file dialog, if one opens, is closed.
			bool opened = false;
			// A Windows Forms timer ticks on the UI thread while the Confirm prompt runs its
			// message loop, which lets it press Cancel while the Click call is blocked.
			Timer watch = new Timer();
			watch.Interval = 50;
			watch.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Visible && f.GetType().Name == "Confirm")
					{
						((Button)Harness.Find(f, "btnCancel")).PerformClick();
						return;
					}
					else if (f.Visible && (f.GetType().Name == "SiteWizard" || f.GetType().Name == "DialogForm"))
					{
						opened = true;
						f.Close();
						return;
					}
			};
			watch.Start();
			Harness.Click("miNew_Click");
			Harness.Click("miOpen_Click");
			watch.Dispose();
			// The flag stays false only if cancelling the prompt stopped both New and Open before
			// the wizard or the file dialog appeared.
			Assert.False(opened);
			Assert.Single(Tree(Harness.Main).Nodes);
			// Clearing NeedsSave lets the final Close finish without a prompt.
			Harness.Call(site.CurrentSite, "set_NeedsSave", false);
			Harness.Click("miClose_Click");
		}
	}
}
