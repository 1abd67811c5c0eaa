/*
 * Tests the arithmetic helpers: Julian day numbers, radix 35 conversion and prime numbers.
 */
using RegGuard;
using Xunit;

namespace RegGuard.Tests
{
	public class RuleTests
	{
		[Fact]
		public void JulianDay_CountsLeapYears()
		{
			Assert.Equal(2451545, Julian.JulianDay(2000, 1, 1));
			Assert.Equal(2460371, Julian.JulianDay(2024, 3, 1));
			// 2024 is a leap year, so 28 February to 1 March spans 2 days. 1900 is not, so the
			// same span is 1 day.
			Assert.Equal(2, Julian.JulianDay(2024, 3, 1) - Julian.JulianDay(2024, 2, 28));
			Assert.Equal(1, Julian.JulianDay(1900, 3, 1) - Julian.JulianDay(1900, 2, 28));
			Assert.Equal(366, Julian.JulianDay(2001, 1, 1) - Julian.JulianDay(2000, 1, 1));
		}

		[Fact]
		public void Radix_ConvertsBothWays()
		{
			// 42875 is 35 cubed, hence 1000. 1500624 is 35 to the fourth power minus 1, hence
			// YYYY, with Y as the top digit.
			Assert.Equal("1000", Radix.ConvertNumberToOtherRadix(42875, 35));
			Assert.Equal("YYYY", Radix.ConvertNumberToOtherRadix(1500624, 35));
			Assert.Equal(1500624, Radix.ConvertToNumberFromOtherRadix("YYYY", 35));
			// Z is not a digit of radix 35 and converts to 0.
			Assert.Equal(0, Radix.ConvertToNumberFromOtherRadix("Z", 35));
		}

		[Fact]
		public void PrimeNumbers_FindPrimes()
		{
			Assert.True(PrimeNumbers.IsPrimeNumber(42901));
			// 42903 is divisible by 3, and 1369 is 37 squared, a composite with no small factor.
			Assert.False(PrimeNumbers.IsPrimeNumber(42903));
			Assert.False(PrimeNumbers.IsPrimeNumber(1369));
			Assert.Equal(42901, PrimeNumbers.GetNearestPrimeNumber(42900));
		}
	}
}
