/*
 * Reads, writes and deletes registry values and subkeys under HKEY_LOCAL_MACHINE. Methods with
 * External in the name take a full path below HKLM, while the others prefix a relative path with
 * the project key built in the constructor. Every call reopens its key into the shared
 * Registry_Path field, replacing the previous one. Errors come back as "" or false instead of
 * exceptions.
 */
using System;
using Microsoft.Win32;

namespace Start_GamingAPP
{
    public class Class_Registry
    {
        App App_Content = null;

        private string PELRAVEL_Base_Path = "";
        private string Project_KeyPath = "";
        private RegistryKey Registry_Base = null;
        private RegistryKey Registry_Path = null;

        public Class_Registry(App App_Content)
        {
            this.App_Content = App_Content;

            // On a 64-bit OS the 32-bit registry path is spelled out, giving
            // SOFTWARE\Wow6432Node\PELRAVEL\GamingAPP as the project key.
            if (Environment.Is64BitOperatingSystem)          
                PELRAVEL_Base_Path = @"SOFTWARE\Wow6432Node\PELRAVEL\";
            else
                PELRAVEL_Base_Path = @"SOFTWARE\PELRAVEL\";

            Project_KeyPath =  PELRAVEL_Base_Path + "GamingAPP";
            // All paths, external ones included, are resolved under HKLM, where the write and
            // delete methods normally need administrator rights.
            Registry_Base = Registry.LocalMachine;
        }

        /// <summary>
        /// 取出註冊碼值
        /// </summary>
        public string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            try
            {
                string KeyValue = "";
                // Opened read-only; a missing key returns "" at once.
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);

                if (Registry_Path == null)
                    return "";

                // A missing value makes GetValue return null, so ToString throws and the catch
                // returns ""; callers cannot tell a missing value from an empty string.
                KeyValue = Registry_Path.GetValue(KeyName).ToString();

                if (KeyValue == null)
                    return "";

                return KeyValue;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 設定註冊碼值
        /// </summary>
        public bool SetExternalKeyValue(string ExternalKeyPath, string KeyName, string KeyValue)
        {
            try
            {
                // Opened writable so SetValue is allowed; if the key does not exist, it is created
                // along with any missing parent keys, and the string is then stored as a string
                // value.
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                {
                    Registry_Path = Registry_Base.CreateSubKey(ExternalKeyPath);
                    if (Registry_Path != null)
                        Registry_Path.SetValue(KeyName, KeyValue);
                    else
                        return false;
                }
                else
                    Registry_Path.SetValue(KeyName, KeyValue);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 刪除註冊碼值
        /// </summary>
        public bool DeleteExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                    return false;

                // DeleteValue throws when the value does not exist, which the catch reports as
                // false, the same as a missing key.
                Registry_Path.DeleteValue(KeyName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 刪除註冊碼名
        /// </summary>
        public bool DeleteExternalKeyName(string ExternalKeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                    return false;

                // DeleteSubKey throws when the subkey is missing or still has child keys, so only
                // an empty subkey is removed and anything else returns false.
                Registry_Path.DeleteSubKey(KeyName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 取出註冊碼值
        /// </summary>
        public string GetKeyValue(string KeyPath, string KeyName)
        {
            try
            {
                string KeyValue = "";
                // KeyPath is joined after a backslash, so KeyPath "Sub" opens the project key's
                // Sub subkey; the launcher passes "" for values stored on the project key.
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + @"\" + KeyPath);

                if (Registry_Path == null)
                    return "";

                // A missing value or a missing key both yield "", as in GetExternalKeyValue.
                KeyValue = Registry_Path.GetValue(KeyName).ToString();

                if (KeyValue == null)
                    return "";

                return KeyValue;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 設定註冊碼值
        /// </summary>
        public bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            try
            {
                // Kind fixes the stored type, for example DWord with an int; a value that cannot
                // be stored as Kind throws and returns false.
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + @"\" + KeyPath, true);

                if (Registry_Path == null)
                {
                    // Creates the key and any missing parents before writing.
                    Registry_Path = Registry_Base.CreateSubKey(Project_KeyPath + @"\" + KeyPath);

                    if (Registry_Path != null)
                        Registry_Path.SetValue(KeyName, KeyValue, Kind);
                    else
                        return false;
                }
                else
                    Registry_Path.SetValue(KeyName, KeyValue, Kind);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 刪除註冊碼值
        /// </summary>
        public bool DeleteKeyValue(string KeyPath, string KeyName)
        {
            try
            {
                // As in DeleteExternalKeyValue, a missing key or a missing value both return
                // false.
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + @"\" + KeyPath, true);

                if (Registry_Path == null)
                    return false;

                Registry_Path.DeleteValue(KeyName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// 刪除註冊碼名
        /// </summary>
        public bool DeleteKeyName(string KeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + @"\" + KeyPath, true);

                if (Registry_Path == null)
                    return false;

                // Only a subkey with no children of its own can be removed; anything else returns
                // false.
                Registry_Path.DeleteSubKey(KeyName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
