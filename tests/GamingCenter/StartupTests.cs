/*
 * Checks that the ModelName value under the HKLM WMIHookBtnFn key is what
 * AppSetting.GetCurrentModeName stores in CurrentModeName. It also checks that the device setting,
 * VGA and fan support checks decide from that name. Each change to the registry is followed by a
 * GetCurrentModeName call, so that CurrentModeName reflects it. The VGA page check also depends on
 * whether GamingAPP.exe exists in the application folder.
 */
using System.IO;
using GamingCenter;
using Microsoft.Win32;
using Xunit;
using DeviceSettingSupport = GamingCenter.CtrlDeviceSetting.Resource.Helper.Utility;
using DragonFanSupport = GamingCenter.CtrlDragonFan.Resource.Helper.CheckSupport;
using VGASupport = GamingCenter.CtrlVGA_OC.Helper.CheckSupport;

namespace GamingSuite.Tests.GamingCenter
{
    public class StartupTests
    {
        private const string ModelKey = @"Software\PELRAVEL\WMIHookBtnFn";

        private static void SetModelName(string model)
        {
            // CreateSubKey opens the key if it exists and creates it otherwise; writing under
            // LocalMachine needs rights to that hive.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ModelKey))
            {
                if (model == null)
                {
                    // With false as the second argument, deleting a value that is already absent
                    // does not throw.
                    key.DeleteValue("ModelName", false);
                }
                else
                {
                    key.SetValue("ModelName", model);
                }
            }
        }

        [Fact]
        public void The_model_name_read_at_start_decides_which_pages_are_offered()
        {
            string gamingApp = AppSetting.APPFolder + "\\GamingApp\\GamingAPP.exe";
            Directory.CreateDirectory(Path.GetDirectoryName(gamingApp));
            // The run starts with no GamingAPP.exe, so the first IsShowGamingAPP call sees it
            // missing.
            File.Delete(gamingApp);
            try
            {
                SetModelName("B905");
                AppSetting.GetCurrentModeName();
                Assert.Equal("B905", AppSetting.CurrentModeName);
                Assert.True(DeviceSettingSupport.CheckNotSupport(AppSetting.CurrentModeName));
                Assert.False(VGASupport.IsShowGamingAPP(AppSetting.CurrentModeName));

                // An empty file is enough: with the same model name, the answer turns from false
                // to true on the file's presence alone.
                File.WriteAllText(gamingApp, "");
                Assert.True(VGASupport.IsShowGamingAPP(AppSetting.CurrentModeName));
                Assert.True(VGASupport.CheckAppExist());

                SetModelName("B090");
                AppSetting.GetCurrentModeName();
                Assert.True(DragonFanSupport.IsSuppout(AppSetting.CurrentModeName));
                Assert.False(DeviceSettingSupport.CheckNotSupport(AppSetting.CurrentModeName));
            }
            finally
            {
                File.Delete(gamingApp);
            }
        }

        [Fact]
        public void Without_a_model_name_every_model_gated_page_stays_off()
        {
            SetModelName(null);
            AppSetting.GetCurrentModeName();

            // With the value removed, the name reads as an empty string rather than null, and none
            // of the model checks pass for it.
            Assert.Equal("", AppSetting.CurrentModeName);
            Assert.False(DragonFanSupport.IsSuppout(AppSetting.CurrentModeName));
            Assert.False(VGASupport.IsSuppout(AppSetting.CurrentModeName));
            Assert.False(DeviceSettingSupport.CheckNotSupport(AppSetting.CurrentModeName));
        }
    }
}
