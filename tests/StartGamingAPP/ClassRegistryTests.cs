/*
 * Runs Class_Registry against the live registry. Values under its own key and under an external
 * path are written, read and deleted, and a repeated delete reports false.
 */
using Start_GamingAPP;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.StartGamingAPP
{
    public class ClassRegistryTests
    {
        [Fact]
        public void Values_under_the_GamingAPP_key_are_written_read_and_deleted()
        {
            var registry = new Class_Registry(null);
            Assert.True(registry.SetKeyValue("", "GamingAppWorking", "0", RegistryValueKind.String));
            Assert.Equal("0", registry.GetKeyValue("", "GamingAppWorking"));

            Assert.True(registry.DeleteKeyValue("", "GamingAppWorking"));
            // A deleted value reads back as an empty string, not null.
            Assert.Equal("", registry.GetKeyValue("", "GamingAppWorking"));
            Assert.False(registry.DeleteKeyValue("", "GamingAppWorking"));
        }

        [Fact]
        public void External_keys_are_created_on_write_and_missing_ones_read_empty()
        {
            var registry = new Class_Registry(null);
            string path = @"SOFTWARE\PELRAVEL\GamingSuiteTest";
            // Reading or deleting under a key that does not exist gives an empty string or false
            // instead of throwing.
            Assert.Equal("", registry.GetExternalKeyValue(path + @"\Missing", "Name"));
            Assert.False(registry.DeleteExternalKeyValue(path + @"\Missing", "Name"));

            // The write creates the Sub key when it is absent.
            Assert.True(registry.SetExternalKeyValue(path + @"\Sub", "Name", "value"));
            Assert.Equal("value", registry.GetExternalKeyValue(path + @"\Sub", "Name"));
            Assert.True(registry.DeleteExternalKeyValue(path + @"\Sub", "Name"));

            // Removing Sub deletes the key the write created, and the repeat returns false because
            // it is gone.
            Assert.True(registry.DeleteExternalKeyName(path, "Sub"));
            Assert.False(registry.DeleteExternalKeyName(path, "Sub"));
        }
    }
}
