/*
 * Static helpers that read and write named values under a subkey of HKEY_CURRENT_USER. Each read
 * or write opens the subkey for that call and disposes it, and turns failures into false or an
 * empty string instead of throwing. Values come back as the text of what is stored, so an int
 * written by SetKeyValue reads back as its decimal digits.
 */
using System;
using Microsoft.Win32;

namespace GamingCenter.CtrlDragonFan.Utility
{
    class RegistryUtil
    {
        public static bool CheckSubKey(string subKeyName, string keyName)
        {
            bool result = false;
            string value = string.Empty;
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (root != null)
                {
                    try
                    {
                        // GetValue returns null for a missing value, and ToString on it throws,
                        // which the catch turns into false; a stored empty string also gives
                        // false.
                        value = root.GetValue(keyName).ToString();
                        if (value != string.Empty)
                        {
                            result = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }

        public static string GetKeyValue(string subKeyName, string keyName)
        {
            string value = string.Empty;
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (root != null)
                {
                    try
                    {
                        // A missing subkey, a missing value and an empty value all return an empty
                        // string, so callers cannot tell them apart.
                        value = root.GetValue(keyName).ToString();
                    }
                    catch
                    {
                    }
                }
            }
            return value;
        }

        public static bool TryGetKeyValue(string subKeyName, string keyName, out string keyValueStr)
        {
            bool result = true;
            keyValueStr = string.Empty;

            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (root != null)
                {
                    try
                    {
                        keyValueStr = root.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            // A missing subkey leaves the string empty, so this check makes that case return false
            // too.
            if(keyValueStr == string.Empty)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates the subkey under CurrentUser, where every read and write looks for it, when it
        /// is missing. The opened keys are not disposed.
        /// </summary>
        public static bool CreatRegistryKey(string subKeyName)
        { 
            bool result = false; 
            RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName);

            // Returns false when the subkey already exists, so false alone does not mean creation
            // failed.
            if (null == root)
            {
                root = Registry.CurrentUser.CreateSubKey(subKeyName);
                if (root != null)
                {
                    result = true;
                }
            }

            return result;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, string value)
        {
            bool result = true;
            // Opened writable; if the subkey does not exist nothing is written, yet the method
            // still returns true.
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName, true))
            {
                if (root != null)
                {
                    try
                    {
                        root.SetValue(keyName, value);
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, int value)
        {
            bool result = true;
            using (RegistryKey root = Registry.CurrentUser.OpenSubKey(subKeyName, true))
            {
                if (root != null)
                {
                    try
                    {
                        // An int is stored as a DWORD value.
                        root.SetValue(keyName, value);
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
