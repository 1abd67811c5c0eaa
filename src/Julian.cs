/*
 * Converts calendar dates to integer day counts, using a table of days before each month and a
 * Gregorian leap-year count. JulianDayNow takes the count for DateTime.Today, and Demo uses it to
 * stamp the trial start and to measure elapsed days.
 */
using System;

namespace RegGuard
    {
    class Julian
        {
        /// <summary>
        /// Gregorian rule: 2024 and 2000 are leap years, 1900 is not.
        /// </summary>
        public static bool IsLeapYear(int year)
                                    {
                                    return (year % 4 == 0 && (year % 100 != 0 || year % 400 == 0));
                                    }
        internal const int JULDAYS_YEAR_0 = 1721426;
        /// <summary>
        /// Adds the days in all whole years before the given year, the leap days among them (year/4
        /// - year/100 + year/400), and the days before the month (plus one after February in a leap
        /// year), then adds the day and the base. For 2024-03-01: 2023*365 = 738395, leap days =
        /// 490, month offset 59+1 = 60, day-1 = 0, giving 738395+490+60+0+1721426 = 2460371. The
        /// month must be 1..12 to index date_mlen.
        /// </summary>
        public static int JulianDay(int year, int month, int day)
                                    {
                                    int ydays  = date_mlen[month];

                                    if (month > 2 && IsLeapYear(year)) ydays++;
                                    year--;
                                    int leap = (year/4 - (year/100 - year/100/4));

                                    return year*365 + leap + ydays + (day - 1) + JULDAYS_YEAR_0;
                                    }
        public static int JulianDay(DateTime date)
                                    {
                                    int year, month, day;
                                    year = date.Year;
                                    month = date.Month;
                                    day = date.Day;

                                    return JulianDay(year, month, day);
                                    }
        public static int JulianDayNow()
                                    {
                                    return JulianDay(DateTime.Today);
                                    }
        /// <summary>
        /// Days in each month of a common year, indexed by month number; index 0 is unused.
        /// </summary>
        internal static int[] date_monthlen = {  0,  31, 28, 31, 30, 31, 30,  31,  31,  30,  31,  30,  31 };
        /// <summary>
        /// Days before the first of each month in a common year, indexed by month number: entry 1
        /// (January) is 0 and entry 3 (March) is 59.
        /// </summary>
        internal static int[] date_mlen = {   0,   0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 367,   0,   0 };

        }
    }
