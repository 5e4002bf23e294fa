using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace GamingCenter.Theme
{
    /// <summary>
    /// Applies a desktop .theme file and reads the name of the current one. A theme's name is its
    /// file name up to the first dot, as the theme list keys it.
    /// </summary>
    class ThemeManager
    {
        private const string ThemesSubKeyName = @"Software\Microsoft\Windows\CurrentVersion\Themes";
        private const string CurrentThemeValueName = "CurrentTheme";

        /// <summary>
        /// Opening a .theme file through the shell applies it. A missing file is ignored.
        /// </summary>
        public void ChnageDesktopTheme(string themePath)
        {
            if (!File.Exists(themePath))
            {
                return;
            }

            try
            {
                ProcessStartInfo info = new ProcessStartInfo(themePath);
                info.UseShellExecute = true;
                Process.Start(info);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string when no current theme is recorded.
        /// </summary>
        public string GetTheme()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ThemesSubKeyName))
            {
                string path = key == null ? null : key.GetValue(CurrentThemeValueName) as string;
                if (string.IsNullOrEmpty(path))
                {
                    return string.Empty;
                }
                return Path.GetFileName(path).Split('.')[0];
            }
        }
    }
}
