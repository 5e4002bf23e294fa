using System.Collections.Generic;
using System.IO;

namespace DalteVel
{
    /// <summary>
    /// Reads and writes a file as a list of lines.
    /// </summary>
    public static class FileIO
    {
        public static bool ReadFile(string path, out List<string> lines)
        {
            lines = new List<string>();
            if (!File.Exists(path))
                return false;
            lines.AddRange(File.ReadAllLines(path));
            return true;
        }

        public static void WriteFile(string path, List<string> lines)
        {
            File.WriteAllLines(path, lines);
        }
    }
}
