/*
 * Checks that the port I/O driver is open and that a value written to port 0x2E reads back
 * unchanged.
 */
using PortIO;
using Xunit;

namespace GamingSuite.Tests.PortIO
{
    public class InpoutTests
    {
        [Fact]
        public void Driver_is_open_and_a_written_port_reads_back()
        {
            Assert.True(Inpout.IsInpOutDriverAvailable());
            Assert.True(Inpout.Write(0x2E, 0x55));
            Assert.True(Inpout.Read(0x2E, out short data));
            Assert.Equal(0x55, data);
        }
    }
}
