/*
 * Page with the same init and load hooks as the secured container but no permission check, so it
 * serves every request.
 */
using System;
using System.Web.UI.WebControls;
[REPLACE_ADDITIONAL_NAMESPACES]

namespace [REPLACE_NAMESPACE].Pages
{
	public class [REPLACE_CLASSNAME] : System.Web.UI.Page
	{
[REPLACE_PAGE_GLOBALS]
[REPLACE_PAGE_ELEMENTS]

		protected override void OnInit(EventArgs e)
		{
[REPLACE_PAGE_INIT]
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
[REPLACE_PAGE_LOAD]
			base.OnLoad(e);
		}
[REPLACE_PAGE_CODE]
	}
}
