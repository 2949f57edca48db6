/*
 * Declares an empty user control class with no behaviour of its own.
 */
namespace [REPLACE_NAMESPACE].Controls
{
	public class Top : System.Web.UI.UserControl
	{
	}
}
