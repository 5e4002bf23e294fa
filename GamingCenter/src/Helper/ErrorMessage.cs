/*
 * Appends a timestamped line to a text log in the settings folder, creating the folder if it does
 * not exist.
 */
using System;
using System.IO;

namespace GamingCenter.Helper
{
    class ErrorMessage
    {
        public static void Write(string message)
        {
            if (!Directory.Exists(AppSetting.SettingFolder))
            {
                Directory.CreateDirectory(AppSetting.SettingFolder);
            }

            string filename = "ErrorMessage.txt";

            // The / in the format string is the culture's date separator, so the look of the
            // timestamp can vary by locale.
            string logMessage = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + message + Environment.NewLine;

            File.AppendAllText(AppSetting.SettingFolder + @"\" + filename, logMessage);
        }
    }
}
