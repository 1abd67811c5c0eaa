using System;

namespace RegGuard
{
	/// <summary>
	/// The Class provides prime number functionality
	/// </summary>
	class PrimeNumbers
	{

		#region Class - Methods

		/// <summary>
		/// Checks if a given int value is a prime number
		/// </summary>
		/// <param name="nr">Given number to check as int value</param>
		/// <returns>boolean value for prime number</returns>
		public static bool IsPrimeNumber(int nr)
		{

			// Loop runs to floor(sqrt(nr)), e.g. 97 tests 2..9; for nr below 4 it never runs, so 0
			// and 1 are reported prime too.
			for (int i = 2; i <= Math.Floor(Math.Sqrt(nr)); i++)
			{
				if (nr % i == 0)
				{
					return false;
				}
			}

			return true;

		}

		/// <summary>
		/// Gets prime number that is the next greatest of the given number
		/// </summary>
		/// <param name="x">Given number as int value</param>
		/// <returns>The first prime number from the given number on as int value, 0 if none is found</returns>
		public static int GetNearestPrimeNumber(int x)
		{

			// Searches upward from x and stops before 1499999, returning 0 if no prime is met in
			// that range.
			for (int i = x; i < LicenseKeyConstants.MAX_PRIME_NUMBER; i++)
			{
				if (IsPrimeNumber(i))
				{
					return i;
				}

			}
			return 0;

		}

        private static int GetRandomNumber(int i) 
        {
            // Seed mixes the clock ticks with i so calls within one tick differ when i differs;
            // the result lies in 42900..1499998.
            return new Random((int)DateTime.Now.Ticks + i).Next(LicenseKeyConstants.MIN_PRIME_NUMBER, LicenseKeyConstants.MAX_PRIME_NUMBER);
        }

        /// <summary>
        /// Gets random prime number 
        /// </summary>
        /// <returns>Random prime number as int value</returns>
		public static int GetRandomPrimeNumber(int i)
		{
            // The random start can land above the last prime below 1499999, in which case this
            // returns 0.
            return GetNearestPrimeNumber(GetRandomNumber(i));
		}

		#endregion // Class - Methods

	}
}
