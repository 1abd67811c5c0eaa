// Stand-in for WMI's System.Management.ManagementObject, for hosts without WMI (Mono's own throws
// NotImplementedException). It holds only the members that src/LicenseKey.cs calls: the constructor
// taking the object path, Get() and the string indexer. A Win32_LogicalDisk path answers
// "VolumeSerialNumber" with 8 hex digits read from this machine's root file system: the low 32 bits
// of statvfs("/")'s f_fsid.
using System;
using Mono.Unix.Native;

namespace System.Management
{
	public class ManagementObject
	{
		private readonly string sPath;
		private string sVolumeSerialNumber;

		public ManagementObject(string path)
		{
			sPath = path;
		}

		public void Get()
		{
			if (sPath.ToLower().IndexOf("win32_logicaldisk") != 0)
			{
				throw new NotSupportedException("Only Win32_LogicalDisk is known here: " + sPath);
			}

			Statvfs stat;
			if (Syscall.statvfs("/", out stat) != 0)
			{
				throw new System.IO.IOException("statvfs(\"/\") failed: " + Stdlib.GetLastError());
			}
			sVolumeSerialNumber = ((uint) stat.f_fsid).ToString("X8");
		}

		public object this[string propertyName]
		{
			get
			{
				if (propertyName == "VolumeSerialNumber" && sVolumeSerialNumber != null)
				{
					return sVolumeSerialNumber;
				}
				throw new ArgumentException("Not found: " + propertyName);
			}
		}
	}
}
