/*
 * Checks Class_Registry against the registry directly. Values written with an empty subkey land
 * under the GamingAPP key, which the test opens itself to confirm. The external methods take paths
 * outside that key and are walked level by level the way the video driver search does. Each test
 * removes what it wrote in a finally block.
 */
extern alias GamingAPP;
using System;
using GamingAPP::Gaming_APP;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    public class RegistryTests
    {
        /// <summary>
        /// On a 64-bit system the test opens the Wow6432Node path in HKLM, where it expects the
        /// class's values to be found.
        /// </summary>
        private static readonly string ProjectKey = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\PELRAVEL\" : @"SOFTWARE\PELRAVEL\") + "GamingAPP";

        [Fact]
        public void Settings_land_under_the_GamingAPP_key_the_launcher_reads()
        {
            var registry = new Class_Registry();
            Assert.True(registry.SetKeyValue("", "GamingSuiteTestUser", "4242", RegistryValueKind.String));
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProjectKey + "\\"))
                    Assert.Equal("4242", key.GetValue("GamingSuiteTestUser"));
                Assert.Equal("4242", registry.GetKeyValue("", "GamingSuiteTestUser"));
            }
            finally
            {
                // After deletion a missing value reads "", and a missing subkey also reads ""
                // rather than null.
                Assert.True(registry.DeleteKeyValue("", "GamingSuiteTestUser"));
            }
            Assert.Equal("", registry.GetKeyValue("", "GamingSuiteTestUser"));
            Assert.Equal("", registry.GetKeyValue("Missing", "GamingSuiteTestUser"));
        }

        [Fact]
        public void External_keys_are_walked_as_the_video_driver_search_does()
        {
            var registry = new Class_Registry();
            string video = @"SOFTWARE\PELRAVEL\GamingSuiteTest\Video";
            // Writing the value creates both {a1} and 0000 beneath the test key, as the two name
            // listings that follow show.
            Assert.True(registry.SetExternalKeyValue(video + @"\{a1}\0000", "MatchingDeviceId", "pci\\ven_10de&dev_1b80", RegistryValueKind.String));
            try
            {
                Assert.Equal(new[] { "{a1}" }, registry.GetExternalKeyNames(video));
                Assert.Equal(new[] { "0000" }, registry.GetExternalKeyNames(video + @"\{a1}"));
                Assert.Equal(new[] { "MatchingDeviceId" }, registry.GetExternalKeyValueNames(video + @"\{a1}\0000"));
                Assert.Equal("pci\\ven_10de&dev_1b80", registry.GetExternalKeyValue(video + @"\{a1}\0000", "MatchingDeviceId"));
                // A missing key gives null from GetExternalKeyNames, unlike GetExternalKeyValue,
                // which gives "".
                Assert.Null(registry.GetExternalKeyNames(video + @"\Missing"));
            }
            finally
            {
                // Deleting GamingSuiteTest under its parent removes the whole test tree, so the
                // value afterwards reads "".
                Assert.True(registry.DeleteExternalSubKeyValue(@"SOFTWARE\PELRAVEL", "GamingSuiteTest"));
            }
            Assert.Equal("", registry.GetExternalKeyValue(video + @"\{a1}\0000", "MatchingDeviceId"));
        }
    }
}
