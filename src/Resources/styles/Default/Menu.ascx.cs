/*
 * Builds the site's link bar into a literal: Home, then one link per permission item pointing at
 * its table's view page, then Log out. Only Home and Log out appear when permissions are null.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace [REPLACE_NAMESPACE].Pages
{
	public class MenuControl : UserControl
	{
		protected Literal ltlMenu;

		protected override void OnLoad(EventArgs e)
		{
			string s = "<a href=\"default.aspx\">Home</a>";
			if (library.Current.Permissions != null)
				foreach (PermissionItem PI in library.Current.Permissions)
					s += " | <a href=\"" + PI.TableName + "_view.aspx\">" + Server.HtmlEncode(PI.ConfiguredName) + "</a>";
			ltlMenu.Text = s + " | <a href=\"[REPLACE_LEVEL]default.aspx?logout=1\">Log out</a>";
			base.OnLoad(e);
		}
	}
}
