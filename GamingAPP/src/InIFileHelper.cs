using System;
using System.Collections.Generic;
using System.IO;

namespace Gaming_APP
{
    /// <summary>
    /// Reads a whole INI section, as GetPrivateProfileSection does: the section name is matched
    /// without regard to case, and each line of the section comes back trimmed ("key=value"),
    /// blank and ";" comment lines left out. A missing file or section gives no lines.
    /// </summary>
    public class InIFileHelper
    {
        private string sPath;

        public InIFileHelper(string sPath)
        {
            this.sPath = sPath;
        }

        public string[] ReadSectionKeys(string sSection)
        {
            List<string> lines = new List<string>();
            if (!File.Exists(sPath))
                return lines.ToArray();

            bool bInSection = false;
            foreach (string sRaw in File.ReadAllLines(sPath))
            {
                string sLine = sRaw.Trim();
                if (sLine.StartsWith("[") && sLine.EndsWith("]"))
                    bInSection = sLine.Substring(1, sLine.Length - 2).Trim().Equals(sSection, StringComparison.OrdinalIgnoreCase);
                else if (bInSection && sLine.Length > 0 && !sLine.StartsWith(";"))
                    lines.Add(sLine);
            }
            return lines.ToArray();
        }
    }
}
