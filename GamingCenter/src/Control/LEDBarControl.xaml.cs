/*
 * WPF panel that shows and changes the LED bar settings: an enable checkbox, mode radio buttons, a
 * colour picker with an Apply button, and an S3 checkbox. Settings are stored through
 * LEDBarSetting, and each change is saved there and then sent as message 1195 through MsgSender.
 * SyncLEDStatus redraws the panel from the stored settings on construction, on Select and when a
 * session connects. SwitchMode is the path from a radio button or an outside caller to a new mode.
 * Every change to a radio button made from code is wrapped in RemoveLedModeCheckedEvent and
 * AddLedModeCheckedEvent, so redraws do not themselves trigger mode switches.
 */
namespace GamingCenter.Control
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using GamingCenter.Interface;
    using LEDBarLibrary;
    using LEDBar;

    /// <summary>
    /// LEDBarControl.xaml 的交互逻辑
    /// </summary>
    public partial class LEDBarControl : UserControl, IControl, INotifySessionChanged, ILEDBar
    {

        public LEDBarControl()
        {
            InitializeComponent();
            // UpdateUI_Init runs before SyncLEDStatus so the picker style and S3 visibility are
            // set before stored values are loaded; the Checked handlers are first attached at the
            // end of SyncLEDStatus.
            UpdateUI_Init();
            SyncLEDStatus();
           
        }

        #region IControl
        public void SessionChanged(bool isConnected)
        {
            if (isConnected)
            {
                // Invoke runs the sync on the control's own thread, since SyncLEDStatus touches
                // WPF elements, which only their owning thread may access.
                Dispatcher.Invoke(() => { SyncLEDStatus(); } );
            }
        }

        public void Select()
        {
                // Re-reads the stored settings each time the panel is selected, so it reflects
                // whatever is currently saved.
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
            // Handlers come off first because UpdateUI sets IsChecked. Otherwise that would fire a
            // Checked handler, call SwitchMode, and save and resend the mode that was just read.
            RemoveLedModeCheckedEvent();
            bool isEnable = LEDBarSetting.GetLedBarEnable();
            if(!isEnable)
            {
                UpdateUI_LEDControl(false);
            }
            else
            {
                UpdateUI_LEDControl(true);
                Color color;
                LEDBarMsg.Mode curMode = (LEDBarMsg.Mode)(LEDBarSetting.GetMode());
                UpdateUI(curMode);
                // Falls back to the default colour when no colour has been stored.
                if (!LEDBarSetting.GetSelectedColor(out color)) { color = LEDBarSetting.GetDefaultColor(); }
                cbS3Off.IsChecked = LEDBarSetting.GetS3Mode();
                picker.SelectedColour = color;
            }
            AddLedModeCheckedEvent();
        }


        private void SwitchMode(LEDBarMsg.Mode mode)
        {
            // The mode is saved as its raw int, but the value sent is first mapped by
            // LEDBarMsg.Convert.
            LEDBarSetting.SetMode((int)mode);
            MsgSender.Send(1195, (int)LEDBarMsg.Convert(mode));

            // Only Default uses the picker, so switching to it reloads the stored colour into the
            // picker and replaces any colour picked but not applied.
            if (mode == LEDBarMsg.Mode.Default)
            {
                Color color;
                if (!LEDBarSetting.GetSelectedColor(out color)) { color = LEDBarSetting.GetDefaultColor(); }
                picker.SelectedColour = color;
            }
            // When an outside caller switches mode, UpdateUI checks the matching radio button, so
            // the handlers are detached to stop that check from re-entering SwitchMode.
            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Must list the same buttons and handlers as RemoveLedModeCheckedEvent. A handler added
        /// here but not removed there would be attached again on every sync, so one click would
        /// switch mode several times.
        /// </summary>
        private void AddLedModeCheckedEvent()
        {
            rbDefault.Checked += rbDefault_Checked;
            rbAudio.Checked += rbAudio_Checked;
            rbBreath.Checked += rbBreath_Checked;
            rbGradientColor.Checked += rbGradientColor_Checked;

            rbRandom.Checked += rbRandom_Checked;
            rbRanbow.Checked += rbRanbow_Checked;
            rbMeteor.Checked += rbMeteor_Checked;
            rbLightning.Checked += rbLightning_Checked;
            rbMarquee.Checked += rbMarquee_Checked;
        }

        private void RemoveLedModeCheckedEvent()
        {
            rbDefault.Checked -= rbDefault_Checked;
            rbAudio.Checked -= rbAudio_Checked;
            rbBreath.Checked -= rbBreath_Checked;
            rbGradientColor.Checked -= rbGradientColor_Checked;

            rbRandom.Checked -= rbRandom_Checked;
            rbRanbow.Checked -= rbRanbow_Checked;
            rbMeteor.Checked -= rbMeteor_Checked;
            rbLightning.Checked -= rbLightning_Checked;
            rbMarquee.Checked -= rbMarquee_Checked;
        }

        // Event handler
        private void BtnApply_Click_1(object sender, RoutedEventArgs e)
        {
            // Apply saves the picker colour and sets the mode to Default before sending; the
            // picker and this button are enabled only in Default mode.
            LEDBarSetting.SetSelectedColor(picker.SelectedColour);
            LEDBarSetting.SetMode((int)LEDBarMsg.Mode.Default);
            MsgSender.Send(1195, (int)LEDBarMsg.Mode.Default);
        }

		#region Led Mode
        /// <summary>
        /// Each radio button maps to one mode; the names differ in places, such as rbMeteor to
        /// comet.
        /// </summary>
        private void rbGradientColor_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.GradientChange); }
        private void rbBreath_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.ChangeBreath); }
        private void rbAudio_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.ChangeAudio); }
        private void rbDefault_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.Default); }
        
        private void rbMarquee_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.marquee); }
        private void rbLightning_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.lightning); }
        private void rbMeteor_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.comet); }
        private void rbRanbow_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.rainbow); }
        private void rbRandom_Checked(object sender, RoutedEventArgs e) { SwitchMode(LEDBarMsg.Mode.random); }

		#endregion
        private void cbS3Off_Click_1(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so null counts as unchecked; checked sends S3SoftOff
            // and unchecked sends S3Driver.
            bool isChecked = cbS3Off.IsChecked == true;
            LEDBarSetting.SetS3Mode(isChecked);
            MsgSender.Send(1195, isChecked?(int)LEDBarMsg.ModeExt.S3SoftOff:(int)LEDBarMsg.ModeExt.S3Driver);
        }

        private void cbEnableLED_Click_1(object sender, RoutedEventArgs e)
        {
            bool isEnable = cbEnableLED.IsChecked == true;
            LEDBarSetting.SetLedBarEnable(isEnable);
            // SyncLEDStatus runs before the send so the panel is enabled or greyed out from the
            // flag just saved. When enabling, the stored mode is resent through Convert; when
            // disabling, S0Close is sent.
            SyncLEDStatus();
            if(isEnable)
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
            if(LEDUtil.IsSupportDualColor()) picker.Style = (Style)Resources["DualColorSlider"];
            if (!LEDUtil.IsSupportS3Mode())
            {
                // Hidden, unlike Collapsed, keeps the layout space of the S3 label and checkbox.
                lbS3mode.Visibility = Visibility.Hidden;
                cbS3Off.Visibility = Visibility.Hidden;
            }
        }

        private void UpdateUI_LEDControl(bool isEnable)
        {
            cbEnableLED.IsChecked = isEnable;
            // Disabling the grid greys out every control inside it.
            gdLedPanel.IsEnabled = isEnable;
        }

		private void UpdateUI(LEDBarMsg.Mode mode)
        {
            // Default is the only mode that enables Apply and the picker. A stored int with no
            // matching case changes nothing and leaves the previously checked button as it was.
            switch (mode)
            {
                case LEDBarMsg.Mode.ChangeAudio:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbAudio.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.ChangeBreath:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbBreath.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.GradientChange:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbGradientColor.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.Default:
                    BtnApply.IsEnabled = true;
                    picker.IsEnabled = true;
                    rbDefault.IsChecked = true;
                    break;

                case LEDBarMsg.Mode.random:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbRandom.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.rainbow:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbRanbow.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.comet:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbMeteor.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.lightning:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbLightning.IsChecked = true;
                    break;
                case LEDBarMsg.Mode.marquee:
                    BtnApply.IsEnabled = false;
                    picker.IsEnabled = false;
                    rbMarquee.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

    }
}
