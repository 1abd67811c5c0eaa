using System;

namespace RegGuard
{
	/// <summary>
	/// Class for operations concerning Radix
	/// </summary>
	class Radix
	{
		#region Class - Methods

		/// <summary>
		/// Converts a given number to a given radix number as string
		/// </summary>
		/// <param name="number">Given number to convert as long value</param>
		/// <param name="radix">Given radix as int value</param>
		/// <returns>Given radix number as string value</returns>
		public static string ConvertNumberToOtherRadix(long number, int radix)
		{		
			// check parameters
			if (radix < 2 || radix > 36)
			{
				return "";
			}

			// Zero is handled apart because the digit loop below would emit nothing for it.
			if (0 == number)
			{
				return "0";
			}

			// 64 slots fit the longest output, base 2 of a long; digits fill from the right end.
			int index = 63;
			// Math.Abs throws OverflowException for long.MinValue.
			long i = Math.Abs(number);
			char[] buf = new char[64];
			string digits;

			for (; i != 0; i /= radix)
			{
				int it = (int)(i % radix);
				buf[index--] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[it];
			} 

			// Takes only the filled tail, e.g. 255 in radix 16 leaves index 61 and yields "FF".
			digits = new string(buf, index + 1, 64 - index - 1);
			if (number < 0)
			{
				digits = "-" + digits;
			} 
			return digits;
		}


		//--------------------------------------------------------------------
		/// <summary>
		/// Converts a given number of a given radix to a an int number
		/// </summary>
		/// <param name="sValue">Given radix number as string</param>
		/// <param name="radix">The Radix</param>
		/// <returns>Int value of radix number</returns>
		public static int ConvertToNumberFromOtherRadix(string sValue, int radix)
		{
			// check parameters
			if (radix < 2 || radix > 36)
			{
				return 0;
			}

			// Empty input and a bad radix both return 0, the same as a genuine "0".
			if (sValue == "")
			{
				return 0;
			}

			int lFactor = 1;

			// Turn the string into an array of characters.
			sValue.ToCharArray();

			int nResult = 0;

			for (int z = sValue.Length - 1; z >= 0; z--)
			{
				// Only upper-case digits match, so "ff" gives -1 and the method returns 0.
				int nValue = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(sValue[z]);
				if (nValue >= radix || nValue < 0)
				{
					return 0;
				}
				// Accumulates right to left with int arithmetic, e.g. "1A" radix 16 gives 10*1 +
				// 1*16 = 26; large values overflow silently.
				nResult += nValue * lFactor;
				lFactor *= radix;
			}

			return nResult;
		}

		#endregion // Class - Methods

	}
}
