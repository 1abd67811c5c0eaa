/*
 * Builds registry subkey names from a data ID and password, and stores and reads string values
 * encoded by shifting each character code. AddEncryptedDataIDToSubkey gives Demo and LicenseKey
 * their record paths. SetRegKeyStrEncryptedX adds 13 to each character and GetRegKeyStrDecryptedX
 * subtracts 13, so a value read back matches what was written under the same hive, subkey and
 * value name.
 */
using System;
using Microsoft.Win32;

namespace RegGuard
    {
    class Encryption
        {
        /// <summary>
        /// Appends the derived segment to sSubKey. For each character of data ID plus password it
        /// keeps the low byte and subtracts 2, turns '.', '/', '?' and '_' into '#', '!', '{' and
        /// '}', and turns any other character that is not a letter or digit into '-'. For example
        /// "c1" becomes "a!" and "AB" becomes "{-". The output never contains a backslash, so it
        /// stays a single path segment, but the mapping is many-to-one, so different IDs can
        /// produce the same subkey.
        /// </summary>
        public static string AddEncryptedDataIDToSubkey(string sSubKey, string sDataID, string sPassword)
                                    {
                                    string s1, s2;
                                    s1 = sDataID;
                                    s1 += sPassword;

                                    s2 = "";
                                    char c;
                                    int len = s1.Length;
                                    for (int i = 0; i < len; i++)
                                        {
                                        c = (char) ((byte) s1[i] - 2);
                                        if (c == '.') c = '#';
                                        else if (c == '/') c = '!';
                                        else if (c == '?') c = '{';
                                        else if (c == '_') c = '}';
                                        else if (!Char.IsLetterOrDigit(c)) c = '-';

                                        s2 += c.ToString();
                                        }

                                    return (sSubKey + s2);
                                    }
        /// <summary>
        /// Encodes sValue by adding 13 to each character code ("AB" becomes "NO") and writes it
        /// under sSubKey, creating the subkey if needed. Returns false when nKey names neither
        /// supported hive or CreateSubKey returns null.
        /// </summary>
        public static bool SetRegKeyStrEncryptedX(int nKey, string sSubKey, string sValueName, string  sValue)
                                    {
                                    string s1, s2;
                                    s1 = sValue;
                                    s2 = "";

                                    char c;
                                    int len = s1.Length;
                                    for (int i = 0; i < len; i++)
                                        {
                                        c = (char) (s1[i] + 13);
                                        s2 += c.ToString();
                                        }

                                    if (nKey == RegistryConstants.REG_HKEY_LOCAL_MACHINE)
                                        {
                                        RegistryKey HKeyLocMachine = Registry.LocalMachine;
                                        RegistryKey HKey1 = HKeyLocMachine.CreateSubKey(sSubKey);
                                        if (HKey1 == null) return false;
                                        HKey1.SetValue(sValueName, s2);
                                        HKey1.Close();
                                        HKeyLocMachine.Close();
                                        return true;
                                        }
                                    else if (nKey == RegistryConstants.REG_HKEY_CURRENT_USER)
                                        {
                                        RegistryKey HKeyCurUser = Registry.CurrentUser;
                                        RegistryKey HKey1 = HKeyCurUser.CreateSubKey(sSubKey);
                                        if (HKey1 == null) return false;
                                        HKey1.SetValue(sValueName, s2);
                                        HKey1.Close();
                                        HKeyCurUser.Close();
                                        return true;
                                        }

                                    return false;
                                    }
        /// <summary>
        /// Reverses SetRegKeyStrEncryptedX by subtracting 13 from each character code. Returns ""
        /// for an unknown hive, a missing subkey, or a missing or empty value, so an empty stored
        /// string cannot be told apart from an absent one.
        /// </summary>
        public static string  GetRegKeyStrDecryptedX(int nKey, string sSubKey, string sValueName)
                                    {
                                    string s1, s2;
                                    s1 = "";
                                    s2 = "";

                                    // Only the two hive codes from RegistryConstants are accepted;
                                    // any other value returns "" before the registry is touched.
                                    if (nKey != RegistryConstants.REG_HKEY_LOCAL_MACHINE && nKey != RegistryConstants.REG_HKEY_CURRENT_USER) return "";

                                    if (nKey == RegistryConstants.REG_HKEY_LOCAL_MACHINE)
                                        {
                                        RegistryKey HKeyLocMachine = Registry.LocalMachine;
                                        RegistryKey HKey1 = HKeyLocMachine.OpenSubKey(sSubKey);
                                        if (HKey1 == null) return "";
                                        s1 = (string)HKey1.GetValue(sValueName);
                                        HKey1.Close();
                                        HKeyLocMachine.Close();
                                        }

                                    if (nKey == RegistryConstants.REG_HKEY_CURRENT_USER)
                                        {
                                        RegistryKey HKeyCurUser = Registry.CurrentUser;
                                        RegistryKey HKey1 = HKeyCurUser.OpenSubKey(sSubKey);
                                        if (HKey1 == null) return "";
                                        s1 = (string)HKey1.GetValue(sValueName);
                                        HKey1.Close();
                                        HKeyCurUser.Close();
                                        }

                                    if (String.IsNullOrEmpty(s1)) return "";

                                    s2 = "";
                                    int i, len;
                                    char c;
                                    len = s1.Length;
                                    for (i = 0; i < len; i++)
                                        {
                                        c = (char)(s1[i] - 13);
                                        s2 += c.ToString();
                                        }

                                    return s2;
                                    }
        }
    }
