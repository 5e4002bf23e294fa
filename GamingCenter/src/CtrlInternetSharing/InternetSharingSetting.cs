using System;
using System.IO;
using System.Text;

namespace GamingCenter.CtrlInternetSharing
{
    /// <summary>
    /// Keeps the hotspot SSID, password and shared connection name in a file encrypted by
    /// ProtectedDataLib, with the random entropy of the last save in a second file beside it.
    /// </summary>
    class InternetSharingSetting
    {
        private static readonly string DataFilePath = AppSetting.SettingFolder + "\\InternetSharing.dat";
        private static readonly string EntropyFilePath = AppSetting.SettingFolder + "\\InternetSharing.key";

        /// <summary>
        /// Returns the password and fills ssid and devName; with no readable setting all three
        /// stay as they were and the result is empty.
        /// </summary>
        public static string GetPassword(ref string ssid, ref string devName)
        {
            try
            {
                byte[] data = ProtectedDataLib.ReadDecryptDataFromFile(DataFilePath, File.ReadAllBytes(EntropyFilePath));
                string[] values = Encoding.UTF8.GetString(data).Split('\n');
                ssid = values[0];
                devName = values[2];
                return values[1];
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        public static void Save(string ssid, string pwd, string devName)
        {
            try
            {
                Directory.CreateDirectory(AppSetting.SettingFolder);
                byte[] entropy;
                if (ProtectedDataLib.WriteEncryptDataToFile(DataFilePath, Encoding.UTF8.GetBytes(ssid + "\n" + pwd + "\n" + devName), out entropy))
                {
                    File.WriteAllBytes(EntropyFilePath, entropy);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
