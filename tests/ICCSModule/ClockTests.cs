/*
 * Checks the CPU clock classes Class_9 and Class_11. After ResetAllClocksAfterBoot, the current
 * frequency equals a nonzero default. SetCpuFrequency takes a decimal string and changes the
 * current reading but not the default, and a later reset restores the default. The Class_11 and
 * refusal tests read through another instance, so the set frequency is expected to be shared
 * rather than held per object.
 */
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
            // Resetting first makes the test independent of frequencies left by earlier tests.
            Assert.True(clock.ResetAllClocksAfterBoot());
            uint boot = clock.GetDefaultCpuFrequency();
            Assert.NotEqual(0u, boot);
            Assert.Equal(boot, clock.GetCpuFrequency());

            Assert.True(clock.SetCpuFrequency("102000000"));
            Assert.Equal(102000000u, clock.GetCpuFrequency());
            Assert.Equal(boot, clock.GetDefaultCpuFrequency());

            Assert.True(clock.ResetAllClocksAfterBoot());
            Assert.Equal(boot, clock.GetCpuFrequency());
        }

        [Fact]
        public void Class_11_sets_reads_and_resets_the_cpu_clock()
        {
            var clock = new Class_11();
            Assert.True(clock.ResetAllClocksAfterBoot());
            uint boot = clock.GetDefaultCpuFrequency();
            Assert.NotEqual(0u, boot);

            Assert.True(clock.SetCpuFrequency("103000000"));
            // A new instance reads the value set through clock.
            Assert.Equal(103000000u, new Class_11().GetCpuFrequency());

            Assert.True(clock.ResetAllClocksAfterBoot());
            Assert.Equal(boot, clock.GetCpuFrequency());
        }

        [Fact]
        public void Null_empty_zero_and_unparsable_frequencies_are_refused_and_change_nothing()
        {
            var clock9 = new Class_9();
            var clock11 = new Class_11();
            clock9.ResetAllClocksAfterBoot();
            uint boot = clock9.GetCpuFrequency();
            // Null, empty, zero, a word and a negative number must each be refused by both
            // classes.
            foreach (string value in new[] { null, "", "0", "fast", "-5" })
            {
                Assert.False(clock9.SetCpuFrequency(value));
                Assert.False(clock11.SetCpuFrequency(value));
            }
            // The reading comes through the other class, and it still equals the boot value that
            // clock9 read, so none of the ten refused calls changed the clock.
            Assert.Equal(boot, clock11.GetCpuFrequency());
        }
    }
}
