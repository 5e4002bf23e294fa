using System;
using System.IO;

namespace Gaming_APP.Class
{
    /// <summary>
    /// Reads values from an INI file, as GetPrivateProfileString does: sections and keys are
    /// matched without regard to case, the file is read on each call, and a missing file, section
    /// or key gives the default. Shared by GamingAPP and StartGamingAPP.
    /// </summary>
    public class Class_INI
    {
        public string Path;

        public Class_INI(string INIPath)
        {
            Path = INIPath;
        }

        public string IniReadValue(string Section, string Key)
        {
            return IniReadValue(Section, Key, "");
        }

        public string IniReadValue(string Section, string Key, string Default)
        {
            if (!File.Exists(Path))
                return Default;

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(Path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                int separator = line.IndexOf('=');
                if (inSection && separator > 0 && string.Equals(line.Substring(0, separator).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(separator + 1).Trim();
            }
            return Default;
        }
    }
}
