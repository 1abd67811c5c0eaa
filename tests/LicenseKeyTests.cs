/*
 * Tests licence keys: creating them, and validating them against changes to any part. It also
 * checks reply keys, and storing a key and reply key under a password in either registry root. The
 * denial reasons and binding a key to this computer are tested too. Each test has its own DataID,
 * and the base class removes the stored keys and resets the root and password afterwards.
 */
using System.Text.RegularExpressions;
using Microsoft.Win32;
using RegGuard;
using Xunit;

namespace RegGuard.Tests
{
	public class LicenseKeyTests : RegistryTest
	{
		// Gives a subkey another digit of radix 35, keeping its length.
		private static string ChangeSegment(string sKey, int nSegment)
		{
			string[] parts = sKey.Split('-');
			char c = parts[nSegment][0];
			// '9' steps to 'A', and 'Y', the highest digit of radix 35, wraps to '1' rather than
			// '0'.
			parts[nSegment] = (c == '9' ? 'A' : (c == 'Y' ? '1' : (char) (c + 1))) + parts[nSegment].Substring(1);
			return string.Join("-", parts);
		}

		[Fact]
		public void CreateLicenseKey_GivesAKeyThatValidates()
		{
			string sKey = LicenseKey.CreateLicenseKey("123");

			// The prefix comes first, then five groups of four characters from 1-9 and A-Y without
			// O.
			Assert.Matches("^123(-[1-9A-NP-Y]{4}){5}$", sKey);
			Assert.Equal("123", LicenseKey.GetPrefix(sKey));
			Assert.True(LicenseKey.ValidateLicenseKey(sKey));
			Assert.True(LicenseKey.ValidateLicenseKeyX(sKey, "123"));
			// A key with a computer-ID suffix after three hyphens still validates, like the bound
			// keys tested below.
			Assert.True(LicenseKey.ValidateLicenseKey(sKey + "---3F7-43"));
		}

		[Fact]
		public void ValidateLicenseKey_RefusesChangedWrongOrMalformedKeys()
		{
			string sKey = LicenseKey.CreateLicenseKey("123");

			// Changing the first character of a single group, here the second and the fifth,
			// breaks validation.
			Assert.False(LicenseKey.ValidateLicenseKey(ChangeSegment(sKey, 2)));
			Assert.False(LicenseKey.ValidateLicenseKey(ChangeSegment(sKey, 5)));
			// Changing the prefix fails too, so the check covers the prefix as well.
			Assert.False(LicenseKey.ValidateLicenseKey("124" + sKey.Substring(3)));
			Assert.False(LicenseKey.ValidateLicenseKeyX(sKey, "456"));
			// Inserts a copy of the first group before the last one. The six groups that result
			// must be refused.
			Assert.False(LicenseKey.ValidateLicenseKey(sKey.Insert(sKey.LastIndexOf('-'), sKey.Substring(3, 5))));
			Assert.False(LicenseKey.ValidateLicenseKey(""));
		}

		[Fact]
		public void ValidateReplyKey_RefusesAWrongReplyAndAnEmptyKey()
		{
			string sKey = LicenseKey.CreateLicenseKey("123");

			// An arbitrary reply key does not validate against a freshly created licence key.
			Assert.False(LicenseKey.ValidateReplyKey(sKey, "XA-1234"));
			Assert.False(LicenseKey.ValidateReplyKey("", ""));
		}

		[Theory]
		[InlineData(RegistryConstants.REG_HKEY_CURRENT_USER)]
		[InlineData(RegistryConstants.REG_HKEY_LOCAL_MACHINE)]
		public void StoreLicenseKeyAndReplyKey_KeepsThemUnderThePassword(int nHKey)
		{
			string sKey = LicenseKey.CreateLicenseKey("123");
			string sLicKey = "", sRepKey = "";
			// Dispose in the base class resets both settings to the current user and an empty
			// password.
			LicenseKey.RegistryHKEY = nHKey;
			LicenseKey.Password = "secret";

			Assert.True(LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, sKey, "XA-1234"));
			Assert.True(LicenseKey.GetLicenseKeyAndReplyKey(sDataID, ref sLicKey, ref sRepKey));
			Assert.Equal(sKey, sLicKey);
			Assert.Equal("XA-1234", sRepKey);

			// A second store overwrites the first, and non-ASCII text in the reply key survives
			// the round trip.
			Assert.True(LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, sKey, "XA-Zoë ÿ Őz"));
			Assert.True(LicenseKey.GetLicenseKeyAndReplyKey(sDataID, ref sLicKey, ref sRepKey));
			Assert.Equal("XA-Zoë ÿ Őz", sRepKey);

			LicenseKey.Password = "other";
			// Reading under another password fails with REG_ERR_CANTREAD.
			Assert.False(LicenseKey.GetLicenseKeyAndReplyKey(sDataID, ref sLicKey, ref sRepKey));
			Assert.Equal(ErrorConstants.REG_ERR_CANTREAD, LicenseKey.GetLastError());
		}

		[Fact]
		public void StoreLicenseKeyAndReplyKey_RefusesAMissingKey()
		{
			// An empty reply key and an empty licence key are each refused with REG_ERR_NOKEY.
			Assert.False(LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, LicenseKey.CreateLicenseKey("123"), ""));
			Assert.Equal(ErrorConstants.REG_ERR_NOKEY, LicenseKey.GetLastError());
			Assert.False(LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, "", "XA-1234"));
			Assert.Equal(ErrorConstants.REG_ERR_NOKEY, LicenseKey.GetLastError());

			// The key's subkey is there, its values are not
			string sLicKey = "", sRepKey = "";
			// Creates this DataID's Data subkey with only an unrelated value X, so reading the
			// keys fails with REG_ERR_CANTREAD.
			SetValues(Registry.CurrentUser, Encryption.AddEncryptedDataIDToSubkey(@"SOFTWARE\SysAlpha\Data\", sDataID, ""), "X", "804824");
			Assert.False(LicenseKey.GetLicenseKeyAndReplyKey(sDataID, ref sLicKey, ref sRepKey));
			Assert.Equal(ErrorConstants.REG_ERR_CANTREAD, LicenseKey.GetLastError());
		}

		[Fact]
		public void AllowedToRunOnThisComputer_GivesTheDenialReason()
		{
			// With nothing stored the reason is 1. A valid licence key stored with a reply key
			// that does not validate gives 3.
			Assert.False(LicenseKey.AllowedToRunOnThisComputer(sDataID));
			Assert.Equal(1, LicenseKey.GetDenialReason());

			Assert.True(LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, LicenseKey.CreateLicenseKey("123"), "XA-1234"));
			Assert.False(LicenseKey.AllowedToRunOnThisComputer(sDataID));
			Assert.Equal(3, LicenseKey.GetDenialReason());
		}

		[Fact]
		public void AddComputerIDToLicenseKey_BindsTheKeyOnce()
		{
			string sKey = LicenseKey.CreateLicenseKey("123");

			// The bound key is the original, then three hyphens and two hex numbers. Binding it
			// again returns it unchanged, and it still validates.
			string sBound = LicenseKey.AddComputerIDToLicenseKey(sKey);
			Assert.Matches("^" + Regex.Escape(sKey) + "---[0-9A-F]+-[0-9A-F]+$", sBound);
			Assert.Equal(sBound, LicenseKey.AddComputerIDToLicenseKey(sBound));
			Assert.True(LicenseKey.ValidateLicenseKey(sBound));
		}
	}
}
