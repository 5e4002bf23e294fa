/*
 * Asks whether the app should overwrite the VGA fan control, and stores the answer in the static
 * App.bVGA_FanMonitor. Yes and No are TextBlocks styled as buttons. Each swaps background images
 * from the skin's messagebox folder on hover and press. On mouse release, each sets the flag to
 * true or false and closes the window. Once closed, the window cannot be shown again, so a new
 * instance is needed for each prompt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Gaming_APP
{
    /// <summary>
    /// Interaction logic for Window_VGA_FanMonitor_Alert.xaml
    /// </summary>

    //20220127 Add select alert window for confirmation GC need to overwrite VGA Fan contorl .

    public partial class Window_VGA_FanMonitor_Alert : Window
    {
        private App App_Content = null;
        public Window_VGA_FanMonitor_Alert(App App_Content)
        {
            InitializeComponent();

            this.App_Content = App_Content;

            // Resizes the window whenever the display settings change while it is open.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // The question is hard-coded here rather than read from string resources.
            TextBlock_Alert_msg.Text = "Do you want Gaming APP to overwrite the VGA fan control function?";
            // Yes gets the hover and press image handlers, and its button-up handler records the
            // choice.
            TextBlock_Yes.MouseEnter += TextBlock_Yes_MouseEnter;
            TextBlock_Yes.MouseLeave += TextBlock_Yes_MouseLeave;
            TextBlock_Yes.MouseLeftButtonDown += TextBlock_Yes_MouseLeftButtonDown;
            TextBlock_Yes.MouseLeftButtonUp += TextBlock_Yes_Restart_MouseLeftButtonUp;

            // No uses the same image handling, but records the opposite answer.
            TextBlock_No.MouseEnter += TextBlock_No_MouseEnter;
            TextBlock_No.MouseLeave += TextBlock_No_MouseLeave;
            TextBlock_No.MouseLeftButtonDown += TextBlock_No_MouseLeftButtonDown;
            TextBlock_No.MouseLeftButtonUp += TextBlock_No_Restart_MouseLeftButtonUp;

           
        }

        /// <summary>
        /// Sizes the view box to the information-window base size times dScaling times 2, and the
        /// window to match. A 300x150 base at dScaling 1.5 gives 900x450.
        /// </summary>
        private void DisplayChangeUpdateUISize()
        {
            //更新視窗解析度        
            App.GetResolutionAndDpi(Window_VGA_FanMonitor_Alert.GetWindow(this));
            MainViewBox.Width = App.InformationWindowViewSize.Width * App.dScaling*2;
            MainViewBox.Height = App.InformationWindowViewSize.Height * App.dScaling*2;
            this.Width = MainViewBox.Width;
            this.Height = MainViewBox.Height;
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

        /// <summary>
        /// Hovering shows the "over" image. Both buttons use the same Restart image set.
        /// </summary>
        private void TextBlock_Yes_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageSource img = null;               
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_over.png"));                   
            ((TextBlock)sender).Background = new ImageBrush(img);
        }

        /// <summary>
        /// Leaving restores the default image, which undoes both hover and press looks.
        /// </summary>
        private void TextBlock_Yes_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource img = null;        
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));                 
            ((TextBlock)sender).Background = new ImageBrush(img);
        }

        /// <summary>
        /// Pressing shows the "down" image. The choice is made only on release, in the button-up
        /// handler.
        /// </summary>
        private void TextBlock_Yes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = null;           
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_down.png"));                  
            ((TextBlock)sender).Background = new ImageBrush(img);
            
        }

        /// <summary>
        /// Restores the default image, sets App.bVGA_FanMonitor to true and closes the window,
        /// which ends this instance.
        /// </summary>
        private void TextBlock_Yes_Restart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = null;            
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));                 
            ((TextBlock)sender).Background = new ImageBrush(img);
            App.bVGA_FanMonitor = true;
			this.Close();
		}


        private void TextBlock_No_MouseEnter(object sender, MouseEventArgs e)
        {

            ImageSource img = null;
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_over.png"));
            ((TextBlock)sender).Background = new ImageBrush(img);
        }

        private void TextBlock_No_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource img = null;
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(img);
        }

        private void TextBlock_No_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = null;
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_down.png"));
            ((TextBlock)sender).Background = new ImageBrush(img);

        }

        /// <summary>
        /// Records the No answer as false, then closes the window, as Yes does.
        /// </summary>
        private void TextBlock_No_Restart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = null;
            img = new BitmapImage(new Uri("pack://application:,,,/Images/" + App.strColorSkin + "Common/messagebox/Restart_default.png"));
            ((TextBlock)sender).Background = new ImageBrush(img);
            App.bVGA_FanMonitor = false;
            this.Close();
        }

    }
}
