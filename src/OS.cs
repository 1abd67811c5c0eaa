using System;

namespace RegGuard
{
	/// <summary>
	/// Class for checking the version of the operating system
	/// </summary>
	public class OS
	{
		// INTERFACE
		//--------------------------------------------------------------------
		public static bool IsWindowsVista()
		{
			// Environment.OSVersion reflects the manifest and compatibility mode of the process,
			// so a newer Windows may report as 6.2.
			OperatingSystem g = System.Environment.OSVersion;
			Version r = g.Version;

			// check this os is Win32NT or not
			// then check version
			// windows xp major is 5 minor is 1
			// windows vista major is 6 minor is 0
			// windows 7 major is 6 minor is 1
			if (g.Platform == PlatformID.Win32NT)
			{
				// Any NT major of 6 or higher counts, so Windows 7 and later also return true
				// here.
				if (r.Major >= 6)
				{
					return true;
				}
			}
			return false;
		}


		//--------------------------------------------------------------------
		public static bool IsWindows7()
		{
			OperatingSystem g = System.Environment.OSVersion;
			Version r = g.Version;

			// check this os is Win32NT or not
			// then check version
			// windows xp major is 5 minor is 1
			// windows vista major is 6 minor is 0
			// windows 7 major is 6 minor is 1
			if (g.Platform == PlatformID.Win32NT)
			{
				// Majors above 6 pass regardless of minor; for major 6 the minor must be at least
				// 1, e.g. 6.0 fails and 6.1 passes.
				if (r.Major > 6)
				{
					return true;
				}
				else
					if (r.Major == 6)
				{
					if (r.Minor >= 1)
					{
						return true;
					}
				}
			}
			return false;
		}


		//--------------------------------------------------------------------
		public static bool IsWindows8()
		{
			OperatingSystem g = System.Environment.OSVersion;
			Version r = g.Version;

			// check this os is Win32NT or not
			// then check version
			// windows xp major is 5 minor is 1
			// windows vista major is 6 minor is 0
			// windows 7 major is 6 minor is 1
			if (g.Platform == PlatformID.Win32NT)
			{
				if (r.Major > 6)
				{
					return true;
				}
				else
					if (r.Major == 6)
				{
					// Same scheme with minor 2: 6.1 fails, 6.2 passes, 10.0 passes via the major
					// check.
					if (r.Minor >= 2)
					{
						return true;
					}
				}
			}
			return false;
		}
		//--------------------------------------------------------------------
	}
}
