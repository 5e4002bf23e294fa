/*
 * Checks the two INI readers against temporary files. Class_INI looks up a value by section and
 * key regardless of case, trims spaces around "=", skips ";" lines, and returns the given default,
 * or "" when none is given, for a missing key or file. InIFileHelper.ReadSectionKeys returns a
 * section's lines as trimmed text and an empty result for a missing section or file.
 */
extern alias GamingAPP;
using System.IO;
using GamingAPP::Gaming_APP;
using GamingAPP::Gaming_APP.Class;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    public class IniTests
    {
        [Fact]
        public void The_OSD_game_list_is_read_by_section_and_key()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "[Other]", "Count=9", "[items]", "; supported games", "COUNT = 2", "Item0=Game A", "Item1 = Game B" });
            try
            {
                var ini = new Class_INI(path);
                // The header "[items]" and the key "COUNT = 2" differ in case from the query, and
                // the earlier Count=9 under [Other] must not be picked up.
                Assert.Equal("2", ini.IniReadValue("Items", "Count", "0"));
                Assert.Equal("Game B", ini.IniReadValue("Items", "Item1", ""));
                Assert.Equal("", ini.IniReadValue("Items", "Item2"));
                Assert.Equal("0", new Class_INI(path + ".missing").IniReadValue("Items", "Count", "0"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void The_application_filter_section_comes_back_as_key_value_lines()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "[Hotkey]", "a.exe=Gaming", "[APPLICATION]", "", "; games", "Game.exe=Gaming", " tool.exe = Normal ", "[Other]", "b.exe=Gaming" });
            try
            {
                // Blank and ";" lines are dropped, spaces are trimmed only at the ends of a line,
                // and reading stops at the next header, so "b.exe" under [Other] is left out.
                Assert.Equal(new[] { "Game.exe=Gaming", "tool.exe = Normal" }, new InIFileHelper(path).ReadSectionKeys("Application"));
                Assert.Empty(new InIFileHelper(path).ReadSectionKeys("Missing"));
                Assert.Empty(new InIFileHelper(path + ".missing").ReadSectionKeys("Application"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
