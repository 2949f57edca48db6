// Plain stand-in for IIS's metabase, a host these machines lack: the folder becomes a virtual
// directory through a .webapp file, which `./cmscreator serve` reads.
using System;
using System.IO;
using System.Security;

namespace WELVATO.CMSCreator2
{
	public class IISVdir
	{
		/// <summary>
		/// Writes vdirName.webapp into CMS_WEBAPPS, or $HOME/.cmscreator/webapps; any failure
		/// throws. metabaseParentPath is not used.
		/// </summary>
		public static void CreateVirtualDirectory(string metabaseParentPath, string vdirName, string physicalPath)
		{
			string dir = Environment.GetEnvironmentVariable("CMS_WEBAPPS");
			if (dir == null || dir == "")
			{
				dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".cmscreator/webapps");
			}
			Directory.CreateDirectory(dir);
			string name = SecurityElement.Escape(vdirName);
			File.WriteAllText(Path.Combine(dir, vdirName + ".webapp"),
				"<apps><web-application><name>" + name + "</name><vpath>/" + name + "</vpath><path>" +
				SecurityElement.Escape(physicalPath.Replace("\\", "/")) + "</path></web-application></apps>\n");
		}
	}
}
