/*
 * Runs a protected program's start-up. It can first store a licence key and reply key given on the
 * command line, then asks the licence library whether this computer may run in full, and otherwise
 * falls back to trial handling that records the run and reports elapsed days and runs. A separate
 * newkey mode creates and checks a key. Exit codes are 0 for a licensed or trial run, 1 when a
 * library call fails and 2 for wrong arguments.
 */
using System;
using RegGuard;

namespace RegGuardExample
{
	/// <summary>
	/// What a protected program does at its start: the licence check, else the trial.
	/// Usage: Example.exe DataID [LicenceKey ReplyKey]  |  Example.exe newkey Prefix
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length == 2 && args[0] == "newkey")
			{
				// The vendor's side: a new licence key
				string sKey = LicenseKey.CreateLicenseKey(args[1]);
				Console.WriteLine("Licence key: " + sKey);
				Console.WriteLine("Valid: " + LicenseKey.ValidateLicenseKey(sKey));
				return 0;
			}
			if (args.Length != 1 && args.Length != 3)
			{
				Console.WriteLine("Usage: Example.exe DataID [LicenceKey ReplyKey] | Example.exe newkey Prefix");
				return 2;
			}

			string sDataID = args[0];
			// Storing comes before the check so that the check below already sees the keys just
			// given.
			if (args.Length == 3 && !LicenseKey.StoreLicenseKeyAndReplyKey(sDataID, args[1], args[2]))
			{
				return Fail("StoreLicenseKeyAndReplyKey", LicenseKey.GetLastError());
			}

			if (LicenseKey.AllowedToRunOnThisComputer(sDataID))
			{
				Console.WriteLine("Licensed: the program runs in full.");
				return 0;
			}
			// A false answer with no error only means unlicensed, and the trial follows; any error
			// code means the check itself failed.
			if (LicenseKey.GetLastError() != ErrorConstants.REG_NOERROR)
			{
				return Fail("AllowedToRunOnThisComputer", LicenseKey.GetLastError());
			}
			Console.WriteLine("Not licensed, denial reason " + LicenseKey.GetDenialReason() + ": running as trial.");

			// InitializeDemoHandling must succeed before the other trial calls, which use the
			// DataID it was given.
			if (!Demo.InitializeDemoHandling(sDataID))
			{
				return Fail("InitializeDemoHandling", Demo.GetLastError());
			}
			if (!Demo.IncreaseRunCount())
			{
				return Fail("IncreaseRunCount", Demo.GetLastError());
			}
			int nDays = Demo.GetNoOfElapsedDays();
			// Negative counts signal a failed read, with the cause left in Demo.GetLastError.
			if (nDays < 0)
			{
				return Fail("GetNoOfElapsedDays", Demo.GetLastError());
			}
			int nRuns = Demo.GetNoOfRuns();
			if (nRuns < 0)
			{
				return Fail("GetNoOfRuns", Demo.GetLastError());
			}
			Console.WriteLine("Trial days elapsed: " + nDays);
			Console.WriteLine("Trial runs: " + nRuns);
			Console.WriteLine("System time not altered: " + Demo.SystemTimeNotAltered());
			return 0;
		}

		static int Fail(string sCall, int nError)
		{
			Console.WriteLine(sCall + " failed, error " + nError);
			return 1;
		}
	}
}
