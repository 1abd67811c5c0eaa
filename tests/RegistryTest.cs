using System;
using Microsoft.Win32;
using RegGuard;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RegGuard.Tests
{
	/// <summary>
	/// Gives each test a DataID of its own and removes what the library stored under it.
	/// </summary>
	public abstract class RegistryTest : IDisposable
	{
		protected readonly string sDataID = "RegGuardTest" + Guid.NewGuid().ToString("N");

		// Open, set and close in one go: under Mono a key held open goes stale once the library uses it.
		internal static void SetValues(RegistryKey root, string sSubKey, params object[] nameValuePairs)
		{
			using (RegistryKey key = root.CreateSubKey(sSubKey))
			{
				for (int i = 0; i < nameValuePairs.Length; i += 2)
				{
					key.SetValue((string) nameValuePairs[i], nameValuePairs[i + 1]);
				}
			}
		}

		protected void SetTrialValues(string sPassword, params object[] nameValuePairs)
		{
			SetValues(Registry.CurrentUser, Encryption.AddEncryptedDataIDToSubkey(@"SOFTWARE\SysAlpha\Settings\", sDataID, sPassword), nameValuePairs);
		}

		public void Dispose()
		{
			LicenseKey.RegistryHKEY = RegistryConstants.REG_HKEY_CURRENT_USER;
			LicenseKey.Password = "";
			string sName = Encryption.AddEncryptedDataIDToSubkey("", sDataID, "");
			foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
			{
				foreach (string sParent in new[] { @"SOFTWARE\SysAlpha\Settings", @"SOFTWARE\SysAlpha\Data" })
				{
					using (RegistryKey key = root.OpenSubKey(sParent, true))
					{
						if (key == null) continue;
						foreach (string sSub in key.GetSubKeyNames())
						{
							if (sSub.StartsWith(sName, StringComparison.OrdinalIgnoreCase)) key.DeleteSubKeyTree(sSub);
						}
					}
				}
			}
		}
	}
}
