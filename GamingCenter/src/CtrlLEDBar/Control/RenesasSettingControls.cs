using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDBar;
using LEDBarLibrary;

namespace GamingCenter.CtrlLEDBar.Control
{
    /// <summary>
    /// Audio tab of the Renesas LED page: one option per audio effect. Like the dynamic panel, it
    /// stores and sends every mode but STATIC, and reports the mode (as sender) through
    /// CheckcurrentMode.
    /// </summary>
    public class AudioSettingControl : UserControl
    {
        private static readonly LEDBarMsg.Mode[] AudioModes =
        {
            LEDBarMsg.Mode.AUDIO_SPECTRUM,
            LEDBarMsg.Mode.MUSIC_STREAM,
            LEDBarMsg.Mode.GAME_MODE,
            LEDBarMsg.Mode.COD,
            LEDBarMsg.Mode.FPS
        };

        public event EventHandler CheckcurrentMode;

        public LEDBarMsg.Mode CurrentMode;

        private readonly WrapPanel ModePanel = new WrapPanel();
        private bool isUpdating;

        public AudioSettingControl()
        {
            foreach (LEDBarMsg.Mode mode in AudioModes)
            {
                RadioButton rbtn = new RadioButton() { Content = mode.ToString(), Tag = mode, GroupName = "AudioMode", Margin = new Thickness(5) };
                rbtn.Checked += Rbtn_Checked;
                ModePanel.Children.Add(rbtn);
            }
            Content = ModePanel;
        }

        public void SelectMode(LEDBarMsg.Mode selected)
        {
            SwitchMode(selected);
        }

        private void Rbtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!isUpdating)
            {
                SwitchMode((LEDBarMsg.Mode)((RadioButton)sender).Tag);
            }
        }

        private void SwitchMode(LEDBarMsg.Mode mode)
        {
            if (mode != LEDBarMsg.Mode.STATIC)
            {
                LEDBarSetting.SetMode((int)mode);
                MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Convert(mode));
            }

            CurrentMode = mode;
            isUpdating = true;
            foreach (RadioButton rbtn in ModePanel.Children)
            {
                rbtn.IsChecked = ((LEDBarMsg.Mode)rbtn.Tag == mode);
            }
            isUpdating = false;

            if (CheckcurrentMode != null)
            {
                CheckcurrentMode(CurrentMode, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Profile tab of the Renesas LED page. The profile runs in the LED controller; the tab has
    /// nothing to set.
    /// </summary>
    public class UserDefineSettingControl : UserControl
    {
    }

    /// <summary>
    /// Static tab of the Renesas LED page: on release of the colour slider the colour is stored
    /// and the static mode is sent again, as the single-colour static dialog does.
    /// </summary>
    public class StaticSettingControl : UserControl
    {
        private readonly ColourSlider Picker = new ColourSlider() { Margin = new Thickness(20) };

        public StaticSettingControl()
        {
            System.Windows.Media.Color color;
            if (!LEDBarSetting.GetSelectedColor(out color))
            {
                color = LEDBarSetting.GetDefaultColor();
            }
            Picker.SelectedColour = color;
            Picker.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(Picker_MouseLeftButtonUp), true);
            Content = Picker;
        }

        private void Picker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LEDBarSetting.SetSelectedColor(Picker.SelectedColour);
            LEDBarSetting.SetMode((int)LEDBarMsg.Mode.STATIC);
            MsgSender.Send(LEDBarMsg.GAMIGNCENTER_CMD_LED_RCV_FROM_GC, (int)LEDBarMsg.Mode.STATIC);
        }
    }

    /// <summary>
    /// Static tab for the Renesas_B909 chip, which takes the same single colour.
    /// </summary>
    public class StaticSettingControl_B909 : StaticSettingControl
    {
    }
}
