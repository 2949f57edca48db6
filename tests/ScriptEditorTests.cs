/*
 * Drives the script editor opened from Edit > Edit Scripts and checks what it saves. Open
 * registers an answer for the scriptEditor form and clicks the menu item, so each act runs while
 * the editor is shown and must end by closing it. Inside a session, Select walks the explorer
 * tree, Type sets a box's text and fires its KeyDown handler, Grid works the property grid, and
 * Reply answers the next dialog. After each session the tests read methods.xml and columnTypes.xml
 * afresh and ask the current site for its method lookups. Dispose writes back the XML captured
 * when the test instance was built, then reopens and closes the editor.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// Edit > Edit Scripts: the script editor, its grid buttons and dialogs, and File > Save.
	public class ScriptEditorTests : IDisposable
	{
		/// <summary>
		/// Methods and Types are the paths the editor saves to and the tests read; Output is the
		/// folder whose copies Dispose rewrites.
		/// </summary>
		static readonly string Methods = Path.Combine(Application.StartupPath, "methods.xml");
		static readonly string Types = Path.Combine(Application.StartupPath, "columnTypes.xml");
		static readonly string Output = AppDomain.CurrentDomain.BaseDirectory + "/";
		/// <summary>
		/// Read when each test's instance is built, before any editing, so Dispose and the
		/// unsaved-changes test can compare against the starting text.
		/// </summary>
		readonly string methods = File.ReadAllText(Output + "methods.xml"), types = File.ReadAllText(Output + "columnTypes.xml");
		static scriptEditor Ed { get { return scriptEditor.Editor; } }

		// Save writes the install folder's links to the test output's files: restore them, reload the site's.
		public void Dispose()
		{
			File.WriteAllText(Output + "methods.xml", methods);
			File.WriteAllText(Output + "columnTypes.xml", types);
			Open(() => Menu("miClose_Click"));
		}

		// Edit > Edit Scripts, with act run on the open editor.
		static void Open(Action act)
		{
			Harness.Answer<Form>("scriptEditor", f => act());
			Harness.Click("miEditScripts_Click");
		}

		static void Menu(string handler)
		{
			// Handlers are called directly with a null sender, as a menu click would call them.
			Harness.Call(Ed, handler, null, EventArgs.Empty);
		}

		static void SaveAndClose()
		{
			Menu("miSave_Click");
			Menu("miClose_Click");
		}

		static TreeNode Select(params string[] path)
		{
			// Each name is matched among the children of the node found for the previous name, by
			// Text or by a string Tag. The last match at each level wins, and the final node is
			// selected and returned, e.g. DISPLAY, then Date under it, then CLIENT.
			TreeNode n = null;
			TreeNodeCollection nodes = ((TreeView)Harness.Get(Ed, "tvExplorer")).Nodes;
			foreach (string p in path)
			{
				foreach (TreeNode c in nodes)
					if (c.Text == p || (c.Tag as string) == p)
						n = c;
				nodes = n.Nodes;
			}
			return n.TreeView.SelectedNode = n;
		}

		// Types text into a box of the editor, as the keyboard does.
		static void Type(string box, string text)
		{
			Control c = (Control)Harness.Get(Ed, box);
			c.Text = text;
			// Setting Text raises no key event, so the box's KeyDown handler is called with Keys.A
			// to make the editor react as it does to typing.
			Harness.Call(Ed, box + "_KeyDown", c, new KeyEventArgs(Keys.A));
		}

		// Selects a grid entry and clicks its "..." button, or types value and commits it.
		static void Grid(string label, string value = null)
		{
			PropertyGrid pg = (PropertyGrid)Harness.Get(Ed, "pgExplorer");
			GridItem root = pg.SelectedGridItem;
			// The walk up finds the grid's root so that every category's items can be searched for
			// the label.
			while (root.Parent != null)
				root = root.Parent;
			foreach (GridItem cat in root.GridItems)
				foreach (GridItem i in cat.GridItems)
					if (i.Label == label)
						pg.SelectedGridItem = i;
			object view = Harness.Get(pg, "property_grid_view"), box = Harness.Get(view, "grid_textbox");
			if (value == null)
			{
				// With no value, the entry's "..." button is clicked, which opens that entry's
				// dialog.
				Harness.Call(view, "DialogButtonClicked", view, EventArgs.Empty);
				return;
			}
			// DeclaredOnly takes the Text property declared on the text box's own type;
			// TrySetEntry then commits the value to the selected item.
			box.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).SetValue(box, value, null);
			Harness.Call(view, "TrySetEntry", pg.SelectedGridItem, value);
		}

		// Answers the next such dialog: fills a text box, clicks buttons.
		static void Reply(string form, string box, string text, params string[] buttons)
		{
			Harness.Answer<Form>(form, f =>
			{
				// A null box skips typing; buttons are clicked in the order given.
				if (box != null)
					Harness.Find(f, box).Text = text;
				foreach (string b in buttons)
					((Button)Harness.Find(f, b)).PerformClick();
			});
		}

		static XmlDocument Load(string file)
		{
			XmlDocument d = new XmlDocument();
			d.Load(file);
			return d;
		}

		static XmlNode Method(string name)
		{
			// The file is loaded on each call, so the result reflects what the last Save wrote; it
			// is null when no method has that name.
			return Load(Methods).SelectSingleNode("/Methods/Method[MethodName='" + name + "']");
		}

		static object Site(string member, params object[] args)
		{
			return Harness.Call(site.CurrentSite, member, args);
		}

		[Fact]
		public void EditsCodeVariableAndStyleAndSavesThem()
		{
			// shipped is read from the file before the editor opens, to compare with what the
			// editor shows.
			string code = null, def = null, shipped = Method("Date")["MethodCodeClient"].InnerText;
			Open(() =>
			{
				Select("DISPLAY", "Date", "CLIENT");
				code = ((Control)Harness.Get(Ed, "rtbCode")).Text;
				def = ((Control)Harness.Get(Ed, "tbDefault")).Text;
				Type("rtbCode", "<b>[VAR_DATEFORMAT]</b>");
				Type("tbDefault", "g");
				Type("tbStyle", "color:red");
				Select("DISPLAY", "Text");
				SaveAndClose();
			});
			Assert.Equal(shipped, code);
			Assert.Equal("d", def);
			XmlNode m = Method("Date");
			Assert.Equal("<b>[VAR_DATEFORMAT]</b>", m["MethodCodeClient"].InnerText);
			Assert.Equal("g", m["VarsClient"]["DefaultValue"].InnerText);
			Assert.Equal("color:red", m["VarsStyle"]["DefaultValue"].InnerText);
			// 2 is Date's method ID, the same ID the delete and mapping tests look for in
			// columnTypes.xml.
			Assert.Equal("<b>[VAR_DATEFORMAT]</b>", Site("getMethodClientCode", 2));
			// An edit closed without saving does not reach the site's scripts.
			Open(() =>
			{
				Select("DISPLAY", "Date", "CLIENT");
				Type("rtbCode", "DISCARDED");
				Select("DISPLAY", "Text");
				// Okay on the close prompt ends the session, and the assert below shows the site's
				// code is still the saved one.
				Reply("Confirm", null, null, "btnOkay");
				Menu("miClose_Click");
			});
			Assert.Equal("<b>[VAR_DATEFORMAT]</b>", Site("getMethodClientCode", 2));
			// A variable double-clicked into the code is saved as typed code is.
			string variable = null;
			Open(() =>
			{
				Select("DISPLAY", "Date", "CLIENT");
				variable = ((ListBox)Harness.Get(Ed, "lbVars")).SelectedValue.ToString();
				// The double-click inserts the list's selected variable; the assert shows it lands
				// after the saved code.
				Harness.Call(Ed, "lbVars_DoubleClick", null, EventArgs.Empty);
				Select("DISPLAY", "Text");
				SaveAndClose();
			});
			Assert.EndsWith("</b>" + variable, Method("Date")["MethodCodeClient"].InnerText);
		}

		[Fact]
		public void AddMethodTakesItsNameFromGetValueAndAnEmptyNameAddsNothing()
		{
			int before = 0, after = 0;
			Open(() =>
			{
				before = Select("DISPLAY").Nodes.Count;
				// The empty name is tried first; the count check shows that only "Bold text"
				// produced a node.
				Reply("GetValue", "tbValue", "", "btnOkay");
				Grid("Add Method");
				Reply("GetValue", "tbValue", "Bold text", "btnOkay");
				Grid("Add Method");
				after = Select("DISPLAY").Nodes.Count;
				SaveAndClose();
			});
			Assert.Equal(before + 1, after);
			XmlNode m = Method("Bold text");
			// The new method gets ID 28, nine child elements and the DISPLAY type of the node it
			// was added under.
			Assert.Equal("28", m["MethodID"].InnerText);
			Assert.Equal("DISPLAY", m["MethodType"].InnerText);
			Assert.Equal(9, m.ChildNodes.Count);
			Assert.Equal(28, Site("getMethodIndex", "Bold text", "DISPLAY"));
		}

		// The mappings go at the positions getDefault and Mapping read.
		[Fact]
		public void DeleteMethodAfterConfirmDropsItAndItsMappings()
		{
			string prompt = null;
			Open(() =>
			{
				Select("DISPLAY", "Date");
				// The first delete is cancelled and the second confirmed, so the captured prompt
				// comes from the confirmed one.
				Reply("Confirm", null, null, "btnCancel");
				Grid("Delete Method");
				Harness.Answer<Form>("Confirm", f =>
				{
					prompt = Harness.Find(f, "lblPrompt").Text;
					((Button)Harness.Find(f, "btnOkay")).PerformClick();
				});
				Grid("Delete Method");
				SaveAndClose();
			});
			Assert.StartsWith("Delete method Date ?", prompt);
			Assert.Null(Method("Date"));
			// No type may still list or default to ID 2 once Date is gone.
			Assert.Empty(Load(Types).SelectNodes("//DisplayMethodID[.='2'] | //DefaultDisplayMethod[.='2']"));
			Assert.Equal(new[] { "Text" }, Site("sAvailableMethods", "DATETIME", "DISPLAY"));
			// With Date gone, DATETIME offers only Text and its default lookup falls to 0.
			Assert.Equal(0, Site("getDefault", "DATETIME", "DISPLAY", "Born"));
		}

		[Fact]
		public void GridRenamesAMethodAndSetsItsColumnNameFlag()
		{
			bool renamed = false;
			Open(() =>
			{
				TreeNode n = Select("EDIT", "Multi-line text box");
				Grid("Method Name", "Memo");
				Grid("Column Name Flag", "NOTES");
				// Checked before closing: the tree node takes the new name at once, and the editor
				// flags unsaved changes.
				renamed = n.Text == "Memo" && (bool)Harness.Get(Ed, "bNeedsSave");
				SaveAndClose();
			});
			Assert.True(renamed);
			Assert.Equal("NOTES", Method("Memo")["ColumnNameFlag"].InnerText);
			Assert.Contains("Memo", (string[])Site("sAvailableMethods", "VARCHAR", "EDIT"));
			// ShipNotes carries the flag's letters and gets 10, the index getVars reads for this
			// method in the variables test, while Name keeps 4.
			Assert.Equal(10, Site("getDefault", "VARCHAR", "EDIT", "ShipNotes"));
			Assert.Equal(4, Site("getDefault", "VARCHAR", "EDIT", "Name"));
		}

		[Fact]
		public void MappingMapsUnmapsAndMakesATypesDefault()
		{
			Open(() =>
			{
				Select("DISPLAY", "Date");
				Harness.Answer<Form>("Mapping", f =>
				{
					ListBox mapped = (ListBox)Harness.Find(f, "lbMapped");
					((ListBox)Harness.Find(f, "lbAvailable")).SelectedValue = "VARCHAR";
					((Button)Harness.Find(f, "btnAdd")).PerformClick();
					mapped.SelectedValue = "VARCHAR";
					// CheckBox has no PerformClick, so its OnClick is called to tick Default for
					// the selected VARCHAR row.
					Harness.Call(Harness.Find(f, "cbDefault"), "OnClick", EventArgs.Empty);
					mapped.SelectedValue = "DATE";
					((Button)Harness.Find(f, "btnRemove")).PerformClick();
					((Button)Harness.Find(f, "btnClose")).PerformClick();
				});
				Grid("Applies To Data Types");
				SaveAndClose();
			});
			XmlDocument d = Load(Types);
			Assert.Equal("12", d.SelectSingleNode("//ColumnType[TypeName='VARCHAR']/DisplayMethods").InnerText);
			Assert.Equal("2", d.SelectSingleNode("//ColumnType[TypeName='VARCHAR']/DefaultDisplayMethod").InnerText);
			// Removing DATE leaves its default empty and its DISPLAY list down to Text.
			Assert.Equal("", d.SelectSingleNode("//ColumnType[TypeName='DATE']/DefaultDisplayMethod").InnerText);
			Assert.Equal(2, Site("getDefault", "VARCHAR", "DISPLAY", "Name"));
			Assert.Equal(new[] { "Text" }, Site("sAvailableMethods", "DATE", "DISPLAY"));
		}

		// A new variable's default value and help text start empty in the XML too.
		[Fact]
		public void VariablesAddsAndDeletesInputVariablesWithEmptyDefaultAndHelp()
		{
			object listed = null;
			Open(() =>
			{
				Select("EDIT", "Multi-line text box", "CLIENT");
				Harness.Answer<Form>("EditVars", f =>
				{
					Harness.Find(f, "tbVar").Text = "[VAR_COLS]";
					((Button)Harness.Find(f, "btnAdd")).PerformClick();
					((ListBox)Harness.Find(f, "lbVars")).SelectedValue = "[VAR_ROWS]";
					((Button)Harness.Find(f, "btnDelete")).PerformClick();
					((Button)Harness.Find(f, "btnClose")).PerformClick();
				});
				Grid("Variables");
				// Read after the dialog closes: the editor's own variable list now selects the
				// added variable.
				listed = ((ListBox)Harness.Get(Ed, "lbVars")).SelectedValue;
				SaveAndClose();
			});
			Assert.Equal("[VAR_COLS]", listed);
			Assert.Equal("<Variable>[VAR_COLS]</Variable><DefaultValue></DefaultValue><HelpText></HelpText>", Method("Multi-line text box")["VarsClient"].InnerXml);
			// getVars(10) returns nested lists; the first entry of its first group is the new
			// variable.
			Assert.Equal("[VAR_COLS]", Harness.Get(((ArrayList)((ArrayList)Site("getVars", 10))[0])[0], "VAR_NAME"));
		}

		// Delete Method, Mapping and Variables changes are unsaved changes: closing asks first.
		[Fact]
		public void DeleteMappingAndVariablesChangesAskBeforeClosing()
		{
			int asked = 0;
			// Each change runs in its own editor session and is never saved. Okay on the close
			// prompt counts one question, and the files must end as the test read them.
			Action[] changes =
			{
				() => { Select("DISPLAY", "Date"); Reply("Confirm", null, null, "btnOkay"); Grid("Delete Method"); },
				() => { Select("DISPLAY", "Date"); Reply("Mapping", null, null, "btnRemove", "btnClose"); Grid("Applies To Data Types"); },
				() => { Select("DISPLAY", "Date", "CLIENT"); Reply("EditVars", null, null, "btnDelete", "btnClose"); Grid("Variables"); },
			};
			foreach (Action change in changes)
				Open(() =>
				{
					change();
					Harness.Answer<Form>("Confirm", f => { asked++; ((Button)Harness.Find(f, "btnOkay")).PerformClick(); });
					Menu("miClose_Click");
				});
			Assert.Equal(3, asked);
			// methods and types hold the text read when the test began, so equality proves nothing
			// was saved.
			Assert.Equal(methods, File.ReadAllText(Methods));
			Assert.Equal(types, File.ReadAllText(Types));
		}
	}
}
