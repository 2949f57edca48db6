/*
 * Checks the main window as it starts up unregistered, the Tips and About forms under Help, and
 * that the activation form refuses incomplete or wrong input.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using WELVATO.CMSCreator2;
using Xunit;

namespace CMSCreator.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensUnregisteredWithItsMenus()
		{
			Assert.EndsWith(":- Unregistered", Harness.Main.Text);
			Assert.False((bool)Harness.Get(site.CurrentSite, "FullVersion"));
			Assert.Equal("&File", ((TD.SandBar.MenuBarItem)Harness.Get(Harness.Main, "miFile")).Text);
		}

		[Fact]
		public void HelpOpensTipsAndAbout()
		{
			bool tips = false, about = false;
			Harness.Answer<Form>("Tips", f => { tips = true; f.Close(); });
			Harness.Click("miShowTips_Activate");
			// About counts only if its version label contains 2.4.
			Harness.Answer<Form>("About", f => { about = f.Controls.Find("lblVersion", true)[0].Text.Contains("2.4"); f.Close(); });
			Harness.Click("miAbout_Click");
			Assert.True(tips);
			Assert.True(about);
		}

		[Fact]
		public void ActivationRefusesAnEmptyFieldAndAWrongKey()
		{
			string empty = null, wrong = null;
			Harness.Answer<Form>("Activation", f =>
			{
				Harness.Find(f, "tbLicensedTo").Text = "Tester";
				// A message handler is set before each click so that each message is caught
				// separately; the first click has a licence name but no key.
				Harness.AnswerMessage(m => empty = m);
				((Button)Harness.Find(f, "btnActivate")).PerformClick();
				Harness.Find(f, "tbProductKey").Text = "not-a-key";
				Harness.AnswerMessage(m => wrong = m);
				((Button)Harness.Find(f, "btnActivate")).PerformClick();
				f.Close();
			});
			Harness.Click("menuItem11_Click");
			Assert.Contains("enter", empty);
			Assert.Contains("not valid", wrong);
			Assert.False((bool)Harness.Get(site.CurrentSite, "FullVersion"));
			Assert.EndsWith(":- Unregistered", Harness.Main.Text);
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\WELVATO\CMSCreator");
			// A refused activation must store no ProductKey, and having no key at all also passes.
			Assert.True(key == null || key.GetValue("ProductKey") == null);
		}
	}
}
