/*
 * Exercises the fan settings kept in the registry: first-run setup of the per-user fan key, saving
 * and reading back fan modes, model and CPU support checks driven by a machine-wide key, and the
 * overclock button read through port I/O. The tests write real registry keys and do not restore
 * them, so each test sets up the state it depends on itself. SetStoredMode writes raw Mode text,
 * so ReadSetting's parsing can be checked against values other than the ones FanControl writes.
 */
using DragonFanController;
using DragonFanController.Fan;
using DragonFanController.Utility;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.DragonFanController
{
    public class FanControlTests
    {
        private const string FanKey = @"Software\DragonFan";

        private static void SetStoredMode(string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FanKey))
            {
                key.SetValue("Mode", value);
            }
        }

        [Fact]
        public void First_run_creates_the_key_and_marks_it_initialized()
        {
            // Passing false makes the delete a no-op when the key is absent, which gives a
            // first-run state either way.
            Registry.CurrentUser.DeleteSubKeyTree(FanKey, false);
            Assert.True(DragonFanConfig.SetInitialRegistry());
            Assert.Equal("1", RegistryUtil.GetKeyValue(FanKey, "Initialized"));
            // Once the key exists, a second creation attempt reports false.
            Assert.False(RegistryUtil.CreatRegistryKey(FanKey));
        }

        [Fact]
        public void Predefined_and_default_modes_are_saved_and_read_back()
        {
            DragonFanConfig.SetInitialRegistry();
            Assert.True(FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_SILENT));
            Assert.Equal(FanEnum.FanMode.MODE_SILENT, FanControl.Mode);
            Assert.Equal(FanEnum.FanMode.MODE_SILENT, FanControl.ReadSetting());

            // The default mode is stored, but FanControl.Mode keeps the silent mode, so the
            // in-memory mode and the stored setting differ afterwards.
            Assert.True(FanControl.EnableDefaultMode());
            Assert.Equal(FanEnum.FanMode.MODE_DEFAULT, FanControl.ReadSetting());
            Assert.Equal(FanEnum.FanMode.MODE_SILENT, FanControl.Mode);
        }

        [Fact]
        public void A_missing_or_unreadable_stored_mode_falls_back_to_gaming()
        {
            // Text that is not a number falls back to gaming, while a number outside the named
            // modes, such as 17, is returned as it is cast; a missing key also gives gaming.
            SetStoredMode("turbo");
            Assert.Equal(FanEnum.FanMode.MODE_GAMING, FanControl.ReadSetting());

            SetStoredMode("17");
            Assert.Equal((FanEnum.FanMode)17, FanControl.ReadSetting());

            Registry.CurrentUser.DeleteSubKeyTree(FanKey, false);
            Assert.Equal(FanEnum.FanMode.MODE_GAMING, FanControl.ReadSetting());
        }

        [Fact]
        public void Model_and_cpu_support_follow_the_registry()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\PELRAVEL\WMIHookBtnFn"))
            {
                key.SetValue("ModelName", "B106");
                key.SetValue("CpuName", "i7k");
                // With ModelName "B106" and any CpuName present, both support checks pass.
                Assert.True(CheckSupport.isSupportModel());
                Assert.True(CheckSupport.isSupportCPUOC());
                Assert.True(DragonFanConfig.CheckHaveOCButtonModel(RegistryUtil.GetModelName()));

                // The lower-case "b106" fails the model check, though TryGetModelName still
                // returns it unchanged, so the model match is case-sensitive.
                key.SetValue("ModelName", "b106");
                key.DeleteValue("CpuName");
                Assert.False(CheckSupport.isSupportModel());
                Assert.False(CheckSupport.isSupportCPUOC());
                Assert.True(RegistryUtil.TryGetModelName(out string model));
                Assert.Equal("b106", model);

                key.DeleteValue("ModelName");
                // With no ModelName, TryGetModelName returns false and sets its output to "".
                Assert.False(RegistryUtil.TryGetModelName(out model));
                Assert.Equal("", model);
            }
        }

        [Fact]
        public void OC_button_state_is_read_from_the_super_io_through_PortIO()
        {
            // The button check reports false here, and the PortIO reads after it return 0xE0 on
            // the index port 0x4E and 0x04 on the data port 0x4F.
            Assert.False(DragonFanConfig.CheckOCButtonState());
            Assert.True(global::PortIO.Inpout.Read(0x4E, out short index));
            Assert.Equal(0xE0, index);
            Assert.True(global::PortIO.Inpout.Read(0x4F, out short data));
            Assert.Equal(0x04, data);
        }
    }
}
