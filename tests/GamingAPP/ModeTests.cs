/*
 * Checks how the board and graphics card helpers record modes in the App and in the registry, and
 * how a board's Support.cfg record sets its support flags. The mode tests write to the real
 * GamingAPP registry values, so each one saves the value first and writes it back in a finally
 * block. App.bMBSupportOSD is static and outlives the App instance a test builds.
 */
extern alias GamingAPP;
using System.Collections.Generic;
using GamingAPP::Gaming_APP;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    /// <summary>
    /// The board and graphics card fronts as App holds them, without the vendor libraries: mode
    /// switching and the board's Support.cfg record.
    /// </summary>
    public class ModeTests
    {
        private static App NewApp()
        {
            // Each helper writes its mode through app.Registry, so the App needs a Class_Registry
            // before a helper is built.
            return new App() { Registry = new Class_Registry() };
        }

        [Fact]
        public void Graphics_modes_are_kept_in_the_app_and_the_registry()
        {
            App app = NewApp();
            var vga = new Class_Fun_VGA(app);
            // GetKeyValue with "" reads the value directly under the GamingAPP key.
            string saved = app.Registry.GetKeyValue("", "VGA_Mode");
            try
            {
                vga.Set_Silent_Mode();
                Assert.Equal("Silent", app.VGA_Mode);
                Assert.Equal("Silent", app.Registry.GetKeyValue("", "VGA_Mode"));
                vga.Set_OC_Mode(true);
                Assert.Equal("OC", app.VGA_Mode);
                Assert.Equal("OC", app.Registry.GetKeyValue("", "VGA_Mode"));
            }
            finally
            {
                app.Registry.SetKeyValue("", "VGA_Mode", saved, Microsoft.Win32.RegistryValueKind.String);
            }
        }

        [Fact]
        public void A_listed_board_takes_its_OC_VR_and_OSD_support_from_its_record()
        {
            App app = NewApp();
            var mb = new Class_Fun_MB(app);
            mb.MB_Info.Product = "X570 TEST";

            // Records are "|"-separated and matched on the first field regardless of case: "x570
            // test" matches the product "X570 TEST" and, once matched, sets OC support, a CPU
            // ratio of 45 and the VR and OSD flags; a list with no match returns false.
            Assert.False(mb.Compare_Support_MB(new List<string> { "B450 OTHER|1|40|1" }));
            Assert.True(mb.Compare_Support_MB(new List<string> { "B450 OTHER|1|40|1", "x570 test|1|45|1" }));
            Assert.True(app.bOC_Support);
            Assert.Equal(45, mb.VR_CPU_Ratio);
            Assert.True(mb.VR_MB_Support);
            Assert.True(App.bMBSupportOSD);

            // A record holding only the name still matches, but every support flag is then
            // cleared.
            Assert.True(mb.Compare_Support_MB(new List<string> { "X570 TEST" }));
            Assert.False(app.bOC_Support);
            Assert.False(mb.VR_MB_Support);
            Assert.False(App.bMBSupportOSD);
        }

        [Fact]
        public void Board_modes_are_kept_in_the_app_and_the_registry()
        {
            App app = NewApp();
            var mb = new Class_Fun_MB(app);
            string saved = app.Registry.GetKeyValue("", "MB_Mode");
            try
            {
                mb.Set_OC_Mode(true);
                Assert.Equal("OC", app.MB_Mode);
                Assert.Equal("OC", app.Registry.GetKeyValue("", "MB_Mode"));
                mb.Set_Silent_Mode();
                Assert.Equal("Silent", app.MB_Mode);
                Assert.Equal("Silent", app.Registry.GetKeyValue("", "MB_Mode"));
            }
            finally
            {
                // Restores the saved MB_Mode so the test leaves the registry as it found it.
                app.Registry.SetKeyValue("", "MB_Mode", saved, Microsoft.Win32.RegistryValueKind.String);
            }
        }
    }
}
