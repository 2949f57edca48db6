/*
 * Unless OverrideSecurity is set, any request with no permissions loaded is signed out and
 * redirected to the login page. Returning early also skips base.OnLoad, so Load handlers never
 * run.
 */
using System;
using System.Web.Security;
[REPLACE_ADDITIONAL_NAMESPACES]

namespace [REPLACE_NAMESPACE].Pages
{
	public class [REPLACE_CLASSNAME] : System.Web.UI.Page
	{
		bool OverrideSecurity = [REPLACE_OVERRIDE_SECURITY];
[REPLACE_PAGE_GLOBALS]
[REPLACE_PAGE_ELEMENTS]

		protected override void OnInit(EventArgs e)
		{
[REPLACE_PAGE_INIT]
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!OverrideSecurity && library.Current.Permissions == null)
			{
				FormsAuthentication.SignOut();
				FormsAuthentication.RedirectToLoginPage();
				return;
			}
[REPLACE_PAGE_LOAD]
			base.OnLoad(e);
		}
[REPLACE_PAGE_CODE]
	}
}
