/*
 * Runs the LEDBarController program through LEDBarProgram and checks the lines it writes
 * (EnableSWControl, SetS3Mode, SetColor). Those lines show how it reacts to settings under
 * Software\LEDBar, commands sent as window messages, console session changes and power events.
 * Each test starts a fresh program in a using block, and Dispose closes it, so only one instance
 * runs at a time. Speaker adds an active audio output device with a chosen peak, and FanController
 * runs a FanControllerForm that supplies the CPU temperature; both are removed on dispose. WaitFor
 * polls for a run of lines, and StaysQuiet checks that nothing new is written within a time
 * window.
 */
using System.Threading;
using System.Windows.Forms;
using CoreAudioApi;
using LEDBarLibrary;
using Microsoft.Win32;
using SilentFanController;
using Xunit;
using static GamingSuite.Tests.LEDBarController.LEDBarProgram;

namespace GamingSuite.Tests.LEDBarController
{
    public class LEDBarJobTests
    {
        /// <summary>
        /// These are the wParam codes that Windows sends with WM_WTSSESSION_CHANGE when the console
        /// session connects or disconnects.
        /// </summary>
        private const int WTS_CONSOLE_CONNECT = 1;
        private const int WTS_CONSOLE_DISCONNECT = 2;

        [Fact]
        public void Start_stays_hidden_turns_on_software_control_then_restores_s3_and_the_saved_mode()
        {
            using (LEDBarProgram program = new LEDBarProgram(key =>
            {
                // S3Mode 1 is expected to come out as SetS3Mode(True), and the saved BREATH mode
                // as red rising by 9 per step.
                key.SetValue("S3Mode", 1);
                key.SetValue("Mode", (int)LEDBarMsg.Mode.BREATH);
            }))
            {
                WaitFor(0, "EnableSWControl", "SetS3Mode(True)", "SetColor(9, 0, 0)", "SetColor(18, 0, 0)");
                // Software control is switched on before anything else is written.
                Assert.Equal("EnableSWControl", Written[0]);
                Assert.False(program.Visible);
            }
        }

        [Fact]
        public void A_disabled_bar_starts_off()
        {
            using (new LEDBarProgram(key => key.SetValue("Enable", 0)))
            {
                // Enable 0 gives exactly three lines, the last one darkening the bar, and no
                // effect timer writes afterwards.
                Assert.Equal(new[] { "EnableSWControl", "SetS3Mode(False)", "SetColor(0, 0, 0)" }, Written);
                Assert.True(StaysQuiet(300));
            }
        }

        [Fact]
        public void Static_colour_is_the_selected_one_else_the_default()
        {
            using (new LEDBarProgram(key => key.SetValue("Mode", (int)LEDBarMsg.Mode.BREATH)))
            {
                int from = Written.Count;
                // The raw int goes out without storing a mode, and no SelectedColor exists yet, so
                // the default red 255,0,0 is expected.
                Send((int)LEDBarMsg.Mode.STATIC);
                WaitFor(from, "SetColor(255, 0, 0)");
                // Static writes once and then stays quiet, unlike the timed effects.
                Assert.True(StaysQuiet(300));

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LEDBar"))
                {
                    // 0x102030 splits into the bytes 0x10, 0x20 and 0x30, which the program is
                    // expected to send as 16, 32, 48.
                    key.SetValue("SelectedColor", 0x102030);
                }
                from = Written.Count;
                // Default goes through Send(Mode), which stores and converts it, and it picks up
                // the colour just selected.
                Send(LEDBarMsg.Mode.Default);
                WaitFor(from, "SetColor(16, 32, 48)");
            }
        }

        [Fact]
        public void Audio_colours_the_bar_by_peak_level_and_goes_dark_in_silence()
        {
            using (Speaker speaker = new Speaker(0.5f))
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeAudio);
                // A peak of 0.5 is expected to select column 128 of the led__1 colormap.
                WaitFor(from, ColorAt("led__1", 128));

