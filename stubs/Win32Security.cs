// A small working stand-in, written from its callers, for the Microsoft.Win32.Security ACL wrapper,
// built on .NET and Mono.Posix: access granted to Everyone becomes the path's 'other' permission bits.
using System;
using Mono.Unix;

namespace Microsoft.Win32.Security
{
	public enum SECURITY_INFORMATION
	{
		DACL_SECURITY_INFORMATION = 4
	}

	[Flags]
	public enum AccessType
	{
		DELETE = 0x10000,
		GENERIC_WRITE = 0x40000000,
		GENERIC_READ = unchecked((int)0x80000000)
	}

	[Flags]
	public enum AceFlags
	{
		OBJECT_INHERIT_ACE = 1,
		CONTAINER_INHERIT_ACE = 2
	}

	public class Sid
	{
		internal string AccountName;

		public Sid(string accountName)
		{
			AccountName = accountName;
		}
	}

	public class AceAccessAllowed
	{
		internal Sid Sid;
		internal AccessType Access;

		/// <summary>
		/// The inheritance flags are dropped in this stub.
		/// </summary>
		public AceAccessAllowed(Sid sid, AccessType access, AceFlags flags)
		{
			Sid = sid;
			Access = access;
		}
	}

	public class Dacl
	{
		internal AccessType Everyone;

		public void AddAce(AceAccessAllowed ace)
		{
			if (ace.Sid.AccountName == "Everyone")
			{
				Everyone |= ace.Access;
			}
		}
	}

	public class SecurityDescriptor
	{
		private Dacl dacl = new Dacl();

		/// <summary>
		/// Path and info are ignored and an empty descriptor is returned, unlike the library's
		/// GetFileSecurity, which reads the file's existing descriptor.
		/// </summary>
		public static SecurityDescriptor GetFileSecurity(string path, SECURITY_INFORMATION info)
		{
			return new SecurityDescriptor();
		}

		public Dacl Dacl
		{
			get { return dacl; }
		}

		public void SetDacl(Dacl dacl)
		{
			this.dacl = dacl;
		}

		public void SetFileSecurity(string path, SECURITY_INFORMATION info)
		{
			UnixFileSystemInfo entry = UnixFileSystemInfo.GetFileSystemEntry(path.Replace('\\', '/'));
			FileAccessPermissions permissions = entry.FileAccessPermissions;
			if ((dacl.Everyone & AccessType.GENERIC_READ) != 0)
			{
				permissions |= entry.IsDirectory ? FileAccessPermissions.OtherRead | FileAccessPermissions.OtherExecute : FileAccessPermissions.OtherRead;
			}
			if ((dacl.Everyone & (AccessType.GENERIC_WRITE | AccessType.DELETE)) != 0)
			{
				permissions |= FileAccessPermissions.OtherWrite;
			}
			entry.FileAccessPermissions = permissions;
		}
	}
}
