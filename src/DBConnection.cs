using System;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// The database connection chosen in Connect; it is saved with the site.
	/// </summary>
	[Serializable()]
	public class DBConnection
	{
		public string ServerType = "SQL SERVER";
		public string Server = "";
		public string Port = "";
		public string Database = "";
		public string User = "";
		public string Password = "";

		/// <summary>
		/// Builds the ODBC connection string. MySQL goes through the driver section named MySQL.
		/// </summary>
		public string DatabaseConnectionString()
		{
			string s;
			if (ServerType == "MYSQL")
			{
				s = "Driver={MySQL};Server=" + Server + ";";
				if (Port != "")
					s = s + "Port=" + Port + ";";
			}
			else
			{
				s = "Driver={SQL Server};Server=" + Server + (Port != "" ? "," + Port : "") + ";";
			}
			if (Database != "")
				s = s + "Database=" + Database + ";";
			if (User == "" && ServerType != "MYSQL")
				return s + "Trusted_Connection=yes;";
			return s + "Uid=" + User + ";Pwd=" + Password + ";";
		}
	}
}
