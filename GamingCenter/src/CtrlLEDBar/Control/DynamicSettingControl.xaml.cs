/*
 * Shows a set of radio buttons, one for each animated LED bar mode, and turns a choice into a
 * stored setting and an outgoing message. A click runs a Checked handler, which goes through
 * SwitchMode. For any mode but STATIC, SwitchMode saves the mode through LEDBarSetting and sends
 * its converted code through MsgSender. It then redraws the radio buttons with the handlers
 * detached. The CheckcurrentMode event reports the resulting mode to the host, and the host can
 * drive the same path from outside through SelectMode or SwitchLEDMode.
 */
using GamingCenter.Interface;
using LEDBarLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GamingCenter.CtrlLEDBar.Control
{
    /// <summary>
    /// DynamicSettingControl.xaml 的互動邏輯
    /// </summary>
    public partial class DynamicSettingControl : UserControl, ILEDBar
    {
        /// <summary>
        /// Raised with the mode boxed as the sender and empty event args, so a subscriber casts
        /// sender back to LEDBarMsg.Mode to read it.
        /// </summary>
        public event EventHandler CheckcurrentMode;

        /// <summary>
        /// Holds the last mode chosen here or pushed in, and is overwritten by every handler and by
        /// UpdateUI.
        /// </summary>
        public LEDBarMsg.Mode CurrentMode;

        public DynamicSettingControl()
        {
            InitializeComponent();
            // Handlers are attached only after InitializeComponent has created the radio button
            // fields they hook into.
            AddLedModeCheckedEvent();
        }

        public void SwitchLEDMode(LEDBarMsg.Mode mode)
        {
            // Enables the LED bar in settings before switching, whereas SelectMode switches
            // without touching the enable flag.
            LEDBarSetting.SetLedBarEnable(true);
            SwitchMode(mode);
        }

        public void SelectMode(LEDBarMsg.Mode Selected)
        {
            SwitchMode(Selected);
        }

        private void RbtnStack_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.STACK;
            SwitchMode(LEDBarMsg.Mode.STACK);
        }

        private void RbtnWave_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.WAVE;
            SwitchMode(LEDBarMsg.Mode.WAVE);
        }

        private void RbtnDoubleFlashing_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.DOUBLE_FLASHING;
            SwitchMode(LEDBarMsg.Mode.DOUBLE_FLASHING);
        }

        private void RbtnFlashing_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.FLASHING;
            SwitchMode(LEDBarMsg.Mode.FLASHING);
        }

        private void RbtnLighting_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.LIGHTING;
            OnCheckcurrentmode(CurrentMode);
            SwitchMode(LEDBarMsg.Mode.LIGHTING);
        }

        private void RbtnMeteor_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.METEOR;
            OnCheckcurrentmode(CurrentMode);
            SwitchMode(LEDBarMsg.Mode.METEOR);
        }

        private void RbtnRandom_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.RANDOM;
            OnCheckcurrentmode(CurrentMode);
            SwitchMode(LEDBarMsg.Mode.RANDOM);
        }

        private void RbtnRainbow_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.RAINBOW;
            OnCheckcurrentmode(CurrentMode);
            SwitchMode(LEDBarMsg.Mode.RAINBOW);
        }

        private void RbtnBreathing_Checked(object sender, RoutedEventArgs e)
        {
            CurrentMode = LEDBarMsg.Mode.BREATHING;
            OnCheckcurrentmode(CurrentMode);
            SwitchMode(LEDBarMsg.Mode.BREATHING);
        }

        protected virtual void OnCheckcurrentmode(LEDBarMsg.Mode currentmode)
        {
            if (CheckcurrentMode != null)
                CheckcurrentMode(currentmode, EventArgs.Empty);
        }

        private void SwitchMode(LEDBarMsg.Mode mode)
        {
            // STATIC is excluded, so when the host passes it, as its static tab does, nothing is
            // stored or sent here and UpdateUI only clears the buttons.
            if (mode != LEDBarMsg.Mode.STATIC)
            {
                LEDBarSetting.SetMode((int)mode);
                // The dynamic state is kept apart from the general mode so that the host's dynamic
                // tab can read back the last animated mode after another tab has changed the
                // general one.
                LEDBarSetting.SetDynamicSettingStatus((int)mode);
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert(mode));
            }
            // Setting IsChecked in UpdateUI fires Checked. With the handlers detached, that cannot
            // call back into SwitchMode and resend the mode, and reattaching afterwards restores
            // click handling.
            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Checks the button that matches the mode, then reports the mode to the host through
        /// CheckcurrentMode.
        /// </summary>
        private void UpdateUI(LEDBarMsg.Mode mode)
        {
            CurrentMode = mode;
            switch (CurrentMode)
            {
                case LEDBarMsg.Mode.BREATHING:
                    rbtnBreathing.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.RAINBOW:
                    rbtnRainbow.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.RANDOM:
                    rbtnRandom.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.LIGHTING:
                    rbtnLighting.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.WAVE:
                    rbtnWave.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.METEOR:
                    rbtnMeteor.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.FLASHING:
                    rbtnFlashing.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.DOUBLE_FLASHING:
                    rbtnDoubleFlashing.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.STACK:
                    rbtnStack.IsChecked = true;
                    break;

                // A mode with no button here, such as STATIC passed in by the host, unchecks all
                // nine buttons so no animated mode looks selected.
                default:
                    rbtnBreathing.IsChecked = false;
                    rbtnRainbow.IsChecked = false;
                    rbtnRandom.IsChecked = false;
                    rbtnLighting.IsChecked = false;
                    rbtnWave.IsChecked = false;
                    rbtnMeteor.IsChecked = false;
                    rbtnFlashing.IsChecked = false;
                    rbtnDoubleFlashing.IsChecked = false;
                    rbtnStack.IsChecked = false;
                    break;
            }
            OnCheckcurrentmode(CurrentMode);
        }

        /// <summary>
        /// Must mirror RemoveLedModeCheckedEvent one for one, because a handler added twice would
        /// run twice per click and SwitchMode relies on the pair being balanced.
        /// </summary>
        private void AddLedModeCheckedEvent()
        {
            rbtnBreathing.Checked += RbtnBreathing_Checked;
            rbtnRainbow.Checked += RbtnRainbow_Checked;
            rbtnRandom.Checked += RbtnRandom_Checked;
            rbtnMeteor.Checked += RbtnMeteor_Checked;
            rbtnLighting.Checked += RbtnLighting_Checked;
            rbtnFlashing.Checked += RbtnFlashing_Checked;
            rbtnDoubleFlashing.Checked += RbtnDoubleFlashing_Checked;
            rbtnWave.Checked += RbtnWave_Checked;
            rbtnStack.Checked += RbtnStack_Checked;
        }

        private void RemoveLedModeCheckedEvent()
        {
            rbtnBreathing.Checked -= RbtnBreathing_Checked;
            rbtnRainbow.Checked -= RbtnRainbow_Checked;
            rbtnRandom.Checked -= RbtnRandom_Checked;
            rbtnMeteor.Checked -= RbtnMeteor_Checked;
            rbtnLighting.Checked -= RbtnLighting_Checked;
            rbtnFlashing.Checked -= RbtnFlashing_Checked;
            rbtnDoubleFlashing.Checked -= RbtnDoubleFlashing_Checked;
            rbtnWave.Checked -= RbtnWave_Checked;
            rbtnStack.Checked -= RbtnStack_Checked;
        }
    }
}
