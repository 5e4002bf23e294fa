/*
 * Exercises the LED bar controller in three ways: a check of how modes and commands map to each
 * other, a round trip of stored settings, and three end-to-end runs. Each end-to-end run starts an
 * LEDBarProgram, sends a mode and watches the Written log. Those runs capture Written.Count before
 * sending, so WaitFor and StaysQuiet look only at output produced after that command. Fakes from
 * LEDBarJobTests (stored temperature, FanController, Speaker) supply the sensor input each run
 * reads.
 */
using System.Threading;
using LEDBarLibrary;
using Microsoft.Win32;
using Xunit;
using static GamingSuite.Tests.LEDBarController.LEDBarProgram;

namespace GamingSuite.Tests.LEDBarController
{
    public class LEDBarRuleTests
    {
        [Fact]
        public void Each_GamingCenter_name_arrives_as_the_command_it_means()
        {
            // 003's static page sends a raw 1 (APPLY_ALL_SETTING) in message 1195 (WM_SET_LEDBAR).
            Assert.Equal(1195, LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC);
            // Default maps to the raw value 1 rather than to a named command, so the result is
            // compared as an int.
            Assert.Equal(1, (int)LEDBarMsg.Convert(LEDBarMsg.Mode.Default));
            Assert.Equal(LEDBarMsg.CmdType.TOBII, LEDBarMsg.Convert(LEDBarMsg.Mode.Static));
            Assert.Equal(LEDBarMsg.CmdType.AUDIO, LEDBarMsg.Convert(LEDBarMsg.Mode.ChangeAudio));
            Assert.Equal(LEDBarMsg.CmdType.BREATH, LEDBarMsg.Convert(LEDBarMsg.Mode.BREATHING));
            Assert.Equal(LEDBarMsg.CmdType.GRADIENTCOLOR, LEDBarMsg.Convert(LEDBarMsg.Mode.GradientChange));
            Assert.Equal(LEDBarMsg.CmdType.TURNOFF_LED, LEDBarMsg.Convert(LEDBarMsg.Mode.Off));
            // The extended modes share integer values with commands, so they are compared as ints
            // instead of going through Convert.
            Assert.Equal((int)LEDBarMsg.CmdType.TURNOFF_LED, (int)LEDBarMsg.ModeExt.S0Close);
            Assert.Equal((int)LEDBarMsg.CmdType.S3MODE_ON, (int)LEDBarMsg.ModeExt.S3SoftOff);
            Assert.Equal((int)LEDBarMsg.CmdType.S3MODE_OFF, (int)LEDBarMsg.ModeExt.S3Driver);

            // 005 turns each lighting command back into the mode 003 stored.
            foreach (LEDBarMsg.Mode mode in new[] { LEDBarMsg.Mode.ChangeAudio, LEDBarMsg.Mode.ChangeBreath, LEDBarMsg.Mode.GradientChange, LEDBarMsg.Mode.CPUTEMP, LEDBarMsg.Mode.Default })
            {
                // Convert is overloaded both ways, and converting each of these modes to a command
                // and back must give the same mode.
                Assert.Equal(mode, LEDBarMsg.Convert(LEDBarMsg.Convert(mode)));
            }
            // marquee does not survive the round trip, because its command converts back to
            // STATIC.
            Assert.Equal(LEDBarMsg.Mode.STATIC, LEDBarMsg.Convert(LEDBarMsg.Convert(LEDBarMsg.Mode.marquee)));
        }

        [Fact]
        public void Settings_stored_by_GamingCenter_read_back_and_default_when_missing()
        {
            // Passing false keeps DeleteSubKeyTree from throwing when the key is already absent,
            // so every getter below reads its default.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\LEDBar", false);
            Assert.Equal((int)LEDBarMsg.Mode.STATIC, LEDBarSetting.GetMode());
            Assert.True(LEDBarSetting.GetLedBarEnable());
            Assert.False(LEDBarSetting.GetS3Mode());
            Assert.Equal(0, LEDBarSetting.GetLedNum());

            LEDBarSetting.SetMode((int)LEDBarMsg.Mode.MUSIC_STREAM);
            LEDBarSetting.SetLedBarEnable(false);
            LEDBarSetting.SetS3Mode(true);
            LEDBarSetting.SetLedNumber("4");
            LEDBarSetting.SetDynamicSettingStatus((int)LEDBarMsg.Mode.WAVE);
            Assert.Equal((int)LEDBarMsg.Mode.MUSIC_STREAM, LEDBarSetting.GetMode());
            // Only SetMode was given MUSIC_STREAM, yet the audio setting state reads it back too.
            Assert.Equal((int)LEDBarMsg.Mode.MUSIC_STREAM, LEDBarSetting.GetAudioSettingState());
            Assert.Equal((int)LEDBarMsg.Mode.WAVE, LEDBarSetting.GetDynamicSettingState());
            Assert.False(LEDBarSetting.GetLedBarEnable());
            Assert.True(LEDBarSetting.GetS3Mode());
            Assert.Equal(4, LEDBarSetting.GetLedNum());

            // The per-LED list: filled with the default colour, then one LED changed and saved.
            LEDBarSetting.SyncLEDNumList();
            // Sync runs before Load. With four LEDs set, the list still comes back with six
            // entries, and the sixth holds the default colour.
            LEDBarSetting.LoadLEDNumList();
            Assert.Equal(6, LEDBarSetting.LEDNumList.Count);
            Assert.Equal("#FFFF0000", LEDBarSetting.LEDNumList["6"]);
            LEDBarSetting.LEDNumList["3"] = "#FF00FF00";
            // Saving and then syncing again must keep the edited entry rather than reset it to the
            // default.
            LEDBarSetting.SaveLEDNumList();
            LEDBarSetting.SyncLEDNumList();
            LEDBarSetting.LoadLEDNumList();
            Assert.Equal("#FF00FF00", LEDBarSetting.LEDNumList["3"]);
        }

        [Fact]
        public void A_temperature_past_the_colormap_shows_its_hottest_column()
        {
            // The stored temperature is 0 while the fan controller reports 150, beyond the
            // colormap's range.
            LEDBarJobTests.SetStoredTemperature(0);
            using (new LEDBarProgram())
            using (new LEDBarJobTests.FanController(150))
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.CPUTEMP);
                // The out-of-range reading is clamped to the last column, 100, of gree.
                WaitFor(from, ColorAt("gree", 100));
            }
        }

        [Fact]
        public void Full_scale_audio_is_past_the_colormap_and_paints_nothing()
        {
            // A peak of 1f lies past the colormap, so after the mode starts nothing may be written
            // for 400 ms.
            using (LEDBarJobTests.Speaker speaker = new LEDBarJobTests.Speaker(1f))
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeAudio);
                Thread.Sleep(200);
                Assert.True(StaysQuiet(400));

                // Dropping the peak just below full scale brings it back into range, and the
                // expected write is column 253 of led__1.
                speaker.Peak = 0.995f;
                WaitFor(from, ColorAt("led__1", 253));
            }
        }

        [Fact]
        public void Audio_without_an_active_output_device_goes_dark_once()
        {
            // No Speaker fake is created here, so the audio mode finds no active output device.
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeAudio);
                WaitFor(from, "SetColor(0, 0, 0)");
                // Going dark happens once: no further writes may follow for 500 ms.
                Assert.True(StaysQuiet(500));
            }
        }
    }
}
