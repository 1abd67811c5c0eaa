using Microsoft.Win32;

namespace RegGuard
{
	/// <summary>
	/// Class containing constant for registry
	/// </summary>
	public class RegistryConstants
	{
		/// <summary>
		/// Codes pick a registry hive by number; they are not the Win32 HKEY handle values.
		/// </summary>
		public const int REG_HKEY_CURRENT_USER	= 0x0001;
		public const int REG_HKEY_LOCAL_MACHINE = 0x0002;
	}
}
