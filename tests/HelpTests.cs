using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	// Help menu: Help, Website, Feedback, Video Demonstration, Check for Updates (Show Tips, About and
	// Activate Software are in StartTests). Browser and help viewer are the start command's stand-ins.
	public class HelpTests
	{
		static string WaitForFile(string path, int lines)
		{
			for (int i = 0; i < 300 && (!File.Exists(path) || File.ReadAllLines(path).Length < lines); i++)
				Thread.Sleep(50);
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		static void PumpUntil(Func<bool> done)
		{
			for (int i = 0; i < 1500 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// Runs act with IExplore.exe's addresses going to a fresh log, and returns the log once it holds lines addresses.
		static string Browse(int lines, Action act)
		{
			string log = Path.GetTempFileName();
			File.Delete(log);
			Environment.SetEnvironmentVariable("CMS_BROWSER_LOG", log);
			try
			{
				act();
				return WaitForFile(log, lines);
			}
			finally
			{
				Environment.SetEnvironmentVariable("CMS_BROWSER_LOG", null);
				File.Delete(log);
			}
		}

		[Fact]
		public void HelpOpensTheInstalledHelpFileInTheViewer()
		{
			string install = site.CurrentSite.InstallDirectory, chm = Path.Combine(install, "CMSCreator.chm");
			Process.Start("ln", "-sfn \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CMSCreator.chm") + "\" \"" + chm + "\"").WaitForExit();
			// The viewer that hh.exe starts, replaced by one that writes down what it was given.
			string dir = Path.Combine(Path.GetTempPath(), "helpviewer" + Process.GetCurrentProcess().Id), seen = Path.Combine(dir, "seen");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "xchm"), "#!/bin/sh\necho \"$1\" > \"" + seen + "\"\n");
			Process.Start("chmod", "+x \"" + Path.Combine(dir, "xchm") + "\"").WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			try
			{
				Harness.Click("miHelpFile_Activate");
				Assert.Equal(chm, WaitForFile(seen, 1).Trim());
				Assert.StartsWith("ITSF", File.ReadAllText(chm).Substring(0, 4));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void WebsiteFeedbackAndVideoOpenTheirPagesInTheBrowser()
		{
			string log = Browse(3, () =>
			{
				Harness.Click("miWebsite_Activate");
				Harness.Click("miFeedback_Activate");
				Harness.Click("miVideoDemonstration_Activate");
			});
			Assert.Contains("http://www.vendor.example/?from=application", log);
			Assert.Contains("http://www.vendor.example/contact.aspx?from=application", log);
			Assert.Contains("http://www.vendor.example/videodemonstration.aspx?product=cmscreator&thisversion=" + site.CurrentSite.Version, log);
		}

		// The update service answers its own current version (stubs/UpdateService/web.config).
		// Its reply comes on a pool thread; the dialogs it leads to open on the window's thread.
		[Fact]
		public void CheckForUpdatesSaysLatestOrOffersTheDownload()
		{
			double version = site.CurrentSite.Version;
			try
			{
				string latest = null;
				bool windowThread = true;
				site.CurrentSite.Version = 1000;
				Harness.Answer<Form>("MessageBoxForm", f =>
				{
					windowThread = !f.InvokeRequired;
					latest = (string)Harness.Get(f, "msgbox_text");
					f.Close();
				});
				Harness.Click("miCheckForUpdates_Activate");
				PumpUntil(() => latest != null);
				Assert.Equal("You have the latest version of this software.", latest);

				string offer = null, advice = null;
				site.CurrentSite.Version = 0;
				string log = Browse(1, () =>
				{
					Harness.Answer<Form>("Confirm", f =>
					{
						windowThread &= !f.InvokeRequired;
						offer = Harness.Find(f, "lblPrompt").Text;
						Harness.AnswerMessage(m => advice = m);
						((Button)Harness.Find(f, "btnOkay")).PerformClick();
					});
					Harness.Click("miCheckForUpdates_Activate");
					PumpUntil(() => advice != null);
				});
				Assert.Equal("A new version is available. Do you want to download it?", offer);
				Assert.StartsWith("Please save your work", advice);
				Assert.Contains("http://www.vendor.example/download.aspx?product=cmscreator&thisversion=0", log);
				Assert.True(windowThread);
			}
			finally
			{
				site.CurrentSite.Version = version;
			}
		}
	}
}
