/*
 * Tests the DragonFan settings against the current user's registry and the preset curve file.
 * EnableCustomMode must send the custom mode to a test fan controller, and InitSetting must bring
 * the stored curve back. An unparsable stored mode must read as silent, KeepSetting 0 must leave
 * the in-memory values alone, and LoadData must pair each mode's sysTmp with sysFan. The tests
 * share FanControl's static state and one registry key, so each test first deletes the key.
 */
using System.IO;
using System.Linq;
using System.Threading;
using GamingCenter;
using GamingCenter.CtrlDragonFan;
using GamingCenter.CtrlDragonFan.Fan;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class DragonFanTests
    {
        private const string FanKey = @"Software\DragonFan";

        [Fact]
        public void The_custom_curve_is_stored_for_the_user_and_its_mode_sent_to_the_fan_controller()
        {
            // The false argument makes a missing key no error, so the test starts from defaults
            // either way.
            Registry.CurrentUser.DeleteSubKeyTree(FanKey, false);
            Assert.True(DragonFanConfig.SetInitialRegistry());
            Assert.True(DragonFanConfig.IsInitializedByCurrentUser());

            using (var controller = new LEDBarController.LEDBarJobTests.FanController(50))
            {
                FanControl.CurPointATemp = 60;
                FanControl.CurPointAFanSpeed = 50;
                FanControl.CurPointBTemp = 90;
                FanControl.CurPointBFanSpeed = 100;
                Assert.True(FanControl.EnableCustomMode());
                // The controller may see the mode after EnableCustomMode returns, so this polls up
                // to 100 times at 50 ms, about 5 seconds.
                for (int i = 0; i < 100 && controller.Mode != (int)FanEnum.FanMode.MODE_CUSTOM; i++)
                {
                    Thread.Sleep(50);
                }
                Assert.Equal((int)FanEnum.FanMode.MODE_CUSTOM, controller.Mode);
            }

            // The in-memory values are changed first, so the asserts below pass only if
            // InitSetting restores the stored curve: custom mode, point A at 60 and 50, and point
            // B at 90 and 100.
            FanControl.Mode = FanEnum.FanMode.MODE_SILENT;
            FanControl.CurPointATemp = 50;
            FanControl.CurPointBFanSpeed = 40;
            FanControl.InitSetting();
            Assert.Equal(FanEnum.FanMode.MODE_CUSTOM, FanControl.Mode);
            Assert.Equal(60, FanControl.CurPointATemp);
            Assert.Equal(50, FanControl.CurPointAFanSpeed);
            Assert.Equal(90, FanControl.CurPointBTemp);
            Assert.Equal(100, FanControl.CurPointBFanSpeed);
        }

        [Fact]
        public void A_bad_stored_mode_reads_as_silent_and_keep_setting_off_skips_the_restore()
        {
            Registry.CurrentUser.DeleteSubKeyTree(FanKey, false);
            DragonFanConfig.SetInitialRegistry();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FanKey))
            {
                key.SetValue("Mode", "fast");
                // "fast" is not a mode number, and ReadSetting falls back to silent.
                Assert.Equal(FanEnum.FanMode.MODE_SILENT, FanControl.ReadSetting());

                key.SetValue("Mode", (int)FanEnum.FanMode.MODE_GAMING);
                key.SetValue("KeepSetting", 0);
                // With KeepSetting 0, neither the stored gaming mode nor this unparsable
                // temperature may replace the values set below.
                key.SetValue("FirstTemperature", "hot");
            }

            FanControl.Mode = FanEnum.FanMode.MODE_STANDARD;
            FanControl.CurPointATemp = 70;
            FanControl.InitSetting();
            Assert.Equal(FanEnum.FanMode.MODE_STANDARD, FanControl.Mode);
            Assert.Equal(70, FanControl.CurPointATemp);
        }

        [Fact]
        public void Each_preset_curve_pairs_the_system_temperatures_with_the_system_fan_speeds()
        {
            // The program's "\" path is a plain file name on Linux, which XmlDocument.Load reads
            // as a "/" path: the file is written under both.
            string path = AppSetting.SettingFolder + "\\FanCurve.xml";
            string slashPath = path.Replace('\\', '/');
            // Three modes share the same numbers, and Silent is left out. The temperatures 40 and
            // 80 are neither 0 nor 100, so GetFanCurveData keeps them unchanged.
            string xml = "<Fan>" + string.Concat(new[] { "Extreme", "Gaming", "Standard" }.Select(mode =>
                "<" + mode + "><cpuTmp><t>40</t><t>80</t></cpuTmp><sysTmp><t>40</t><t>80</t></sysTmp>" +
                "<cpuFan><f>51</f><f>204</f></cpuFan><sysFan><f>102</f><f>153</f></sysFan></" + mode + ">")) + "</Fan>";
            Directory.CreateDirectory(Path.GetDirectoryName(slashPath));
            File.WriteAllText(path, xml);
            File.WriteAllText(slashPath, xml);
            try
            {
                Assert.True(FanCurveData.LoadData());
                // CPU fan values 51 and 204 scale by /255*100 to 20 and 80.
                Assert.Equal(new[] { 20.0, 80.0 }, FanControl.GamingCPUData.Select(point => point.Y));
                foreach (var curve in new[] { FanControl.ExtremeSystemData, FanControl.GamingSystemData, FanControl.StandardSystemData })
                {
                    // System fan values 102 and 153 give 40 and 60, which differ from the CPU
                    // curve, so a curve built from cpuFan would fail here.
                    Assert.Equal(new[] { 40.0, 60.0 }, curve.Select(point => point.Y));
                }
            }
            finally
            {
                File.Delete(path);
                File.Delete(slashPath);
            }
        }
    }
}
