/*
 * Checks that enabling the extreme predefined fan mode reaches a running fan controller window,
 * using the FanController helper from the LED bar tests and reading the result from its Mode.
 */
using System.Threading;
using DragonFanController;
using DragonFanController.Fan;
using GamingSuite.Tests.LEDBarController;
using Xunit;

namespace GamingSuite.Tests.DragonFanController
{
    public class ControllerWindowTests
    {
        [Fact]
        public void The_fan_controller_window_receives_the_new_mode()
        {
            using (var controller = new LEDBarJobTests.FanController(50))
            {
                DragonFanConfig.SetInitialRegistry();
                Assert.True(FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_EXTREME));

                // The mode arrives asynchronously, so the test polls up to 200 times at 50 ms
                // (about 10 seconds) and stops as soon as Mode reads '1'.
                for (int i = 0; i < 200 && controller.Mode != '1'; i++)
                {
                    Thread.Sleep(50);
                }
                Assert.Equal('1', controller.Mode);
            }
        }
    }
}
