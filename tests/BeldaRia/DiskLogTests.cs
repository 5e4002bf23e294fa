using BeldaRia;
using Xunit;

namespace GamingSuite.Tests.BeldaRia
{
    // The disk log (MainWindow.log_record) looks SMART records up by a byte id without checking
    // the key; only HDD and Smart are reachable without the WPF window.
    public class DiskLogTests
    {
        [Fact]
        public void A_disk_holds_a_record_for_every_byte_id_without_data_and_ok()
        {
            HDD disk = new HDD();

            Assert.Equal(256, disk.Attributes.Count);
            for (int id = 0; id <= byte.MaxValue; id++)
            {
                Smart attr = disk.Attributes[(byte)id];
                Assert.Equal(id.ToString(), attr.Attribute);
                Assert.False(attr.HasData);
                Assert.True(attr.IsOK);
            }
            Assert.True(disk.IsOK);
        }
    }
}
