/*
 * Creates and checks license keys and binds them to a machine. A key is a numeric prefix followed
 * by four prime numbers written in base 35 and a base-35 checksum derived from the prefix and the
 * primes, all joined by dashes. It can optionally end in a "---" computer ID derived from the C:
 * volume serial number. A reply key is a hash of the license key's characters; the license/reply
 * pair is stored with Encryption under a subkey derived from the data ID and the static Password.
 * AllowedToRunOnThisComputer reads the pair back, recomputes the reply key and checks the computer
 * ID. The Password and RegistryHKEY settings must be the same when storing and when reading.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace RegGuard
    {
    public class LicenseKey
        {
        /// <summary>
        /// Set by AllowedToRunOnThisComputer and its helpers: 0 allowed, 1 no license key, 2 no
        /// reply key, 3 reply key mismatch, 4 computer ID mismatch. AllowedToRunOnThisComputer
        /// overwrites a 2 from the registry read with 1.
        /// </summary>
        private static int iDenyReason = 0;
        private static int nErrorNumber = 0;

        private static string sLanguage = "";
        public static string Language
                                    {
                                    get { return sLanguage; }
                                    set { sLanguage = value; }
                                    }

                                    
        /// <summary>
        /// Passed unchanged to the URL builder in OpenRegistrationPage; nothing else here reads it.
        /// </summary>
        private static int iLicenseKeyMode = 0;
        public static int LicenseKeyMode
                                    {
                                    get { return iLicenseKeyMode; }
                                    set { iLicenseKeyMode = value; }
                                    }

        private static string sPassword = "";
        public static string Password
                                    {
                                    get { return sPassword; }
                                    set { sPassword = value; }
                                    }
        private static string sProductDescription = "";
        public static string ProductDescription
                                    {
                                    get { return sProductDescription; }
                                    set { sProductDescription = value; }
                                    }

        /// <summary>
        /// Chooses the hive for the stored key pair, using the RegistryConstants codes.
        /// </summary>
        private static int Registry_Current_SSL_HKEY = RegistryConstants.REG_HKEY_CURRENT_USER;  // 1=HKEY_CURRENT_USER, 2=HKEY_LOCAL_MACHINE
        public static int RegistryHKEY
                                    {
                                    get { return Registry_Current_SSL_HKEY; } // 1=HKEY_CURRENT_USER, 2=HKEY_LOCAL_MACHINE
                                    // Any value other than the two supported hive codes falls back
                                    // to HKEY_CURRENT_USER.
                                    set
                                        {
                                        Registry_Current_SSL_HKEY = value;
                                        if (Registry_Current_SSL_HKEY != RegistryConstants.REG_HKEY_CURRENT_USER && Registry_Current_SSL_HKEY != RegistryConstants.REG_HKEY_LOCAL_MACHINE) Registry_Current_SSL_HKEY = RegistryConstants.REG_HKEY_CURRENT_USER;
                                        }
                                    }

        /// <summary>
        /// Passed unchanged to the URL builder in OpenRegistrationPage.
        /// </summary>
        private static int iValidateKeyMode = 0;
        public static int ValidateKeyMode
                                    {
                                    get { return iValidateKeyMode; }
                                    set { iValidateKeyMode = value; }
                                    }

        //--------------------------
        private static string ReverseString(string s)
                                    {
                                    // Used so that the prefix is read as a number from its
                                    // reversed digits: "120" is read as 21.
                                    char[] charArray = s.ToCharArray();
                                    Array.Reverse(charArray);
                                    return new string(charArray);
                                    }
        /// <summary>
        /// Repeats until it gets a key with a four-digit checksum that contains neither '0' nor
        /// 'O', then puts the prefix in front. The checksum starts at 3 times the reversed prefix
        /// (0 if that is not numeric). Each of the four groups adds (prime / 3) &amp; 0xFFFF and
        /// appears as the prime in base 35. Prefix "12" reverses to 21 and starts the total at 63.
        /// </summary>
        private static string CreateOneLicenseKey(string szPrefix)
                                    {
                                    int i, n;
                                    int nCheck = 0;
                                    string szCheck = szPrefix;
                                    if (!int.TryParse(ReverseString(szPrefix), out nCheck)) nCheck = 0;

                                    long lTotal;
                                    string szLicenseKey;

                                    while(true)
                                        {
                                        lTotal = nCheck*3;

                                        szLicenseKey = "";
                                        string s3 = "";

                                        for(i = 1; i <= LicenseKeyConstants.NUMBER_SUBKEYS; i++)
                                            {
                                            int iPrime = PrimeNumbers.GetRandomPrimeNumber(i) ;
                                            // Integer division, then the low 16 bits: a value of
                                            // 300000 gives 100000, masked to 34464.
                                            n = iPrime / 3;
                                            n &= 0xffff;

                                            lTotal += n;

                                            s3 = Radix.ConvertNumberToOtherRadix(iPrime, LicenseKeyConstants.NUMBER_RADIX);

                                            if (szLicenseKey.Length > 0) szLicenseKey += "-";
                                            szLicenseKey += s3;
                                            }

                                        if (szLicenseKey.Length > 0)
                                            {
                                            szLicenseKey += "-";

                                            s3 = Radix.ConvertNumberToOtherRadix(lTotal, LicenseKeyConstants.NUMBER_RADIX);
                                            // A checksum that is not exactly LEN_SUBKEY digits
                                            // makes the loop start over with new primes.
                                            if (s3.Length != LicenseKeyConstants.LEN_SUBKEY) continue;
                                            szLicenseKey += s3;
                                            }

                                        szLicenseKey.ToUpper();
                                        if (szLicenseKey.IndexOf("0") < 0 && szLicenseKey.IndexOf("O") < 0)  break;
                                        }

                                    szLicenseKey = szCheck + "-" + szLicenseKey;

                                    return szLicenseKey;
                                    }
        /// <summary>
        /// Checks a key without a computer ID: length 1..500, an optional required prefix at the
        /// start, and the last dash-separated group taken as the checksum. Exactly four dashes must
        /// remain ("prefix-A-B-C-D"), and the prefix must be numeric after reversal. Each group
        /// must decode to a prime within MIN_PRIME_NUMBER..MAX_PRIME_NUMBER, and the checksum must
        /// equal 3 times the prefix plus the sum of (prime / 3) &amp; 0xFFFF.
        /// </summary>
        private static bool IsPrimeNumberBasedLicenseKeyCorrect(string sLicenseKey, string sPrefix)
                                    {
                                    string s1, s2;
                                    int i, j, k, n;
                                    int iOriginalKeyValue = 0;
                                    int iCheck = 0;
                                    int iPrefix = 0;

                                    n = sLicenseKey.Length;
                                    if (n == 0 || n > 500) return false;

                                    s1 = sLicenseKey;

                                    if (sPrefix.Length > 0)
                                        {
                                        if (s1.IndexOf(sPrefix) != 0) return false;
                                        }

                                    // With no dash at all the checksum stays 0, and the dash count
                                    // below fails.
                                    i = s1.LastIndexOf("-");
                                    if (i > 0)
                                        {
                                        iOriginalKeyValue = Radix.ConvertToNumberFromOtherRadix(s1.Substring(i+1), LicenseKeyConstants.NUMBER_RADIX);
                                        s1 = s1.Substring(0, i);
                                        }

                                    n = s1.Length;
                                    j = 0;
                                    for (i = 0; i < n; i++)
                                        if (s1[i] == '-') j++;
                                    if (j != 4) return false;

                                    i = s1.IndexOf("-");
                                    if (i == -1) return false;

                                    string s21 = s1.Substring(0, i) ;
                                    s2 = s1.Substring(i + 1);

                                    s21 = ReverseString(s21);
                                    if (! int.TryParse(s21, out iPrefix)) return false;

                                    iCheck = iPrefix*3;
                                    n = s2.Length;
                                    i = 0;
                                    string s3 = "";
                                    // Collects the next group up to a dash and then skips the
                                    // dash; an empty group, as in "A--B", fails at once.
                                    for (j = 0; j < 4; j++)
                                        {
                                        k = 0;
                                        s3 = "";
                                        if( i < s2.Length)
                                            {
                                            while (i < s2.Length && s2[i] != '-')
                                                {
                                                s3 += s2[i].ToString();
                                                k++;
                                                i++;
                                                if (i >= s2.Length) break;
                                                }
                                            }
                                        if (i < s2.Length) i++;

                                        if (s3.Length == 0) return false;

                                        k = Radix.ConvertToNumberFromOtherRadix(s3, LicenseKeyConstants.NUMBER_RADIX);
                                        if (k < LicenseKeyConstants.MIN_PRIME_NUMBER) return false;
                                        if (k > LicenseKeyConstants.MAX_PRIME_NUMBER) return false;
                                        if (!PrimeNumbers.IsPrimeNumber(k)) return false;

                                        n = k/3;
                                        n &= 0xffff;
                                        iCheck += n;
                                        }

                                    // This uses the same formula as CreateOneLicenseKey, so a
                                    // generated key passes when the same prefix is given.
                                    if (iCheck != iOriginalKeyValue) return false;

                                    return true;
                                    }
        /// <summary>
        /// Cuts the key at the first "---", dropping the computer ID before the prime check. A
        /// "---" at position 0 is not cut, and the whole string is checked.
        /// </summary>
        private static bool ValidateLicenseKey_SkipUniqeID(string sLicenseKey, string sPrefix)
                                    {
                                    string s;
                                    s = "";
                                    int i = sLicenseKey.IndexOf("---");
                                    if (i > 0)
                                        {
                                        s = sLicenseKey.Substring(0, i);
                                        }
                                    else
                                        {
                                        s = sLicenseKey;
                                        }

                                    return IsPrimeNumberBasedLicenseKeyCorrect(s, sPrefix);
                                    }
        /// <summary>
        /// Queries WMI for the VolumeSerialNumber of drive C:, parses it as hex, takes its low byte
        /// b and computes i1 = (b+2)*7 and i2 = i1/15. The result is "---" + hex(i1) + "-" +
        /// hex(i2). A serial ending in 0x3C gives i1 = 434 and i2 = 28, so "---1B2-1C". Returns ""
        /// when the serial does not fit in a uint.
        /// </summary>
        private static string CreateUniqueKeyFromHarddiskSerialNumber()
                                    {
                                    string s = "C"; // drive C
                                    ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + s + ":\"");
                                    disk.Get();

                                    string sSerialNumber =  disk["VolumeSerialNumber"].ToString();
                                    uint nSerial;
                                    int nTemp = 0;

                                    try
                                        {
                                        nSerial = Convert.ToUInt32(sSerialNumber, 16);
                                        // Only the low byte is used below, so the sign of this
                                        // conversion does not affect the result.
                                        nTemp = (int) nSerial;
                                        }
                                    catch ( OverflowException )
                                        {
                                        return "";
                                        }

                                    int i1, i2;
                                    i1 = (byte) nTemp;
                                    i1 += 2; i1 *= 7;
                                    i2 = (i1/15) & 0xff;

                                    string sComputerID;
                                    sComputerID = "---" + i1.ToString("X") + "-" + i2.ToString("X") ;
                                    return sComputerID;
                                    }
        /// <summary>
        /// Sums (byte)c + 3 over every non-dash character, multiplies by the last character's code
        /// when that character is not a dash, then multiplies by 137 in wrapping uint arithmetic
        /// and formats the result as "XA-" plus hex. For "AB": 68 + 69 = 137, times 66 = 9042,
        /// times 137 = 1238754, giving "XA-12E6E2". An empty key returns "" and sets deny reason 1.
        /// </summary>
        private static string CreateReplyKeyFromLicenseKey(string sLicKey)
                                    {
                                    int i;
                                    uint value = 0;
                                    uint v = 0;

                                    int n = sLicKey.Length;
                                    if (n == 0)
                                        {
                                        iDenyReason = 1;
                                        return "";
                                        }

                                    for (i = 0; i < n; i++)
                                        {
                                        if (sLicKey[i] != '-')
                                            {
                                            v = (byte) sLicKey[i];

                                            value += v + 3;
                                            if (i == (n-1)) value *= v;
                                            }
                                        }

                                    value *=  137;

                                    string sReplyKey = "XA-" + value.ToString("X");
                                    sReplyKey.ToUpper();

                                    return sReplyKey;
                                    }
        /// <summary>
        /// Reads the encoded ID (license key) and RP (reply key) values from the Data subkey. An
        /// empty or missing ID sets deny reason 1 and an empty or missing RP sets 2; both ref
        /// outputs stay "" on failure.
        /// </summary>
        private static bool GetLicenseKeyAndReplyKeyFromRegistry(string sDataID, ref string sLicKey, ref string sReplyKey, string sPsword)
                                    {
                                    sLicKey = "";
                                    sReplyKey = "";

                                    string sSubKey = @"SOFTWARE\SysAlpha\Data\";
                                    sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPsword);

                                    string s1 = Encryption.GetRegKeyStrDecryptedX(Registry_Current_SSL_HKEY, sSubKey, "ID");
                                    if (s1 == "") { iDenyReason = 1; return false; }

                                    string s2 = Encryption.GetRegKeyStrDecryptedX(Registry_Current_SSL_HKEY, sSubKey, "RP");
                                    if (s2 == "") { iDenyReason = 2; return false; }

                                    sLicKey = s1;
                                    sReplyKey = s2;
                                    return true;
                                    }



        //-----------------------------------------
        public static bool AllowedToRunOnThisComputer(string sDataID)
                                    {
                                    // Performs its checks in order: data ID length, stored key
                                    // pair present, reply key equal to the one recomputed from the
                                    // stored license key, and, for a key containing "---", this
                                    // machine's computer ID present in it. The prime structure of
                                    // the license key is not re-checked here. The Password
                                    // property has to match the one used when the pair was stored.
                                    string sLicKey = "";
                                    string sRepKey = "";

                                    string sRepKey2;
                                    bool r;
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    iDenyReason = 0;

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

                                    r = GetLicenseKeyAndReplyKeyFromRegistry(sDataID, ref sLicKey, ref sRepKey, sPassword);
                                    if (!r)
                                        {
                                        iDenyReason = 1; // no license key
                                        return false;
                                        }

                                    sRepKey2 = CreateReplyKeyFromLicenseKey(sLicKey);
                                    // CreateReplyKeyFromLicenseKey has already set the deny reason
                                    // for this case.
                                    if (sRepKey2.Length == 0) return false;

                                    r = false;
                                    if (sRepKey == sRepKey2) r = true;

                                    if (! r)
                                        {
                                        iDenyReason = 3; // reply key does not match license key
                                        return false;
                                        }

                                    if (sLicKey.IndexOf("---") >= 0)
                                        {
                                        string s = CreateUniqueKeyFromHarddiskSerialNumber();

                                        sLicKey.ToUpper();
                                        s.ToUpper();

                                        if (sLicKey.IndexOf(s) < 0)
                                             {
                                             iDenyReason = 4; // license key not valid on this computer
                                             return false;
                                             }
                                        }

                                    return true;
                                    }
        public static int GetDenialReason()
                                    {
                                    return iDenyReason;
                                    }               



        /// <summary>
        /// Stores the pair only when both keys are non-empty; otherwise the error is REG_ERR_NOKEY.
        /// The keys themselves are not validated. Fixed X and Y values are written first, then the
        /// ID and RP values are written encoded, under the hive chosen by RegistryHKEY and a subkey
        /// derived from the data ID and Password.
        /// </summary>
        public static bool StoreLicenseKeyAndReplyKey(string sDataID, string sLicenseKey, string sReplyKey)
                                    {
                                    string sSubKey;

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < LicenseKeyConstants.DATAID_MIN_LENGTH)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }
                                    if (sDataID.IndexOf("_") >= 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_ILLEGALDATAID;
                                        return false;
                                        }

                                    if (sLicenseKey.Length > 0)
                                        {
                                        if (sReplyKey.Length > 0)
                                            {
                                            sSubKey = @"SOFTWARE\SysAlpha\Data\";
                                            sSubKey = Encryption.AddEncryptedDataIDToSubkey(sSubKey, sDataID, sPassword);

                                            if (Registry_Current_SSL_HKEY == RegistryConstants.REG_HKEY_LOCAL_MACHINE)
                                                {
                                                RegistryKey HKeyLocMachine = Registry.LocalMachine;
                                                RegistryKey HKey1 = HKeyLocMachine.CreateSubKey(sSubKey);
                                                // No method in this file reads X or Y.
                                                HKey1.SetValue("X", @"804824");
                                                HKey1.SetValue("Y", @"206759");
                                                HKey1.Close();
                                                HKeyLocMachine.Close();

                                                Encryption.SetRegKeyStrEncryptedX(Registry_Current_SSL_HKEY, sSubKey, @"ID", sLicenseKey);
                                                Encryption.SetRegKeyStrEncryptedX(Registry_Current_SSL_HKEY, sSubKey, @"RP", sReplyKey);

                                                return true;
                                                }
                                            else if (Registry_Current_SSL_HKEY == RegistryConstants.REG_HKEY_CURRENT_USER)
                                                {
                                                RegistryKey HKeyCurUser = Registry.CurrentUser;
                                                RegistryKey HKey1 = HKeyCurUser.CreateSubKey(sSubKey);
                                                HKey1.SetValue("X", @"804824");
                                                HKey1.SetValue("Y", @"206759");
                                                HKey1.Close();
                                                HKeyCurUser.Close();

                                                Encryption.SetRegKeyStrEncryptedX(Registry_Current_SSL_HKEY, sSubKey, @"ID", sLicenseKey);
                                                Encryption.SetRegKeyStrEncryptedX(Registry_Current_SSL_HKEY, sSubKey, @"RP", sReplyKey);

                                                return true;
                                                }
                                            }
                                        else
                                            {
                                            nErrorNumber = ErrorConstants.REG_ERR_NOKEY;
                                            }
                                        }
                                    else
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NOKEY;
                                        }

                                    return false;
                                    }
        /// <summary>
        /// Returns the stored pair decoded. Both ref outputs are cleared first, so the caller sees
        /// "" on any failure, and a failed read sets REG_ERR_CANTREAD.
        /// </summary>
        public static bool GetLicenseKeyAndReplyKey(string sDataID, ref string sLicenseKey, ref string sReplyKey)
                                    {
                                    string sLicKey = "";
                                    string sRepKey = "";
                                    bool r;

                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    sLicenseKey = "";
                                    sReplyKey = "";

                                    if (sDataID.Length == 0)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_NODATAID;
                                        return false;
                                        }
                                    if (sDataID.Length < LicenseKeyConstants.DATAID_MIN_LENGTH)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_DATAIDSHORT;
                                        return false;
                                        }

                                    r = GetLicenseKeyAndReplyKeyFromRegistry(sDataID, ref sLicKey, ref sRepKey, sPassword);
                                    if (!r)
                                        {
                                        nErrorNumber = ErrorConstants.REG_ERR_CANTREAD;
                                        return false;
                                        }

                                    sLicenseKey = sLicKey;
                                    sReplyKey = sRepKey;

                                    return true;
                                    }

        /// <summary>
        /// Appends this machine's "---" computer ID unless the key already has one, so a second
        /// call leaves the key unchanged. "12-...-ABCD" becomes "12-...-ABCD---1B2-1C" on a machine
        /// whose serial ends in 0x3C.
        /// </summary>
        public static string AddComputerIDToLicenseKey(string sLicenseKey)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    string sUniqueKey = CreateUniqueKeyFromHarddiskSerialNumber();

                                    string s = sLicenseKey;
                                    if(s.IndexOf("---") < 0) s += sUniqueKey;

                                    return s;
                                    }
        /// <summary>
        /// Returns the characters before the first dash: "21-X..." gives "21". A key longer than 50
        /// characters returns "".
        /// </summary>
        public static string GetPrefix(string sLicenseKey)
                                    {
                                    string s;
                                    s = "";
                                    int n = sLicenseKey.Length;
                                    if (n > 0)
                                        {
                                        for (int i = 0; i < n; i++)
                                            {
                                            if (sLicenseKey[i] == '-' || n > 50) break;
                                            s += sLicenseKey[i].ToString();
                                            }
                                        }

                                    return s;
                                    }
        /// <summary>
        /// Validates the structure with no required prefix; any computer ID is ignored.
        /// </summary>
        public static bool ValidateLicenseKey(string sLicenseKey)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    return ValidateLicenseKey_SkipUniqeID(sLicenseKey, "");
                                    }
        /// <summary>
        /// Same as ValidateLicenseKey, but the key must also start with sPrefix.
        /// </summary>
        public static bool ValidateLicenseKeyX(string sLicenseKey, string sPrefix)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    return ValidateLicenseKey_SkipUniqeID(sLicenseKey, sPrefix);
                                    }
        /// <summary>
        /// Recomputes the reply key and compares it with an exact, case-sensitive match; an empty
        /// license key always fails.
        /// </summary>
        public static bool ValidateReplyKey(string sLicenseKey, string sReplyKey)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    string sRepKey2 = CreateReplyKeyFromLicenseKey(sLicenseKey);
                                    if (sRepKey2 == "") return false;

                                    if (sRepKey2 == sReplyKey) return true;

                                    return false;
                                    }
        /// <summary>
        /// Returns a new random key with the given prefix; each call gives a different key.
        /// </summary>
        public static string CreateLicenseKey(string sPrefix)
                                    {
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    string s = CreateOneLicenseKey(sPrefix);
                                    return s;
                                    }

        /// <summary>
        /// Builds a registration URL with the URL helper, with the key and mode settings when a
        /// license key is given and without them otherwise, then opens it with Process.Start.
        /// </summary>
        public static bool OpenRegistrationPage(string sURL, string sLicenseKey)
                                    {
                                    string kURL;
                                    string url = sURL;
                                    url.ToLower();
                                    string lang = "";

                                    if (sLanguage.Length > 0)
                                        {
                                        lang = sLanguage;
                                        lang.ToLower();
                                        }
                                    string prodName = sProductDescription;

                                    if (sLicenseKey.Length > 0)
                                        {
                                        string s2 = sLicenseKey;
                                        s2.ToUpper();
                                        kURL = URL.INETR_CreateURL_WithKey(url, s2, prodName, iLicenseKeyMode, iValidateKeyMode, lang) ;
                                        }
                                    else
                                        {
                                        kURL = URL.INETR_CreateURL_OnlyRegister(url, prodName, lang) ;
                                        }

                                nErrorNumber = ErrorConstants.REG_NOERROR;
                                try
                                    {
                                    System.Diagnostics.Process.Start(kURL);
                                    }
                                catch (System.ComponentModel.Win32Exception e)
                                    {
                                    // Win32Exception.ErrorCode is the exception's HRESULT, so
                                    // GetLastError can return a value that is not one of the
                                    // ErrorConstants.
                                    nErrorNumber = e.ErrorCode;
                                    return false;
                                    }
                                catch (System.Exception)
                                    {
                                    // Other failures return false but leave the error code at
                                    // REG_NOERROR.
                                    nErrorNumber = ErrorConstants.REG_NOERROR;
                                    return false;
                                    }

                                    return true;
                                    }
        public static int GetLastError()
                                    {
                                    // Returns the code left by the most recent call that set it;
                                    // it is separate from Demo.GetLastError.
                                    return nErrorNumber;
                                    }
        }
    }