                from = Written.Count;
                speaker.Peak = 0f;
                // Silence darkens the bar once, and after that nothing more is written while the
                // peak stays at 0.
                WaitFor(from, "SetColor(0, 0, 0)");
                Assert.True(StaysQuiet(500));
            }
        }

        [Fact]
        public void Breath_raises_red_step_by_step()
        {
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeBreath);
                // Each breath step adds 9 to red: 9, 18, 27.
                WaitFor(from, "SetColor(9, 0, 0)", "SetColor(18, 0, 0)", "SetColor(27, 0, 0)");
            }
        }

        [Fact]
        public void Gradient_sweeps_the_gradient_colormap()
        {
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.GradientChange);
                // Successive gradient steps take successive columns, 1, 2 and 3, of the
                // gradientColor colormap.
                WaitFor(from, ColorAt("gradientColor", 1), ColorAt("gradientColor", 2), ColorAt("gradientColor", 3));
            }
        }

        /// <summary>
        /// A temperature left by an earlier reading: CPU mode ends the program when the value is
        /// missing at its first reading.
        /// </summary>
        internal static void SetStoredTemperature(int temperature)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\DragonFan"))
            {
                key.SetValue("CPUTemperature", temperature.ToString());
            }
        }

        [Fact]
        public void Cpu_mode_stays_dark_until_the_fan_controller_answers_then_shows_the_temperature()
        {
            // A stored value keeps CPU mode running past its first reading, and the two black
            // colours expected at 608 show the bar staying dark until the controller writes 65.
            SetStoredTemperature(0);
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.CPUTEMP);
                WaitFor(from, "SetColor(0, 0, 0)", "SetColor(0, 0, 0)");

                using (FanController controller = new FanController(65))
                {
                    // A temperature of 65 maps to column 65 of the gree colormap.
                    WaitFor(from, ColorAt("gree", 65));
                    Assert.True(controller.Reading);

                    // A reading gone missing by the next tick, 5 s on, is skipped.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\DragonFan", true))
                    {
                        key.DeleteValue("CPUTemperature");
                    }
                    Thread.Sleep(5500);
                    Send(LEDBarMsg.Mode.STATIC);
                    // Leaving CPU mode should stop the controller's Reading; this polls up to 100
                    // times at 50 ms, about 5 s, for that to happen.
                    for (int i = 0; i < 100 && controller.Reading; i++)
                    {
                        Thread.Sleep(50);
                    }
                    Assert.False(controller.Reading);
                }
            }
        }

        [Fact]
        public void S3_lighting_is_switched_on_and_off()
        {
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                // Both ModeExt values are sent raw and are expected to produce SetS3Mode(True) and
                // then SetS3Mode(False).
                Send((int)LEDBarMsg.ModeExt.S3SoftOff);
                Send((int)LEDBarMsg.ModeExt.S3Driver);
                WaitFor(from, "SetS3Mode(True)", "SetS3Mode(False)");
            }
        }

        [Fact]
        public void Turning_off_stops_the_effect_and_darkens_the_bar()
        {
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeBreath);
                WaitFor(from, "SetColor(9, 0, 0)");
                // After S0Close and a 300 ms grace period, nothing more is written, and the last
                // line written was black.
                Send((int)LEDBarMsg.ModeExt.S0Close);
                Thread.Sleep(300);
                Assert.True(StaysQuiet(400));
                Assert.Equal("SetColor(0, 0, 0)", Written[Written.Count - 1]);
            }
        }

        [Fact]
        public void Console_disconnect_stops_the_effect_and_reconnect_restores_it()
        {
            using (new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeBreath);
                WaitFor(from, "SetColor(9, 0, 0)");

                // The session change goes through MsgSender like the commands do, so it reaches
                // the same window.
                Post(WtsAPI.WM_WTSSESSION_CHANGE, WTS_CONSOLE_DISCONNECT);
                Thread.Sleep(300);
                Assert.True(StaysQuiet(400));

                from = Written.Count;
                Post(WtsAPI.WM_WTSSESSION_CHANGE, WTS_CONSOLE_CONNECT);
                // On reconnect the breath effect starts again from its first step, 9 then 18.
                WaitFor(from, "SetColor(9, 0, 0)", "SetColor(18, 0, 0)");
            }
        }

        [Fact]
        public void Suspend_stops_the_effect_and_resume_turns_on_software_control_and_restores_it()
        {
            using (LEDBarProgram program = new LEDBarProgram())
            {
                int from = Written.Count;
                Send(LEDBarMsg.Mode.ChangeBreath);
                WaitFor(from, "SetColor(9, 0, 0)");

                // Power calls the form's private handler directly on the form's thread.
                program.Power(PowerModes.Suspend);
                Assert.True(StaysQuiet(400));

                from = Written.Count;
                program.Power(PowerModes.Resume);
                // Resume switches software control back on before the effect restarts.
                WaitFor(from, "EnableSWControl", "SetColor(9, 0, 0)");
            }
        }

        [Fact]
        public void Resume_while_the_console_is_disconnected_stays_dark()
        {
            using (LEDBarProgram program = new LEDBarProgram())
            {
                Post(WtsAPI.WM_WTSSESSION_CHANGE, WTS_CONSOLE_DISCONNECT);
                Thread.Sleep(300);
                // A disconnected console outweighs resume, so nothing is written.
                program.Power(PowerModes.Resume);
                Assert.True(StaysQuiet(400));
            }
        }

        [Fact]
        public void Closing_the_window_ends_the_program_and_its_effects()
        {
            LEDBarProgram program = new LEDBarProgram();
            int from = Written.Count;
            Send(LEDBarMsg.Mode.ChangeBreath);
            WaitFor(from, "SetColor(9, 0, 0)");

            // Close posts WM_CLOSE and is true once the program's thread ends within 10 s.
            Assert.True(program.Close());
            Assert.True(StaysQuiet(400));

            // The single-instance mutex was released: the program starts again.
            using (new LEDBarProgram())
            {
                // LEDBarProgram clears Written before each start, so EnableSWControl in first
                // place shows that a new instance started.
                Assert.Equal("EnableSWControl", Written[0]);
            }
        }

        /// <summary>
        /// An active output device of the audio stand-in, at a peak level, until disposed.
        /// </summary>
        internal sealed class Speaker : System.IDisposable
        {
            /// <summary>
            /// Render flow and active state make the device an active output device; only its
            /// master peak is ever set.
            /// </summary>
            private readonly MMDevice device = new MMDevice(EDataFlow.eRender, EDeviceState.DEVICE_STATE_ACTIVE);

            public Speaker(float peak)
            {
                Peak = peak;
                MMDeviceEnumerator.Devices.Add(device);
            }

            public float Peak
            {
                // The property is write-only; setting it during a test changes the level the
                // program reads on its next sample.
                set { device.AudioMeterInformation.MasterPeakValue = value; }
            }

            public void Dispose()
            {
                // Removing the device from the shared static list keeps later tests from finding
                // it.
                MMDeviceEnumerator.Devices.Remove(device);
            }
        }

        /// <summary>
        /// The fan controller stand-in, running on its own UI thread, writing the given temperature
        /// while asked.
        /// </summary>
        internal sealed class FanController : System.IDisposable
        {
            private readonly FanControllerForm form;
            private readonly Thread ui;

            public FanController(int temperature)
            {
                ManualResetEventSlim created = new ManualResetEventSlim();
                FanControllerForm made = null;
                // The form is created on the new thread, so its window belongs to that thread's
                // message loop; the event hands the form back to the constructor.
                ui = new Thread(() =>
                {
                    made = new FanControllerForm(0, temperature);
                    created.Set();
                    Application.Run(made);
                });
                // A background thread cannot keep the test process alive if the loop never ends.
                ui.IsBackground = true;
                // A WinForms message loop needs a single-threaded apartment.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                created.Wait(10000);
                form = made;
                // Returns once its message loop runs.
                form.Invoke(new MethodInvoker(() => { }));
            }

            public int Mode
            {
                get { return form.Mode; }
            }

            public bool Reading
            {
                get { return form.Reading; }
            }

            public void Dispose()
            {
                // Close must run on the form's own thread; closing the form ends Application.Run
                // and with it the thread, which Join waits up to 10 s for.
                form.Invoke(new MethodInvoker(form.Close));
                ui.Join(10000);
            }
        }
    }
}
