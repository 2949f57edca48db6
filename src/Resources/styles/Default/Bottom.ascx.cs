/*
 * Declares an empty user control class with no behaviour of its own.
 */
namespace [REPLACE_NAMESPACE].Controls
{
	public class Bottom : System.Web.UI.UserControl
	{
	}
}
