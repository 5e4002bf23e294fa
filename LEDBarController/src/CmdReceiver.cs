/*
 * Routes commands and power or session changes to the LED bar effects, keeping at most one effect
 * running. It owns one audio monitor, breath effect, gradient effect and CPU-temperature monitor.
 * Every mode change first stops all four, then starts the chosen one or, for the static mode,
 * writes a single saved color. Init and ChangeStatus(true) restore the mode from saved settings
 * and Receive applies numeric commands. Init, Receive and ChangeStatus return early when the
 * hardware reports no support.
 */
using System;
using System.Text;
using LEDBarLibrary;

namespace LEDBarController
{
    class CmdReceiver
    {
        AudioMonitor LedAudioMonitor = new AudioMonitor();
        BreathEffect BrEffect = new BreathEffect();
        GradientColorEffect GcEffect = new GradientColorEffect();
        CPUTemp CPUTempMonitor = new CPUTemp();
        /// <summary>
        /// Guards ChangeStatus so a resume and a stop never interleave.
        /// </summary>
        object lockObj = new object();


        public void Init()
        {
            if (!LEDUtil.IsSupport())
            {
                return;
            }
            // Software control is enabled before any S3 or color setting is written, and the 100
            // ms pause separates it from the first write.
            LEDUtil.EnableSWControl();

            System.Threading.Thread.Sleep(100);
            LEDUtil.SetS3Mode(LEDBarSetting.GetS3Mode());
            InitMode();
        }

        public void Receive(int cmdValue)
        {
            if (!LEDUtil.IsSupport())
            {
                return;
            }

            try
            {
                // Any int is cast without a check; values outside the handled cases fall to
                // default and are ignored, and exceptions from conversion or from the effects are
                // swallowed.
                LEDBarMsg.CmdType cmd = (LEDBarMsg.CmdType)cmdValue;
                switch (cmd)
                {
                    case LEDBarMsg.CmdType.TOBII:
                    case LEDBarMsg.CmdType.AUDIO:
                    case LEDBarMsg.CmdType.BREATH:
                    case LEDBarMsg.CmdType.GRADIENTCOLOR:
                    case LEDBarMsg.CmdType.CPUTEMP:
                        // Mode commands are translated to the matching display mode and applied
                        // through SetMode, which stops the current effect first.
                        SetMode(LEDBarMsg.Convert(cmd));
                        break;
                    case LEDBarMsg.CmdType.S3MODE_ON:
                        LEDUtil.SetS3Mode(true);
                        break;
                    case LEDBarMsg.CmdType.S3MODE_OFF:
                        LEDUtil.SetS3Mode(false);
                        break;
                    case LEDBarMsg.CmdType.TURNOFF_LED:
                        TurnOffLED();
                        break;
                    default:
                        break;
                }
            }catch(Exception)
            {

            }
            
        }

        public void Close()
        {
            // Stop runs first so no timer tick samples a colormap after its bitmap is disposed.
            Stop();
            LedAudioMonitor.Close();
            GcEffect.Close();
        }

        public void ChangeStatus(bool isResume)
        {
            if (!LEDUtil.IsSupport())
            {
                return;
            }

            lock (lockObj)
            {
                // Resume reapplies the saved mode from scratch; suspend or disconnect stops every
                // effect but leaves the last color on the bar.
                if (isResume)
                {
                    InitMode();
                }
                else
                {
                    Stop();
                }
            }
        }

        private void InitMode()
        {
            // A disabled bar is turned black and no effect is started.
            if (!LEDBarSetting.GetLedBarEnable())
            {
                TurnOffLED();

                return;
            }

            try
            {
                // Exceptions from reading or applying the saved mode are swallowed, and an
                // unlisted value ends in SetMode's static-color default.
                LEDBarMsg.Mode mode = ((LEDBarMsg.Mode)LEDBarSetting.GetMode());
                SetMode(mode);
            }
            catch
            {

            }



        }

        private void SetMode(LEDBarMsg.Mode mode)
        {
            // Stopping all four before starting one keeps two timers from writing the bar at once;
            // it also posts the CPU temperature off command on every mode change.
            Stop();
            switch (mode)
            {
                case LEDBarMsg.Mode.AUDIO:
                    {
                        StartAudioMode();
                        break;
                    }
                case LEDBarMsg.Mode.BREATH:
                    {
                        StartBreathMode();
                        break;
                    }
                case LEDBarMsg.Mode.GRADIENTCOLOR:
                    {
                        StartGradientColorMode();
                        break;
                    }

                case LEDBarMsg.Mode.CPUTEMP:
                    {
                        StartCPUTempMode();
                        break;
                    }
                case LEDBarMsg.Mode.STATIC:
                // Any mode not listed, including STATIC, shows one fixed color.
                default:
                    {
                        SetColor();
                        break;
                    }
            }
        }

        private void Stop()
        {
            StopAudioMode();
            StopGradientColorMode();
            StopBreathMode();
            StopCPUTempMode();
        }

        private void StartAudioMode()
        {
            LedAudioMonitor.Start();
        }

        private void StopAudioMode()
        {
            LedAudioMonitor.Stop();
        }

        private void StartGradientColorMode()
        {
            GcEffect.Start();
        }

        private void StopGradientColorMode()
        {
            GcEffect.Stop();
        }

        private void StartCPUTempMode()
        {
            CPUTempMonitor.Start();
        }

        private void StopCPUTempMode()
        {
            CPUTempMonitor.Stop();
        }

        private void StartBreathMode()
        {
            BrEffect.Start();
        }

        private void StopBreathMode()
        {
            BrEffect.Stop();
        }



        private void SetColor()
        {
            System.Windows.Media.Color c;
            // Falls back to the default color when no selected color is stored.
            if (!LEDBarSetting.GetSelectedColor(out c))
            {
                System.Windows.Media.Color default_c = LEDBarSetting.GetDefaultColor();
                c = default_c;
            }

            LEDUtil.SetColor(c.R, c.G, c.B);

        }

        private void TurnOffLED()
        {
            // Effects are stopped first so no later tick overwrites the black.
            Stop();
            LEDUtil.SetColor(0, 0, 0);

        }
    }
}
