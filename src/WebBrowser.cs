/*
 * Detects which web browser Windows uses for http links by reading the registry. Three checks read
 * the command line under the HTTP open-command key in ClassesRoot and look for an executable name
 * in it. The fourth reads the per-user UserChoice ProgID instead. Each check opens its own key and
 * returns false when the key or value is missing.
 */
using System;
using Microsoft.Win32;

namespace RegGuard
{
	/// <summary>
	/// Class for determining the default Internet Browser
	/// Based on HowTo-Article from Microsoft
	/// </summary>
	public class WebBrowser
	{
		public static bool WebBrowserIsInternetExplorer()
		{
			bool bResult = false;

			RegistryKey registryKey;

			registryKey  = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command");

			if (registryKey == null)
			{
				// This should not happen with the IE here.
				return false;
			}
			else
			{
				string sShellLocation;

				// The empty name reads the key's default value, which holds the command line used
				// to open http links.
				sShellLocation = (string) (registryKey.GetValue(""));

				if (sShellLocation != null && sShellLocation.Length > 0)
				{
					// Upper-casing first makes the search ignore case, so a path ending in
					// iexplore.exe still matches anywhere in the string.
					if (sShellLocation.ToUpper().IndexOf("IEXPLORE.EXE") >= 0)
					{
						bResult = true;
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Unlike the other checks, this looks at the current user's URL association, so it can be
		/// true while the ClassesRoot-based checks are false.
		/// </summary>
		public static bool WebBrowserIsEdge()
		{
			bool bResult = false;

			RegistryKey registryKey;

			registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice");

			if (registryKey == null)
			{
				return false;
			}
			else
			{
				string sShellLocation;

				// "AppXq0fevzme2pys62n3e0fbqa7peapykr8v" when Edge is set as default, e.g. after installing Windows10 
				sShellLocation = (string)(registryKey.GetValue("ProgID"));

				if (sShellLocation != null && sShellLocation.Length > 0)
				{
					string sEdge = @"AppXq0fevzme2pys62n3e0fbqa7peapykr8v";

					// Both sides are lowered so the comparison ignores case.
					if (sShellLocation.ToLower() == sEdge.ToLower())
					{
						bResult = true;
					}
				}
			}
			return bResult;
		}

		/// <summary>
		/// Same lookup as the Internet Explorer check, searching for CHROME.EXE instead.
		/// </summary>
		public static bool WebBrowserIsChrome()
		{
			bool bResult = false;

			RegistryKey registryKey;

			registryKey  = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command");

			if (registryKey == null)
			{
				// This should not happen with the IE here.
				return false;
			}
			else
			{
				string sShellLocation;

				sShellLocation = (string) (registryKey.GetValue(""));

				if (sShellLocation != null && sShellLocation.Length > 0)
				{
					if (sShellLocation.ToUpper().IndexOf("CHROME.EXE") >= 0)
					{
						bResult = true;
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Same lookup again, searching for FIREFOX.EXE.
		/// </summary>
		public static bool WebBrowserIsFirefox()
		{
			bool bResult = false;

			RegistryKey registryKey;

			registryKey  = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command");

			if (registryKey == null)
			{
				// This should not happen with the IE here.
				return false;
			}
			else
			{
				string sShellLocation;

				sShellLocation = (string) (registryKey.GetValue(""));

				if (sShellLocation != null && sShellLocation.Length > 0)
				{
					if (sShellLocation.ToUpper().IndexOf("FIREFOX.EXE") >= 0)
					{
						bResult = true;
					}
				}
			}

			return bResult;
		}
	}
}
