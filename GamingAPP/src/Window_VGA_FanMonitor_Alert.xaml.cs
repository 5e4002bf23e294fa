/*
 * Asks whether Gaming APP should take over VGA fan control and stores the answer in
 * App.bVGA_FanMonitor. Yes sets the flag to true and No sets it to false, each when the left
 * button is released over its text block, and each then closes the window. As the mouse enters,
 * leaves and presses, both blocks switch their background between the over, default and down
 * images of the restart button. The window is sized from the information-window base size and
 * resized when display settings change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using SupportData;
using SupportData.LanguageResource;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Window_VGA_FanMonitor_Alert.xaml 的互動邏輯
    /// </summary>
    public partial class Window_VGA_FanMonitor_Alert : Window
    {
        #region "Define"
        private App App_Content = null;
        #endregion

        #region "Windows UI"
        public Window_VGA_FanMonitor_Alert(App App_Content)
        {
            InitializeComponent();
            this.App_Content = App_Content;

            // This static event runs the resize handler on every resolution or DPI change for as
            // long as the subscription holds.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // The prompt is set in code as fixed English text rather than looked up from the
            // language resources.
            TextBlock_Alert_msg.Text = "Do you want Gaming APP to overwrite the VGA fan control function?";
                                    
            // Both blocks use the same restart image set; only their release handlers differ, and
            // those handlers record the answer.
            TextBlock_Yes.MouseEnter += new MouseEventHandler(TextBlock_Yes_MouseEnter);
            TextBlock_Yes.MouseLeave += new MouseEventHandler(TextBlock_Yes_MouseLeave);
            TextBlock_Yes.MouseLeftButtonDown += new MouseButtonEventHandler(TextBlock_Yes_MouseLeftButtonDown);
            TextBlock_Yes.MouseLeftButtonUp += new MouseButtonEventHandler(TextBlock_Yes_Restart_MouseLeftButtonUp);
            TextBlock_No.MouseEnter += new MouseEventHandler(TextBlock_No_MouseEnter);
            TextBlock_No.MouseLeave += new MouseEventHandler(TextBlock_No_MouseLeave);
            TextBlock_No.MouseLeftButtonDown += new MouseButtonEventHandler(TextBlock_No_MouseLeftButtonDown);
            TextBlock_No.MouseLeftButtonUp += new MouseButtonEventHandler(TextBlock_No_Restart_MouseLeftButtonUp);

        }
        /// <summary>
        /// Re-reads resolution and DPI, then sizes the view box to InformationWindowViewSize times
        /// App.dScaling times 2; for example, 250×150 at scaling 1.5 gives 750×450. The window then
        /// takes the view box size.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            App.GetResolutionAndDpi(this);
            this.MainViewBox.Width = App.InformationWindowViewSize.Width * App.dScaling * 2;
            this.MainViewBox.Height = App.InformationWindowViewSize.Height * App.dScaling * 2;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
        }
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DisplayChangeUpdateUISize();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //---Update the UI size by the desktop resolution---
            DisplayChangeUpdateUISize();
        }
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down when it is called, so this
            // handler must stay attached to a mouse-down event.
            this.DragMove();
        }
        #endregion

        #region "MessageBox Button Controller"
        /// <summary>
        /// Each image handler builds a pack URI from App.strColorSkin, Common/messagebox/ and the
        /// file name, then gives the sender a new background brush.
        /// </summary>
        private void TextBlock_Yes_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_over.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        private void TextBlock_Yes_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        private void TextBlock_Yes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_down.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        /// <summary>
        /// The answer is taken on release, not on press, so pressing and then moving off the block
        /// records nothing.
        /// </summary>
        private void TextBlock_Yes_Restart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            // Restores the default image before the answer is stored and the window closes.
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);

            // True records the Yes answer to the fan-control question.
            App.bVGA_FanMonitor = true;
            this.Close();
        }
        private void TextBlock_No_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_over.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        private void TextBlock_No_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        private void TextBlock_No_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_down.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);
        }
        /// <summary>
        /// Mirrors the Yes path but stores false.
        /// </summary>
        private void TextBlock_No_Restart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource ImageSource_Temp = null;
            ImageSource_Temp = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(ImageSource_Temp);

            App.bVGA_FanMonitor = false;
            this.Close();
        }
        #endregion
    }
}
