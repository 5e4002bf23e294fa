/*
 * WPF panel for the LED bar with mode radio buttons and an enable checkbox but no colour picker.
 * It stores settings through LEDBarSetting and sends each change as message 1195 through
 * MsgSender. The static mode is reached by clicking rbDefault, which opens a modal
 * StaticLEDSetting dialog through a mouse handler rather than a Checked handler. SyncLEDStatus
 * redraws the radio buttons from the stored mode and, when the bar is enabled, also resends that
 * mode each time it runs. Radio button updates made from code are bracketed by removing and
 * re-adding the Checked handlers so they do not loop back into SwitchMode.
 */
namespace GamingCenter.CtrlLEDBar.Control
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using GamingCenter.Interface;
    using LEDBarLibrary;
    using LEDBar;

    /// <summary>
    /// LEDControl.xaml 的交互逻辑
    /// </summary>
    public partial class LEDBarControl_MCU : UserControl, IControl, INotifySessionChanged, ILEDBar
    {
       
        public LEDBarControl_MCU()
        {
            InitializeComponent();
            // Passing true for handledEventsToo lets Static_Setting still run after the radio
            // button marks the mouse-down event as handled, which a plain handler would miss.
            rbDefault.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(Static_Setting), true);
            UpdateUI_Init();
            SyncLEDStatus();
        }

        /// <summary>
        /// Holds the most recent dialog; each click on rbDefault replaces it with a new instance.
        /// </summary>
        private StaticLEDSetting StaticsettingWindow;

        #region IControl
        public void SessionChanged(bool isConnected)
        {
            if (isConnected)
            {
                // Invoke runs the sync on the control's own thread, since SyncLEDStatus touches
                // WPF elements, which only their owning thread may access.
                Dispatcher.Invoke(() => { SyncLEDStatus(); });
            }
        }

        public void Select()
        {
            SyncLEDStatus();
        }

        public void Unselect()
        {
        }

        public void Close()
        {
        }

        #endregion

        public void SwitchLEDMode(LEDBarMsg.Mode mode)
        {
            // Saves the enable flag as on before switching, so a mode request from outside the
            // panel also turns the bar on.
            LEDBarSetting.SetLedBarEnable(true);
            SwitchMode(mode);
        }

        private void SyncLEDStatus()
        {
            // UpdateUI sets IsChecked, which with handlers attached would call SwitchMode and save
            // and resend the mode that was just read.
            RemoveLedModeCheckedEvent();
            bool isEnable = LEDBarSetting.GetLedBarEnable();
            if (!isEnable)
            {
                UpdateUI_LEDControl(false);
            }
            else
            {
                UpdateUI_LEDControl(true);
                Color color;
                LEDBarMsg.Mode curMode = (LEDBarMsg.Mode)(LEDBarSetting.GetMode());
                UpdateUI(curMode);
                // Sends the stored mode on every enabled sync, so construction, Select and a
                // reconnect each push the saved mode again.
                MsgSender.Send(1195, (int)LEDBarMsg.Convert(curMode));
                if (!LEDBarSetting.GetSelectedColor(out color)) { color = LEDBarSetting.GetDefaultColor(); }
            }
            AddLedModeCheckedEvent();
        }
        private void SwitchMode(LEDBarMsg.Mode mode)
        {
            LEDBarSetting.SetMode((int)mode);
            // The mode is saved as its raw int, but the value sent is first mapped by
            // LEDBarMsg.Convert.
            MsgSender.Send(1195, (int)LEDBarMsg.Convert(mode));

            Color color;
            if (mode == LEDBarMsg.Mode.Default)
            {
                if (!LEDBarSetting.GetSelectedColor(out color)) { color = LEDBarSetting.GetDefaultColor(); }
            }
            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Must list the same buttons and handlers as RemoveLedModeCheckedEvent, or handlers pile
        /// up across syncs and one click switches mode several times. rbDefault is absent here
        /// because its clicks go through Static_Setting.
        /// </summary>
        private void AddLedModeCheckedEvent()
        {
            rbAudio.Checked += rbAudio_Checked;
            rbBreath.Checked += rbBreath_Checked;
            rbGradient.Checked += rbGradientColor_Checked;

            rbRandom.Checked += rbRandom_Checked;
            rbRainbow.Checked += rbRainbow_Checked;
            rbMeteor.Checked += rbMeteor_Checked;
            rbLightning.Checked += rbLightning_Checked;
            rbMarquee.Checked += rbMarquee_Checked;
        }

        private void RemoveLedModeCheckedEvent()
        {
            rbAudio.Checked -= rbAudio_Checked;
            rbBreath.Checked -= rbBreath_Checked;
            rbGradient.Checked -= rbGradientColor_Checked;

            rbRandom.Checked -= rbRandom_Checked;
            rbRainbow.Checked -= rbRainbow_Checked;
            rbMeteor.Checked -= rbMeteor_Checked;
            rbLightning.Checked -= rbLightning_Checked;
            rbMarquee.Checked -= rbMarquee_Checked;
        }

        // Event handler
        private void Static_Setting(object sender, MouseButtonEventArgs e)
        {
            // Checks rbDefault first, then ShowDialog blocks until the StaticLEDSetting window is
            // closed.
            rbDefault.IsChecked = true;
            StaticsettingWindow = new StaticLEDSetting();
            StaticsettingWindow.ShowDialog();
        }
        #region Led Mode
        private void rbGradientColor_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.GradientChange); }
        private void rbBreath_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.ChangeBreath); }
        private void rbAudio_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.ChangeAudio); }
        private void rbDefault_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.Default); }

        private void rbMarquee_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.marquee); }
        private void rbLightning_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.lightning); }
        private void rbMeteor_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.comet); }
        private void rbRainbow_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.rainbow); }
        private void rbRandom_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.random); }

        #endregion

        private void cbEnableLED_Click_1(object sender, RoutedEventArgs e)
        {
            bool isEnable = cbEnableLED.IsChecked == true;
            LEDBarSetting.SetLedBarEnable(isEnable);
            // SyncLEDStatus runs before the send so the panel reflects the flag just saved. When
            // enabling, the stored mode is resent through Convert; when disabling, S0Close is
            // sent.
            SyncLEDStatus();
            if (isEnable)
            {
                MsgSender.Send(1195, (int)LEDBarMsg.Convert((LEDBarMsg.Mode)LEDBarSetting.GetMode()));
            }
            else
            {
                MsgSender.Send(1195, (int)LEDBarMsg.ModeExt.S0Close);
            }
        }

        private void UpdateUI_Init()
        {
            // Only the Fintek chip type swaps rainbow for gradient; any other chip type keeps the
            // visibility set in the XAML.
            if (LEDUtil.GetChipType() == "Fintek")
            {
                rbRainbow.Visibility = Visibility.Hidden;
                rbGradient.Visibility = Visibility.Visible;
            }
        }

        private void UpdateUI_LEDControl(bool isEnable)
        {
            cbEnableLED.IsChecked = isEnable;
            gdLedPanel.IsEnabled = isEnable;
        }

        private void UpdateUI(LEDBarMsg.Mode mode)
        {
            // A stored mode value with no matching case changes nothing and leaves the previously
            // checked button as it was.
            switch (mode)
            {
                case LEDBarMsg.Mode.ChangeAudio:
                    rbAudio.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.ChangeBreath:
                    rbBreath.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.GradientChange:
                    rbGradient.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.Default:
                    rbDefault.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.random:
                    rbRandom.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.rainbow:
                    rbRainbow.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.comet:
                    rbMeteor.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.lightning:
                    rbLightning.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.marquee:
                    rbMarquee.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

    }
}
