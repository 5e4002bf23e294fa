/*
 * Checks the hotkey program's storage helpers. IniProcessor writes and reads INI keys, FileIO
 * reads and writes whole files as lines, CRegistry reads string values, and PELRAVEL_API.Class_WMI
 * queries WMI. Each test instance gets its own folder name, which Dispose removes if it was
 * created. getKeyValue joins SettingPath with a file name, while getKeyValue2 takes a full path.
 * Both return the given default when the file, the section or the key is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalteVel;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.GamingHotkey
{
    public class SettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "GamingHotkeyTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void Ini_values_are_written_and_read_under_the_settings_folder()
        {
            // SettingPath is used as a prefix, so it ends with the separator; the folder is not
            // created beforehand, and setKeyValue creates it, as the final file read shows.
            var ini = new IniProcessor { SettingPath = folder + Path.DirectorySeparatorChar };
            ini.setKeyValue("FUN", "Lock", "0", "Hotkeys.cfg");
            ini.setKeyValue("INIT", "Support", "1", "Hotkeys.cfg");
            ini.setKeyValue("FUN", "Other", "x", "Hotkeys.cfg");
            // Writing Lock a second time replaces its line in place instead of adding another one.
            ini.setKeyValue("FUN", "Lock", "1", "Hotkeys.cfg");

            Assert.Equal("1", ini.getKeyValue("FUN", "Lock", "0", "Hotkeys.cfg"));
            Assert.Equal("x", ini.getKeyValue("FUN", "Other", "0", "Hotkeys.cfg"));
            Assert.Equal("1", ini.getKeyValue2("INIT", "Support", "0", Path.Combine(folder, "Hotkeys.cfg")));
            // Sections keep the order in which they were first written, keys keep their first
            // position, and lines are written as key=value with no spaces or blank lines.
            Assert.Equal(new[] { "[FUN]", "Lock=1", "Other=x", "[INIT]", "Support=1" }, File.ReadAllLines(Path.Combine(folder, "Hotkeys.cfg")));
        }

        [Fact]
        public void Missing_ini_files_sections_and_keys_give_the_default()
        {
            var ini = new IniProcessor { SettingPath = folder + Path.DirectorySeparatorChar };
            Assert.Equal("0", ini.getKeyValue("DPI", "Key", "0", "Setting.cfg"));
            // After this write the file exists with a DPI section, so the next two reads exercise
            // a missing section and a missing key, not a missing file.
            ini.setKeyValue("DPI", "Key", "F1", "Setting.cfg");
            Assert.Equal("0", ini.getKeyValue("Macro", "Key", "0", "Setting.cfg"));
            Assert.Equal("0", ini.getKeyValue("DPI", "Other", "0", "Setting.cfg"));
            Assert.Equal("0", ini.getKeyValue2("OCGenie", "Name", "0", Path.Combine(folder, "Missing.cfg")));
        }

        [Fact]
        public void Files_are_written_and_read_as_lines_and_a_missing_file_reads_empty()
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Setting.cfg");
            // A missing file gives a false return and still an empty list rather than null.
            Assert.False(FileIO.ReadFile(path, out List<string> missing));
            Assert.Empty(missing);

            // The lines are written and read back exactly as given, with no conversion.
            FileIO.WriteFile(path, new List<string> { "SEs7RjE=", "T0s7RjI7L3RtcC9h" });
            Assert.True(FileIO.ReadFile(path, out List<string> lines));
            Assert.Equal(new[] { "SEs7RjE=", "T0s7RjI7L3RtcC9h" }, lines);
        }

        [Fact]
        public void Registry_values_are_read_and_missing_ones_are_empty()
        {
            string subKey = @"Software\GamingHotkeyTests_" + Guid.NewGuid().ToString("N");
            // A uniquely named key under HKCU holds the value, and the finally block deletes the
            // whole tree.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey + @"\GamingApp"))
                key.SetValue("AppVersion", "5.0.0.06");
            try
            {
                Assert.Equal("5.0.0.06", CRegistry.GetKeyValue(Registry.CurrentUser, subKey + @"\GamingApp\", "AppVersion"));
                // A missing value and a missing key (FastBoot was never created) both give
                // string.Empty rather than null.
                Assert.Equal(string.Empty, CRegistry.GetKeyValue(Registry.CurrentUser, subKey + @"\GamingApp\", "Missing"));
                Assert.Equal(string.Empty, CRegistry.GetKeyValue(Registry.CurrentUser, subKey + @"\FastBoot\", "AppVersion"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(subKey);
            }
        }

        [Fact]
        public void Wmi_gives_at_least_one_value()
        {
            // Depends on the host answering a WMI query for Win32_BaseBoard; the test requires at
            // least one value and no null among them.
            string[] values = PELRAVEL_API.Class_WMI.GetWMIValue("Win32_BaseBoard", "Product");
            Assert.NotEmpty(values);
            Assert.All(values, value => Assert.NotNull(value));
        }
    }
}
