/*
 * Reads, writes and deletes registry values and subkeys under HKEY_LOCAL_MACHINE. Methods named
 * External take a path relative to HKLM, while the others prefix the project key path built in the
 * constructor from the App's project name, under a Wow6432Node branch on 64-bit Windows. Every
 * method opens its key anew into the shared Registry_Path field, which each call overwrites, so
 * one instance should not be used from several threads at once. Failures come back as "", false or
 * null instead of exceptions, so callers must check results.
 */
using System;
using Microsoft.Win32;
using System.Windows;

namespace Gaming_APP
{
    public class Class_Registry
    {
        private App App_Content = null;             // 主要 APP Class
        private string PELRAVEL_Base_Path = "";          // 存放 PELRAVEL 登錄檔基礎路徑
        private string Project_KeyPath = "";        // 存放本專案登錄檔路徑
        private RegistryKey Registry_Base = null;   // 存放登錄檔最高端
        /// <summary>
        /// Holds whichever key the most recent call opened or created.
        /// </summary>
        private RegistryKey Registry_Path = null;   // 存放登錄檔路徑

        public Class_Registry(App App_Content)
        {
            this.App_Content = App_Content;

            // The choice follows the operating system's bitness, not the process's.
            if (Environment.Is64BitOperatingSystem)
                PELRAVEL_Base_Path = "SOFTWARE\\Wow6432Node\\PELRAVEL\\";
            else
                PELRAVEL_Base_Path = "SOFTWARE\\PELRAVEL\\";

            // For example, on 64-bit with ProjectName "X" this gives
            // "SOFTWARE\Wow6432Node\PELRAVEL\X".
            Project_KeyPath = PELRAVEL_Base_Path + this.App_Content.ProjectName;

            // All paths below are relative to HKLM, where writes generally need elevated rights; a
            // denied write shows up as false.
            Registry_Base = Registry.LocalMachine;
        }

        /******************************************************************************/
        // 副程式 - 取得外部登錄檔 KeyValue 數值
        /******************************************************************************/
        public string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            try
            {
                string KeyValue = "";

                // Opened read-only, which is enough for GetValue.
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);

                if (Registry_Path == null)
                    return "";

                // A missing value makes GetValue return null and ToString throw; the catch then
                // turns that into "". Other value kinds come back in ToString form, for example a
                // DWORD 5 as "5".
                KeyValue = Registry_Path.GetValue(KeyName).ToString();

                if (KeyValue == null)
                    return "";

                return KeyValue;
            }
            catch (Exception e)
            {
                // Any failure, such as access denied or a missing value, gives "", the same result
                // as an empty string value.
                return "";
            }
        }

        /******************************************************************************/
        // 副程式 - 設定外部登錄檔 KeyValue 數值
        /******************************************************************************/
        public bool SetExternalKeyValue(
            string ExternalKeyPath,
            string KeyName,
            object KeyValue,
            RegistryValueKind Kind)
        {
            try
            {
                // The second argument opens the key writable, which SetValue needs.
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                {
                    // CreateSubKey creates every missing key along the path and returns a writable
                    // key.
                    Registry_Path = Registry_Base.CreateSubKey(ExternalKeyPath);

                    if (Registry_Path != null)
                        Registry_Path.SetValue(KeyName, KeyValue, Kind);
                    else
                        return false;
                }
                else
                    Registry_Path.SetValue(KeyName, KeyValue, Kind);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 刪除外部 KeyValue 數值
        /******************************************************************************/
        public bool DeleteExternalKeyValue(string ExternalKeyPath, string KeyName)
        {
            try
            {
                // Writable access is needed to delete.
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                    return false;

                // Deleting a value name that does not exist throws and yields false.
                Registry_Path.DeleteValue(KeyName);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 刪除外部 KeyName
        /******************************************************************************/
        public bool DeleteExternalKeyName(string ExternalKeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath, true);

                if (Registry_Path == null)
                    return false;

                // This removes a subkey. A missing subkey, or one with subkeys of its own, throws
                // and yields false.
                Registry_Path.DeleteSubKey(KeyName);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 取得 KeyValue 數值
        /******************************************************************************/
        public string GetKeyValue(
            string KeyPath,
            string KeyName)
        {
            try
            {
                string KeyValue = "";

                // Example: KeyPath "Setting" opens the project key path followed by "\Setting".
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + "\\" + KeyPath);

                if (Registry_Path == null)
                    return "";

                KeyValue = Registry_Path.GetValue(KeyName).ToString();

                if (KeyValue == null)
                    return "";

                return KeyValue;
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /******************************************************************************/
        // 副程式 - 設定 KeyValue 數值
        /******************************************************************************/
        public bool SetKeyValue(
            string KeyPath,
            string KeyName,
            object KeyValue,
            RegistryValueKind Kind)
        {
            try
            {
                // On first write CreateSubKey builds the project key and the subkey in one step.
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + "\\" + KeyPath, true);

                if (Registry_Path == null)
                {
                    Registry_Path = Registry_Base.CreateSubKey(Project_KeyPath + "\\" + KeyPath);

                    if (Registry_Path != null)
                        Registry_Path.SetValue(KeyName, KeyValue, Kind);
                    else
                        return false;
                }
                else
                    Registry_Path.SetValue(KeyName, KeyValue, Kind);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 刪除 KeyValue 數值
        /******************************************************************************/
        public bool DeleteKeyValue(string KeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + "\\" + KeyPath, true);

                if (Registry_Path == null)
                    return false;

                // As in the external version, a missing value name throws and returns false.
                Registry_Path.DeleteValue(KeyName);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 刪除 KeyName
        /******************************************************************************/
        public bool DeleteKeyName(string KeyPath, string KeyName)
        {
            try
            {
                Registry_Path = Registry_Base.OpenSubKey(Project_KeyPath + "\\" + KeyPath, true);

                if (Registry_Path == null)
                    return false;

                // Same subkey rules as DeleteExternalKeyName, applied inside the project key.
                Registry_Path.DeleteSubKey(KeyName);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /******************************************************************************/
        // 副程式 - 取得 External Registry key names
        /******************************************************************************/
        public string[] GetExternalKeyNames(string ExternalKeyPath)
        {
            try
            {
                string[] KeyNames = null;

                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);

                if (Registry_Path == null)
                    return null;

                // Lists only the immediate subkeys; a key with none gives an empty array, while a
                // missing key or an error gives null, so callers must tell the two apart.
                KeyNames = Registry_Path.GetSubKeyNames();

                return KeyNames;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /******************************************************************************/
        // 副程式 - 取得 External Registry value names
        /******************************************************************************/
        public string[] GetExternalKeyValueNames(string ExternalKeyPath)
        {
            try
            {
                string[] KeyNames = null;

                Registry_Path = Registry_Base.OpenSubKey(ExternalKeyPath);

                if (Registry_Path == null)
                    return null;

                // Value names of the opened key, with the same empty-array versus null rule as
                // GetExternalKeyNames.
                KeyNames = Registry_Path.GetValueNames();

                return KeyNames;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
