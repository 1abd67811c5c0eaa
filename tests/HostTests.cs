/*
 * Tests host-facing helpers on a non-Windows host: URL building and the failing shell launch of
 * the registration page, Windows version checks, and telling the default browser from registry
 * values the test writes. The registry keys that the browser test creates are removed in a finally
 * block, so later tests start without them.
 */
using System;
using Microsoft.Win32;
using RegGuard;
using Xunit;

namespace RegGuard.Tests
{
	public class HostTests
	{
		private const string UserChoice = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";

		[Fact]
		public void OpenRegistrationPage_BuildsTheURLAndReportsWhenTheShellFails()
		{
			Assert.Equal("https://localhost/reg?product=Tool&keymode=1&key=123-AB&validatekey=2&lng=de",
				URL.INETR_CreateURL_WithKey("https://localhost/reg", "123-AB", "Tool", 1, 2, "de"));
			// With keymode 0, validatekey 0 and an empty language, keymode stays in the URL while
			// validatekey and lng are left out.
			Assert.Equal("https://localhost/reg?product=Tool&keymode=0&key=123-AB",
				URL.INETR_CreateURL_WithKey("https://localhost/reg", "123-AB", "Tool", 0, 0, ""));
			Assert.Equal("https://localhost/reg?product=Tool&lng=de", URL.INETR_CreateURL_OnlyRegister("https://localhost/reg", "Tool", "de"));

			LicenseKey.ProductDescription = "Tool";
			LicenseKey.Language = "de";
			// Debian's Mono hands no URL to a browser: the call fails with the Win32Exception's code.
			Assert.False(LicenseKey.OpenRegistrationPage("https://localhost/reg", "123-AB"));
			Assert.NotEqual(ErrorConstants.REG_NOERROR, LicenseKey.GetLastError());
		}

		[Fact]
		public void OS_ChecksAnswerFalseOffWindows()
		{
			// Guards the premise that the host is not Windows, where each version check must
			// answer false.
			Assert.NotEqual(PlatformID.Win32NT, Environment.OSVersion.Platform);
			Assert.False(OS.IsWindowsVista());
			Assert.False(OS.IsWindows7());
			Assert.False(OS.IsWindows8());
		}

		[Fact]
		public void WebBrowser_TellsTheDefaultBrowserFromTheRegistry()
		{
			try
			{
				// With no HTTP command and no UserChoice key written yet, no browser is
				// recognised.
				Assert.False(WebBrowser.WebBrowserIsChrome());
				Assert.False(WebBrowser.WebBrowserIsEdge());

				// The default value of HTTP\shell\open\command names the browser's executable.
				// Each rewrite switches which check answers true.
				RegistryTest.SetValues(Registry.ClassesRoot, @"HTTP\shell\open\command", "", "\"C:\\Chrome\\chrome.exe\" -- \"%1\"");
				Assert.True(WebBrowser.WebBrowserIsChrome());
				Assert.False(WebBrowser.WebBrowserIsFirefox());
				Assert.False(WebBrowser.WebBrowserIsInternetExplorer());

				RegistryTest.SetValues(Registry.ClassesRoot, @"HTTP\shell\open\command", "", "C:\\Mozilla\\Firefox.exe -url \"%1\"");
				Assert.True(WebBrowser.WebBrowserIsFirefox());
				RegistryTest.SetValues(Registry.ClassesRoot, @"HTTP\shell\open\command", "", "C:\\IE\\IEXPLORE.EXE %1");
				Assert.True(WebBrowser.WebBrowserIsInternetExplorer());
				Assert.False(WebBrowser.WebBrowserIsChrome());

				// Edge is told by the ProgID under the current user's UserChoice key, not by the
				// command line.
				RegistryTest.SetValues(Registry.CurrentUser, UserChoice, "ProgID", "AppXq0fevzme2pys62n3e0fbqa7peapykr8v");
				Assert.True(WebBrowser.WebBrowserIsEdge());
			}
			finally
			{
				// The false argument lets the deletion pass when a key was never created.
				Registry.ClassesRoot.DeleteSubKeyTree("HTTP", false);
				Registry.CurrentUser.DeleteSubKeyTree(UserChoice, false);
			}
		}
	}
}
