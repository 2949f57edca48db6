using System.Collections;
using System.Web;

namespace [REPLACE_NAMESPACE]
{
	public class Global : HttpApplication
	{
		/// <summary>
		/// The server type the site was generated for: SQL SERVER or MYSQL.
		/// </summary>
		public const string DatabaseType = "[REPLACE_DATABASETYPE]";

		/// <summary>
		/// The tables a user group may use, as generated from the site's user groups.
		/// </summary>
		public static ArrayList GetPermissions(string group)
		{
			ArrayList alPermissions = new ArrayList();
			PermissionItem PI;
			switch (library.Current.MakeSafe(group))
			{
[REPLACE_PERMISSIONS_CODE]
			}
			return alPermissions;
		}
	}
}
