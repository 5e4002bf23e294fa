/*
 * Runs a window whose OC, Gaming and Silent radio buttons follow the shared App's MB_Mode string.
 * Moving into or out of OC opens a modal Window_ReStart_Alert held on the App. Only when that
 * dialog returns SetMode true do the Fun_MB and Fun_VGA setters run, followed by a computer
 * restart; otherwise the radio button for the current mode is checked again. Moving between Gaming
 * and Silent applies at once, with no dialog and no restart. The window also handles dragging,
 * hiding to the tray icon, switching the bar view and opening the App's information window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Windows.Media.Animation;


namespace Gaming_APP
{
    public partial class Window_Combo : Window
    {
        private App App_Content = null;

        public Window_Combo(App App_Content)
        {
            this.InitializeComponent();
            this.App_Content = App_Content;

            // An MB_Mode other than these three names leaves every radio button in its XAML
            // default state.
            if (App_Content.MB_Mode.Equals("OC")) RadioButton_OC.IsChecked = true;
            else if (App_Content.MB_Mode.Equals("Gaming")) RadioButton_Gaming.IsChecked = true;
            else if (App_Content.MB_Mode.Equals("Silent")) RadioButton_Silent.IsChecked = true;

        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.App_Content.CloseAPP();
        }

        private void Button_Mini_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden rather than closed, so it and its state remain while the tray
            // icon stands in for it.
            this.Visibility = Visibility.Hidden;
            this.App_Content.notifyIcon.Visible = true;
        }

        private void RadioButton_OC_Click(object sender, RoutedEventArgs e)
        {
            // A WPF radio button is already checked when Click fires, so a declined dialog has to
            // re-check the button for the current mode.
            if (!App_Content.MB_Mode.Equals("OC"))
            {

                App_Content.window_ReStart_Alert = new Window_ReStart_Alert(this.App_Content);
                App_Content.window_ReStart_Alert.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                App_Content.window_ReStart_Alert.ShowDialog();

                // SetMode is true only when the dialog's Restart button closed it, and false if it
                // was closed any other way.
                if (App_Content.window_ReStart_Alert.SetMode)
                {

      
                RadioButton_OC.IsChecked = true;

                this.App_Content.Fun_MB.Set_OC_Mode(true);
                this.App_Content.Fun_VGA.Set_OC_Mode();

                // MB_Mode is not updated here; the restart follows straight after both setters.
                this.App_Content.ReStart_Computer();
                }
                else
                {
                    // This restores the button for the mode still in force; no button is
                    // re-checked if MB_Mode is not one of these names.
                    if (App_Content.MB_Mode.Equals("Gaming")) RadioButton_Gaming.IsChecked = true;
                    else if (App_Content.MB_Mode.Equals("Silent")) RadioButton_Silent.IsChecked = true;

                }

            }

        }

        private void RadioButton_Gaming_Click(object sender, RoutedEventArgs e)
        {
            if (!App_Content.MB_Mode.Equals("Gaming"))
            {

                // Only leaving OC needs confirmation and a restart; going from Silent to Gaming
                // applies immediately. If the dialog is declined, the OC button is checked again.
                if (App_Content.MB_Mode.Equals("OC"))
                {

                    App_Content.window_ReStart_Alert = new Window_ReStart_Alert(this.App_Content);
                    App_Content.window_ReStart_Alert.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    App_Content.window_ReStart_Alert.ShowDialog();

                    if (App_Content.window_ReStart_Alert.SetMode)
                    {
                        RadioButton_Gaming.IsChecked = true;

                        this.App_Content.Fun_MB.Set_Gaming_Mode();
                        this.App_Content.Fun_VGA.Set_Gaming_Mode();
                        this.App_Content.ReStart_Computer();
                    }
                    else RadioButton_OC.IsChecked = true;

                }
                else
                {
                    // No restart follows this direct switch.
                    this.App_Content.Fun_MB.Set_Gaming_Mode();
                    this.App_Content.Fun_VGA.Set_Gaming_Mode();
                    RadioButton_Gaming.IsChecked = true;
                }

            }
        }

        private void RadioButton_Silent_Click(object sender, RoutedEventArgs e)
        {
            if (!App_Content.MB_Mode.Equals("Silent"))
            {

                // Follows the same rule as the Gaming handler: only leaving OC asks for a restart.
                if (App_Content.MB_Mode.Equals("OC"))
                {

                    App_Content.window_ReStart_Alert = new Window_ReStart_Alert(this.App_Content);
                    App_Content.window_ReStart_Alert.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    App_Content.window_ReStart_Alert.ShowDialog();

                    if (App_Content.window_ReStart_Alert.SetMode)
                    {
                        RadioButton_Silent.IsChecked = true;

                        this.App_Content.Fun_MB.Set_Silent_Mode();
                        this.App_Content.Fun_VGA.Set_Silent_Mode();
                        this.App_Content.ReStart_Computer();
                    }
                    else RadioButton_OC.IsChecked = true;

                }
                else
                {
                    this.App_Content.Fun_MB.Set_Silent_Mode();
                    this.App_Content.Fun_VGA.Set_Silent_Mode();
                    RadioButton_Silent.IsChecked = true;
                }


            }

        }

        private void Button_SNow_Click(object sender, RoutedEventArgs e)
        {

            // The button is then disabled, so it acts once per window instance, because nothing in
            // this window enables it again.
            App_Content.Fun_VGA.Fan_VeryCool_Status = true;
            this.Button_SNow.IsEnabled = false;
        }



        private void Button_Bar_Switch_Click(object sender, RoutedEventArgs e)
        {
            // Each click shows exactly one of the two bars.
            if (Canvas_TextBar.Visibility == Visibility.Visible)
            {
                Canvas_TextBar.Visibility = Visibility.Hidden;
                Canvas_ImageBar.Visibility = Visibility.Visible;
            }
            else
            {

                Canvas_TextBar.Visibility = Visibility.Visible;
                Canvas_ImageBar.Visibility = Visibility.Hidden;

            }

        }

        private void Button_Info_Click(object sender, RoutedEventArgs e)
        {
            // The window is shown only if it exists and is not already active.
            if (this.App_Content.window_Information != null && !this.App_Content.window_Information.IsActive)
            {
                this.App_Content.window_Information.WindowStartupLocation = WindowStartupLocation.Manual;
                // This centres the window over this one. For example, with Left 100, Width 800 and
                // an information window 400 wide, Left is 100 + (800 - 400) / 2 = 300. Top is
                // worked out the same way.
                this.App_Content.window_Information.Left = this.Left + (this.Width - this.App_Content.window_Information.Width) / 2;
                this.App_Content.window_Information.Top = this.Top + (this.Height - this.App_Content.window_Information.Height) / 2;
                this.App_Content.window_Information.Show();
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            App_Content.Adjust_UI_DPI.Adjust_UI_Window(this, 2);

        }
    }
}
