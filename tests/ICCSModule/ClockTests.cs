using ICCS_Module;
using Xunit;

namespace GamingSuite.Tests.ICCSModule
{
    public class ClockTests
    {
        [Fact]
        public void Class_9_sets_reads_and_resets_the_cpu_clock()
        {
            var clock = new Class_9();
            Assert.True(clock.ResetAllClocksAfterBoot());
            uint boot = clock.GetDefaultCpuFrequency();
            Assert.Equal(boot, clock.GetCpuFrequency());

            Assert.True(clock.SetCpuFrequency("102000000"));
            Assert.Equal(102000000u, clock.GetCpuFrequency());
            Assert.Equal(boot, clock.GetDefaultCpuFrequency());

            Assert.True(clock.ResetAllClocksAfterBoot());
            Assert.Equal(boot, clock.GetCpuFrequency());
        }
    }
}
