/*
 * Appends one line to ErrorMessage.txt in the settings folder, prefixed with the local time. The
 * folder is created first if it is missing. In the format, "/" and ":" follow the current
 * culture's date and time separators.
 */
using System;

namespace GamingCenter.Helper
{
    class ErrorMessage
    {
        public static void Write(string message)
        {
            if (!System.IO.Directory.Exists(AppSetting.SettingFolder))
            {
                System.IO.Directory.CreateDirectory(AppSetting.SettingFolder);
            }
            string filename = "ErrorMessage.txt";
            string content = string.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", DateTime.Now, message) + Environment.NewLine;
            System.IO.File.AppendAllText((AppSetting.SettingFolder + "\\" + filename), content);
        }
    }
}
