using System;

namespace Gaming_APP.Class
{
    /// <summary>
    /// Reads values from an INI file, as GetPrivateProfileString does: sections and keys are
    /// matched without regard to case, the file is read on each call (through InIFileHelper's
    /// section reader), and a missing file, section or key gives the default. Shared by GamingAPP,
    /// GamingHotkey and StartGamingAPP.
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
            foreach (string line in new InIFileHelper(Path).ReadSectionKeys(Section))
            {
                int separator = line.IndexOf('=');
                if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(separator + 1).Trim();
            }
            return Default;
        }
    }
}
