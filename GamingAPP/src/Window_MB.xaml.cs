/*
 * Runs the motherboard mode window: three radio buttons mirror App_Content.MB_Mode and apply OC,
 * Gaming or Silent through App_Content.Fun_MB. Any change into or out of OC goes through a
 * Window_ReStart_Alert dialog and restarts the computer once confirmed. A switch between Gaming
 * and Silent applies at once. The window also handles dragging, hiding to notifyIcon, centering
 * the information window and swapping two bar canvases.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Interaction logic for Window_MB.xaml
    /// </summary>
    public partial class Window_MB : Window
    {
        App App_Content = null;

        /// <summary>
        /// Pre-checks the radio button for the current MB_Mode. Any other mode string leaves all
        /// three unchecked.
        /// </summary>
        public Window_MB(App App_Content)
        {      
            InitializeComponent();

            this.App_Content = App_Content;

            if (App_Content.MB_Mode.Equals("OC"))
            {                
                RadioButton_OC.IsChecked = true;                
            }
            else if (App_Content.MB_Mode.Equals("Gaming"))
            {
                RadioButton_Gaming.IsChecked = true;
            }
            else if (App_Content.MB_Mode.Equals("Silent"))
            {
                RadioButton_Silent.IsChecked = true;
            }
        }

        /// <summary>
        /// DragMove throws InvalidOperationException unless the left mouse button is down when it
        /// is called.
        /// </summary>
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            App_Content.CloseAPP();
        }

        /// <summary>
        /// Hides the window without closing it and makes notifyIcon visible.
        /// </summary>
        private void Button_Mini_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
            App_Content.notifyIcon.Visible = true;
        }

        /// <summary>
        /// Centers the information window over this one. For example, Left 100, Width 800 and an
        /// information window Width of 400 give Left 100 + (800 − 400) / 2 = 300.
        /// </summary>
        private void Button_Info_Click(object sender, RoutedEventArgs e)
        {
            if (App_Content.window_Information != null&& App_Content.window_Information.IsActive==false)
            {                
                App_Content.window_Information.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                App_Content.window_Information.Left = this.Left + (this.Width - App_Content.window_Information.Width) / 2;
                App_Content.window_Information.Top = this.Top + (this.Height - App_Content.window_Information.Height) / 2;
                App_Content.window_Information.Show();
            }
        }

        /// <summary>
        /// Entering OC always needs confirmation and a restart. Clicking OC while already in OC
        /// does nothing.
        /// </summary>
        private void RadioButton_OC_Click(object sender, RoutedEventArgs e)
        {
            if (App_Content.MB_Mode.Equals("OC") == false)
            {
                App_Content.window_ReStart_Alert = new Window_ReStart_Alert(App_Content);
                App_Content.window_ReStart_Alert.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                App_Content.window_ReStart_Alert.ShowDialog();
                // SetMode is read after ShowDialog returns, so the user's choice is known before
                // anything is applied.
                if (App_Content.window_ReStart_Alert.SetMode == true)
                {
                    RadioButton_OC.IsChecked = true;
                    App_Content.Fun_MB.Set_OC_Mode(true);
                    App_Content.ReStart_Computer();
                }
                else
                {
                    // Declining re-checks the button of the current mode, undoing the click's
                    // visible effect.
                    if (App_Content.MB_Mode.Equals("Gaming"))
                    {
                        RadioButton_Gaming.IsChecked = true;
                    }
                    else if (App_Content.MB_Mode.Equals("Silent"))
                    {
                        RadioButton_Silent.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only leaving OC needs the restart dialog. Coming from Silent, Gaming is applied
        /// immediately.
        /// </summary>
        private void RadioButton_Gaming_Click(object sender, RoutedEventArgs e)
        {
            if (App_Content.MB_Mode.Equals("Gaming") == false)
            {
                if (App_Content.MB_Mode.Equals("OC"))
                {
                    App_Content.window_ReStart_Alert = new Window_ReStart_Alert(App_Content);
                    App_Content.window_ReStart_Alert.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    App_Content.window_ReStart_Alert.ShowDialog();
                    if (App_Content.window_ReStart_Alert.SetMode == true)
                    {
                        RadioButton_Gaming.IsChecked = true;
                        App_Content.Fun_MB.Set_Gaming_Mode();
                        App_Content.ReStart_Computer();
                    }
                    else
                    {
                        RadioButton_OC.IsChecked = true;
                    }
                }
                else
                {
                    // No restart and no confirmation on this path.
                    App_Content.Fun_MB.Set_Gaming_Mode();
                    RadioButton_Gaming.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Mirrors the Gaming handler: restart confirmation only when leaving OC.
        /// </summary>
        private void RadioButton_Silent_Click(object sender, RoutedEventArgs e)
        {
            if (App_Content.MB_Mode.Equals("Silent") == false)
            {
                if (App_Content.MB_Mode.Equals("OC"))
                {
                    App_Content.window_ReStart_Alert = new Window_ReStart_Alert(App_Content);
                    App_Content.window_ReStart_Alert.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    App_Content.window_ReStart_Alert.ShowDialog();
                    if (App_Content.window_ReStart_Alert.SetMode == true)
                    {
                        RadioButton_Silent.IsChecked = true;
                        App_Content.Fun_MB.Set_Silent_Mode();
                        App_Content.ReStart_Computer();
                    }
                    else
                    {
                        RadioButton_OC.IsChecked = true;
                    }
                }
                else
                {
                    App_Content.Fun_MB.Set_Silent_Mode();
                    RadioButton_Silent.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Toggles between the two bars. Hidden keeps the hidden canvas's layout space.
        /// </summary>
        private void Button_Bar_Switch_Click(object sender, RoutedEventArgs e)
        {
            if (Canvas_TextBar.Visibility == System.Windows.Visibility.Visible)
            {
                Canvas_TextBar.Visibility = System.Windows.Visibility.Hidden;
                Canvas_ImageBar.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Canvas_TextBar.Visibility = System.Windows.Visibility.Visible;
                Canvas_ImageBar.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Runs on Loaded, after InitializeComponent has created the window's elements.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App_Content.Adjust_UI_DPI.Adjust_UI_Window(this, 2);
        }
    }
}
