/*
 * Tests the trial handling, each test under a fresh DataID that the base class removes afterwards.
 * The tests cover the refusal of bad DataIDs, storing the first start only once, elapsed days, run
 * counts, a stored time ahead of today, and reset. They move time by writing the stored trial
 * values directly instead of changing the clock.
 */
using System;
using RegGuard;
using Xunit;

namespace RegGuard.Tests
{
	public class DemoTests : RegistryTest
	{
		private void SetStartDaysBack(int nDays, string sPassword = "")
		{
			// Stores a start nDays back in three values, each a different linear function of the
			// Julian day: for nDays 3 and today J, X3 becomes (J-3)*3+7. The password must match
			// the one given to InitializeDemoHandling, since it goes into the subkey name.
			int jd = Julian.JulianDayNow() - nDays;
			SetTrialValues(sPassword, "X3", (jd * 3 + 7).ToString(), "X4", (jd * 4 + 113).ToString(), "X5", (jd * 5 + 21).ToString());
		}

		[Theory]
		[InlineData("", ErrorConstants.REG_ERR_NODATAID)]
		[InlineData("TooShortID", ErrorConstants.REG_ERR_DATAIDSHORT)]
		[InlineData("Illegal_DataID_2026", ErrorConstants.REG_ERR_ILLEGALDATAID)]
		public void InitializeDemoHandling_RefusesBadDataID(string sBadID, int nError)
		{
			Assert.False(Demo.InitializeDemoHandling(sBadID));
			Assert.Equal(nError, Demo.GetLastError());
		}

		[Fact]
		public void InitializeDemoHandling_StoresTheFirstStartOnce()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID));
			Assert.Equal(ErrorConstants.REG_NOERROR, Demo.GetLastError());
			SetStartDaysBack(3);

			// The second call must leave the backdated start alone, so elapsed days read 3 rather
			// than 0.
			Assert.True(Demo.InitializeDemoHandling(sDataID));
			Assert.Equal(3, Demo.GetNoOfElapsedDays());
		}

		[Fact]
		public void GetNoOfElapsedDays_CountsFromTheStoredStart()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID, "secret"));
			Assert.Equal(0, Demo.GetNoOfElapsedDays());

			SetStartDaysBack(12, "secret");
			Assert.Equal(12, Demo.GetNoOfElapsedDays());
		}

		[Fact]
		public void GetNoOfElapsedDays_RefusesACorruptStart()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID));
			int jd = Julian.JulianDayNow();
			// Only X4 moves to yesterday, so the three stored copies disagree and the start counts
			// as corrupt.
			SetTrialValues("", "X4", ((jd - 1) * 4 + 113).ToString());

			Assert.Equal(-1, Demo.GetNoOfElapsedDays());
			Assert.Equal(ErrorConstants.REG_ERR_DATACORRUPT, Demo.GetLastError());
		}

		[Fact]
		public void IncreaseRunCount_CountsRuns()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID));
			Assert.Equal(0, Demo.GetNoOfRuns());

			Assert.True(Demo.IncreaseRunCount());
			Assert.True(Demo.IncreaseRunCount());
			Assert.Equal(2, Demo.GetNoOfRuns());
		}

		[Fact]
		public void SystemTimeNotAltered_HoldsUntilTheStoredTimeLiesAhead()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID));
			Assert.True(Demo.SystemTimeNotAltered());
			// Repeated calls on the same day keep answering true.
			Assert.True(Demo.SystemTimeNotAltered());

			DateTime ahead = DateTime.Today.AddDays(1);
			// The stored date is kept as year, month and day, each plus this constant. Writing
			// tomorrow's date makes the clock look turned back.
			int c = Demo.CURDATETIME_REG_CONST;
			SetTrialValues("", "X91", ahead.Year + c, "X92", ahead.Month + c, "X93", ahead.Day + c);
			Assert.False(Demo.SystemTimeNotAltered());
		}

		[Fact]
		public void ResetDemoHandling_StartsDaysAndRunsAgain()
		{
			Assert.True(Demo.InitializeDemoHandling(sDataID, "secret"));
			Assert.True(Demo.IncreaseRunCount());
			// Forty days and one run are on record before the reset, so zeros after it show that
			// both were cleared.
			SetStartDaysBack(40, "secret");

			Assert.True(Demo.ResetDemoHandling(sDataID, "secret"));
			Assert.Equal(0, Demo.GetNoOfElapsedDays());
			Assert.Equal(0, Demo.GetNoOfRuns());
		}
	}
}
