/*
 * Replays the LED page's switch against the LED bar test program, whose stored mode is set to
 * ChangeBreath. Turning the bar off sends S0Close and waits for an all-zero color. Turning it on
 * sends the stored mode and waits for the colors it produces.
 */
using LEDBarLibrary;
using Xunit;
using static GamingSuite.Tests.LEDBarController.LEDBarProgram;

namespace GamingSuite.Tests.GamingCenter
{
    public class LEDPageTests
    {
        [Fact]
        public void The_LED_page_switch_turns_the_bar_off_and_back_to_its_stored_mode()
        {
            using (new LEDBarController.LEDBarProgram(key => key.SetValue("Mode", (int)LEDBarMsg.Mode.ChangeBreath)))
            {
                // What the LED page's LED switch sends (Control/LEDBarControl.xaml.cs, cbEnableLED_Click_1).
                int from = Written.Count;
                // Written.Count is taken before each step, so WaitFor looks only at output written
                // after it.
                LEDBarSetting.SetLedBarEnable(false);
                Assert.True(MsgSender.Send(1195, (int)LEDBarMsg.ModeExt.S0Close));
                WaitFor(from, "SetColor(0, 0, 0)");
                Assert.False(LEDBarSetting.GetLedBarEnable());

                from = Written.Count;
                LEDBarSetting.SetLedBarEnable(true);
                // The stored mode is read back, converted to its message value and sent as the
                // re-enable message.
                Assert.True(MsgSender.Send(1195, (int)LEDBarMsg.Convert((LEDBarMsg.Mode)LEDBarSetting.GetMode())));
                WaitFor(from, "SetColor(9, 0, 0)", "SetColor(18, 0, 0)");
            }
        }
    }
}
