/*
 * Shows an on/off switch for the "Zero_Frozr" setting, keeps that setting in the registry, and
 * passes it to Fun_VGA.Set_ZeroFrozr. The constructor reads the stored value, applies it to
 * Fun_VGA, places the switch on the canvas and colours the ON/OFF labels. Each toggle writes the
 * new value to the registry and Fun_VGA. Set_For_VR forces the feature off and locks the switch,
 * then brings back the remembered user choice when called with false. Closing the window only
 * collapses it, so the same instance can be shown again.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;


namespace Gaming_APP
{
    /// <summary>
    /// Window_ZeroFrozr.xaml 的互動邏輯
    /// </summary>
    public partial class Window_ZeroFrozr : Window
    {
        /// <summary>
        /// Shared application object; gives access to the registry helper, Fun_VGA and the other
        /// windows.
        /// </summary>
        private App App_Content = null;
        private UserControl_SwitchOnOff SwitchBtn = null;
        /// <summary>
        /// The user's last chosen state. Set_For_VR(false) uses it to restore the switch after a
        /// forced off.
        /// </summary>
        private bool bSwitchState;
        public Window_ZeroFrozr(App App_Content)
        {
           
            this.InitializeComponent();
            this.App_Content = App_Content;
            // Rescales the window whenever the display configuration changes, not only when it
            // loads.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            // Only the exact string "True" turns the feature on; any other value, such as "False"
            // or an unexpected one, counts as off.
            if (App_Content.Registry.GetKeyValue("", "Zero_Frozr") == "True")
                bSwitchState = true;
            else bSwitchState = false;
            // Applies the stored state to Fun_VGA at construction, so the setting takes effect
            // before the window is ever shown.
            App_Content.Fun_VGA.Set_ZeroFrozr(bSwitchState);

            SwitchBtn = new UserControl_SwitchOnOff(bSwitchState);
            SwitchBtn.CheckBox_Switch.Checked += CheckBox_Switch_Checked;
            this.Canvas_Main.Children.Add(SwitchBtn);
            // Fixed canvas coordinates inside the unscaled layout; MainViewBox scales them
            // together with everything else.
            Canvas.SetLeft(SwitchBtn, 169);
            Canvas.SetTop(SwitchBtn, 192);
            if (SwitchBtn.bSwitch)
            {
                // The label for the active state gets an accent colour picked by iColorSkin: one
                // colour for -1 and another for any other value. The other label stays white.
                if (App_Content.Fun_VGA.iColorSkin == -1)
                {
                    TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                    TextBlock_OFF.Foreground = Brushes.White;
                }
                else
                {
                    TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                    TextBlock_OFF.Foreground = Brushes.White;
                }
            }
            else
            {
                if (App_Content.Fun_VGA.iColorSkin == -1)
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                }
                else
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                }
            }
        }

        private void DisplayChangeUpdateUISize()
        {
            // Refreshes the static App.dScaling and related values; everything below depends on
            // them. For example, a view width of 400 with dScaling 1.5 gives a window 600 wide.
            App.GetResolutionAndDpi(this);
            MainViewBox.Width = (App.VRWindowViewSize.Width * App.dScaling);
            MainViewBox.Height = (App.VRWindowViewSize.Height * App.dScaling);
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
            // Passes the new scale to the switch control so it matches the rescaled window.
            SwitchBtn.dScaling = App.dScaling;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayChangeUpdateUISize();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Clears the matching toggle button in window_Combo_2 so that button shows the panel
            // as closed.
            App_Content.window_Combo_2.SetToggleBtnState("Style_Button_ZeroFrozr", false);
            this.Visibility = Visibility.Collapsed;
        }
        private void CheckBox_Switch_Checked(object sender, RoutedEventArgs e)
        {
            // Runs on every Checked event and branches on the switch's current bSwitch value. It
            // then updates the labels, the remembered state, the registry and Fun_VGA together.
            if (SwitchBtn.bSwitch)
            {
                if (App_Content.Fun_VGA.iColorSkin == -1)
                {
                    TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                    TextBlock_OFF.Foreground = Brushes.White;
                }
                else
                {
                    TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                    TextBlock_OFF.Foreground = Brushes.White;
                }
                bSwitchState = true;
                App_Content.Registry.SetKeyValue("", "Zero_Frozr", "True", RegistryValueKind.String);
                App_Content.Fun_VGA.Set_ZeroFrozr(true);
            }
            else
            {
                if (App_Content.Fun_VGA.iColorSkin == -1)
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                }
                else
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                }
                bSwitchState = false;
                App_Content.Registry.SetKeyValue("", "Zero_Frozr", "False", RegistryValueKind.String);
                App_Content.Fun_VGA.Set_ZeroFrozr(false);

            }
        }
        public void Set_For_VR(bool on)
        {
            // Forcing off here changes neither bSwitchState nor the registry, so the user's choice
            // survives the forced-off period.
            if (on)
            {
                if (App_Content.Fun_VGA.iColorSkin == -1)
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                }
                else
                {
                    TextBlock_ON.Foreground = Brushes.White;
                    TextBlock_OFF.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                }
                SwitchBtn.SetSwitch(false);
                // Disabled so the user cannot turn the feature back on while the forced-off state
                // lasts.
                SwitchBtn.IsEnabled = false;
                App_Content.Fun_VGA.Set_ZeroFrozr(false);
            }
            else
            {
                SwitchBtn.IsEnabled = true;
                // If the remembered state is off, only re-enabling is needed, because the labels
                // and switch already show off.
                if (bSwitchState == true)
                {
                    if (App_Content.Fun_VGA.iColorSkin == -1)
                    {
                        TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0xBE, 0x0E));
                        TextBlock_OFF.Foreground = Brushes.White;
                    }
                    else
                    {
                        TextBlock_ON.Foreground = new SolidColorBrush(Color.FromRgb(0xFF, 0x2A, 0x32));
                        TextBlock_OFF.Foreground = Brushes.White;
                    }
                    SwitchBtn.SetSwitch(true);
                    App_Content.Fun_VGA.Set_ZeroFrozr(true);
                }
            }
        }


        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels the real close so the window object stays alive; it is hidden the same way
            // the close button hides it.
            e.Cancel = true;
            // Passes null arguments because Button_Close_Click does not read them.
            Button_Close_Click(null, null);
        }
    }
}
