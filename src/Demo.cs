/*
 * Keeps a trial record in the Windows registry. InitializeDemoHandling writes the record once: a
 * start day stored three ways, a run counter, and six date/time fields. It goes under a subkey
 * whose last segment comes from the data ID and password. Later calls read that record back to
 * report elapsed days and run count, and to detect a clock set earlier than the last recorded day.
 * Each public method checks the static DataID and then hands off to a private X-prefixed worker,
 * which rebuilds the same subkey path on its own, so DataID and Password must be set, normally by
 * InitializeDemoHandling, before the parameterless methods are used. Nearly every method stores an
 * ErrorConstants code in the shared nErrorNumber, which GetLastError returns.
 */
using System;
using Microsoft.Win32;



namespace RegGuard
    {
    /// <summary>
    /// Holds only static state, so one trial record (one DataID and Password pair) is active per
    /// process at a time.
    /// </summary>
    public class Demo
        {
        /// <summary>
        /// Offset for the run counter kept in X8: the stored text is this value plus the number of
        /// runs, and XGetNoOfRuns subtracts it again. After two IncreaseRunCount calls X8 holds
        /// "924114", and GetNoOfRuns returns 2.
        /// </summary>
        public  const int RUNCOUNT_REG_CONST  = 924112;
        /// <summary>
        /// Offset added to each date/time part in X91 to X96. A fresh record stores this value
        /// unchanged in all six. XCheckThatSystemTimeNotManipulated reads a year equal to it as "no
        /// time recorded yet" and skips the comparison.
        /// </summary>
        public  const int CURDATETIME_REG_CONST  = 1392617;
        /// <summary>
        /// Last error code set by this class. It is separate from the field of the same name in
        /// LicenseKey, and reading it through GetLastError does not reset it.
        /// </summary>
        private static int nErrorNumber = 0;

        /// <summary>
        /// Only the value 2 selects HKEY_LOCAL_MACHINE; any other value selects HKEY_CURRENT_USER.
        /// Nothing in this class writes it after initialization.
        /// </summary>
        private static int    Registry_Current_SSL_HKEY = 1;  // 1=HKEY_CURRENT_USER, 2=HKEY_LOCAL_MACHINE

        /// <summary>
        /// Data ID read by the parameterless public methods. The private workers take a parameter
        /// with the same name, which shadows this field inside them.
        /// </summary>
        private static string sDataID = "";
        /// <summary>
        /// Setting this directly lets the parameterless methods run without InitializeDemoHandling,
        /// but it skips that method's underscore check.
        /// </summary>
        public static string DataID
                                    {
                                    get { return sDataID; }
                                    set { sDataID = value; }
                                    }

        /// <summary>
        /// Appended to the data ID before the subkey name is derived. A different password
        /// therefore points at a different subkey, and the stored record is not found.
        /// </summary>
        private static string sPassword = "";
        public static string Password
                                    {
                                    get { return sPassword; }
                                    set { sPassword = value; }
                                    }



        //-------------------------
        private static int XGetRandomNumer()
                                    {
                                    // Random.Next excludes its upper bound, so the result lies in
                                    // 0..65534.
                                    System.Random r;
                                    r = new Random();
                                    return r.Next(0, 65535);
                                    }
        /// <summary>
        /// Writes a complete new record, overwriting an existing one because CreateSubKey opens the
        /// key if it is already there. X3, X4 and X5 encode today's day number, X2, X6 and X7 get
        /// random values, X8 gets the run-count base, and X91 to X96 get the date/time offset.
        /// Returns false with an error code when the data ID is empty or the clock is before a
        /// fixed day number.
        /// </summary>
        private static bool XStoreStartDateCodedInSystem(string sDataID, string sPassword)
                                    {
                                    if (sDataID.Length == 0) 
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    // The record is not written at all when today's day number is
                                    // below this threshold, and the error is REG_ERR_SYSTIMEOLD.
                                    if (Julian.JulianDayNow() < 2453158)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_SYSTIMEOLD;
                                        return false;
                                        }
                                    nErrorNumber = ErrorConstants.REG_NOERROR;

                                    int i, j, k;
                                    i = Julian.JulianDayNow();
                                    j = i;
                                    k = i;
                                    // Each copy of the day number is scaled and shifted
                                    // differently. For day 2460000: X3 = 7380007, X4 = 9840113 and
                                    // X5 = 12300021. XGetCodedStartDateInSystemAsJulian inverts
                                    // each of these and requires all three results to agree.
                                    i *= 3;  i += 7;
                                    j *= 4;  j += 113;
                                    k *= 5;  k += 21;

                                    int number;
                                    RegistryKey HKeyRoot, HKeySubKey;

                                    // Every worker in this class builds the path with this same
                                    // base and the same derivation. Changing it in one place only
                                    // would leave the other methods unable to find the record.
                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);

                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.CreateSubKey(sSubKey);
                                        }
                                    else
                                        {
                                        HKeyRoot =Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.CreateSubKey(sSubKey);
                                        }

                                    // No method in this file reads X1.
                                    HKeySubKey.SetValue("X1", "78926");
                                    // Gives a value in 100000..165534, stored as text.
                                    number = XGetRandomNumer();
                                    number += 100000;
                                    HKeySubKey.SetValue("X2", number.ToString());
                                    HKeySubKey.SetValue("X3", i.ToString());
                                    HKeySubKey.SetValue("X4", j.ToString());
                                    HKeySubKey.SetValue("X5", k.ToString());

                                    number = XGetRandomNumer();
                                    // Gives a value in 275000..340534.
                                    number += 275000;
                                    HKeySubKey.SetValue("X6", number.ToString());

                                    number = XGetRandomNumer();
                                    // Gives a value in 1189000..1254534.
                                    number += 1189000;
                                    HKeySubKey.SetValue("X7", number.ToString());

                                    // Stored as text because XIncreaseRunCount and XGetNoOfRuns
                                    // read X8 as a string and parse it; starting at the offset
                                    // means zero runs.
                                    number = RUNCOUNT_REG_CONST;
                                    HKeySubKey.SetValue("X8", number.ToString());

                                    number = CURDATETIME_REG_CONST;
                                    // An int passed to SetValue is stored as a DWORD.
                                    // XCheckThatSystemTimeNotManipulated unboxes these six values
                                    // with (int), so they must stay integers; string values would
                                    // make those casts throw.
                                    HKeySubKey.SetValue("X91", number);
                                    HKeySubKey.SetValue("X92", number);
                                    HKeySubKey.SetValue("X93", number);
                                    HKeySubKey.SetValue("X94", number);
                                    HKeySubKey.SetValue("X95", number);
                                    HKeySubKey.SetValue("X96", number);
                                    // No method in this file reads X97.
                                    HKeySubKey.SetValue("X97", 9765283);

                                    // The subkey is closed only on this success path.
                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return true;
                                    }
        /// <summary>
        /// Returns the stored start day number, or 0 when it cannot be read or fails the
        /// consistency check; real day numbers are far above 0, so 0 safely marks failure. When the
        /// subkey is missing, 0 is returned but nErrorNumber stays REG_NOERROR.
        /// </summary>
        private static int XGetCodedStartDateInSystemAsJulian(string sDataID, string sPassword)
                                    {
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return 0;
                                        }

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    int i, j, k;
                                    RegistryKey HKeyRoot, HKeySubKey;

                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);

                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }
                                    else
                                        {
                                        HKeyRoot = Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }

                                    if (HKeySubKey == null)
                                        {
                                        return 0;
                                        }

                                    // GetValue returns null for a missing value name, and
                                    // TryParse(null) returns false, so a missing X3, X4 or X5 ends
                                    // in REG_ERR_CANTREAD.
                                    if (! Int32.TryParse((string)HKeySubKey.GetValue("X3"), out i))
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return 0;
                                        }
                                    if (!Int32.TryParse((string)HKeySubKey.GetValue("X4"), out j))
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return 0;
                                        }
                                    if (!Int32.TryParse((string)HKeySubKey.GetValue("X5"), out k))
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return 0;
                                        }

                                    // Integer division undoes the encoding. A value not of the
                                    // form 3d+7 (or 4d+113, 5d+21) is truncated, and the
                                    // cross-checks below catch edits that change only one copy.
                                    i -= 7; i = i / 3;
                                    j -= 113; j = j / 4;
                                    k -= 21; k = k / 5;

                                    // If X3 is edited from 7380007 to 7380010, i becomes 2460001
                                    // while j stays 2460000, and the result is
                                    // REG_ERR_DATACORRUPT.
                                    if (i != j)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATACORRUPT;
                                        return 0;
                                        }
                                    if (i != k)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATACORRUPT;
                                        return 0;
                                        }

                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return i;
                                    }
        /// <summary>
        /// Reports whether a record exists: the subkey must open and X3 must not be an empty
        /// string. A missing X3 comes back as null, which does not equal "", so only an existing
        /// empty value counts as absent. InitializeDemoHandling relies on this so that it never
        /// overwrites an existing start day.
        /// </summary>
        private static bool XCheckIfStartDateAlreadyStored(string sDataID, string sPassword)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;

                                    RegistryKey HKeyRoot, HKeySubKey;

                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);


                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }
                                    else
                                        {
                                        HKeyRoot = Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }

                                    if (HKeySubKey == null)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    if ((string)HKeySubKey.GetValue("X3") == "")
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return true;
                                    }



        //-------------------------
        private static int XGetNoOfElapsedDays(string sDataID, string sPassword)
                                    {
                                    // Returns today's day number minus the stored start day: 0 on
                                    // the day of initialization, -1 when the start day cannot be
                                    // read, and a negative value below -1 if the clock is now
                                    // earlier than the start. For example, start 2460000 and today
                                    // 2460030 give 30.
                                    int iStartTime, iNowTime;

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    iNowTime = Julian.JulianDayNow();

                                    // Reset again because XGetCodedStartDateInSystemAsJulian may
                                    // leave its own code in nErrorNumber, and the caller reads
                                    // that code after a -1.
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    iStartTime = XGetCodedStartDateInSystemAsJulian(sDataID, sPassword);
                                    if (iStartTime == 0)
                                        {
                                        return -1;
                                        }

                                    return iNowTime - iStartTime;
                                    }
        /// <summary>
        /// Opens the subkey writable (second argument true), parses X8, adds one and writes it back
        /// as text. Returns false with REG_ERR_CANTREAD when the subkey or the value cannot be
        /// read.
        /// </summary>
        private static bool XIncreaseRunCount(string sDataID, string sPassword)
                                    {
                                    int iRunCount = 0;

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    RegistryKey HKeyRoot, HKeySubKey;

                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);


                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey, true);
                                        }
                                    else
                                        {
                                        HKeyRoot = Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey, true);
                                        }

                                    if (HKeySubKey == null)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    string s = (string)HKeySubKey.GetValue("X8");
                                    // A missing X8 is null rather than "", but TryParse below
                                    // rejects null as well, so both cases end in REG_ERR_CANTREAD.
                                    if (s == "")
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    if (! Int32.TryParse(s, out iRunCount))
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    // "924112" becomes "924113", which GetNoOfRuns reports as 1.
                                    iRunCount++;

                                    HKeySubKey.SetValue("X8", iRunCount.ToString());

                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return true;
                                    }
        /// <summary>
        /// Returns the number of runs as X8 minus RUNCOUNT_REG_CONST, or -1 with REG_ERR_CANTREAD
        /// when the value cannot be read or parsed.
        /// </summary>
        private static int XGetNoOfRuns(string sDataID, string sPassword)
                                    {
                                    int iRunCount = 0;

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    RegistryKey HKeyRoot, HKeySubKey;

                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);


                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }
                                    else
                                        {
                                        HKeyRoot = Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey);
                                        }

                                    if (HKeySubKey == null)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return -1;
                                        }

                                    string s = (string)HKeySubKey.GetValue("X8");
                                    if (s == "")
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return -1;
                                        }

                                    if (! Int32.TryParse(s, out iRunCount))
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return -1;
                                        }

                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return (iRunCount - RUNCOUNT_REG_CONST);
                                    }
        /// <summary>
        /// Returns false when the clock appears to have moved back or the stored fields cannot be
        /// read, and true otherwise. Every true result also overwrites X91 to X96 with today's
        /// values. A clock-moved-back result leaves nErrorNumber at REG_NOERROR, while a read
        /// failure sets REG_ERR_CANTREAD, so GetLastError tells the two apart.
        /// </summary>
        private static bool XCheckThatSystemTimeNotManipulated(string sDataID, string sPassword)
                                    {
                                    System.DateTime now;
                                    now = new System.DateTime();

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    RegistryKey HKeyRoot, HKeySubKey;

                                    string sSubKey = @"SOFTWARE\SysAlpha\Settings\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);


                                    if (Registry_Current_SSL_HKEY == 2)
                                        {
                                        HKeyRoot = Registry.LocalMachine;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey, true);
                                        }
                                    else
                                        {
                                        HKeyRoot = Registry.CurrentUser;
                                        HKeySubKey = HKeyRoot.OpenSubKey(sSubKey, true);
                                        }

                                    if (HKeySubKey == null)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    int year, month, day, hour, minute, second;
                                    // Each value must exist as a DWORD: unboxing null or a string
                                    // with (int) throws. A stored 0 is rejected, because a valid
                                    // field is always at least the offset.
                                    year = (int) HKeySubKey.GetValue("X91");
                                    if (year == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }
                                    month = (int) HKeySubKey.GetValue("X92");
                                    if (month == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }
                                    day = (int) HKeySubKey.GetValue("X93");
                                    if (day== 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }
                                    hour = (int) HKeySubKey.GetValue("X94");
                                    if (hour== 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }
                                    minute = (int)HKeySubKey.GetValue("X95");
                                    if (minute == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }
                                    second = (int)HKeySubKey.GetValue("X96");
                                    if (second == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }



                                    // When the year field equals the offset, no date has been
                                    // recorded yet, so the method goes straight to writing today's
                                    // date.
                                    if (year != CURDATETIME_REG_CONST)
                                        {
                                        if (year < CURDATETIME_REG_CONST)
                                            {
                                            return false;
                                            }

                                        // For example, a stored year of 1394641 decodes to 2024.
                                        // Decoded years below 2004, months above 12 and days above
                                        // 31 count as failures.
                                        year -= CURDATETIME_REG_CONST;
                                        if (year  < 2004)
                                            {
                                            return false;
                                            }
                                        month -= CURDATETIME_REG_CONST;
                                        if (month > 12)
                                            {
                                            return false;
                                            }
                                        day -= CURDATETIME_REG_CONST;
                                        if (day > 31)
                                            {
                                            return false;
                                            }

                                        hour -= CURDATETIME_REG_CONST;
                                        minute -= CURDATETIME_REG_CONST;
                                        second -= CURDATETIME_REG_CONST;

                                        // Values that pass the range checks can still form an
                                        // impossible date, such as day 31 of a 30-day month, and
                                        // the DateTime constructor then throws
                                        // ArgumentOutOfRangeException.
                                        DateTime prevTime = new DateTime(year, month, day, hour, minute, second);
                                        prevTime.AddSeconds(-1.0);

                                        // DateTime.Today is midnight of the current day, so the
                                        // check fails only when today is earlier than the recorded
                                        // date.
                                        now = DateTime.Today;
                                        if (now < prevTime)
                                            {
                                            return false;
                                            }
                                        }

                                    // Refreshes the stamp on every successful check, so the next
                                    // call compares against this day.
                                    now = DateTime.Today;
                                    year = now.Year;
                                    month = now.Month;
                                    day = now.Day;

                                    hour = now.Hour;
                                    minute = now.Minute;
                                    second = now.Second;

                                    // Year 2024 is written as 1394641. Because DateTime.Today
                                    // carries midnight, the hour, minute and second fields are
                                    // each written as the offset itself.
                                    HKeySubKey.SetValue("X91", year + CURDATETIME_REG_CONST);
                                    HKeySubKey.SetValue("X92", month + CURDATETIME_REG_CONST);
                                    HKeySubKey.SetValue("X93", day + CURDATETIME_REG_CONST);
                                    HKeySubKey.SetValue("X94", hour + CURDATETIME_REG_CONST);
                                    HKeySubKey.SetValue("X95", minute + CURDATETIME_REG_CONST);
                                    HKeySubKey.SetValue("X96", second + CURDATETIME_REG_CONST);
                                    HKeySubKey.Close();
                                    HKeyRoot.Close();

                                    return true;
                                    }



        //--------------------------------
        public static bool InitializeDemoHandling(string sDataID)
                                    {
                                    // Same as the two-argument overload, with an empty password.
                                    return InitializeDemoHandling(sDataID, "");
                                    }
        /// <summary>
        /// Checks the data ID (not empty, at least 15 characters, no underscore) and stores it and
        /// the password in the static fields used by the parameterless methods. It writes a new
        /// record only when none exists yet, so repeated calls keep the original start day and run
        /// count. An empty password is valid and is simply not appended.
        /// </summary>
        public static bool InitializeDemoHandling(string sDataID, string sPassword)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }
                                    if (sDataID.IndexOf("_") >= 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_ILLEGALDATAID;
                                        return false;
                                        }

                                    DataID = sDataID;
                                    Password = sPassword;

                                    // An existing record is reused as is; ResetDemoHandling is the
                                    // way to force a new start day.
                                    if (XCheckIfStartDateAlreadyStored(sDataID, sPassword)) return true;

                                    return XStoreStartDateCodedInSystem(sDataID, sPassword);
                                    }

        /// <summary>
        /// The parameterless methods below check only the stored DataID (empty, or shorter than 15)
        /// and then call the matching worker with the stored ID and password. This one returns -1
        /// on any failure.
        /// </summary>
        public static int GetNoOfElapsedDays()
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return -1;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return -1;
                                        }

                                    return XGetNoOfElapsedDays(sDataID, sPassword);
                                    }
        /// <summary>
        /// Each successful call adds one to the counter in X8. Returns false when DataID is unset
        /// or the record cannot be read.
        /// </summary>
        public static bool IncreaseRunCount()
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }

                                    return XIncreaseRunCount(sDataID, sPassword);
                                    }
        /// <summary>
        /// Returns runs counted since the record was written or reset, or -1 on failure.
        /// </summary>
        public static int GetNoOfRuns()
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return -1;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return -1;
                                        }

                                    return XGetNoOfRuns(sDataID, sPassword);
                                    }
        /// <summary>
        /// A false result means either a failed check or an unreadable record; GetLastError returns
        /// REG_NOERROR in the first case.
        /// </summary>
        public static bool SystemTimeNotAltered()
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }

                                    return XCheckThatSystemTimeNotManipulated(sDataID, sPassword);
                                    }

        /// <summary>
        /// Same as the two-argument overload, with an empty password.
        /// </summary>
        public static bool ResetDemoHandling(string sDataID)
                                    {
                                    return ResetDemoHandling(sDataID, "");
                                    }
        /// <summary>
        /// Applies the same data ID checks as InitializeDemoHandling, then rewrites the record
        /// unconditionally. The start day becomes today, the run count returns to zero and the date
        /// fields go back to unrecorded. The static DataID and Password are not changed.
        /// </summary>
        public static bool ResetDemoHandling(string sDataID, string sPassword)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < 15)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }
                                    if (sDataID.IndexOf("_") >= 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_ILLEGALDATAID;
                                        return false;
                                        }

                                    return XStoreStartDateCodedInSystem(sDataID, sPassword);
                                    }

    //--------------------------------
    public static int GetLastError()
                                    {
                                    // Returns the code left by the most recent call that set it.
                                    return nErrorNumber;
                                    }
        }
    }
