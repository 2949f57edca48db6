using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("CMSCreator.Tests.LinkingFramework", "CMSCreator.Tests")]

namespace CMSCreator.Tests
{
	// Runs Harness's static constructor before any test, whatever their order, since a test that
	// touches site first would otherwise find no data files.
	public class LinkingFramework : Xunit.Sdk.XunitTestFramework
	{
		public LinkingFramework(Xunit.Abstractions.IMessageSink sink) : base(sink)
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Harness).TypeHandle);
		}
	}

	// Drives the program's own classes: private members by name, modal dialogs from a timer.
	static class Harness
	{
		static CMSManager main;

		static Harness()
		{
			// The program reads its data from Application.StartupPath, the test host's folder here.
			foreach (string n in new string[] { "Resources", "resources", "columnTypes.xml", "methods.xml" })
				Process.Start("ln", "-sfn \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, n) + "\" \"" + Path.Combine(Application.StartupPath, n) + "\"").WaitForExit();
		}

		// The sample database that db/mariadb.sh loads (the test command runs it first).
		public static readonly string Connection = "Driver={MySQL};Server=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("CMS_DB_PORT") ?? "3306") + ";Database=cmssample;Uid=cms;Pwd=cms;";

		// The main window, started once as the program starts it (its start-up tips answered).
		public static CMSManager Main
		{
			get
			{
				if (main == null)
				{
					main = new CMSManager();
					Answer<Form>("Tips", f => f.Close());
					main.Show();
					Application.DoEvents();
				}
				return main;
			}
		}

		public static object Get(object o, string name)
		{
			Type t = o as Type ?? o.GetType();
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f.GetValue(o is Type ? null : o);
			return t.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o is Type ? null : o, null);
		}

		public static object Call(object o, string name, params object[] args)
		{
			Type t = o as Type ?? o.GetType();
			return t.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o is Type ? null : o, args);
		}

		// Runs a menu handler of the main window, as a click on its item does.
		public static void Click(string handler)
		{
			Call(Main, handler, Main, EventArgs.Empty);
		}

		// When a form whose type name is typeName opens, runs act on it once.
		public static void Answer<T>(string typeName, Action<T> act) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == typeName && f.Visible)
					{
						timer.Stop();
						timer.Dispose();
						act((T)f);
						return;
					}
			};
			timer.Start();
		}

		// Answers the next message box with its default button and returns its text through the callback.
		public static void AnswerMessage(Action<string> seen)
		{
			Answer<Form>("MessageBoxForm", f =>
			{
				seen((string)Get(f, "msgbox_text"));
				f.Close();
			});
		}

		public static Control Find(Control parent, string name)
		{
			return parent.Controls.Find(name, true)[0];
		}
	}
}
