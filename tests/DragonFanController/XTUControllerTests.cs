/*
 * Walks the overclocking controller from its uninitialized state to a working one. While theOCLib
 * is null, every query answers false or 0. After XTUInit, GetTuningControl must run before the
 * Find...Id lookups, whose ids are then used to tune and read the CPU. Unknown ids are refused by
 * Tune and read 0 from Monitor.
 */
using DragonFanController.XTU;
using Xunit;

namespace GamingSuite.Tests.DragonFanController
{
    public class XTUControllerTests
    {
        [Fact]
        public void Nothing_answers_before_init_and_tuning_works_after()
        {
            XTUController.theOCLib = null;
            Assert.False(XTUController.CheckOverClockingSuppot());
            Assert.False(XTUController.Tune(1, 40));
            Assert.Equal(0, XTUController.GetCPUFrequercy());
            Assert.False(XTUController.GetOCSDKVersion());

            Assert.True(XTUController.XTUInit());
            Assert.True(XTUController.CheckOverClockingSuppot());
            Assert.True(XTUController.GetOCSDKVersion());

            XTUController.GetTuningControl();
            Assert.True(XTUController.FindProcessorCoreRatioId(out uint ratio));
            Assert.True(XTUController.FindTurboBoostShortPowerMaxEnableId(out _));
            Assert.True(XTUController.FindTurboBoostPowerMaxId(out _));
            Assert.True(XTUController.FindProcessorCoreIccMaxId(out _));
            Assert.True(XTUController.FindCoreVoltageOffsetId(out _));
            Assert.True(XTUController.FindTurboBoostShortPowerMaxId(out _));

            // A core ratio of 42 reads back as a frequency of 4200, the ratio times 100.
            Assert.True(XTUController.Tune(ratio, 42));
            Assert.Equal(4200, XTUController.GetCPUFrequercy());
            Assert.False(XTUController.Tune(999, 1));

            // GetMonitorList fills the static monitorList, which the assertion then expects to
            // hold one entry.
            XTUController.GetMonitorList();
            Assert.Single(XTUController.monitorList);
            Assert.Equal(0, XTUController.Monitor(999));
        }
    }
}
