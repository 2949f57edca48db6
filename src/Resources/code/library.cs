/*
 * Provides the runtime for the generated web site. Pages read and write the database over ODBC
 * using the ConnectionString application setting, turn typed text into validated command
 * parameters, and build text filters, drop-down lists and dates in the site's day-month order.
 * Login stores the group's PermissionItem list from Global.GetPermissions in the session, and
 * pages look up their table's rights there.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace [REPLACE_NAMESPACE]
{
	public class PermissionItem
	{
		public string TableName, ConfiguredName;
		public bool View, Edit, Insert, Delete, Detail;
	}

	public interface IChildControl
	{
		void SetChildQuery(string column, string value);
	}

	/// <summary>
	/// Data access, login and formatting helpers shared by the generated pages.
	/// </summary>
	public class library
	{
		public static readonly library Current = new library();

		public DataTable GetDataTable(string sql)
		{
			return GetDataTable(new OdbcCommand(sql));
		}

		public DataTable GetDataTable(OdbcCommand cmd)
		{
			DataTable dt = new DataTable();
			// Opens a new connection for each call. Fill opens and closes it, and the using block
			// disposes it even when Fill throws.
			using (OdbcConnection conn = new OdbcConnection(WebConfigurationManager.AppSettings["ConnectionString"]))
			{
				cmd.Connection = conn;
				new OdbcDataAdapter(cmd).Fill(dt);
			}
			return dt;
		}

		/// <summary>
		/// Returns "" on success or the exception's message on failure, so callers check the string
		/// instead of catching.
		/// </summary>
		public string Execute(OdbcCommand cmd)
		{
			try
			{
				using (OdbcConnection conn = new OdbcConnection(WebConfigurationManager.AppSettings["ConnectionString"]))
				{
					cmd.Connection = conn;
					conn.Open();
					cmd.ExecuteNonQuery();
				}
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		public string Dequote(string s)
		{
			return s.Replace("'", "''");
		}

		public string MakeSafe(string s)
		{
			// Each listed character is removed, not escaped: "Sales Team" becomes "SalesTeam", and
			// "r&d_group" becomes "rdgroup".
			foreach (char c in "'[] ().!@#$%^&*\"}{/?,=+-_\\|~;:")
				s = s.Replace(c.ToString(), "");
			return s;
		}

		public void AddParameter(OdbcType type, bool nullable, string displayAs, string column, int precision, int scale, int maxLength, ref OdbcCommand cmd, ref bool failed, ref string message, object value, bool isOriginalValue)
		{
			object v = value == null ? DBNull.Value : value;
			string s = v as string;
			if (s != null && !isOriginalValue)
			{
				bool isText = type == OdbcType.Char || type == OdbcType.NChar || type == OdbcType.VarChar || type == OdbcType.NVarChar || type == OdbcType.Text || type == OdbcType.NText;
				// Blank text becomes DBNull for a nullable column or any non-text type. A
				// non-nullable text column keeps the blank string and so passes the required
				// check.
				if (s.Trim() == "" && (nullable || !isText))
					v = DBNull.Value;
				else if (!isText)
				{
					try
					{
						// For example, " 42 " on an Int column becomes the long 42. A parse
						// failure appends "<displayAs> is not valid. " and leaves v as the
						// original string.
						v = ConvertValue(s.Trim(), type);
					}
					catch (Exception)
					{
						failed = true;
						message += displayAs + " is not valid. ";
					}
				}
			}
			// Messages accumulate through the ref arguments, so one command can report every bad
			// field at once. The parameter is still added when a check fails.
			if (v == DBNull.Value && !nullable && !isOriginalValue)
			{
				failed = true;
				message += displayAs + " is required. ";
			}
			OdbcParameter p = cmd.Parameters.Add("@" + column, type);
			p.Value = v;
			if (precision > 0)
			{
				p.Precision = (byte)precision;
				p.Scale = (byte)scale;
			}
		}

		object ConvertValue(string s, OdbcType type)
		{
			switch (type)
			{
				// All integer widths parse to long and all numeric types to decimal. Bit never
				// throws: only "1" or "true" in any casing gives true.
				case OdbcType.Int: case OdbcType.BigInt: case OdbcType.SmallInt: case OdbcType.TinyInt:
					return long.Parse(s);
				case OdbcType.Decimal: case OdbcType.Numeric: case OdbcType.Real: case OdbcType.Double:
					return decimal.Parse(s, NumberStyles.Float);
				case OdbcType.DateTime: case OdbcType.SmallDateTime: case OdbcType.Date:
					return DateTime.Parse(s);
				case OdbcType.Time:
					return TimeSpan.Parse(s);
				case OdbcType.Bit:
					return s == "1" || s.ToLower() == "true";
				case OdbcType.UniqueIdentifier:
					return new Guid(s);
			}
			return s;
		}

		public string AddFilter(string filter, string column, string text)
		{
			string v = "";
			foreach (char c in text.Trim())
				v += "[]*%".IndexOf(c) >= 0 ? "[" + c + "]" : c == '\'' ? "''" : c.ToString();
			if (v == "")
				return filter;
			return (filter == "" ? "" : filter + " AND ") + "Convert(" + column + ", 'System.String') LIKE '%" + v + "%'";
		}

		public void FillList(Control list, string sql, object selected, bool nullable)
		{
			DropDownList ddl = (DropDownList)list;
			ddl.Items.Clear();
			if (nullable)
				ddl.Items.Add("");
			foreach (DataRow row in GetDataTable(sql).Rows)
				ddl.Items.Add(new ListItem(row["DISPLAY_NAME"].ToString(), row["DISPLAY_VALUE"].ToString()));
			// Convert.ToString turns null into "", which selects the leading empty item of a
			// nullable list.
			ListItem item = ddl.Items.FindByValue(Convert.ToString(selected));
			if (item != null)
				item.Selected = true;
		}

		string DatePattern(string format)
		{
			return format == "MMDDYYYY" ? "M/d/yyyy" : "d/M/yyyy";
		}

		public string FormatDate(object value, string format)
		{
			if (!(value is DateTime))
				return Convert.ToString(value);
			DateTime d = (DateTime)value;
			// For MMDDYYYY the pattern grows to MM/dd/yyyy; any other format gives dd/MM/yyyy. A
			// time other than midnight appends HH:mm:ss.
			return d.ToString(DatePattern(format).Replace("d", "dd").Replace("M", "MM") + (d.TimeOfDay.Ticks == 0 ? "" : " HH:mm:ss"), CultureInfo.InvariantCulture);
		}

		public object ParseDate(string text, string format)
		{
			string p = DatePattern(format);
			DateTime d;
			// Accepts a single-digit day and month, with or without a time. Text that cannot be
			// parsed is returned unchanged as a string.
			if (DateTime.TryParseExact(text.Trim(), new string[] { p, p + " H:mm", p + " H:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return d;
			return text;
		}

		public ArrayList Permissions
		{
			get { return HttpContext.Current.Session == null ? null : (ArrayList)HttpContext.Current.Session["Permissions"]; }
		}

		public PermissionItem GetPermission(string controlName)
		{
			// Permissions is null outside a session or before Login. A control name matches only
			// if it is the table name plus _VIEW.
			if (Permissions != null)
				foreach (PermissionItem pi in Permissions)
					if (pi.TableName + "_VIEW" == controlName)
						return pi;
			return null;
		}

		public string CheckUser(string sql, string user, string password)
		{
			// Both placeholders become ODBC positional markers, so the values are added in the
			// order the placeholders appear. An absent placeholder has index -1 and counts as
			// first.
			bool passwordFirst = sql.IndexOf("[PARAM_USER_PASSWORD]") < sql.IndexOf("[PARAM_USER_NAME]");
			OdbcCommand cmd = new OdbcCommand(sql.Replace("[PARAM_USER_NAME]", "?").Replace("[PARAM_USER_PASSWORD]", "?"));
			cmd.Parameters.AddWithValue("@p1", passwordFirst ? password : user);
			cmd.Parameters.AddWithValue("@p2", passwordFirst ? user : password);
			DataTable dt = GetDataTable(cmd);
			if (dt.Rows.Count == 0)
				return null;
			// No row means the login failed. A query without a USER_GROUP column logs every user
			// in as Administration.
			return dt.Columns.Contains("USER_GROUP") ? dt.Rows[0]["USER_GROUP"].ToString() : "Administration";
		}

		public void Login(string group)
		{
			HttpContext.Current.Session["Permissions"] = Global.GetPermissions(group);
			FormsAuthentication.SetAuthCookie("Permitted", false);
			// The cookie has the fixed name Permitted and lasts only for the browser session.
			// Rights come from the session list, which is stored before the redirect ends the
			// response.
			HttpContext.Current.Response.Redirect("pages/default.aspx");
		}

		public void CheckLogout()
		{
			if (HttpContext.Current.Request.QueryString["logout"] != null)
			{
				FormsAuthentication.SignOut();
				HttpContext.Current.Session.Abandon();
			}
		}
	}
}
