/*
 * Checks KeyboardCenter.Analysis_InputKey against the shared static DataCenter.List_MyHotkeysList,
 * which the constructor and Dispose both clear so that tests never see each other's records. An
 * Open record bound to a key must start its file when the key arrives under its raw name. That
 * file is a shell script that writes a marker file, and WaitFor polls until the marker appears.
 * Empty records, macro records, records of other types and unbound keys all return false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DalteVel;
using Xunit;

namespace GamingSuite.Tests.GamingHotkey
{
    public class KeyboardCenterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "GamingHotkeyTests_" + Guid.NewGuid().ToString("N"));

        public KeyboardCenterTests()
        {
            Directory.CreateDirectory(folder);
            DataCenter.List_MyHotkeysList.Clear();
        }

        public void Dispose()
        {
            DataCenter.List_MyHotkeysList.Clear();
            Directory.Delete(folder, true);
        }

        private string Script(string marker)
        {
            string path = Path.Combine(folder, "open.sh");
            // The script's only job is to create the marker, so the marker's existence proves the
            // process ran; the single quotes keep spaces in temp paths intact.
            File.WriteAllText(path, "#!/bin/sh\necho opened > '" + marker + "'\n");
            // Process.Start needs the execute bit on a Unix host; WaitForExit makes sure chmod has
            // finished before the script can be started.
            Process.Start("chmod", "+x '" + path + "'").WaitForExit();
            return path;
        }

        private static bool WaitFor(string path)
        {
            // Polls up to 100 times at 100 ms, about 10 s, because the started process runs
            // independently of the call that started it.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(100);
            return File.Exists(path);
        }

        [Fact]
        public void A_bound_open_key_pressed_by_its_raw_name_starts_the_file()
        {
            string marker = Path.Combine(folder, "opened");
            DataCenter.List_MyHotkeysList.Add(new DataCenter.MyHotkeysList { Type = "Open", Hotkey = "NumPad /", FilePath = Script(marker) });

            // The record stores "NumPad /" while the key arrives as "Divide", so a match requires
            // Analysis_InputKey to translate between the two names.
            Assert.True(new KeyboardCenter().Analysis_InputKey("Divide"));
            Assert.True(WaitFor(marker));
        }

        [Fact]
        public void Unbound_keys_macros_and_unknown_records_are_left_alone()
        {
            // A record with no fields set must neither throw nor match.
            DataCenter.List_MyHotkeysList.Add(new DataCenter.MyHotkeysList());
            DataCenter.List_MyHotkeysList.Add(new DataCenter.MyHotkeysList { Type = "Hotkeys", Type_index = 1, Hotkey = "F5", Defkey = "A", DelayTime = "0" });
            DataCenter.List_MyHotkeysList.Add(new DataCenter.MyHotkeysList { Type = "Other", Hotkey = "F2" });

            var center = new KeyboardCenter();
            Assert.False(center.Analysis_InputKey("F5"));
            Assert.False(center.Analysis_InputKey("F2"));
            Assert.False(center.Analysis_InputKey("F3"));
        }
    }
}
